/*
 * Checks that DataAccess reads whole tables from the Parameter, Company and SqlServer sources and
 * runs statements, and that its failures reach the caller as exceptions. Also checks that Dataset2
 * keeps its tables through binary serialization and Clone.
 */
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NUnit.Framework;

namespace telberix.Customs.Tests
{
	public class DataAccessTests : DbTest
	{
		[Test]
		public void TablesAreReadAndStatementsRun()
		{
			DataTable currencies = DataAccess.GetTableByName("CURR", "Parameter");
			Assert.AreEqual("CURR", currencies.TableName);
			// The Parameter data holds three currencies, so one insert makes four.
			Assert.AreEqual(3, currencies.Rows.Count);
			DataAccess.ExcProcess("CURR", "Parameter", "insert into CURR values ('300', '欧元')");
			Assert.AreEqual(4, DataAccess.GetTableByName("CURR", "Parameter").Rows.Count);
			Assert.AreEqual(1, DataAccess.GetTableByName("company", "Company").Rows.Count);
			Assert.AreEqual(2, DataAccess.GetTableByName("SH_USERPROMPT", "SqlServer").Rows.Count);
		}

		[Test]
		public void FailedReadsAndStatementsReachTheCaller()
		{
			Assert.Catch(() => DataAccess.GetTableByName("NO_SUCH_TABLE", "Parameter"));
			Assert.Catch(() => DataAccess.ExcProcess("CURR", "Parameter", "insert into NO_SUCH_TABLE values ('300')"));
			// With DictColumnDec dropped, GetDictDesc must throw.
			Sql(Module60, "DROP TABLE DictColumnDec");
			Assert.Catch(() => DataAccess.GetDictDesc());
		}

		[Test]
		public void Dataset2KeepsItsTablesThroughSerializationAndClone()
		{
			Dataset2 data = new Dataset2();
			DataTable table = data.Tables.Add("CURR");
			table.Columns.Add("CURR_CODE");
			table.Rows.Add("142");
			MemoryStream stream = new MemoryStream();
			// This needs Dataset2 to be serializable, and the table must come back with its row.
			new BinaryFormatter().Serialize(stream, data);
			stream.Position = 0;
			Dataset2 copy = (Dataset2)new BinaryFormatter().Deserialize(stream);
			Assert.AreEqual("142", copy.Tables["CURR"].Rows[0]["CURR_CODE"]);
			// Clone copies the schema only, so the column survives but no rows do.
			Dataset2 clone = (Dataset2)data.Clone();
			Assert.AreEqual("CURR_CODE", clone.Tables["CURR"].Columns[0].ColumnName);
			Assert.AreEqual(0, clone.Tables["CURR"].Rows.Count);
		}
	}
}
