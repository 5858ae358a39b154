/*
 * Holds one document record as four public string fields with no logic; every field starts null.
 */
namespace telberix.Customs
{
    /// <summary>
    /// 随附单证
    /// </summary>
    public class clsCustomsFormCertificatesSet
    {

        #region 变量

        public string pre_entry_id;
        public string Order_no;
        public string Docu_code;
        public string Cert_code;

        #endregion

        public clsCustomsFormCertificatesSet()
        {
        }
    }
}
