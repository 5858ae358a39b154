/*
 * Works out which accompanying documents a customs entry needs and returns them as "code:name"
 * lines, or a message when none are needed or the header is incomplete. CheckNeedCert drives it.
 * The header check reads the district and the licence codes the trade mode permits for the entry's
 * direction. Each item's licence codes then come from the complex table, are cut down to the
 * permitted ones, and are adjusted one by one through AREA_PRE and SPECIALC lookups. The methods
 * hand data to each other through private fields rather than parameters, so order matters:
 * _districtType, _notLimitCode and _permitLicenses are set from the header before the item walk,
 * _entryList names the current item for the per-item queries, and _allLicenses gathers every
 * item's codes for TranslateCert.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace telberix.Customs
{
    public class CheckCert
    {
        private string _connectionString;
        /// <summary>
        /// Either "1", when the entry's district is marked with DISTRICT_T "1", or empty; it is set
        /// in CheckTradeMo, picks the TRADE_MO query and is bound into the AREA_PRE query.
        /// </summary>
        private string _districtType;
        /// <summary>
        /// True when TRADE_MO has a row for the entry's trade mode; item codes are filtered and
        /// checked only then.
        /// </summary>
        private bool _notLimitCode;
        /// <summary>
        /// Licence codes the trade mode permits in the entry's direction, one character per code;
        /// item codes not in it are dropped.
        /// </summary>
        private string _permitLicenses;
        private clsCustomsFormSet _entryHead;
        private clsCustomsFormListSet _entryList;
        /// <summary>
        /// The current item's codes, first the raw CONTROL_MA text, then only the permitted ones.
        /// </summary>
        private string _needLicenses;
        /// <summary>
        /// The code now under check; CheckUseTo may replace it with an AREA_PRE value.
        /// </summary>
        private string _checkLicenses;
        /// <summary>
        /// Distinct codes for the current item; emptied before each item.
        /// </summary>
        private string _totalLicenses;
        /// <summary>
        /// Distinct codes over all items. It is set empty only here, so a second CheckNeedCert call
        /// on the same instance starts from the first call's codes.
        /// </summary>
        private string _allLicenses = string.Empty;
        /// <summary>
        /// Only the header is taken; its FormLists supplies the items, and nothing is read from the
        /// database until CheckNeedCert runs.
        /// </summary>
        public CheckCert(string connectionString,clsCustomsFormSet entryHead)
        {
            _connectionString = connectionString;
            _entryHead = entryHead;
        }
        /// <summary>
        /// 判定库体各个地区代码监管方式，表头的商品号是否为空
        /// </summary>
        /// <returns></returns>
        private bool CheckEntryHeadEmpty()
        {
            // Returns false when district_code or trade_mode is null or empty, or when any item's
            // code_t is; an entry with no items passes. The loop leaves _entryList on the last
            // item.
            bool result = true ;
            if (_entryHead.district_code == null || _entryHead.district_code == string.Empty  || _entryHead.trade_mode == null || _entryHead.trade_mode == string.Empty )
            {
                result = false; return result;
            }
            else
            {
                result = true ;
                // Once any row has an empty or null code_t, the !result test keeps the result
                // false for all later rows.
                for (int i = 0; i < _entryHead.FormLists.Count; i++)
                {
                    _entryList = (clsCustomsFormListSet)_entryHead.FormLists[i];
                    if (_entryList.code_t == string.Empty || _entryList.code_t == null || !result)
                      result = false  ; else  result = true ;
                 }
                return result;
            }

        }
        /// <summary>
        /// 查看免许可证
        /// </summary>
        /// <returns></returns>
        private bool CheckTradeMo()
        {
            // CheckDistrict runs first because it sets _districtType, which picks the query text
            // here and is later bound as DISTRICT_T in CheckUseTo.
            if (CheckDistrict())
                _districtType = "1";
            else
                _districtType = string.Empty;
            OleDbConnection oConn = new OleDbConnection();
            try
            {
                string sSQLStr;
                if (_districtType == string.Empty)
                    sSQLStr = "select * from TRADE_MO where TRADE_MODE=?";
                else
                      sSQLStr = "select * from TRADE_MO where TRADE_MODE=? and DISTRICT_T='1'";

                oConn.ConnectionString = DBConnection.GetParameter() ;
                oConn.Open();
                OleDbCommand oCmd = new OleDbCommand(sSQLStr, oConn);
                // OleDb binds each ? placeholder by position, so values must be added in the order
                // they appear in the SQL; a null trade mode is bound as empty text.
                oCmd.Parameters.AddWithValue("?", _entryHead.trade_mode ?? string.Empty);
                OleDbDataReader oRead = oCmd.ExecuteReader();

                // Only the first TRADE_MO row is used, since the loop returns on it.
                while (oRead.Read())
                {
                    //1 表示需要继续检查限定代码
                    _notLimitCode = true;
                    // Any ie_flag other than "I", null included, takes the EX_CONTROL column.
                    if (_entryHead.ie_flag == "I")
                        _permitLicenses = oRead["IM_CONTROL"].ToString();
                    else
                        _permitLicenses = oRead["EX_CONTROL"].ToString();
                    return true;
                }
             
                //-1 表示达到不能限定代码
                _notLimitCode = false;
                // With no row, _permitLicenses keeps its old value and CheckEntryHead lets the
                // check go on. CheckEntryList then adds no codes for any item, so on a first call
                // none are gathered and CheckNeedCert answers that no documents are needed.
                return false;
            }
            catch (Exception)
            {
                // Without the trade mode's licences the check cannot go on, so the error is
                // passed on to the caller of CheckNeedCert.
                throw;
            }
            finally
            {
                if (oConn.State == System.Data.ConnectionState.Open)
                    oConn.Close();
            }
        }
        /// <summary>
        /// 查询DISTRICT表
        /// </summary>
        /// <returns></returns>
        private bool CheckDistrict()
        {
            OleDbConnection oConn = new OleDbConnection();
            try
            {
                _notLimitCode = true;
                string sSQLStr = "select * from DISTRICT where DISTRICT_C=?";
                oConn.ConnectionString = DBConnection.GetParameter();
                oConn.Open();
                OleDbCommand oCmd = new OleDbCommand(sSQLStr, oConn);
                oCmd.Parameters.AddWithValue("?", _entryHead.district_code ?? string.Empty);
                OleDbDataReader oRead = oCmd.ExecuteReader();

                // Only the first DISTRICT row is read; no row, or a DISTRICT_T other than "1",
                // gives false, and CheckTradeMo then uses the query without the DISTRICT_T filter.
                while (oRead.Read())
                {
                    if (oRead["DISTRICT_T"].ToString() == "1") return true;
                    else return false;
                }
                return false;
            }
            catch (Exception)
            {
                // A database error is not raised: the district is handled as unmarked.
                return false;
            }
            finally
            {
                if (oConn.State == System.Data.ConnectionState.Open)
                    oConn.Close();
            }
        }
        /// <summary>
        /// 查询COMPLEX表获取许可证列表CONTROL_MA
        ///  特殊商品的商品要用进出口口岸、进出口日期
        ///  配额许可证用贸易国别                            这两个都放到明细表的查询中；
        ///  出口退税检查出口商品是否是退税商品用近年退税率
        ///  除上述之外其他的都是表体的数据，用表体数据
        /// </summary>
        /// <returns></returns>
        private bool CheckControlMa()
        {          
            string sSQLStr = string.Empty;
            OleDbConnection oConn = new OleDbConnection();
            OleDbCommand oCmd;
            OleDbDataReader oRead;
            // Without code_s the match is on code_t alone, and both the second placeholder and its
            // value are left out so the positional binding still lines up.
            if (_entryList.code_s == string.Empty || _entryList.code_s == null)
            {
                sSQLStr = "select CONTROL_MA from complex where code_t=?";
            }
            else
            {
                sSQLStr = "select CONTROL_MA " +  " from complex where code_t=? and code_s=?";
            }
            try
            {
                // CONTROL_MA comes from the store named by DBConnection.GetComplex, the only query
                // here that does not use GetParameter.
                oConn.ConnectionString = DBConnection.GetComplex();
                oConn.Open();
                oCmd = new OleDbCommand(sSQLStr, oConn);
                oCmd.Parameters.AddWithValue("?", _entryList.code_t ?? string.Empty);
                if (_entryList.code_s != string.Empty && _entryList.code_s != null)
                    oCmd.Parameters.AddWithValue("?", _entryList.code_s);
                oRead = oCmd.ExecuteReader();
                // Only the first matching row's CONTROL_MA is taken; no row returns false, and
                // CheckEntryList then clears _needLicenses.
                while (oRead.Read())
                {
                    _needLicenses = oRead["CONTROL_MA"].ToString();
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // An item whose commodity could not be read is not taken as needing no licences.
                throw;
            }
            finally
            {
                if (oConn.State == System.Data.ConnectionState.Open)
                    oConn.Close();
            }
           
        }
        /// <summary>
        /// 需要活着不需要许可证
        /// </summary>
        private void CheckNeedLicenses()
        {
            // Starts true for each item and stays false for the rest of it once a code's SPECIALC
            // check hits; it gates the extra code "4" below.
            bool unrestricted = true;
            for (int iCount = 0; iCount < _needLicenses.Length; iCount++)
            {
                _checkLicenses = _needLicenses.Substring(iCount, 1);
                // CheckUseTo may replace _checkLicenses with the DOCU_CO_MO value from AREA_PRE
                // before the tests below look at it.
                CheckUseTo();
                // Any value other than a single space is added to _totalLicenses once; values
                // other than "S" get the SPECIALC check first.
                if (_checkLicenses != " ")
                {
                    if (_checkLicenses == "S")
                    {
                        if (_checkLicenses == "O" && _entryHead.ie_flag == "I")
                        {
                            ;//商检监管条件 生活品
                        }
                        else if (_checkLicenses == "O" && _entryHead.ie_flag == "E")
                        {
                            if (CheckQuota())
                                unrestricted = false;
                        }
                    }
                    else
                    {
                        // A SPECIALC row for this item's code_t and code_s with the header's
                        // trade_co marks the item as restricted.
                        if (CheckSpecialc())
                            unrestricted = false;
                    }
                    // IndexOf tests the whole value, so a longer AREA_PRE value is added unless
                    // that exact run is already present.
                    if (_totalLicenses.IndexOf(_checkLicenses) < 0)
                        _totalLicenses = _totalLicenses + _checkLicenses;
                     }
                else
                     {
                     // Reached only for a space. An export to trade_country "502" with code_t from
                     // 7200000 to 7400000 inclusive, in an item with no SPECIALC hit so far, adds
                     // code "4". int.Parse throws on a code_t that is not an integer, and that
                     // error reaches the caller of CheckNeedCert.
                     if (unrestricted && _entryHead.ie_flag == "E" && int.Parse(_entryList.code_t) >= 7200000 && int.Parse(_entryList.code_t) <= 7400000 && _entryHead.trade_country =="502" )
                         {   
                            _checkLicenses = "4";
                            if (_totalLicenses.IndexOf(_checkLicenses) < 0)
                                    _totalLicenses = _totalLicenses + _checkLicenses;
                         }
                
                }

                
            }

            // This item's codes join those of the earlier items, each code kept once.
            _allLicenses = _allLicenses + _totalLicenses;
            // Passing the same string twice drops repeats, so "ABA" becomes "AB".
            _allLicenses = FindSameString(_allLicenses, _allLicenses);
        }   
        /// <summary>
        /// 检查表体是否还有商品需要查询许可证
        /// </summary>
        private void CheckEntryList()
        {
            for (int iCount = 0; iCount < _entryHead.FormLists.Count; iCount++)
            {
                // _entryList is a shared field; CheckControlMa, CheckUseTo and the quota checks
                // all read the current item through it.
                _entryList = (clsCustomsFormListSet)_entryHead.FormLists[iCount];
                //检查是否需要验证码
                if (CheckControlMa())
                {
                    // Items are filtered only when the trade mode was found in TRADE_MO; otherwise
                    // they add no codes.
                    if (_notLimitCode)
                    {
                        // Keeps the item's codes that the trade mode permits, in the item's order:
                        // CONTROL_MA "ABC" with permitted "CA" gives "AC".
                        _needLicenses = FindSameString(_needLicenses, _permitLicenses);
                        _totalLicenses = "";
                        CheckNeedLicenses();
                    }
                }
                else
                    _needLicenses = "";
            }
        }

        /// <summary>
        /// 转换为汉字最终显示
        /// </summary>
        /// <returns></returns>
        private string TranslateCert()
        {
            string strLicenced = string.Empty;
            string strCode = string.Empty;
            string sSQLStr = string.Empty;
            OleDbConnection oConn = new OleDbConnection();
            try
            {
                oConn.ConnectionString = DBConnection.GetParameter();
                oConn.Open();
                // One connection serves every lookup; each character of _allLicenses is looked up
                // in LICENSED by DOCU_CODE.
                for (int i = 0; i < _allLicenses.Length;  i ++)
                {
                    strCode = _allLicenses.Substring(i, 1);
                    sSQLStr = "select DOCU_CODE,DOCU_NAME from LICENSED where DOCU_CODE=?";    
                    OleDbCommand oCmd = new OleDbCommand(sSQLStr, oConn);
                    oCmd.Parameters.AddWithValue("?", strCode);
                    OleDbDataReader oRead = oCmd.ExecuteReader();
                    // Each matching row adds a "code:name" line, so codes "AB" with both found
                    // give "A:nameA\nB:nameB"; a code with no row adds nothing.
                    while (oRead.Read())
                         if (oRead["DOCU_CODE"].ToString() == strCode)
                         {
                             // No newline is added before the first code found, whatever its
                             // position.
                             if (strLicenced == string.Empty)
                                 strLicenced = oRead["DOCU_CODE"].ToString();
                             else
                                 strLicenced = strLicenced + "\n" + oRead["DOCU_CODE"].ToString();
                             strLicenced = strLicenced + ":" + oRead["DOCU_NAME"].ToString();
                         }
                    // Closed on each pass so the next code's command runs on a connection with no
                    // open reader.
                    oRead.Close();
                }
                // Empty when no code was found, which CheckNeedCert turns into the no-documents
                // message.
                return strLicenced;
            }
            catch (Exception)
            {
                // A failed lookup is not taken as needing no documents, or fewer.
                throw;
            }
            finally
            {
                if (oConn.State == System.Data.ConnectionState.Open)
                    oConn.Close();
            }             
        }
        /// <summary>
        /// 查看AREA_PRE的许可证使用范围 
        /// </summary>
        /// <returns></returns>
        private bool CheckUseTo()
        {
            string sSQLStr = string.Empty;
            OleDbConnection oConn = new OleDbConnection();
            OleDbCommand oCmd;
            OleDbDataReader oRead;
            // With use_to empty, the USE_TO condition and its bound value are both left out.
            if (_entryList.use_to == null || _entryList.use_to == string.Empty )
            {
                sSQLStr = "select DOCU_CO_MO from AREA_PRE where TRADE_MODE=? and DOCU_CODE=? and DISTRICT_T=? and GOODS_T1<=? and GOODS_T2>= ? and GOODS_S1<=? and GOODS_S2>= ?";
            }
            else
            {
                sSQLStr = "select DOCU_CO_MO from AREA_PRE where TRADE_MODE=? and DOCU_CODE=? and DISTRICT_T=? and GOODS_T1<=? and GOODS_T2>= ? and GOODS_S1<=? and GOODS_S2>= ? and USE_TO=?";                   
            }
            try
            {
                oConn.ConnectionString = DBConnection.GetParameter();
                oConn.Open();
                oCmd = new OleDbCommand(sSQLStr, oConn);
                // Values go in placeholder order: trade mode, the code under check, district type,
                // code_t twice for the GOODS_T1 to GOODS_T2 range, code_s twice for GOODS_S1 to
                // GOODS_S2, then use_to when set.
                oCmd.Parameters.AddWithValue("?", _entryHead.trade_mode ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _checkLicenses ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _districtType ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _entryList.code_t ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _entryList.code_t ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _entryList.code_s ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _entryList.code_s ?? string.Empty);
                if (_entryList.use_to != null && _entryList.use_to != string.Empty)
                    oCmd.Parameters.AddWithValue("?", _entryList.use_to);
                oRead = oCmd.ExecuteReader();
                while (oRead.Read())
                {
                    // Only the first AREA_PRE row counts; CheckNeedLicenses uses the replaced
                    // _checkLicenses, not this return value.
                    _checkLicenses = oRead["DOCU_CO_MO"].ToString();
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // An error leaves _checkLicenses as it was, so the code from CONTROL_MA is kept.
                return false;
            }
            finally
            {
                if (oConn.State == System.Data.ConnectionState.Open)
                    oConn.Close();
            }
        }
        /// <summary>
        /// 特殊商品确定是否需要限制清单管理
        /// </summary>
        /// <returns></returns>
        private bool CheckSpecialc()
        {
            string sSQLStr = string.Empty;
            OleDbConnection oConn = new OleDbConnection();
            OleDbCommand oCmd;
            int oRc;
            sSQLStr = "select count(*) from SPECIALC where CODE_T =? and  CODE_S =? and TRADE_CO =?";
            try
            {
                oConn.ConnectionString = DBConnection.GetParameter();
                oConn.Open();
                oCmd = new OleDbCommand(sSQLStr, oConn);
                oCmd.Parameters.AddWithValue("?", _entryList.code_t ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _entryList.code_s ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _entryHead.trade_co ?? string.Empty);
                // The count object is unboxed straight to int; any error, a count of another type
                // included, is caught below and read as no match.
                oRc =(int) oCmd.ExecuteScalar();
                if (oRc > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (oConn.State == System.Data.ConnectionState.Open)
                    oConn.Close();
            }
        }
        /// <summary>
        /// 检查是否超过配额
        /// </summary>
        /// <returns></returns>
        private bool CheckQuota()
        {
            string sSQLStr = string.Empty ;
            OleDbConnection oConn = new OleDbConnection();
            OleDbCommand oCmd;
            int iRc;
            // Same count test as CheckSpecialc, but against QUATA and keyed by the header's
            // trade_country instead of trade_co.
            sSQLStr = "select count(*) from QUATA where CODE_T =? and  CODE_S =? and COUNTRY_CO =?";
            try
            {
                oConn.ConnectionString = DBConnection.GetParameter();
                oConn.Open();
                oCmd = new OleDbCommand(sSQLStr, oConn);
                oCmd.Parameters.AddWithValue("?", _entryList.code_t ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _entryList.code_s ?? string.Empty);
                oCmd.Parameters.AddWithValue("?", _entryHead.trade_country ?? string.Empty);
                iRc = (int)oCmd.ExecuteScalar();
                if (iRc > 0)
                    return true;//需要检查是否超过配额
                else
                    return false;//不需要检查是否超过配额
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (oConn.State == System.Data.ConnectionState.Open)
                    oConn.Close();
            }
        }

        /// <summary>
        /// 判断source中，包含在des中的字符
        /// </summary>
        /// <param name="source"></param>
        /// <param name="des"></param>
        public string FindSameString(string source, string des)
        {
            // Keeps each character of source that also occurs in des, once each, in first-seen
            // order. StartsWith covers position 0 and IndexOf > 0 covers the rest, so together
            // they test presence anywhere. For example ("ABCA", "CAX") gives "AC".
            string tempString = "";

            for (int i = 0; i < source.Length; i++)
                {
                    if (des.StartsWith(source.Substring(i, 1)))
                    {
                        if (tempString.IndexOf(source.Substring(i, 1)) < 0)
                            tempString = tempString + source.Substring(i, 1);
                    }
                    else if (des.IndexOf(source.Substring(i, 1)) > 0)
                    {
                        if (tempString.IndexOf(source.Substring(i, 1)) < 0)
                            tempString = tempString + source.Substring(i, 1);
                    }
                }
            return tempString;
        }
        //总过程法
        /// <summary>
        /// 1、entryhead
        /// 2、entrylist
        /// 查单证
        /// </summary>
        private string CheckEntryHead()
        {
            // An empty return means the header passed and the item walk should run; any other text
            // is the final answer.
            if (!CheckEntryHeadEmpty())
                return  "地区代码,监管方式,货主地区,各个表体商品号不能为空";

            CheckTradeMo();
            // A trade mode found with no permitted codes ends the check, since no item code could
            // pass the FindSameString filter.
            if (_notLimitCode && _permitLicenses == string.Empty)
                return "不需要随附单据";
            return string.Empty;

        }
        /// <summary>
        /// 查看随附单据
        /// </summary>
        /// <returns></returns>
        public string CheckNeedCert()
        {
            // The header check must run first because it sets _districtType, _notLimitCode and
            // _permitLicenses, which the item walk reads.
            string result = CheckEntryHead();
            //先检查表头
            if (result.Length > 0)
                return result;

            // Errors from CheckTradeMo, CheckControlMa, TranslateCert and int.Parse in
            // CheckNeedLicenses are not caught here and reach the caller.
            CheckEntryList();
            result = TranslateCert();
            if (result.Length > 0)
                return result;
            return "不需要随附单据";
        }

    }
}
