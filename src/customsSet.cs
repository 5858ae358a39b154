/*
 * Static helpers behind a customs declaration form. They pad numeric strings to a fixed number of
 * decimals, read and write bill status rows in FORM_HEAD_REL, check and look up codes in reference
 * tables, and fill WinForms combo boxes. They also remove incomplete rows from a form object. Bill
 * methods connect through the shared connectionString field, so it must be set before they run;
 * lookups get their connection strings from DBConnection. Most database methods open one OleDb
 * connection per call, bind values to positional ? markers and close in finally. Many swallow
 * errors and return a fixed fallback, while GetCoType and setCombox rethrow. setCombox writes
 * items as "name(code)", which getCodeOrName splits back apart.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;

namespace telberix.Customs
{
	/// <summary>
	/// Has only static members; the instance constructor does nothing.
	/// </summary>
	public class customsSet
	{
		/// <summary>
		/// getCodeOrName returns the code part only when nType equals CODE. NAME and any other
		/// value give the name part.
		/// </summary>
		public static int CODE = 0;
		public static int NAME = 1;
		public customsSet()
		{
		}
		/// <summary>
		/// pre_entry_id value that CheckDefault counts when the flag is "I"; outputDefault is used
		/// for "E".
		/// </summary>
		public const String inputDefault = "000000000";
		public const String outputDefault = "999999999";
		/// <summary>
		/// Read by every bill status method, by CheckDefault and by DeleteBill. Until it is
		/// assigned, those calls open a connection with no connection string and fall into their
		/// catch fallbacks.
		/// </summary>
		public static string connectionString;
		/// <summary>
		/// Pads the fraction to at least three digits by appending zeros; the text is never parsed
		/// or rounded. "12.5" becomes "12.500", "7" becomes "7.000", and "1.2345" is returned
		/// unchanged because no case matches four digits. Null or empty gives "0.000".
		/// </summary>
		public static string FormatQuantity(string quantity)
		{
			if(quantity==null || quantity==string.Empty)
			{
				return "0.000";
			}
			else
			{				
				// Only the first dot counts. The c>0 test sends text with no dot to the else
				// branch, which appends ".000".
				int c = quantity.IndexOf(".");
				if( c>0 )
				{
					switch(quantity.Substring(c+1).Length)
					{
						case 0:						
							quantity += "000";
							break;
						case 1:							
							quantity += "00";
							break;
						case 2:							
							quantity += "0";
							break;
					}
				}
				else
				{
					quantity += ".000";
				}
				return quantity;
			}
		}
		/// <summary>
		/// Same scheme as FormatQuantity, with four decimals: "3.14" gains "00" to become "3.1400",
		/// "5" becomes "5.0000", and null or empty gives "0.0000".
		/// </summary>
		public static string FormatPrice(string price)
		{
			if(price==null || price==string.Empty)
			{
				return "0.0000";
			}
			else
			{				
				int c = price.IndexOf(".");
				if( c>0 )
				{
					switch(price.Substring(c+1).Length)
					{
						case 0:							
							price += "0000";
							break;
						case 1:							
							price += "000";
							break;
						case 2:							
							price += "00";
							break;
						case 3:							
							price += "0";
							break;
					}
				}
				else
				{
					price += ".0000";
				}
				return price;
			}
		}
		/// <summary>
		/// Same scheme with two decimals: "8.5" becomes "8.50", "8" becomes "8.00", and longer
		/// fractions such as "8.125" stay as they are.
		/// </summary>
		public static string FormatTotalPrice(string totalPrice)
		{
			if(totalPrice==null || totalPrice==string.Empty)
			{
				return "0.00";
			}
			else
			{				
				int c = totalPrice.IndexOf(".");
				if( c>0 )
				{
					switch(totalPrice.Substring(c+1).Length)
					{
						case 0:							
							totalPrice += "00";
							break;
						case 1:							
							totalPrice += "0";
							break;
					}
				}
				else
				{
					totalPrice += ".00";
				}
				return totalPrice;
			}
		}
		public static string GetConfigSQLConnection()
		{
			return DBConnection.GetSqlConn();
		}
		/// <summary>
		/// Returns false only for null or empty input. Otherwise it returns true once
		/// delCustomsForm has deleted the bill; a failed delete throws.
		/// </summary>
		public static bool DeleteBill(string billNumber)
		{
			// The form object is built from connectionString before the input check, so this
			// happens even when the method returns false.
			clsCustomsFormSet customsForm=new clsCustomsFormSet(connectionString);
			if(billNumber==string.Empty || billNumber==null)
			{	
				return false;	
			}
			else
			{
				customsForm.delCustomsForm(billNumber);
				return true;
			}
		}		
		/// <summary>
		/// Returns "1" if any CUSTOMS_RESULT row for the entry has a channel, uppercased, of F, G,
		/// B or R; otherwise "0". Any match ends the loop, so the Notice_date ordering does not
		/// change the result. Blank input, no rows and errors all give "0".
		/// </summary>
		public static string SelectPrintType(string billNumber)
		{
			
			if(billNumber == null || billNumber.Trim() == string.Empty)
			{
				return "0";		
			}
			else
			{
				string channel=string.Empty;
				string returnstr="0";
				OleDbConnection conn = new OleDbConnection();			
				try
				{
					string strSql = "select  channel from CUSTOMS_RESULT  where entry_id= ? order by Notice_date desc"	;
					conn.ConnectionString=connectionString;
					conn.Open();
					OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
					da.SelectCommand.Parameters.AddWithValue("@entry_id", billNumber);
					DataSet ds=new DataSet();
					da.Fill (ds);
					foreach (DataRow dr in ds.Tables[0].Rows)
					{	
						channel = GlobalFunc.getCorrectValue(dr[0].ToString()).ToUpper();
						if(channel == "F" || channel=="G" || channel == "B" || channel == "R")
						{
							returnstr="1";
							break;
						}
					}					
					return returnstr;
				}
				catch(Exception ex)
				{
					// The exception text is built and thrown away, so a failed query looks the
					// same to callers as a bill with no matching channel.
					ex.ToString();
					return "0";
				}
				finally
				{
					if(conn.State==ConnectionState.Open) conn.Close ();
				}
			}			
		}
		/// <summary>
		/// Decides from the first returned row only, because both branches return on the first
		/// pass. Status E, 0, 1, 6 or empty gives true and any other code false. No row, blank
		/// input giving false aside, and any error give true. Codes 0, 1 and 6 are the ones
		/// ResetBill, PreSendBill and PreDeleteBill write.
		/// </summary>
		public static bool SelectedBill(string billNumber)
		{
			if(billNumber == null || billNumber.Trim() == string.Empty)
			{
				return false;		
			}
			else
			{
				string status=string.Empty;
				OleDbConnection conn = new OleDbConnection();			
				try
				{
					string strSql = "select  is_status from FORM_HEAD_REL  where pre_entry_id= ?"	;
					conn.ConnectionString=connectionString;
					conn.Open();
					OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
					da.SelectCommand.Parameters.AddWithValue("@pre_entry_id", billNumber);
					DataSet ds=new DataSet();
					da.Fill (ds);
					foreach (DataRow dr in ds.Tables[0].Rows)
					{	
						status = GlobalFunc.getCorrectValue(dr[0].ToString());
						if(status == "E" || status == "0" || status == "1" || status == string.Empty || status=="6")
						{
							return true;		
						}
						else
						{
							return false;												
						}
					}
					return true;
				}
				catch(Exception ex)
				{
					ex.ToString();
					return true;
				}
				finally
				{
					if(conn.State==ConnectionState.Open) conn.Close ();
				}
			}			
		}
		/// <summary>
		/// Sets is_status to '0' for the bill. The affected row count is ignored, so true is
		/// returned even when no row has that pre_entry_id; false means blank input or an
		/// exception.
		/// </summary>
		public static bool ResetBill(string billNumber)
		{
			if(billNumber == null || billNumber.Trim() == string.Empty)
			{
				return false;		
			}
			else
			{
				OleDbConnection conn = new OleDbConnection();			
				try
				{
					string strSql = "update FORM_HEAD_REL set is_status='0' where pre_entry_id= ?"	;
					conn.ConnectionString=connectionString;
					conn.Open();
					OleDbCommand cmd =new OleDbCommand (strSql,conn);
					cmd.Parameters.AddWithValue("@pre_entry_id", billNumber);
					cmd.ExecuteNonQuery(); 			
					return true;					
				}
				catch(Exception ex)
				{
					ex.ToString();
					return false;
				}
				finally
				{
					if(conn.State==ConnectionState.Open) conn.Close ();
				}
			}			
		}
		/// <summary>
		/// Same pattern as ResetBill, but writes status '1'. SelectedBill still accepts that
		/// status.
		/// </summary>
		public static bool PreSendBill(string billNumber)
		{
			if(billNumber == null || billNumber.Trim() == string.Empty)
			{
				return false;		
			}
			else
			{
				OleDbConnection conn = new OleDbConnection();			
				try
				{
					string strSql = "update FORM_HEAD_REL set is_status='1' where pre_entry_id= ?"	;
					conn.ConnectionString=connectionString;
					conn.Open();
					OleDbCommand cmd =new OleDbCommand (strSql,conn);
					cmd.Parameters.AddWithValue("@pre_entry_id", billNumber);
					cmd.ExecuteNonQuery(); 			
					return true;					
				}
				catch(Exception ex)
				{
					ex.ToString();
					return false;
				}
				finally
				{
					if(conn.State==ConnectionState.Open) conn.Close ();
				}
			}			
		}
		/// <summary>
		/// Same pattern, but writes status '6'. GetStatusDescription maps that code to the deletion
		/// text.
		/// </summary>
		public static bool PreDeleteBill(string billNumber)
		{
			if(billNumber == null || billNumber.Trim() == string.Empty)
			{
				return false;		
			}
			else
			{
				OleDbConnection conn = new OleDbConnection();			
				try
				{
					string strSql = "update FORM_HEAD_REL set is_status='6' where pre_entry_id= ?"	;
					conn.ConnectionString=connectionString;
					conn.Open();
					OleDbCommand cmd =new OleDbCommand (strSql,conn);
					cmd.Parameters.AddWithValue("@pre_entry_id", billNumber);
					cmd.ExecuteNonQuery(); 			
					return true;					
				}
				catch(Exception ex)
				{
					ex.ToString();
					return false;
				}
				finally
				{
					if(conn.State==ConnectionState.Open) conn.Close ();
				}
			}			
		}
		/// <summary>
		/// Maps is_status through GetStatusDescription. The loop overwrites returnValue, so with
		/// several rows the last one wins. Blank input, no rows, errors and unknown codes all give
		/// an empty string.
		/// </summary>
		public static string GetBillStatus(string billNumber)
		{
			string returnValue=string.Empty;
			if(billNumber == null || billNumber.Trim() == string.Empty)
			{
				return returnValue;		
			}
			else
			{
				OleDbConnection conn = new OleDbConnection();			
				try
				{
					string strSql = "select is_status from FORM_HEAD_REL  where pre_entry_id= ?"	;
					conn.ConnectionString=connectionString;
					conn.Open();
					OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
					da.SelectCommand.Parameters.AddWithValue("@pre_entry_id", billNumber);
					DataSet ds=new DataSet();
					da.Fill (ds);
					foreach (DataRow dr in ds.Tables[0].Rows)
					{	
						returnValue = GetStatusDescription(GlobalFunc.getCorrectValue(dr[0].ToString()));
					}				
					return returnValue;				
				}
				catch(Exception ex)
				{
					ex.ToString();
					return returnValue;
				}
				finally
				{
					if(conn.State==ConnectionState.Open) conn.Close ();
				}
			}			
		}
		/// <summary>
		/// Trims and uppercases the code before matching, so "f " finds the "F" entry. Unlisted
		/// codes give "", and a null code throws at Trim.
		/// </summary>
		public static string GetStatusDescription(string statusCode)
		{
			string returnValue=string.Empty;
			string upperString=statusCode.Trim().ToUpper();
			switch(upperString)
			{
				case "A":
					returnValue=" 放行前删除";
					break;
				case "B":
					returnValue="担保验放";
					break;
				case "D":
					returnValue="放行后删除";
					break;
				case "E":
					returnValue="入库失败或退单";
					break;
				case "F":
					returnValue="放行交单";
					break;
				case "G":
					returnValue="接单交单";
					break;
				case "H":
					returnValue="挂起，与审单中心联系";
					break;
				case "L":
					returnValue="入预录入库成功";
					break;
				case "R":
					returnValue="结关";
					break;
				case "0":
					returnValue="存盘不发送";
					break;
				case "1":
					returnValue="存盘待发送";
					break;
				case "2":
					returnValue="发送未获回执";
					break;
				case "6":
					returnValue="删除";
					break;
				default:
					returnValue="";
					break;
			}
			return returnValue;
		}
		/// <summary>
		/// Reports whether inputCode exists in the reference table chosen by nType. Null or empty
		/// input counts as valid and returns true before any query. Query errors return false, the
		/// opposite of that empty-input result.
		/// </summary>
		public static bool CheckCode(string inputCode,int nType)
		{			
			string strSql=string.Empty;
			if(inputCode==null || inputCode==string.Empty)
				return true;
			strSql=DBConnection.GetParameter(); 
			switch(nType)
			{
				case (int)codeType.TRANSAC://查询成交方式
					strSql="select * from TRANSAC where TRANS_MODE=?";
					break;
				case (int)codeType.TRANSF://查询运输方式
					strSql="select * from TRANSF where TRAF_CODE=?";
					break;
				case (int)codeType.UNIT://查询计量单位
					strSql="select * from UNIT where UNIT_CODE=?";
					break;
				case (int)codeType.CURR://查询币制
					strSql="select CURR_CODE,CURR_NAME from CURR where CURR_CODE=?";
					break;
				case (int)codeType.CUSTOMS://查询海关
					strSql="select * from CUSTOMS where  CUSTOMS_CO=?";
					break;
				case (int)codeType.COUNTRY://查询国别（地区）
					strSql="select COUNTRY_CO,COUNTRY_NA from COUNTRY where COUNTRY_CO=?";
					break;	
				case (int)codeType.WRAPTYPE://查询包装种类
					strSql="select * from Wrap_type where WRAP_CODE=?";
					break;
				case (int)codeType.USERTO://查询用途
					strSql="select * from USER_TO  where USE_TO_COD=?";
					break;	
				case (int)codeType.PORT://查询指运港
					strSql="select * from PORT where PORT_CODE=?";
					break;					
				case (int)codeType.CUTMODE://查询征免性质
					strSql="select * from LEVYTYPE where CUT_MODE=?";
					break;				
				case (int)codeType.LEVYMODE://查询征减免税方式
					strSql="select * from LEVYMODE where DUTY_MODE=?";
					break;				
				case (int)codeType.LCTYPE://付款方式
					strSql="select * from LC_TYPE where PAY_WAY=?";
					break;
				case (int)codeType.DISTRICT://查询境内目的地
					strSql="select * from DISTRICT where DISTRICT_C=?";
					break;
				case (int)codeType.TRADEMODE://查询贸易方式
					strSql="select TRADE_MODE,ABBR_TRADE from TRADE where TRADE_MODE=?";
					break;
				case (int)codeType.FEEMARK://费用标记
					strSql="select * from FEE_MARK where CODE=?";
					break;
				case (int)codeType.OTHERMARK://其它标记
					strSql="select * from OTHER_MARK where CODE=?";
					break;
				case (int)codeType.INSURMARK://保险费标记
					strSql="select * from Insur_Mark where CODE=?";
					break;

				case (int)codeType.LICENSED://许可证
					strSql="select * from LICENSED where DOCU_CODE=?";
					break;	
					
				case (int)codeType.CONTAMODEL://集装箱型号
					strSql="select * from CONTA_MODEL where CONTA_MODEL_CO=?";
					break;
			}
			// Every table here is read through DBConnection.GetParameter; unlike the other
			// lookups, this switch never moves to the company connection.
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				conn.ConnectionString=DBConnection.GetParameter();
				conn.Open();
				OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
				da.SelectCommand.Parameters.AddWithValue("@code", inputCode);
				DataSet ds=new DataSet();
				da.Fill (ds);
				foreach (DataRow dr in ds.Tables[0].Rows)
				{	
					// The first column, after getCorrectValue, must equal inputCode exactly, with
					// no trimming or case folding.
					if( GlobalFunc.getCorrectValue(dr[0].ToString())== inputCode)
						return true;
				}
				return false;
			}
			catch(Exception ex)
			{
				ex.ToString();
				return false;
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}
		}
		/// <summary>
		/// Returns getCodeName for the first row whose trimmed code matches, or empty when none
		/// matches or the query fails. For the select * tables, columns 0 and 1 are read as code
		/// and name, so the result depends on each table's column order.
		/// </summary>
		public static string GetComboBoxName(string inputCode,int nType)
		{
			string outputCode=string.Empty;
			string outputName=string.Empty;
			string strSql=string.Empty;
			// GetCorrectSQL turns null or empty into the literal text "null", so a blank code
			// searches for that four-letter value instead of failing at Trim.
			inputCode=GetCorrectSQL(inputCode);
			string connString=DBConnection.GetParameter();
			switch(nType)
			{
				case (int)codeType.TRANSAC://查询成交方式
					strSql="select * from TRANSAC where TRANS_MODE=?";
					break;
				case (int)codeType.TRANSF://查询运输方式
					strSql="select * from TRANSF where TRAF_CODE=?";
					break;
				case (int)codeType.UNIT://查询计量单位
					strSql="select * from UNIT where UNIT_CODE=?";
					break;
				case (int)codeType.CURR://查询币制
					strSql="select CURR_CODE,CURR_NAME from CURR where CURR_CODE=?";
					break;
				case (int)codeType.CUSTOMS://查询海关
					strSql="select * from CUSTOMS where  CUSTOMS_CO=?";
					break;
				case (int)codeType.COUNTRY://查询国别（地区）
					strSql="select COUNTRY_CO,COUNTRY_NA from COUNTRY where COUNTRY_CO=?";
					break;	
				case (int)codeType.WRAPTYPE://查询包装种类
					strSql="select * from Wrap_type where WRAP_CODE=?";
					break;
				case (int)codeType.USERTO://查询用途
					strSql="select * from USER_TO  where USE_TO_COD=?";
					break;	
				case (int)codeType.PORT://查询指运港
					strSql="select * from PORT where PORT_CODE=?";
					break;					
				case (int)codeType.CUTMODE://查询征免性质
					strSql="select * from LEVYTYPE where CUT_MODE=?";
					break;				
				case (int)codeType.LEVYMODE://查询征减免税方式
					strSql="select * from LEVYMODE where DUTY_MODE=?";
					break;		
				case (int)codeType.TRADENAME://查询收发货人
					strSql="select TRADE_CO,FULL_CO from Company where TRADE_CO=?";
					// TRADENAME rows live in the Company table, so its connection replaces the
					// parameter connection chosen above.
					connString=DBConnection.GetCompany();
					break;
				case (int)codeType.LCTYPE://付款方式
					strSql="select * from LC_TYPE where PAY_WAY=?";
					break;
				case (int)codeType.DISTRICT://查询境内目的地
					strSql="select * from DISTRICT where DISTRICT_C=?";
					break;
				case (int)codeType.TRADEMODE://查询贸易方式
					strSql="select TRADE_MODE,ABBR_TRADE from TRADE where TRADE_MODE=?";
					break;
				case (int)codeType.FEEMARK://费用标记
					strSql="select * from FEE_MARK where CODE=?";
					break;
				case (int)codeType.OTHERMARK://其它标记
					strSql="select * from OTHER_MARK where CODE=?";
					break;
				case (int)codeType.INSURMARK:
					strSql="select * from Insur_Mark where CODE=?";
					break;
				case (int)codeType.LICENSED://许可证
					strSql="select * from LICENSED where DOCU_CODE=?";
					break;
				case (int)codeType.CONTAMODEL://集装箱型号
					strSql="select * from CONTA_MODEL where CONTA_MODEL_CO=?";
					break;
			}
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				conn.ConnectionString=connString;
				conn.Open();
				OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
				da.SelectCommand.Parameters.AddWithValue("@code", inputCode.Trim());
				DataSet ds=new DataSet();
				da.Fill (ds);
				foreach (DataRow dr in ds.Tables[0].Rows)
				{					
					outputCode=GlobalFunc.getCorrectValue(dr[0].ToString());
					outputName=GlobalFunc.getCorrectValue(dr[1].ToString());
					if(inputCode.Trim()==outputCode.Trim())
						return GlobalFunc.getCodeName(outputCode,outputName);
				}
				return string.Empty;
			}
			catch(Exception ex)
			{
				ex.ToString();
				return string.Empty;
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}
		}
		/// <summary>
		/// Loads every row of the table chosen by nType into cbxDest as getCodeName(code, name). It
		/// uses the first two columns, which matters for select * tables. An unlisted nType leaves
		/// the SQL empty, so the query fails and the error is swallowed.
		/// </summary>
		public static void initComboBox(ComboBox cbxDest,int nType)
		{
			string strSql=string.Empty;		
			string tempCode=string.Empty;
			string tempName=string.Empty;
			string connString=DBConnection.GetParameter(); 
			
			switch(nType)
			{
				case (int)codeType.TRANSAC:
					strSql="select * from TRANSAC";
					break;
				case (int)codeType.TRANSF:
					strSql="select * from TRANSF";
					break;
				case (int)codeType.UNIT:
					strSql="select * from UNIT";
					break;
				case (int)codeType.CURR:
					strSql="select CURR_CODE,CURR_NAME from CURR";
					break;
				case (int)codeType.CUSTOMS:
					strSql="select * from CUSTOMS";
					break;
				case (int)codeType.COUNTRY:
					strSql="select * from COUNTRY";
					break;	
				case (int)codeType.WRAPTYPE:
					strSql="select * from Wrap_type";
					break;
				case (int)codeType.USERTO:
					strSql="select * from USER_TO";
					break;	
				case (int)codeType.PORT:
					strSql="select * from PORT";
					break;					
				case (int)codeType.CUTMODE:
					strSql="select * from LEVYTYPE";
					break;				
				case (int)codeType.LEVYMODE:
					strSql="select * from LEVYMODE";
					break;				
				case (int)codeType.DISTRICT:
					strSql="select * from DISTRICT";
					break;
				case (int)codeType.TRADEMODE:
					strSql="select TRADE_MODE,ABBR_TRADE from TRADE";
					break;
				case (int)codeType.FEEMARK://费用标记
					strSql="select * from FEE_MARK";
					break;
				case (int)codeType.OTHERMARK://其它标记
					strSql="select * from OTHER_MARK";
					break;
				case (int)codeType.INSURMARK:
					strSql="select * from INSUR_MARK";
					break;
				case (int)codeType.LICENSED://许可证
					strSql="select * from LICENSED";
					break;	
				case (int)codeType.CONTAMODEL://集装箱型号
					strSql="select * from CONTA_MODEL";
					break;
				case (int)codeType.LCTYPE://付款方式
					strSql="select * from LC_TYPE";
					break;
				case (int)codeType.TRADENAME://查询收发货人
					strSql="select TRADE_CO,FULL_CO from Company";
					connString=DBConnection.GetCompany();
					break;
			}
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				conn.ConnectionString=connString;
				conn.Open();
				OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
				DataSet ds=new DataSet();
				da.Fill (ds);
				// Items are cleared only after Fill succeeds, so if the open or fill throws, the
				// combo keeps its old items.
				cbxDest.Items.Clear();
				foreach (DataRow dr in ds.Tables[0].Rows)
				{	
					tempCode=GlobalFunc.getCorrectValue(dr[0].ToString());
					tempName=GlobalFunc.getCorrectValue(dr[1].ToString());
					cbxDest.Items.Add(GlobalFunc.getCodeName(tempCode,tempName));
				}
			}
			catch(Exception ex)
			{
				ex.ToString();
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}
		}
		/// <summary>
		/// 根据收发货人的名称获取收发货人的代码
		/// </summary>
		/// <param name="tradeName">收发货人的名称</param>
		public static void GetTradeCode(string tradeName,ComboBox cbxDest)
		{
			string strSql="SELECT TRADE_CO FROM Company where FULL_CO=?";
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				conn.ConnectionString=DBConnection.GetCompany();
				conn.Open();
				OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
				da.SelectCommand.Parameters.AddWithValue("@FULL_CO", tradeName ?? string.Empty);
				DataSet ds=new DataSet();
				da.Fill (ds);
				cbxDest.Items.Clear();
				foreach (DataRow dr in ds.Tables[0].Rows)
				{	
					cbxDest.Text=GlobalFunc.getCorrectValue(dr[0].ToString());
				}								
			}
			catch(Exception ex)
			{
				ex.ToString();
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}
		}
		/// <summary>
		/// 根据收发货人的代码获取收发货人的名称
		/// </summary>
		/// <param name="tradeCode">收发货人的代码</param>
		public static void GetTradeName(string tradeCode,ComboBox cbxDest)
		{
			string strSql="SELECT FULL_CO FROM Company where TRADE_CO=?";
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				conn.ConnectionString=DBConnection.GetCompany();
				conn.Open();
				OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
				da.SelectCommand.Parameters.AddWithValue("@TRADE_CO", tradeCode ?? string.Empty);
				DataSet ds=new DataSet();
				da.Fill (ds);
				cbxDest.Items.Clear();
				foreach (DataRow dr in ds.Tables[0].Rows)
				{	
					cbxDest.Text=GlobalFunc.getCorrectValue(dr[0].ToString());
				}				
			}
			catch(Exception ex)
			{
				ex.ToString();
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}
		}
		/// <summary>
		/// A ten-character code is reduced to its sixth character, index 5; any other length is
		/// looked up whole. For "1234567890" the key is "6", and a CO_OWNERSH of X gives "X(6)".
		/// Only the first row is used, no row gives empty, and errors are rethrown.
		/// </summary>
		public static string GetCoType(string tradeCO)
		{
			if(tradeCO==null || tradeCO==string.Empty) return string.Empty;
			string co_owner = string.Empty ;
			if(tradeCO.Length==10) co_owner=tradeCO.Substring(5,1);
			else co_owner = tradeCO;
			string strSql="SELECT CO_OWNERSH FROM CO_TYPE where CO_OWNER=?";
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				conn.ConnectionString=DBConnection.GetParameter();
				conn.Open();
				OleDbDataAdapter da=new OleDbDataAdapter (strSql,conn);
				da.SelectCommand.Parameters.AddWithValue("@CO_OWNER", co_owner);
				DataSet ds=new DataSet();
				da.Fill (ds);
				foreach (DataRow dr in ds.Tables[0].Rows)
				{					 
					return GlobalFunc.getCorrectValue(dr[0].ToString())+"("+co_owner+")";
				}
				return string.Empty;
			}
			catch(Exception ex)
			{
				throw ex;			 
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}
		}
		/// <summary>
		/// Null or empty becomes the four-character string "null"; anything else is returned as is.
		/// </summary>
		public static string GetCorrectSQL(string input)
		{
			if(input==null || input== string.Empty)
				return "null";
			return input;
		}
		/// <summary>
		/// Weights containers by model: "L" adds 2, "S" adds 1, and any other model, including
		/// lowercase, adds nothing. Two "L" and one "S" give "5".
		/// </summary>
		public static string  GetContainerCount(clsCustomsFormSet entryHead)
		{
			int returnValue=0;
			clsCustomsContainerSet container;
			for(int i=0;i<entryHead.ContainerList.Count;i++)
			{
				container=(clsCustomsContainerSet)entryHead.ContainerList[i];
				if(container.Container_model=="L") returnValue+=2;
				if(container.Container_model=="S") returnValue+=1;
			}
			return returnValue.ToString();
		}
		/// <summary>
		/// Concatenates Docu_code values with no separator. The duplicate test is a substring
		/// search on the text built so far: "A","B","A" gives "AB", and a later "B" is skipped even
		/// after "AB".
		/// </summary>
		public static string GetCertificate(clsCustomsFormSet entryHead)
		{
			string returnValue=string.Empty;
			clsCustomsFormCertificatesSet certificate;
			for(int i=0;i<entryHead.Certificates.Count;i++)
			{
				certificate=(clsCustomsFormCertificatesSet)entryHead.Certificates[i];
				if(certificate.Docu_code!=null && returnValue.IndexOf(certificate.Docu_code)<0)
					returnValue+= certificate.Docu_code;
			}
			return returnValue;
		}
		/// <summary>
		/// Returns "0" when the g_name and code_t pair is found in the classify database, otherwise
		/// in the complex database, and "1" when neither has it. "1" is also returned for null
		/// input, empty fields and any error. A null field is not caught by the empty checks and
		/// goes to the query.
		/// </summary>
		public static string GetClassMark(clsCustomsFormListSet entryList)
		{
			if(entryList==null) return "1";
			if(entryList.g_name==string.Empty ||  entryList.code_t==string.Empty ) return "1";			
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				string strSql="select G_NAME,CODE_T from classify  where g_name=? and code_t=?"	;
				conn.ConnectionString=DBConnection.GetClassify();
				conn.Open();
				OleDbDataAdapter da=new OleDbDataAdapter ();
				OleDbCommand cmd=new OleDbCommand (strSql,conn);
				da.SelectCommand  = cmd;
				cmd.Parameters.Add("@g_name",OleDbType.Char).Value = entryList.g_name;
				cmd.Parameters.Add("@code_t",OleDbType.Char).Value = entryList.code_t;
				DataSet ds=new DataSet();
				da.Fill (ds);
				foreach (DataRow dr in ds.Tables[0].Rows)
				{					
					return "0";
				}
				strSql="select G_NAME,CODE_T from complex  where g_name=? and code_t=?"	;
				// OleDbConnection will not accept a new ConnectionString while open, so it is
				// closed before switching to the complex database.
				conn.Close();
				conn.ConnectionString=DBConnection.GetComplex();
				conn.Open();
				da=new OleDbDataAdapter ();
				cmd=new OleDbCommand (strSql,conn);
				da.SelectCommand  = cmd;
				cmd.Parameters.Add("@g_name",OleDbType.Char).Value = entryList.g_name;
				cmd.Parameters.Add("@code_t",OleDbType.Char).Value = entryList.code_t;
				ds=new DataSet();
				da.Fill (ds);
				foreach (DataRow dr in ds.Tables[0].Rows)
				{					
					return "0";
				}
				return "1";
			}
			catch(Exception ex)
			{
				ex.ToString();
				return "1";				
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}						
		}
		/// <summary>
		/// Turns the typed combo text into a LIKE search and fills cbxDest with "name(code)" items.
		/// The first character picks the column: a digit searches codes by prefix, ASCII searches
		/// strEnNameField, and anything else searches strCnNameField. Returns 1 when nothing is
		/// searched or exactly one item results; returns 0 for no items or several.
		/// </summary>
		public static int setCombox(ComboBox cbxDest,
			string strCodeField,
			string strCnNameField,
			string strEnNameField,
			string strTableName,
			string strSort,
			string strWhere)
		{
			// Nothing is searched while the list is open, for blank text, or when the text has
			// both "(" and ")" past index 0, the shape of an item already chosen.
			if(cbxDest.DroppedDown) return 1;
			string keyText = cbxDest.Text;
			keyText = keyText.Trim();
			int keylen = keyText.Length;
			if(keylen > 0)
			{
				int rightIndex = keyText.IndexOf(")");
				int leftIndex = keyText.IndexOf("(");
				if(rightIndex > 0 && leftIndex > 0)
				{
					return 1;
				}
			}
			else
			{
				return 1;
			}
			int keyType = 0; // 0 为数字 1 为汉字 2 为英文
			// Typing "85" searches codes with "85%". "steel" searches strEnNameField with
			// "%steel%". Text starting with a CJK character searches strCnNameField the same way.
			char firstChar = keyText[0];
			if(( firstChar>= '0'&& firstChar <= '9') )
			{
				keyType = 0;
			}
			else if( firstChar>= '\0' && firstChar <= 128)
			{
				keyType = 2;
			}
			else
			{
				keyType = 1;
			} 
			// Called on strWhere without a null check, so callers pass "" when there is no filter.
			strWhere = strWhere.Trim();

			string strQuery = "";
			string keyPattern = "";
			switch (keyType)
			{
				case 0 :
					strQuery = "Select "+strCodeField+","+strCnNameField+
						" From "+strTableName+" where "+
						strCodeField+" like ? ";
					keyPattern = keyText + "%";
					break;
				case 1 :
					strQuery = "Select "+strCodeField+","+strCnNameField+
						" From "+strTableName+" where "+
						strCnNameField+" like ? ";
					keyPattern = "%" + keyText + "%";
					break;
				default :
					strQuery = "Select "+strCodeField+","+strCnNameField+
						" From "+strTableName+" where "+
						strEnNameField+" like ? ";
					keyPattern = "%" + keyText + "%";
					break;
			}

			// Field names, table, where and sort text go into the SQL as given; only the typed key
			// is bound. strSort is appended directly, so it must carry its own leading space, for
			// example " order by X".
			if(!strWhere.Equals(""))
			{
				strQuery = strQuery + " AND ("+ strWhere+") ";
			}
			strQuery += strSort;
			try
			{
				string sqlConnString = string.Empty;
				string originalCode = string.Empty;
				string originalName = string.Empty;
				// The switch on the table name is exact and case-sensitive: only "COMPANY",
				// "COMPLEX" and "CLASSIFY" move off the parameter database.
				switch(strTableName)
				{
					case "COMPANY":
						sqlConnString = DBConnection.GetCompany();
						break;
					case "COMPLEX":
						sqlConnString = DBConnection.GetComplex();
						break;
					case "CLASSIFY":
						sqlConnString = DBConnection.GetClassify();
						break;
					default:
						sqlConnString = DBConnection.GetParameter();
						break;
				}
				OleDbConnection conn = new OleDbConnection();
				try
				{
					conn.ConnectionString = sqlConnString;					
					conn.Open();
					OleDbCommand cmd = new OleDbCommand();
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = strQuery;
					cmd.Parameters.AddWithValue("@key", keyPattern);
					cmd.Connection = conn;
					OleDbDataReader reader = cmd.ExecuteReader();
					cbxDest.Items.Clear();				
					while(reader.Read())
					{
						originalCode = reader[0].ToString();
						originalName = reader[1].ToString();

						// Rows missing a code or a name are skipped, so every item has the
						// name(code) shape that getCodeOrName parses.
						if(originalCode.Equals("")||originalName.Equals(""))
						{
							continue;
						}
						cbxDest.Items.Add(originalName+"("+originalCode+")");
					}
				}
				catch (Exception ee)
				{
                    throw ee;
				}
				finally
				{
					if(conn.State != ConnectionState.Closed)
						conn.Close();
				}
				int count = cbxDest.Items.Count;
				if(count == 0)
				{
					cbxDest.Text = "";
					return 0;
				}
				// A single match is written straight into the text. Several matches open the list
				// with the first selected, and the method then falls through to return 0.
				if(count == 1)
				{
					cbxDest.Text = cbxDest.Items[0].ToString();
					return 1;
				}
				else
				{
					cbxDest.DroppedDown = true;
					cbxDest.SelectedIndex = 0;
				}
			}
			catch (Exception e)
			{
                throw e;
			}
			return 0;
		}

		/// <summary>
		/// Counts bytes under Encoding.Default, not characters, so a non-ASCII character can count
		/// as more than one toward length. Null passes. "abc" passes for a length of 3 and fails
		/// for 2.
		/// </summary>
		public static bool CheckLength(string checkString,int length)
		{
			if(checkString == null) return true;
			byte[] byteStr = System.Text.Encoding.Default.GetBytes(checkString);
			if(byteStr.Length>length)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		/// <summary>
		/// True when complex has a row with this CODE_T and CODE_S. An empty or null CODE_T gives
		/// false, and a null CODE_S is searched as empty. A query error returns true.
		/// </summary>
		public static bool CheckComplex(string codeT,string codeS)
		{
			if(codeT==string.Empty || codeT==null) 
				return false;
			if ( codeS==null) codeS=string.Empty;
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				string strSql="select count(*) from complex where CODE_T=? and CODE_S=?"	;
				conn.ConnectionString=DBConnection.GetComplex();
				conn.Open();
				OleDbCommand cmd =new OleDbCommand (strSql,conn);
				cmd.Parameters.Add("@CODE_T",OleDbType.Char).Value = codeT;
				cmd.Parameters.Add("@CODE_S",OleDbType.Char).Value = codeS;
				int row=(int)cmd.ExecuteScalar();
				if(row>0)
				{
					return true;
				}
				return false;
			}
			catch(Exception ex)
			{
				ex.ToString();
				return true;
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}			
		}
		/// <summary>
		/// False only when the query succeeds and finds no Company row for the code. Empty input
		/// and errors both return true.
		/// </summary>
		public static bool CheckCompany(string CompanyCode)
		{
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				if(CompanyCode==null || CompanyCode==string.Empty) return true;
				string strSql="select count(*) from Company where TRADE_CO=?"	;
				conn.ConnectionString=DBConnection.GetCompany();
				conn.Open();
				OleDbCommand cmd =new OleDbCommand (strSql,conn);			
				cmd.Parameters.AddWithValue("@TRADE_CO", CompanyCode);
				int row=(int)cmd.ExecuteScalar();
				if(row>0)
				{
					return true;
				}
				return false;
			}
			catch(Exception ex)
			{
				ex.ToString();
				return true;
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}			
		}		
		/// <summary>
		/// Splits "name(code)" using the last parentheses: "US Dollar(USD)" gives "USD" for CODE
		/// and "US Dollar" otherwise, and "A(b)(C)" gives code "C" and name "A(b)". Text not ending
		/// in ")", text whose last "(" is at index 0 or missing, and "abc()" all give the name,
		/// whatever nType is.
		/// </summary>
		public static string getCodeOrName(string strSource,int nType)
		{
			if(strSource == "")
			{
				return "";
			}
			string _code = "";
			string _name = "";
			if(strSource.LastIndexOf(")")!= strSource.Length-1)
			{
				_name = strSource;
				_code="";
			}
			else if(strSource.LastIndexOf("(") <  1)
			{
				_name = strSource;
				_code = "";
			}
			else
			{		
				_code = strSource.Substring(strSource.LastIndexOf("(")+1, strSource.LastIndexOf(")")-strSource.LastIndexOf("(")-1);
				_name = strSource.Substring(0,strSource.LastIndexOf("("));
			}
			if(_code.Equals(""))
			{
				return _name;
			}
			if(nType == CODE)
			{
				return _code;
			}

			return _name;
		}
		/// <summary>
		/// True when FORM_HEAD_REL has the default pre_entry_id row for "I" or "E". Any other flag
		/// leaves the SQL empty, so the command throws and the catch returns false.
		/// </summary>
		public static bool CheckDefault(string ieFlag)
		{
			string strSql=string.Empty; 
			if(ieFlag=="I")
				strSql="select count(*) from FORM_HEAD_REL where pre_entry_id='" + inputDefault +"'";
			if(ieFlag=="E")
				strSql="select count(*) from FORM_HEAD_REL where pre_entry_id='" + outputDefault +"'";
			OleDbConnection conn = new OleDbConnection();			
			try
			{
				conn.ConnectionString=connectionString;
				conn.Open();
				OleDbCommand cmd =new OleDbCommand (strSql,conn);
				int row=(int)cmd.ExecuteScalar();
				if(row==0)
				{
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
				ex.ToString();
				return false;
			}
			finally
			{
				if(conn.State==ConnectionState.Open) conn.Close ();
			}			
		}		
		/// <summary>
		/// Removes rows in place from the form's three lists, so callers see the pruned form. Each
		/// RemoveAt is followed by i-- so the element that shifts into slot i is checked next.
		/// Removing index 1 of [a,b,c] moves c to index 1, which is then tested.
		/// </summary>
		public static void ClearEmptyItem(clsCustomsFormSet entryHead)
		{		
			for(int i=0;i<entryHead.FormLists.Count;i++)
			{
				clsCustomsFormListSet entryList=(clsCustomsFormListSet)entryHead.FormLists[i];
				// A list row is removed only when g_no, code_t and g_name all equal string.Empty.
				// A null field does not match, so such a row is kept.
				if(entryList.g_no==string.Empty && entryList.code_t==string.Empty && entryList.g_name==string.Empty)
				{
					entryHead.FormLists.RemoveAt(i);
					i--;
				}
			}			
			for(int i=0;i<entryHead.Certificates.Count;i++)
			{
				clsCustomsFormCertificatesSet certificate=(clsCustomsFormCertificatesSet)entryHead.Certificates[i];
				// A certificate is removed if any of Cert_code, Docu_code or Order_no is null or
				// empty.
				if(certificate.Cert_code==string.Empty || certificate.Cert_code==null || certificate.Docu_code==string.Empty || certificate.Docu_code==null || 
					certificate.Order_no==string.Empty || certificate.Order_no==null ) 
				{
					entryHead.Certificates.RemoveAt(i);				
					i--;
				}
			}
			
			for(int i=0;i<entryHead.ContainerList.Count;i++)
			{
				clsCustomsContainerSet container=(clsCustomsContainerSet)entryHead.ContainerList[i];
				// A container is removed if its number, model or weight is null or empty, so
				// GetContainerCount afterwards counts only complete containers.
				if(container.Container_no==string.Empty || container.Container_no==null || container.Container_model==string.Empty || container.Container_model==null ||
					container.Container_wt ==string.Empty || container.Container_wt==null) 
				{
					entryHead.ContainerList.RemoveAt(i);				
					i--;
				}
			}			
		}
	 
	}
}
