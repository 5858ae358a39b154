/*
 * Builds connection strings for the program's databases. Four methods return Jet OLE DB strings
 * for Access files in the Windows system directory, and two return strings that ClsDataBase gives
 * for a name key.
 */
using System;
using System.IO; 


namespace telberix.Customs
{
	public class DBConnection {
     
		public static String GetClassify()
		{
			String strPath=Environment.SystemDirectory+"\\ClassifyDb.mdb"; 
			// When the file is missing, an empty string comes back instead of an error, so callers
			// must check for it; the same holds for the other three file-based getters.
			if(File.Exists(strPath))
				return "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="+strPath+";User Id=admin;Password=;";
			else
				return "";
		}



		public static String GetCompany()
		{
			String strPath=Environment.SystemDirectory+"\\CompanyDb.mdb"; 
			if(File.Exists(strPath))
				return "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="+strPath+";User Id=admin;Password=;";
			else
				return "";
		}



		public static String GetComplex()
		{
			String strPath=Environment.SystemDirectory+"\\complexDB.mdb";
			if(File.Exists(strPath))
				return "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="+strPath+";User Id=admin;Password=;";
			else
				return "";
		}

		public static String GetParameter()
		{			
			String strPath=Environment.SystemDirectory+"\\parameterDb.mdb";
			if(File.Exists(strPath))
				return "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="+strPath+";User Id=admin;Password=;";
			else
				return "";
		}

		public static String GetIdeclUser()
		{			
            return ClsDataBase.GetConnectString("telberix");
		}
        public static String GetSqlConn()
        {
            return ClsDataBase.GetConnectString("module60");
        }
		}
}
