/*
 * Holds one container record as public string fields with no logic; a new instance has every field
 * null.
 */
namespace telberix.Customs
{
   public class clsCustomsContainerSet
    {
        #region 变量

        public string pre_entry_id;
        public string Order_no;
        public string Container_no;
        public string Container_model;
        public string Container_wt;
        #endregion
        public clsCustomsContainerSet()
        {
            ;
        }
    }
}
