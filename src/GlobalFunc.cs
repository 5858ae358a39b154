namespace telberix.Customs
{
	/// <summary>
	/// 公用的字符串处理函数。
	/// </summary>
	public class GlobalFunc
	{
		/// <summary>
		/// 放入SQL语句单引号内的值：null 为空串，单引号加倍。
		/// </summary>
		public static string getSqlString(string input)
		{
			if(input == null)
				return string.Empty;
			return input.Replace("'", "''");
		}

		/// <summary>
		/// 从数据库读回的值：null 为空串，否则去掉首尾空格。
		/// </summary>
		public static string getCorrectValue(string input)
		{
			if(input == null)
				return string.Empty;
			return input.Trim();
		}

		/// <summary>
		/// 下拉框显示的“名称(代码)”，getCodeOrName 按此格式拆分。
		/// </summary>
		public static string getCodeName(string code, string name)
		{
			return name + "(" + code + ")";
		}
	}
}
