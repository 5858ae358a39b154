/*
 * Holds integer status constants from 0 to 6, and maps a status code string to its description
 * through customsSet.
 */
namespace telberix.Customs
{
	public class Status
	{
		public const int All = 0;
		public const int Save = 1;
		public const int Send = 2;
		public const int NoReply = 3;
		public const int Pass = 4;
		public const int NoPass = 5;
		public const int Delete = 6;

		public static string ConvertStatus(string StatusCode)
		{
			return customsSet.GetStatusDescription(StatusCode);
		}

		public Status()
		{
		}
	}
}
