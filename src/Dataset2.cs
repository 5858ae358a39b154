/*
 * Typed-DataSet style class with no tables of its own: it sets a fixed name, namespace, locale and
 * constraint defaults. It restores schema and data from serialization or XML by reading into a
 * plain DataSet and merging that in. Adding or removing tables or relations calls SchemaChanged,
 * which reruns InitVars on removal; InitVars has an empty body.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization;
namespace telberix.Customs
{
    [Serializable()]
    [DesignerCategoryAttribute("code")]
    [ToolboxItem(true)]
    [DebuggerStepThrough()]
    public class Dataset2 : System.Data.DataSet
    {
        public Dataset2()
        {
            InitClass();
            CollectionChangeEventHandler CollectionChanged = new CollectionChangeEventHandler(SchemaChanged);
            Tables.CollectionChanged += CollectionChanged;
            Relations.CollectionChanged += CollectionChanged;
        }

        protected Dataset2(SerializationInfo info, StreamingContext context)
        {
            // The schema travels as an XML string under the "XmlSchema" key; when it is present,
            // tables are rebuilt from it instead of taking the defaults from InitClass.
            string s = (string)(info.GetValue("XmlSchema", typeof(string)));
            if ((s != null))
            {
                DataSet ds = new DataSet();
                ds.ReadXmlSchema(new XmlTextReader(new StringReader(s)));
                DataSetName = ds.DataSetName;
                Prefix = ds.Prefix;
                Namespace = ds.Namespace;
                Locale = ds.Locale;
                CaseSensitive = ds.CaseSensitive;
                EnforceConstraints = ds.EnforceConstraints;
                // Merging with MissingSchemaAction.Add copies the schema's tables and columns into
                // this instance, since the assignments above only carry the set-level settings.
                Merge(ds, false, System.Data.MissingSchemaAction.Add);
                InitVars();
            }
            else
            {
                InitClass();
            }
            // Row data is read only after the schema is in place, so the rows have tables to go
            // into.
            GetSerializationData(info, context);
            CollectionChangeEventHandler CollectionChanged = new CollectionChangeEventHandler(SchemaChanged);
            this.Tables.CollectionChanged += CollectionChanged;
            this.Relations.CollectionChanged += CollectionChanged;
        }

        public override DataSet Clone()
        {
            Dataset2 cln = ((Dataset2)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        /// <summary>
        /// Returning false here and in ShouldSerializeRelations keeps the designer from writing the
        /// tables and relations out as separate code.
        /// </summary>
        protected override bool ShouldSerializeTables()
        {
            return false;
        }

        protected override bool ShouldSerializeRelations()
        {
            return false;
        }

        protected override void ReadXmlSerializable(XmlReader reader)
        {
            // Reset clears the existing tables first, so reading XML replaces the current content
            // rather than adding to it.
            Reset();
            DataSet ds = new DataSet();
            ds.ReadXml(reader);
            DataSetName = ds.DataSetName;
            Prefix = ds.Prefix;
            Namespace = ds.Namespace;
            Locale = ds.Locale;
            CaseSensitive = ds.CaseSensitive;
            EnforceConstraints = ds.EnforceConstraints;
            Merge(ds, false, System.Data.MissingSchemaAction.Add);
            InitVars();
        }

        protected override XmlSchema GetSchemaSerializable()
        {
            MemoryStream stream = new MemoryStream();
            WriteXmlSchema(new XmlTextWriter(stream, null));
            // Rewinding is needed because writing the schema left the stream position at the end,
            // where XmlSchema.Read would find nothing.
            stream.Position = 0;
            return System.Xml.Schema.XmlSchema.Read(new XmlTextReader(stream), null);
        }

        internal void InitVars()
        {

        }
        private void InitClass()
        {
            DataSetName = "Dataset2";
            Prefix = "";
            Namespace = "http://tempuri.org/Dataset2.xsd";
            Locale = new System.Globalization.CultureInfo("en-US");
            CaseSensitive = false;
            EnforceConstraints = true;
        }
        private void SchemaChanged(object sender, CollectionChangeEventArgs e)
        {
            if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove))
            {
                InitVars();
            }
        }
    }
}
