/*
 * Normalises date and number text. strCheckDateTime reads up to three digit groups from the right
 * as day, month and year, and fills a missing year, or month, from the current date. It then pads
 * the parts to yyyy-MM-dd and checks that the date exists, returning "0000-00-00" on any failure.
 * The padding helpers and CheckDate report problems through the shared bError field instead of
 * their return values, so a result is read only after they have run. CheckNumber checks number
 * text against a total length and a count of decimals and pads the decimals with zeros; when the
 * text does not fit, it gives a zero value of the same shape.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace telberix.Customs
{
    /// <summary>
    /// 检查txt数据
    /// </summary>
    public class CheckData
    {
        #region 变量
        private int iNowDay = DateTime.Now.Day;             //当日
        /// <summary>
        /// Year and month are captured when the object is created, so a long-lived instance keeps
        /// filling in that year and month.
        /// </summary>
        private int iNowMonth = DateTime.Now.Month; //当月
        private int iNowYear = DateTime.Now.Year;   //当年
        /// <summary>
        /// bError is public and is cleared at the start of each date check, so it tells whether the
        /// last date checked was bad.
        /// </summary>
        public bool bError = false;
        #endregion
        public CheckData()
        {
        }
        /// <summary>
        /// 检查txt日期数据，把文本中错误的日期格式整理修改成yyyy-MM-dd的格式
        /// </summary>
        /// <param name="strDateTime"></param>
        /// <returns></returns>
        public string strCheckDateTime(string strDateTime)
        {
            bError = false;
            // A null argument throws here, when Length is read.
            int iStrLen = strDateTime.Length;                   //获取长度
            string strNewDate = string.Empty;
            int iDay = 0;                                       //日
            int iMonth = 0;             //月
            int iYear = 0;                      //年
            string strTempNumber = string.Empty;
            string strTemp = string.Empty;          // 临时判断
            int iFlag = 0;                                      //判断参数
            int iCount = 0;                                     //判定特殊字符参数
            #region 分割字符串为数字
            // Scans right to left, so the first number group is the day, then the month, then the
            // year. For example "2024/3/5" gives day 5, month 3, year 2024. Only the digits 0 to 9
            // count as digits, since Int32.Parse reads no others; any other character separates.
            for (int i = iStrLen - 1; i > -1; i--)
            { 
                if (strDateTime[i] >= '0' && strDateTime[i] <= '9')
                    strTempNumber = strDateTime[i].ToString() + strTempNumber;
                else
                {
                    // The separator after the first group stores the day; a separator with no
                    // digits to its right, as in a trailing "/" or two separators in a row, makes
                    // the date bad.
                    if (iFlag == 0)
                    {
                        if (!strTempNumber.Equals(string.Empty))
                        {
                            // Int32.Parse throws OverflowException on a digit run too long for
                            // int, and nothing here catches it.
                            iDay = Int32.Parse(strTempNumber);
                            iFlag += 1;
                        }
                        else
                        {
                            bError = true;
                            return "0000-00-00";
                        }
                    }
                    else if (iFlag == 1)
                    {
                        if (!strTempNumber.Equals(string.Empty))
                        {
                            iMonth = Int32.Parse(strTempNumber);
                            iFlag += 1;
                        }
                        else
                        {
                            bError = true;
                            return "0000-00-00";
                        }
                    }
                    else if (iFlag == 2)
                    {
                        if (!strTempNumber.Equals(string.Empty))
                        {
                            iYear = Int32.Parse(strTempNumber);
                            iFlag += 1;
                        }
                        else
                        {
                            bError = true;
                            return "0000-00-00";
                        }
                    }
                    strTempNumber = string.Empty;
                    iCount++;
                }
            }

            #endregion
            //如果为3则表示全部检查完毕
            if (iFlag == 3)
                return "0000-00-00";
            else
            {
                #region 取得分割后最后一个剩余数字
                // If iFlag reached 3 in the loop, a third separator stood left of the year, as in
                // "x2024/3/5", and the date was rejected just above. Otherwise the digits left of
                // the leftmost separator fill the next part: the year after two separators, the
                // month after one.
                if (iFlag == 2)
                {
                    if (!strTempNumber.Equals(string.Empty))
                    {
                        iYear = Int32.Parse(strTempNumber);
                        iFlag += 1;
                    }     
                }
                else if (iFlag == 1)
                {
                    // With nothing left of the separator, as in "/5", iFlag stays at 1 and the
                    // final else rejects the text.
                    if (!strTempNumber.Equals(string.Empty))
                    {
                        iMonth = Int32.Parse(strTempNumber);
                        iFlag += 1;
                    }      
                }
                else if (iFlag == 0)//表示未分割过两种情况，长度为2，长度为1
                {
                    // One or two digits with no separator are read as a day in the current month.
                    // Above 31, the digits are split, so "45" becomes month 4, day 5. Empty text
                    // is a bad date.
                    if (iStrLen > 0 && iStrLen < 3)
                    {
                        if (iCount > 0)
                            return "0000-00-00";
                        // Only digits can be here, since any other character would have raised
                        // iFlag or returned.
                        iDay = Int32.Parse(strDateTime);
                        if (iDay == 0)
                            iDay = 1;
                        if (iDay < 32)
                        {
                            // iDay is 1 to 31 here; CheckDate tells whether the day exists in the
                            // current month.
                            strNewDate = iNowYear + "-" + GetFormStr(iNowMonth) + "-" + GetFormStr(iDay);
                            if (!bError && CheckDate(strNewDate))
                                return strNewDate;
                            else
                                return "0000-00-00";
                        }
                        else
                        {
                            //不需要特殊处理，直接修改为月就可以了。
                            strTemp = strDateTime.Substring(0, 1);
                            // The first digit is the month and the second the day, so "40" gives
                            // day 0 and CheckDate rejects it.
                            iMonth = Int32.Parse(strTemp);
                            strTemp = strDateTime.Substring(1, 1);
                            iDay = Int32.Parse(strTemp);
                            strNewDate = iNowYear + "-" + GetFormStr(iMonth) + "-" + GetFormStr(iDay);
                            if (!bError && CheckDate(strNewDate))
                                return strNewDate;
                            else
                                return "0000-00-00";
                        }
                    }
                    else
                    {
                        // Three or more digits with no separator, such as "12345", are rejected
                        // rather than split.
                        bError = true;
                        return "0000-00-00";
                    }
                }
                #endregion
                if (iFlag == 3)
                {
                    // With all three parts, "24/2/30" gives year 2024, month 02 and day 30, and
                    // CheckDate then rejects February 30.
                    strNewDate = GetFormYear(iYear) + "-" + GetFormMonth(iMonth) + "-" + GetFormDay(iDay);
                    if (!bError && CheckDate(strNewDate))
                        return strNewDate;
                    else
                        return "0000-00-00";
                }
                //补足年的数字
                else if (iFlag == 2)
                {
                    // One separator gives month and day in iNowYear, so "3/5" becomes March 5 of
                    // that year.
                    strNewDate = GetFormYear(iNowYear) + "-"  + GetFormMonth(iMonth) + "-" + GetFormDay(iDay);
                    if (!bError && CheckDate(strNewDate))
                        return strNewDate;
                    else
                        return "0000-00-00";
                }
                else
                    return "0000-00-00";
            }
        }
        #region 补足日期中的4位数字
        /// <summary>
        /// 日期检查，返回日期
        /// </summary>
        private string GetFormStr(int iDate)
        {
            // Pads to two digits: 5 gives "05" and 0 gives "00"; values over 99 come back whole.
            if (iDate > 9)
                return iDate.ToString();
            return "0" + iDate.ToString();
         }
        /// <summary>
        /// 日期检查
        /// </summary>
        private string GetFormDay(int iDay)
        {
            // Only upper bounds are checked here; CheckDate then rejects a day or month of 0 and a
            // day past the end of its month.
            if (iDay > 31)
            {
                bError = true;
                return "00";
            }
            return GetFormStr(iDay);
        }
        /// <summary>
        /// 月检查
        /// </summary>
        private string GetFormMonth(int iMonth)
        {
            if (iMonth > 12)
            {
                bError = true;
                return "00"; 
            }
            return GetFormStr(iMonth);
        }
        /// <summary>
        /// 年检查
        /// </summary>
        private string GetFormYear(int iYear)
        {
            // Years above 2999 are rejected here; the rest get their century from GetFormYearStr.
            if (iYear > 2999)
            {
                bError = true;
                return "0000";
            }
            return GetFormYearStr(iYear);
        }
        /// <summary>
        /// 日期是否存在，如2月30日、0月不存在；不存在时置bError
        /// </summary>
        private bool CheckDate(string strDate)
        {
            DateTime dtDate;
            // The exact pattern with the invariant culture fails on a day or month that does not
            // exist, such as February 29 outside a leap year or month 00.
            if (!DateTime.TryParseExact(strDate, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtDate))
                bError = true;
            // bError is not cleared here, so an error set earlier by a padding helper also makes
            // this return false.
            return !bError;
        }
        #endregion
        /// <summary>
        /// 获取年数字串
        /// </summary>
        /// <param name="iYear"></param>
        /// <returns></returns>
        private string GetFormYearStr(int iYear)
        {
            // Int32.Parse has already dropped leading zeros, so "05" counts as one digit and gives
            // 2005, "0024" gives 2024 and "0" gives 2000.
            int iLen = iYear.ToString().Length;
            if (iLen == 4)
                return iYear.ToString();
            else if (iLen == 1)
                return (2000 + iYear).ToString();
            else if (iLen == 2)
            {
                // Two-digit years above 80 fall in the 1900s, so 95 gives 1995; 80 and below fall
                // in the 2000s, so 80 gives 2080.
                if (iYear > 80)
                    return (1900 + iYear).ToString();
                else
                    return (2000 + iYear).ToString();
            }
            else
            {
                // Three-digit years, such as 999, are rejected.
                bError = true;
                return "0000";
            }
        }
        /// <summary>
        /// 对文本进行数值处理AllLength总数字长度，LittleLength小数长度
        /// </summary>
        /// <param name="strNumber"></param>
        /// <param name="AllLength"></param>
        /// <param name="LittleLength"></param>
        /// <returns></returns>
        public string CheckNumber(string strNumber,int AllLength,int LittleLength)
        {
            // Counts dots first, then is reused for the dot's one-based position, 0 when there is
            // none.
            int DotLength = 0;          //小数点长度为小数长度加1
            int Length = strNumber.Length;  //数字字符长度
            //先检查1否都是数字,如果不全是数字则变为o 再看考虑)了几个)., 如果多于1个小数点则设为0
            foreach (char c in strNumber)
            {
                // Char.IsNumber also accepts non-ASCII numeric characters, not only 0 to 9; any
                // other character, a sign or space included, gives the zero value.
                if (Char.IsNumber(c) || c.Equals('.'))
                {
                    if (c.Equals('.'))
                        DotLength++;
                }
                else
                {
                    // The zero value is "0" with no decimals, otherwise "0." plus LittleLength
                    // zeros, such as "0.00" for 2.
                    if (LittleLength == 0)
                        return "0";
                    else
                        return "0." + GetFormLengthStr("0", LittleLength);
                }
            }
            if (DotLength > 1)
                if (LittleLength == 0)
                    return "0";
                else
                    return "0." + GetFormLengthStr("0", LittleLength);
            else
            {
                if (LittleLength == 0)
                {
                    // Whole numbers pass unchanged if no longer than AllLength: ("123",5,0) gives
                    // "123", but "12.5" gives "0".
                    if (Length <= AllLength && DotLength == 0)
                        return strNumber;
                    else
                        return "0";
                }
                else//LittleLength>0
                {
                    DotLength = strNumber.IndexOf(".") + 1;
                    if (DotLength == 0)
                    {
                        // AllLength bounds the whole result, dot included: ("123",6,2) gives
                        // "123.00", while ("123",5,2) gives "0.00".
                        if (AllLength > (Length + LittleLength))
                            return strNumber + "." + GetFormLengthStr("0", LittleLength);
                    }
                    else if (DotLength == 1)
                    {
                        // A leading dot gets a 0 in front: (".5",8,2) gives "0.50".
                        if (Length <= LittleLength + 1)
                            return "0" + GetFormAllLengthStr(strNumber, LittleLength - (Length - DotLength));
                    }
                    else
                    {
                        // The whole part plus the dot must fit in AllLength minus LittleLength,
                        // and the decimals in LittleLength: ("12.3",8,2) gives "12.30", while
                        // ("12.345",8,2) gives "0.00".
                        if (Length <= AllLength && DotLength <= (AllLength - LittleLength) && (Length - DotLength) <= LittleLength)
                            return GetFormAllLengthStr(strNumber, LittleLength - (Length - DotLength));
                    }
                    // Values that fail the length checks are cleared, as in the whole-number case.
                    return "0." + GetFormLengthStr("0", LittleLength);
                }
            }
        }

        /// <summary>
        /// 按照小数处理
        /// </summary>
        /// <param name="strNumber"></param>
        /// <param name="LittleLength"></param>
        /// <returns></returns>
        private string GetFormLengthStr(string strNumber, int LittleLength)
        {
            int iLen = strNumber.Length;
            // Right-pads with zeros to LittleLength characters; text already that long is replaced
            // by LittleLength zeros, so ("0",3) gives "000".
            if (iLen >= LittleLength)
                return  new string('0',LittleLength);
            return strNumber + new string('0', LittleLength - iLen);
        }

        /// <summary>
        /// 获取总长度达到LittleLength的数字
        /// </summary>
        /// <param name="LastLittleLength">还欠缺的数量</param>
        /// <returns></returns>
        private string GetFormAllLengthStr(string strNumber,int LastLittleLength)
        {
            // LastLittleLength must not be negative or new string throws; the callers first check
            // that the decimals do not exceed LittleLength.
            return strNumber + new string('0', LastLittleLength);   
        }
    }
}
