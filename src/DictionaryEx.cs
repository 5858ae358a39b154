/*
 * Builds one empty DataTable for each described code table, with the described columns and their
 * Chinese names in ExtendedProperties, and then loads a table's rows from the Parameter database
 * when asked. dictDesc must be set before InitTableDecript is called, and InitTableDecript must
 * run before ChangCurrent.
 */
using System.Data;

namespace telberix.Customs
{
	/// <summary>
	/// 标准代码字典：每个代码表一张表，表结构取自字典描述，数据取自参数库。
	/// </summary>
	public class DictionaryEx : DataSet
	{
		public DictDesc dictDesc;

		/// <summary>
		/// 按 DictTableDec 的每一行建表，表名同参数库中的表，CName 为中文名；
		/// 表中的列为 DictColumnDec 中属于该表的字段，各带中文名 CName。
		/// </summary>
		public void InitTableDecript()
		{
			ExtendedProperties["CName"] = "标准代码";
			foreach(DataRow tableRow in dictDesc.DictTableDec.Rows)
			{
				DataTable table = Tables.Add(tableRow["TABLE_NAME"].ToString());
				table.ExtendedProperties["CName"] = tableRow["TABLE_CNAME"].ToString();
				foreach(DataRow columnRow in dictDesc.DictColumnDec.Rows)
				{
					// The match is an exact, case-sensitive string comparison, so a field whose
					// TABLE_NAME names no described table is never added.
					if(!columnRow["TABLE_NAME"].ToString().Equals(table.TableName))
						continue;
					DataColumn column = table.Columns.Add(columnRow["COLUMN_NAME"].ToString());
					column.ExtendedProperties["CName"] = columnRow["COLUMN_CNAME"].ToString();
				}
			}
		}

		/// <summary>
		/// 从参数库重新读取第 i 张表的数据，替换表中原有的行，并返回该表。
		/// </summary>
		public DataTable ChangCurrent(int i)
		{
			DataTable table = Tables[i];
			DataTable rows = DataAccess.GetTableByName(table.TableName, "Parameter");
			// Clearing first stops rows from an earlier load from piling up.
			table.Clear();
			foreach(DataRow row in rows.Rows)
			{
				DataRow newRow = table.NewRow();
				// Only columns present in both tables are copied: a described column missing from
				// the source stays DBNull, and extra source columns are dropped.
				foreach(DataColumn column in table.Columns)
					if(rows.Columns.Contains(column.ColumnName))
						newRow[column] = row[column.ColumnName];
				table.Rows.Add(newRow);
			}
			return table;
		}
	}
}
