/*
 * Reads and writes data over OLE DB through one adapter, command and connection, all held in
 * static fields and shared by every call. Each public static method builds a MyCommand from a
 * table name and a connection-kind string. It then sets the shared command's text and the
 * connection's connection string, and either fills a DataTable or runs a non-query statement.
 * MyCommand turns the kind string into a ConnectType and takes the matching connection string from
 * DBConnection. Because the objects are shared, each call replaces the command text and connection
 * string left by the previous call.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.ComponentModel;
using System.Data;

namespace telberix.Customs {
    public class DataAccess : System.ComponentModel.Component {

        /// <summary>
        /// 连接类型，分别为SqlServer、Parameter、Company[成品库]、Complex[综合库]、Classify[分类库]
        /// </summary>
        public enum ConnectType {
            /// <summary>
            /// 数据库
            /// </summary>
            SqlServer,

            /// <summary>
            /// 分类库
            /// </summary>
            Classify,

            /// <summary>
            /// 成品库
            /// </summary>
            Company,

            /// <summary>
            /// 综合库
            /// </summary>
            Complex,

            /// <summary>
            /// 参数表
            /// </summary>
            Parameter,
        }

        /// <summary>
        /// Its SelectCommand is the shared command, so every query and statement in this class runs
        /// through this one adapter.
        /// </summary>
        private static OleDbDataAdapter oleDbDataAdapter;

        /// <summary>
        /// The connection bound to the shared command; the public methods replace its connection
        /// string before each use.
        /// </summary>
        private static OleDbConnection oleDbConnection;

        private static OleDbCommand oleDbCommand;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Creating any instance, by either constructor, replaces all three static objects with new
        /// ones.
        /// </summary>
        public DataAccess(System.ComponentModel.IContainer container) {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            container.Add(this);
            InitializeComponent();
        }

        public DataAccess() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the chain adapter → command → connection, and maps the source table "Table" to a
        /// DataTable named "Table" with no column mappings.
        /// </summary>
        private void InitializeComponent() {
            DataAccess.oleDbDataAdapter = new OleDbDataAdapter();
            DataAccess.oleDbConnection = new OleDbConnection();
            DataAccess.oleDbCommand = new OleDbCommand();
            // 
            // oleDbDataAdapter
            // 
            DataAccess.oleDbDataAdapter.SelectCommand = oleDbCommand;
            DataAccess.oleDbDataAdapter.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "Table", new System.Data.Common.DataColumnMapping[0])});
            // 
            // oleDbCommand
            // 
            DataAccess.oleDbCommand.Connection = oleDbConnection;
        }

        /// <summary>
        /// Every public method reaches the shared objects through this property, so the static
        /// methods work even if no instance was ever constructed.
        /// </summary>
        private static OleDbDataAdapter OleDbDataAdapter {
            get {
                InitDataAdapter();
                return DataAccess.oleDbDataAdapter;
            }
        }

        /// <summary>
        /// The connection is created first so the new command can be bound to it.
        /// </summary>
        private static void InitCommand() {
            if (oleDbCommand == null) {
                InitConnection();
                oleDbCommand = new OleDbCommand();
                oleDbCommand.Connection = oleDbConnection;
            }
        }

        private static void InitConnection() {
            if (oleDbConnection == null) {
                oleDbConnection = new System.Data.OleDb.OleDbConnection();
                oleDbConnection.ConnectionString = "";
            }
        }

        /// <summary>
        /// Creating the command first gives the adapter its SelectCommand; the lazy order is
        /// connection, then command, then adapter.
        /// </summary>
        private static void InitDataAdapter() {
            if (oleDbDataAdapter == null) {
                InitCommand();
                oleDbDataAdapter = new System.Data.OleDb.OleDbDataAdapter();
                oleDbDataAdapter.SelectCommand = oleDbCommand;
            }
        }

        /// <summary> 
        /// 获得字典描述数据
        /// </summary>
        public static DictDesc GetDictDesc() {
            // Both description tables are read through the SqlServer connection kind, as "SELECT *
            // FROM DictTableDec" and "SELECT * FROM DictColumnDec".
            MyCommand myDictTableDec = new MyCommand("DictTableDec", "SqlServer");
            MyCommand myDictColumnDec = new MyCommand("DictColumnDec", "SqlServer");
            DictDesc dictDesc = new DictDesc();
            try {
                OleDbDataAdapter.SelectCommand.CommandText = myDictTableDec.GetSqlText();
                // The connection string is set while the connection is closed. Fill opens a closed
                // connection and closes it again, which leaves it ready for the next assignment.
                OleDbDataAdapter.SelectCommand.Connection.ConnectionString = myDictTableDec.GetConnectionString();
                OleDbDataAdapter.Fill(dictDesc.DictTableDec);

                OleDbDataAdapter.SelectCommand.CommandText = myDictColumnDec.GetSqlText();
                OleDbDataAdapter.SelectCommand.Connection.ConnectionString = myDictColumnDec.GetConnectionString();
                OleDbDataAdapter.Fill(dictDesc.DictColumnDec);
            } catch (Exception e) {
                Console.WriteLine(e);
                throw;
            }
            // If either fill throws, the error is written to the console and passed on to the
            // caller, so no partly or wholly empty DictDesc is returned.
            return dictDesc;
        }

        /// <summary>
        /// Errors from GetDictDesc are not caught here and reach the caller.
        /// </summary>
        public static DictionaryEx GetDictEx() {
            DictionaryEx dictionaryEx = new DictionaryEx();
            dictionaryEx.dictDesc = GetDictDesc();
            return dictionaryEx;
        }

        /// <summary> 
        /// 根据表名得到表数据
        /// </summary>
        public static DataTable GetTableByName(string tableName, string connectType) {
            // Exceptions are rethrown, so callers never take a failed query or connection for an
            // empty table.
            DataTable DT = new DataTable();
            // For example, ("Goods", "Classify") gives "SELECT * FROM Goods" run with the string
            // from DBConnection.GetClassify().
            MyCommand command = new MyCommand(tableName, connectType);
            try {
                OleDbDataAdapter.SelectCommand.CommandText = command.GetSqlText();
                OleDbDataAdapter.SelectCommand.Connection.ConnectionString = command.GetConnectionString();
                OleDbDataAdapter.Fill(DT);
                // The table name is set only after a successful fill.
                DT.TableName = tableName;
            } catch (Exception ex) {
                Console.WriteLine(ex.ToString());
                throw;
            }
            return DT;
        }

        /// <summary> 
        /// 处理任意SQL语句
        /// </summary>
        public static void ExcProcess(string tableName, string connectType, string sqlstring) {
            // Here tableName only feeds MyCommand. The statement run is sqlstring, and connectType
            // alone picks the connection.
            MyCommand command = new MyCommand(tableName, connectType);
            try {
                OleDbDataAdapter.SelectCommand.CommandText = sqlstring;
                OleDbDataAdapter.SelectCommand.Connection.ConnectionString = command.GetConnectionString();
                // Unlike Fill, ExecuteNonQuery does not open the connection itself, so it is
                // opened here.
                OleDbDataAdapter.SelectCommand.Connection.Open();
                OleDbDataAdapter.SelectCommand.ExecuteNonQuery();
                OleDbDataAdapter.SelectCommand.Connection.Close();
            } catch (Exception e) {
                // The caller is told that the statement did not run.
                Console.WriteLine(e.ToString());
                throw;
            } finally {
                // The shared command's connection is this same static field. If an exception
                // skipped the Close above, the connection is closed here, so the next call can
                // change its connection string.
                if (oleDbConnection.State != ConnectionState.Closed) {
                    oleDbConnection.Close();
                }
            }
        }

        /// <summary>
        /// 自定义SQL、class 
        /// </summary>
        public class MyCommand {
            /// <summary>
            /// Set only by GetType; it chooses which DBConnection getter GetConnectionString calls.
            /// </summary>
            private ConnectType connectType;

            public string TablName;

            /// <summary> 
            /// 自定义构造函数
            /// </summary>
            public MyCommand(string tableName, string connectType) {
                // A null connectType string throws NullReferenceException inside GetType before
                // TablName is set.
                GetType(connectType);
                TablName = tableName;
            }

            /// <summary>
            /// The match is exact and case-sensitive. Any other string, such as "sqlserver", falls
            /// through to Parameter.
            /// </summary>
            public void GetType(string type) {
                if (type.Equals("Parameter"))
                    connectType = ConnectType.Parameter;
                else if (type.Equals("SqlServer"))
                    connectType = ConnectType.SqlServer;
                else if (type.Equals("Classify"))
                    connectType = ConnectType.Classify;
                else if (type.Equals("Company"))
                    connectType = ConnectType.Company;
                else if (type.Equals("Complex"))
                    connectType = ConnectType.Complex;
                else
                    connectType = ConnectType.Parameter;
            }

            /// <summary> 
            /// 获取SqlText
            /// </summary>
            public string GetSqlText() {
                // The table name is appended exactly as given, with no quoting.
                return "SELECT * FROM " + TablName;
            }

            /// <summary> 
            /// 获取ConnectionString
            /// </summary>
            public string GetConnectionString() {
                // Each ConnectType value maps to one DBConnection getter; the default branch also
                // uses the Parameter string.
                string ConnectionString = string.Empty;
                switch (connectType) {
                    case ConnectType.Parameter:
                        ConnectionString = DBConnection.GetParameter();
                        break;
                    case ConnectType.Classify:
                        ConnectionString = DBConnection.GetClassify();
                        break;
                    case ConnectType.Complex:
                        ConnectionString = DBConnection.GetComplex();
                        break;
                    case ConnectType.Company:
                        ConnectionString = DBConnection.GetCompany();
                        break;
                    case ConnectType.SqlServer:
                        ConnectionString = DBConnection.GetSqlConn();
                        break;
                    default:
                        ConnectionString = DBConnection.GetParameter();
                        break;
                }
                return ConnectionString;
            }
        }


    }
}
