/*
 * Looks up a connection string by name in the calling program's configuration, and returns an
 * empty string instead of null when that name is absent.
 */
using System.Configuration;

namespace telberix.Customs
{
	/// <summary>
	/// 读取调用程序配置文件 connectionStrings 节中的数据库连接串。
	/// </summary>
	public class ClsDataBase
	{
		/// <summary>
		/// 返回指定名称的连接串，配置中没有时返回空串。
		/// </summary>
		public static string GetConnectString(string key)
		{
			ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[key];
			if(settings == null)
				return string.Empty;
			return settings.ConnectionString;
		}
	}
}
