/*
 * Holds one goods item of an entry as public string fields with no logic of its own; every field,
 * numeric-looking ones included, is text and starts null. CheckCert reads code_t, code_s and
 * use_to from the items in the header's FormLists to find the documents each item needs.
 */
namespace telberix.Customs
{
   public class clsCustomsFormListSet
    {
        #region 变量

        public string pre_entry_id;
        public string g_no;
        /// <summary>
        /// CheckCert stops with a message if any item has this null or empty, and matches it
        /// against the complex, AREA_PRE, SPECIALC and QUATA tables.
        /// </summary>
        public string code_t;
        public string code_s;
        public string g_name;
        public string g_model;
        public string origin_country;
        public string contr_item;
        public string qty_1;
        public string g_unit;
        public string factor;
        public string unit_1;
        public string qty_conv;
        public string qty_2;
        public string unit_2;
        public string decl_price;
        public string trade_curr;
        public string trade_total;
        public string rmb_price;
        public string usd_price;
        /// <summary>
        /// When empty, CheckCert's AREA_PRE lookup leaves out its USE_TO condition.
        /// </summary>
        public string use_to;
        public string duty_value;
        public string g_process_mark;
        public string work_usd;
        public string class_mark;
        public string duty_mode;
        public string tax_type;     
        public string car_type;
        public string duty_rate;
        public string real_duty;
        public string tax_rate;
        public string real_tax;
        public string reg_rate;
        public string real_reg;
        public string real_car;
        public string duty_cut;
        public string d_rate;
        public string tax_cut;
        public string t_rate;
        public string reg_cut;
        public string r_rate;
        public string car_cut;
        public string spec_tax;
        public string entry_group;
        public string username;
        public string create_date;
        public string Prdt_no;
        public string Goods_id;
        #endregion

       public clsCustomsFormListSet()
        {

        }
    }
}
