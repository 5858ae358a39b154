/*
 * A DataSet of two description tables, one for code tables and one for fields, which DictionaryEx
 * reads when it builds its own tables.
 */
using System.Data;

namespace telberix.Customs
{
	/// <summary>
	/// 字典描述：代码表描述 DictTableDec 与字段描述 DictColumnDec。
	/// </summary>
	public class DictDesc : DataSet
	{
		public DataTable DictTableDec = new DataTable("DictTableDec");
		public DataTable DictColumnDec = new DataTable("DictColumnDec");

		public DictDesc()
		{
			Tables.Add(DictTableDec);
			Tables.Add(DictColumnDec);
		}
	}
}
