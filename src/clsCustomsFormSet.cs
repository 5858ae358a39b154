/*
 * Loads, saves and deletes one customs declaration kept in the OLE DB tables form_head_rel,
 * FORM_LIST_REL, Container_Number, FORM_CERTIFICATE and CUSTOMS_RESULT, all keyed by pre_entry_id.
 * A read fills the public header fields from one header row, then appends detail rows to three
 * ArrayLists as clsCustomsFormListSet, clsCustomsContainerSet and clsCustomsFormCertificatesSet
 * objects. A save updates or inserts the header, and each detail save replaces that table's rows
 * for the current pre_entry_id with the list contents. Every method opens and closes its own
 * connection from strConnString, so that string must be set before any call.
 */
using System;
using System.Collections;
using System.Data; 
using System.Data.OleDb;
using System.Globalization;

namespace telberix.Customs
{
	/// <summary>
	/// 报关单表头、表体商品、集装箱及随附单证的读取、保存与删除。
	/// </summary>
	public class clsCustomsFormSet
	{
		/// <summary>
		/// Header columns of form_head_rel held as text. getCustomsFormDataFromDataBase fills them,
		/// giving an empty string for a NULL column, and SetCustomsFormToDatabase writes them back,
		/// quoted except for the numeric ones sent through PreIntString. ie_flag is only compared
		/// case-insensitively with the stored row before saving; the update never rewrites it.
		/// </summary>
		public string ie_flag;
		public string base_id;
		public string base_date;
		public string base_mark;
		public string base_error;
		public string entry_id;
		/// <summary>
		/// The key shared by every table here. The detail save methods write this field, not each
		/// item's own pre_entry_id, into every inserted row. SetCustomsFormToDatabase uses it in
		/// its lookup, its update's where clause and its insert, so it must be set before any save.
		/// </summary>
		public string pre_entry_id;
		public string id_chk;
		public string customs_co;
		public string i_e_port;
		public string distinate_port;
		public string traf_name;
		public string traf_mode;
		public string co_owner;
		public string trade_co;
		public string trade_name;
		public string district_code;
		public string owner_name;
		public string owner_code;
		public string agent_name;
		public string agent_code;
		public string payment_mark;
		public string contr_no;
		/// <summary>
		/// One of the fields written unquoted. in_ratio, ex_source, fee_rate, other_rate,
		/// insur_rate, pack_no, gross_wt, net_wt, items_no and service_fee must each be empty or
		/// parse as a decimal. Otherwise PreIntString throws while the save statements are being
		/// built.
		/// </summary>
		public string in_ratio;
		public string bill_no;
		public string trade_country;
		public string trade_mode;
		public string cut_mode;
		public string pay_mode;
		public string duty_print;
		public string trans_mode;
		public string ex_source;
		public string pay_way;
		public string fee_mark;
		public string other_mark;
		public string insur_mark;
		public string fee_curr;
		public string fee_rate;
		public string other_curr;
		public string other_rate;
		public string insur_curr;
		public string insur_rate;
		public string pack_no;
		public string gross_wt;
		public string net_wt;
		public string wrap_type;
		public string license_no;
		public string appr_no;
		public string manual_no;
		public string i_e_date;
		public string d_date;
		public string chk_er;
		public string note_s;
		public string items_no;
		public string r_date;
		public string exam_er;
		public string rechk_er;
		public string rel_er;
		public string cert_mark;
		public string cert_flag;
		public string Process_mark;
		public string service_fee;
		public string return_code;
		public string Return_name;
		public string type_er;
		public string entry_group;
		public string is_status;
		public string username;
		public string create_date;
		public string del_flag;
		public string Edi_flag;
		public string P_date;
		public string Depot_code;
		public string Customs_field;
		public string Entry_type;
		public string qc_pass_id;
		public string h_reserve_field;
		public string check_date;
		public string sub_status;
		public string Decl_port;
		public string Bp_no;
		public string Voyage_no;
		public string Relative_id;
		public string Bonded_no;
		public string Declare_no;
		public string Edi_remark;
		public string Partner_id;
		public string Relative_manual_no;
		public string Receive_flag;
		public string Hash_sign;
		public string Input_no;
		/// <summary>
		/// Goods lines of the declaration, in the order they were read (g_no ascending) or added.
		/// Loading appends without clearing. Saving casts each element to clsCustomsFormListSet, so
		/// an element of another type makes the save throw before its commit.
		/// </summary>
		public ArrayList FormLists=new ArrayList();
		/// <summary>
		/// Container rows, read in Order_no order and written back in list order. Each element must
		/// be a clsCustomsContainerSet, or SetCustomsContainersToDatabase throws on the cast before
		/// its commit.
		/// </summary>
		public ArrayList ContainerList=new ArrayList();
		/// <summary>
		/// Attached certificate rows, read in Order_no order. SetCustomsCertificatesToDatabase
		/// casts every element to clsCustomsFormCertificatesSet.
		/// </summary>
		public ArrayList Certificates=new ArrayList();

		public RecordStatus nRecordStatus =RecordStatus.OTHER;

		/// <summary>
		/// Every method builds its own OleDbConnection from this string. It stays empty unless the
		/// one-argument constructor or a direct assignment sets it.
		/// </summary>
		public string strConnString="";

		public clsCustomsFormSet(string strConn)
		{
			strConnString=strConn;
		}

		/// <summary>
		/// Leaves strConnString empty, so it has to be assigned before any database method runs.
		/// </summary>
		public clsCustomsFormSet()
		{
		}

		/// <summary>
		/// 通过预录入编号获报关单全部信息
		/// </summary>
		/// <param name="pre_entry_id">预录入编号</param>
		/// <returns></returns>
		public bool getCustomsForm(string pre_entry_id)
		{
			// Only the header lookup decides whether the declaration exists; the three detail
			// loads below add whatever rows they find and do not fail on none, but a detail load
			// that fails throws.
			if(!getCustomsFormDataFromDataBase(pre_entry_id))
				throw new System.Exception("指定编号的单据不存在");
			// The header lookup has already succeeded when the detail loads run. They append to
			// FormLists, ContainerList and Certificates without clearing them, so a second call on
			// the same object repeats every detail row.
			getCustomsFormListDataFormDatabase(pre_entry_id);
			getCustomsContainersDataFormDatabase(pre_entry_id);
			getCustomsCertificatesDataFormDatabase(pre_entry_id);
			// Never returns false: a missing header throws above, and a failing detail load throws
			// out of its own method.
			return true;
		}

		/// <summary>
		/// 通过预录入编号获单证表头信息
		///	表(报关单):form_head_rel
		/// </summary>
		/// <param name="billNumber">预录入编号</param>
		/// <returns></returns>
		public bool getCustomsFormDataFromDataBase(string billNumber)
		{
			// Each header column is named explicitly, and the reads below look them up by the same
			// names. A new column is read only when it is added both here and to the assignment
			// block.
			string strSqlQuery="select " ;
			strSqlQuery+=" ie_flag ,";
			strSqlQuery+=" base_id,";
			strSqlQuery+=" base_date,";
			strSqlQuery+=" base_mark,";
			strSqlQuery+=" base_error,";
			strSqlQuery+=" entry_id,";
			strSqlQuery+=" pre_entry_id,";
			strSqlQuery+=" id_chk,";
			strSqlQuery+=" customs_co,";
			strSqlQuery+=" i_e_port,";
			strSqlQuery+=" distinate_port,";
			strSqlQuery+=" traf_name,";
			strSqlQuery+=" traf_mode,";
			strSqlQuery+=" co_owner,";
			strSqlQuery+=" trade_co,";
			strSqlQuery+=" trade_name,";
			strSqlQuery+=" district_code,";
			strSqlQuery+=" owner_name,";
			strSqlQuery+=" owner_code,";
			strSqlQuery+=" agent_name,";
			strSqlQuery+=" agent_code,";
			strSqlQuery+=" payment_mark,";
			strSqlQuery+=" contr_no,";
			strSqlQuery+=" in_ratio,";
			strSqlQuery+=" bill_no,";
			strSqlQuery+=" trade_country,";
			strSqlQuery+=" trade_mode,";
			strSqlQuery+=" cut_mode,";
			strSqlQuery+=" pay_mode,";
			strSqlQuery+=" duty_print,";
			strSqlQuery+=" trans_mode,";
			strSqlQuery+=" ex_source,";
			strSqlQuery+=" pay_way,";
			strSqlQuery+=" fee_mark,";
			strSqlQuery+=" other_mark,";
			strSqlQuery+=" insur_mark,";
			strSqlQuery+=" fee_curr,";
			strSqlQuery+=" fee_rate,";
			strSqlQuery+=" other_curr,";
			strSqlQuery+=" other_rate,";
			strSqlQuery+=" insur_curr,";
			strSqlQuery+=" insur_rate,";
			strSqlQuery+=" pack_no,";
			strSqlQuery+=" gross_wt,";
			strSqlQuery+=" net_wt,";
			strSqlQuery+=" wrap_type,";
			strSqlQuery+=" license_no,";
			strSqlQuery+=" appr_no,";
			strSqlQuery+=" manual_no,";
			strSqlQuery+=" i_e_date,";
			strSqlQuery+=" d_date,";
			strSqlQuery+=" chk_er,";
			strSqlQuery+=" note_s,";
			strSqlQuery+=" items_no,";
			strSqlQuery+=" r_date,";
			strSqlQuery+=" exam_er,";
			strSqlQuery+=" rechk_er,";
			strSqlQuery+=" rel_er,";
			strSqlQuery+=" cert_mark,";
			strSqlQuery+=" cert_flag,";
			strSqlQuery+=" Process_mark,";
			strSqlQuery+=" service_fee,";
			strSqlQuery+=" return_code,";
			strSqlQuery+=" Return_name,";
			strSqlQuery+=" type_er,";
			strSqlQuery+=" entry_group,";
			strSqlQuery+=" is_status,";
			strSqlQuery+=" username,";
			strSqlQuery+=" create_date,";
			strSqlQuery+=" del_flag,";
			strSqlQuery+=" Edi_flag,";
			strSqlQuery+=" P_date,";
			strSqlQuery+=" Depot_code,";
			strSqlQuery+=" Customs_field,";
			strSqlQuery+=" Entry_type,";
			strSqlQuery+=" qc_pass_id,";
			strSqlQuery+=" h_reserve_field,";
			strSqlQuery+=" check_date,";
			strSqlQuery+=" sub_status,";
			strSqlQuery+=" Decl_port,";
			strSqlQuery+=" Bp_no,";
			strSqlQuery+=" Voyage_no,";
			strSqlQuery+=" Relative_id,";
			strSqlQuery+=" Bonded_no,";
			strSqlQuery+=" Declare_no,";
			strSqlQuery+=" Edi_remark,";
			strSqlQuery+=" Partner_id,";
			strSqlQuery+=" Relative_manual_no,";
			strSqlQuery+=" Receive_flag,";
			strSqlQuery+=" Hash_sign,";
			strSqlQuery+=" Input_no";

			
			
				
			// Filters on the single key. If several rows share it, only the first row read fills
			// the fields.
			strSqlQuery+=" FROM form_head_rel where pre_entry_id='"+GlobalFunc.getSqlString(billNumber)+"'";
		
			// The connection is created before the try block, so the finally block can still reach
			// it when Open or the query throws.
			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;
			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand(strSqlQuery,conn);
				OleDbDataReader dataReader=cmd.ExecuteReader();
				// Only one row is read. On a miss no field is touched, so values left from an
				// earlier load or assignment remain as they were.
				if(dataReader.Read())
				{
					ie_flag = this.getValue(dataReader["ie_flag"]);
					base_id = this.getValue(dataReader["base_id"]);
					base_date = this.getValue(dataReader["base_date"]);
					base_mark = this.getValue(dataReader["base_mark"]);
					base_error = this.getValue(dataReader["base_error"]);
					entry_id = this.getValue(dataReader["entry_id"]);
					// Overwrites the key field with the stored text, which the later save methods
					// then use as the key.
					pre_entry_id = this.getValue(dataReader["pre_entry_id"]);
					id_chk = this.getValue(dataReader["id_chk"]);
					customs_co = this.getValue(dataReader["customs_co"]);
					i_e_port = this.getValue(dataReader["i_e_port"]);
					distinate_port = this.getValue(dataReader["distinate_port"]);
					traf_name = this.getValue(dataReader["traf_name"]);
					traf_mode = this.getValue(dataReader["traf_mode"]);
					co_owner = this.getValue(dataReader["co_owner"]);
					trade_co = this.getValue(dataReader["trade_co"]);
					trade_name = this.getValue(dataReader["trade_name"]);
					district_code = this.getValue(dataReader["district_code"]);
					owner_name = this.getValue(dataReader["owner_name"]);
					owner_code = this.getValue(dataReader["owner_code"]);
					agent_name = this.getValue(dataReader["agent_name"]);
					agent_code = this.getValue(dataReader["agent_code"]);
					payment_mark = this.getValue(dataReader["payment_mark"]);
					contr_no = this.getValue(dataReader["contr_no"]);
					in_ratio = this.getValue(dataReader["in_ratio"]);
					bill_no = this.getValue(dataReader["bill_no"]);
					trade_country = this.getValue(dataReader["trade_country"]);
					trade_mode = this.getValue(dataReader["trade_mode"]);
					cut_mode = this.getValue(dataReader["cut_mode"]);
					pay_mode = this.getValue(dataReader["pay_mode"]);
					duty_print = this.getValue(dataReader["duty_print"]);
					trans_mode = this.getValue(dataReader["trans_mode"]);
					ex_source = this.getValue(dataReader["ex_source"]);
					pay_way = this.getValue(dataReader["pay_way"]);
					fee_mark = this.getValue(dataReader["fee_mark"]);
					other_mark = this.getValue(dataReader["other_mark"]);
					insur_mark = this.getValue(dataReader["insur_mark"]);
					fee_curr = this.getValue(dataReader["fee_curr"]);
					fee_rate = this.getValue(dataReader["fee_rate"]);
					other_curr = this.getValue(dataReader["other_curr"]);
					other_rate = this.getValue(dataReader["other_rate"]);
					insur_curr = this.getValue(dataReader["insur_curr"]);
					insur_rate = this.getValue(dataReader["insur_rate"]);
					pack_no = this.getValue(dataReader["pack_no"]);
					gross_wt = this.getValue(dataReader["gross_wt"]);
					net_wt = this.getValue(dataReader["net_wt"]);
					wrap_type = this.getValue(dataReader["wrap_type"]);
					license_no = this.getValue(dataReader["license_no"]);
					appr_no = this.getValue(dataReader["appr_no"]);
					manual_no = this.getValue(dataReader["manual_no"]);
					i_e_date = this.getValue(dataReader["i_e_date"]);
					d_date = this.getValue(dataReader["d_date"]);
					chk_er = this.getValue(dataReader["chk_er"]);
					note_s = this.getValue(dataReader["note_s"]);
					items_no = this.getValue(dataReader["items_no"]);
					r_date = this.getValue(dataReader["r_date"]);
					exam_er = this.getValue(dataReader["exam_er"]);
					rechk_er = this.getValue(dataReader["rechk_er"]);
					rel_er = this.getValue(dataReader["rel_er"]);
					cert_mark = this.getValue(dataReader["cert_mark"]);
					cert_flag = this.getValue(dataReader["cert_flag"]);
					Process_mark = this.getValue(dataReader["Process_mark"]);
					service_fee = this.getValue(dataReader["service_fee"]);
					return_code = this.getValue(dataReader["return_code"]);
					Return_name = this.getValue(dataReader["Return_name"]);
					type_er = this.getValue(dataReader["type_er"]);
					entry_group = this.getValue(dataReader["entry_group"]);
					is_status = this.getValue(dataReader["is_status"]);
					username = this.getValue(dataReader["username"]);
					create_date = this.getValue(dataReader["create_date"]);
					del_flag = this.getValue(dataReader["del_flag"]);
					Edi_flag = this.getValue(dataReader["Edi_flag"]);
					P_date = this.getValue(dataReader["P_date"]);
					Depot_code = this.getValue(dataReader["Depot_code"]);
					Customs_field = this.getValue(dataReader["Customs_field"]);
					Entry_type = this.getValue(dataReader["Entry_type"]);
					qc_pass_id = this.getValue(dataReader["qc_pass_id"]);
					h_reserve_field = this.getValue(dataReader["h_reserve_field"]);
					check_date = this.getValue(dataReader["check_date"]);
					sub_status = this.getValue(dataReader["sub_status"]);
					Decl_port = this.getValue(dataReader["Decl_port"]);
					Bp_no = this.getValue(dataReader["Bp_no"]);
					Voyage_no = this.getValue(dataReader["Voyage_no"]);
					Relative_id = this.getValue(dataReader["Relative_id"]);
					Bonded_no = this.getValue(dataReader["Bonded_no"]);
					Declare_no = this.getValue(dataReader["Declare_no"]);
					Edi_remark = this.getValue(dataReader["Edi_remark"]);
					Partner_id = this.getValue(dataReader["Partner_id"]);
					Relative_manual_no = this.getValue(dataReader["Relative_manual_no"]);
					Receive_flag = this.getValue(dataReader["Receive_flag"]);
					Hash_sign = this.getValue(dataReader["Hash_sign"]);
					Input_no = this.getValue(dataReader["Input_no"]);
					// The reader is closed on both branches before returning; the finally block
					// still runs afterwards and closes the connection.
					dataReader.Close();
					return true;
				}
				else
				{
					dataReader.Close();
					return false;
				}
			}
			catch(System.Exception e)
			{
				// A failure while reading is only written to the console, and control falls
				// through to the final return false.
				System.Console.Write(e.ToString());
			}
			finally
			{
				// Runs after either return and after the catch, so the connection is closed on
				// every path out of the method.
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
			// Reached only after an exception, since both reader branches return earlier: the
			// declaration was not read.
			return false;
		}

		//报关单表体容器数据
		public void getCustomsContainersDataFormDatabase(string pre_entry_id)
		{
			// Rows are sorted by Order_no, so ContainerList holds them in that sequence, and
			// SetCustomsContainersToDatabase writes them back in the same order.
			string strSqlQuery="select pre_entry_id, Order_no";
			strSqlQuery+= ",Container_no, Container_wt";
			strSqlQuery+= ",Container_model ";
			strSqlQuery+=" from Container_Number where pre_entry_id='"+GlobalFunc.getSqlString(pre_entry_id)+"' order by Order_no asc";

			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;
			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand(strSqlQuery,conn);
				OleDbDataReader dataReader=cmd.ExecuteReader();
				clsCustomsContainerSet container;
				while(dataReader.Read())
				{
					// A new object is made for each row, since the list keeps references and
					// reusing one object would leave every entry holding the last row.
					container=new clsCustomsContainerSet();
					container.pre_entry_id = this.getValue(dataReader["pre_entry_id"]);
					container.Order_no = this.getValue(dataReader["Order_no"]);
					container.Container_no = this.getValue(dataReader["Container_no"]);
					container.Container_wt = this.getValue(dataReader["Container_wt"]);
					container.Container_model = this.getValue(dataReader["Container_model"]);
					ContainerList.Add(container);
				}
				dataReader.Close();	
			}
			catch(System.Exception e)
			{
				// Logged and rethrown, so getCustomsForm fails instead of returning true. Any rows
				// appended before the failure stay in ContainerList.
				System.Console.Write(e.ToString());
				throw;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}

		//报关单表体商品数据
		public void getCustomsFormListDataFormDatabase(string pre_entry_id)
		{
			// The selected columns are the same, in the same order, as those in
			// SetCustomsFormListToDatabase's insert. order by g_no asc puts FormLists in
			// item-number order.
			string strSqlQuery="select pre_entry_id, g_no, code_t, code_s, g_name, g_model";
			strSqlQuery+= ", origin_country, contr_item, qty_1, g_unit, factor, unit_1, qty_conv, qty_2, unit_2";
			strSqlQuery+= ", decl_price, trade_curr, trade_total, rmb_price, usd_price, use_to, duty_value";
			strSqlQuery+= ", g_process_mark, work_usd, class_mark, duty_mode, tax_type, car_type, duty_rate";
			strSqlQuery+= ", real_duty, tax_rate, real_tax, reg_rate, real_reg, real_car, duty_cut, d_rate, tax_cut";
			strSqlQuery+= ", t_rate, reg_cut, r_rate, car_cut, spec_tax, entry_group, username, create_date";
			strSqlQuery+= ", Prdt_no, Goods_id ";
			strSqlQuery+= " from FORM_LIST_REL where pre_entry_id='"+GlobalFunc.getSqlString(pre_entry_id)+"' order by g_no asc";

			
			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;
			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand(strSqlQuery,conn);
				OleDbDataReader dataReader=cmd.ExecuteReader();
				clsCustomsFormListSet entryList;
				while(dataReader.Read())
				{
					// Every column is stored as text through getValue, including numeric ones such
					// as qty_1 and decl_price. A NULL amount becomes "" and is saved back as NULL
					// by PreIntString.
					entryList=new clsCustomsFormListSet();
					entryList.pre_entry_id = this.getValue(dataReader["pre_entry_id"]);
					entryList.g_no = this.getValue(dataReader["g_no"]);
					entryList.code_t = this.getValue(dataReader["code_t"]);
					entryList.code_s = this.getValue(dataReader["code_s"]);
					entryList.g_name = this.getValue(dataReader["g_name"]);
					entryList.g_model = this.getValue(dataReader["g_model"]);
					entryList.origin_country = this.getValue(dataReader["origin_country"]);
					entryList.contr_item = this.getValue(dataReader["contr_item"]); 
					entryList.qty_1 = this.getValue(dataReader["qty_1"]);
					entryList.g_unit = this.getValue(dataReader["g_unit"]);
					entryList.factor = this.getValue(dataReader["factor"]);
					entryList.unit_1 = this.getValue(dataReader["unit_1"]); 
					entryList.qty_conv = this.getValue(dataReader["qty_conv"]);
					entryList.qty_2 = this.getValue(dataReader["qty_2"]); 
					entryList.unit_2 = this.getValue(dataReader["unit_2"]);
					entryList.decl_price = this.getValue(dataReader["decl_price"]); 
					entryList.trade_curr = this.getValue(dataReader["trade_curr"]);
					entryList.trade_total = this.getValue(dataReader["trade_total"]); 
					entryList.rmb_price = this.getValue(dataReader["rmb_price"]);
					entryList.usd_price = this.getValue(dataReader["usd_price"]); 
					entryList.use_to = this.getValue(dataReader["use_to"]);
					entryList.duty_value = this.getValue(dataReader["duty_value"]); 
					entryList.g_process_mark = this.getValue(dataReader["g_process_mark"]);
					entryList.work_usd = this.getValue(dataReader["work_usd"]); 
					entryList.class_mark = this.getValue(dataReader["class_mark"]);
					entryList.duty_mode = this.getValue(dataReader["duty_mode"]); 
					entryList.tax_type = this.getValue(dataReader["tax_type"]);
					entryList.car_type = this.getValue(dataReader["car_type"]); 
					entryList.duty_rate = this.getValue(dataReader["duty_rate"]);
					entryList.real_duty = this.getValue(dataReader["real_duty"]); 
					entryList.tax_rate = this.getValue(dataReader["tax_rate"]);
					entryList.real_tax = this.getValue(dataReader["real_tax"]); 
					entryList.reg_rate = this.getValue(dataReader["reg_rate"]);
					entryList.real_reg = this.getValue(dataReader["real_reg"]); 
					entryList.real_car = this.getValue(dataReader["real_car"]);
					entryList.duty_cut = this.getValue(dataReader["duty_cut"]); 
					entryList.d_rate = this.getValue(dataReader["d_rate"]);
					entryList.tax_cut = this.getValue(dataReader["tax_cut"]); 
					entryList.t_rate = this.getValue(dataReader["t_rate"]);
					entryList.reg_cut = this.getValue(dataReader["reg_cut"]); 
					entryList.r_rate = this.getValue(dataReader["r_rate"]);
					entryList.car_cut = this.getValue(dataReader["car_cut"]); 
					entryList.spec_tax = this.getValue(dataReader["spec_tax"]);
					entryList.entry_group = this.getValue(dataReader["entry_group"]); 
					entryList.username = this.getValue(dataReader["username"]);
					entryList.create_date = this.getValue(dataReader["create_date"]);
					entryList.Prdt_no = this.getValue(dataReader["Prdt_no"]); 
					entryList.Goods_id = this.getValue(dataReader["Goods_id"]); 
					FormLists.Add(entryList);
				}
				dataReader.Close();
			}
			catch(System.Exception e)
			{
				// A list that failed to load must not pass for an empty one, which a later save
				// would write back over the stored lines.
				System.Console.Write(e.ToString());
				throw;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}

		//报关单表体随附单证数据
		public void getCustomsCertificatesDataFormDatabase(string pre_entry_id)
		{
			// Reads the four certificate columns sorted by Order_no, so Certificates keeps that
			// order for a later save.
			string strSqlQuery="select pre_entry_id, Order_no,";
			strSqlQuery+= "Docu_code, Cert_code";
			strSqlQuery+=" from FORM_CERTIFICATE where pre_entry_id='"+GlobalFunc.getSqlString(pre_entry_id)+"' order by Order_no asc";

			OleDbConnection conn=new OleDbConnection();
		

			try
			{
				// Unlike the other methods, this one sets the connection string inside the try
				// block. An ill-formed string is therefore logged by the catch below before it is
				// rethrown.
				conn.ConnectionString=this.strConnString;
				conn.Open();
				OleDbCommand cmd=new OleDbCommand(strSqlQuery,conn);
				OleDbDataReader dataReader=cmd.ExecuteReader();
				clsCustomsFormCertificatesSet certificate;
				while(dataReader.Read())
				{
					certificate=new clsCustomsFormCertificatesSet();
					certificate.pre_entry_id = this.getValue(dataReader["pre_entry_id"]);
					certificate.Order_no = this.getValue(dataReader["Order_no"]);
					certificate.Docu_code = this.getValue(dataReader["Docu_code"]);
					certificate.Cert_code = this.getValue(dataReader["Cert_code"]);
					Certificates.Add(certificate);
				}
				dataReader.Close();
			}
			catch(System.Exception e)
			{
				// Logged and rethrown, as in the container load. Rows already appended to
				// Certificates before the failure are kept.
				System.Console.Write(e.ToString());
				throw;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}
		/// <summary>
		/// 报关单资料存入报关单表头表
		/// </summary>
		/// <returns></returns>
		public bool SetCustomsFormToDatabase()
		{
			
			//如果报关单中的预录入号存在，先检查是否与当前的报关单的类型相同
			string strSqlQuery=" select pre_entry_id,ie_flag from form_head_rel where pre_entry_id ='"+GlobalFunc.getSqlString(pre_entry_id)+"'";
			//更新报关单表头
			string strSqlUpdate="update form_head_rel set ";
			// The update sets every header column except ie_flag, which the lookup below has
			// already matched. It also sets pre_entry_id to the same value its where clause
			// selects on.
			strSqlUpdate+="base_id = '"+GlobalFunc.getSqlString(base_id)+"'";
			strSqlUpdate+=",base_date = '"+GlobalFunc.getSqlString(base_date)+"'";
			strSqlUpdate+=",base_mark = '"+GlobalFunc.getSqlString(base_mark)+"'";
			strSqlUpdate+=",base_error = '"+GlobalFunc.getSqlString(base_error)+"'";
			strSqlUpdate+=",entry_id = '"+GlobalFunc.getSqlString(entry_id)+"'";
			strSqlUpdate+=",pre_entry_id = '"+GlobalFunc.getSqlString(pre_entry_id)+"'";
			strSqlUpdate+=",id_chk = '"+GlobalFunc.getSqlString(id_chk)+"'";
			strSqlUpdate+=",customs_co = '"+GlobalFunc.getSqlString(customs_co)+"'";
			strSqlUpdate+=",i_e_port = '"+GlobalFunc.getSqlString(i_e_port)+"'";
			strSqlUpdate+=",distinate_port = '"+GlobalFunc.getSqlString(distinate_port)+"'";
			strSqlUpdate+=",traf_name = '"+GlobalFunc.getSqlString(traf_name)+"'";
			strSqlUpdate+=",traf_mode = '"+GlobalFunc.getSqlString(traf_mode)+"'";
			strSqlUpdate+=",co_owner = '"+GlobalFunc.getSqlString(co_owner)+"'";
			strSqlUpdate+=",trade_co = '"+GlobalFunc.getSqlString(trade_co)+"'";
			strSqlUpdate+=",trade_name = '"+GlobalFunc.getSqlString(trade_name)+"'";
			strSqlUpdate+=",district_code = '"+GlobalFunc.getSqlString(district_code)+"'";
			strSqlUpdate+=",owner_name = '"+GlobalFunc.getSqlString(owner_name)+"'";
			strSqlUpdate+=",owner_code = '"+GlobalFunc.getSqlString(owner_code)+"'";
			strSqlUpdate+=",agent_name = '"+GlobalFunc.getSqlString(agent_name)+"'";
			strSqlUpdate+=",agent_code = '"+GlobalFunc.getSqlString(agent_code)+"'";
			strSqlUpdate+=",payment_mark = '"+GlobalFunc.getSqlString(payment_mark)+"'";
			strSqlUpdate+=",contr_no = '"+GlobalFunc.getSqlString(contr_no)+"'";
			// Numeric columns are written without quotes. An empty in_ratio becomes the literal
			// null and is stored as NULL, while text such as "abc" throws FormatException here.
			// Because these statements are built before the try block, that error leaves the
			// method instead of becoming false.
			strSqlUpdate+=",in_ratio ="+GlobalFunc.getSqlString(this.PreIntString(in_ratio))+"";
			strSqlUpdate+=",bill_no = '"+GlobalFunc.getSqlString(bill_no)+"'";
			strSqlUpdate+=",trade_country = '"+GlobalFunc.getSqlString(trade_country)+"'";
			strSqlUpdate+=",trade_mode = '"+GlobalFunc.getSqlString(trade_mode)+"'";
			strSqlUpdate+=",cut_mode = '"+GlobalFunc.getSqlString(cut_mode)+"'";
			strSqlUpdate+=",pay_mode = '"+GlobalFunc.getSqlString(pay_mode)+"'";
			strSqlUpdate+=",duty_print = '"+GlobalFunc.getSqlString(duty_print)+"'";
			strSqlUpdate+=",trans_mode = '"+GlobalFunc.getSqlString(trans_mode)+"'";
			strSqlUpdate+=",ex_source ="+GlobalFunc.getSqlString(this.PreIntString(ex_source))+"";
			strSqlUpdate+=",pay_way = '"+GlobalFunc.getSqlString(pay_way)+"'";
			strSqlUpdate+=",fee_mark = '"+GlobalFunc.getSqlString(fee_mark)+"'";
			strSqlUpdate+=",other_mark = '"+GlobalFunc.getSqlString(other_mark)+"'";
			strSqlUpdate+=",insur_mark = '"+GlobalFunc.getSqlString(insur_mark)+"'";
			strSqlUpdate+=",fee_curr = '"+GlobalFunc.getSqlString(fee_curr)+"'";
			strSqlUpdate+=",fee_rate ="+GlobalFunc.getSqlString(this.PreIntString(fee_rate))+"";
			strSqlUpdate+=",other_curr = '"+GlobalFunc.getSqlString(other_curr)+"'";
			strSqlUpdate+=",other_rate ="+GlobalFunc.getSqlString(this.PreIntString(other_rate))+"";
			strSqlUpdate+=",insur_curr = '"+GlobalFunc.getSqlString(insur_curr)+"'";
			strSqlUpdate+=",insur_rate ="+GlobalFunc.getSqlString(this.PreIntString(insur_rate))+"";
			strSqlUpdate+=",pack_no ="+GlobalFunc.getSqlString(this.PreIntString(pack_no))+"";
			strSqlUpdate+=",gross_wt ="+GlobalFunc.getSqlString(this.PreIntString(gross_wt))+"";
			strSqlUpdate+=",net_wt ="+GlobalFunc.getSqlString(this.PreIntString(net_wt))+"";
			strSqlUpdate+=",wrap_type = '"+GlobalFunc.getSqlString(wrap_type)+"'";
			strSqlUpdate+=",license_no = '"+GlobalFunc.getSqlString(license_no)+"'";
			strSqlUpdate+=",appr_no = '"+GlobalFunc.getSqlString(appr_no)+"'";
			strSqlUpdate+=",manual_no = '"+GlobalFunc.getSqlString(manual_no)+"'";
			strSqlUpdate+=",i_e_date = '"+GlobalFunc.getSqlString(i_e_date)+"'";
			strSqlUpdate+=",d_date = '"+GlobalFunc.getSqlString(d_date)+"'";
			strSqlUpdate+=",chk_er = '"+GlobalFunc.getSqlString(chk_er)+"'";
			strSqlUpdate+=",note_s = '"+GlobalFunc.getSqlString(note_s)+"'";
			strSqlUpdate+=",items_no ="+GlobalFunc.getSqlString(this.PreIntString(items_no))+"";
			strSqlUpdate+=",r_date = '"+GlobalFunc.getSqlString(r_date)+"'";
			strSqlUpdate+=",exam_er = '"+GlobalFunc.getSqlString(exam_er)+"'";
			strSqlUpdate+=",rechk_er = '"+GlobalFunc.getSqlString(rechk_er)+"'";
			strSqlUpdate+=",rel_er = '"+GlobalFunc.getSqlString(rel_er)+"'";
			strSqlUpdate+=",cert_mark = '"+GlobalFunc.getSqlString(cert_mark)+"'";
			strSqlUpdate+=",cert_flag = '"+GlobalFunc.getSqlString(cert_flag)+"'";
			strSqlUpdate+=",Process_mark = '"+GlobalFunc.getSqlString(Process_mark)+"'";
			strSqlUpdate+=",service_fee ="+GlobalFunc.getSqlString(this.PreIntString(service_fee))+"";
			strSqlUpdate+=",return_code = '"+GlobalFunc.getSqlString(return_code)+"'";
			strSqlUpdate+=",Return_name = '"+GlobalFunc.getSqlString(Return_name)+"'";
			strSqlUpdate+=",type_er = '"+GlobalFunc.getSqlString(type_er)+"'";
			strSqlUpdate+=",entry_group = '"+GlobalFunc.getSqlString(entry_group)+"'";
			strSqlUpdate+=",is_status = '"+GlobalFunc.getSqlString(is_status)+"'";
			strSqlUpdate+=",username = '"+GlobalFunc.getSqlString(username)+"'";
			strSqlUpdate+=",create_date = '"+GlobalFunc.getSqlString(create_date)+"'";
			strSqlUpdate+=",del_flag = '"+GlobalFunc.getSqlString(del_flag)+"'";
			strSqlUpdate+=",Edi_flag = '"+GlobalFunc.getSqlString(Edi_flag)+"'";
			strSqlUpdate+=",P_date = '"+GlobalFunc.getSqlString(P_date)+"'";
			strSqlUpdate+=",Depot_code = '"+GlobalFunc.getSqlString(Depot_code)+"'";
			strSqlUpdate+=",Customs_field = '"+GlobalFunc.getSqlString(Customs_field)+"'";
			strSqlUpdate+=",Entry_type = '"+GlobalFunc.getSqlString(Entry_type)+"'";
			strSqlUpdate+=",qc_pass_id = '"+GlobalFunc.getSqlString(qc_pass_id)+"'";
			strSqlUpdate+=",h_reserve_field = '"+GlobalFunc.getSqlString(h_reserve_field)+"'";
			strSqlUpdate+=",check_date = '"+GlobalFunc.getSqlString(check_date)+"'";
			strSqlUpdate+=",sub_status = '"+GlobalFunc.getSqlString(sub_status)+"'";
			strSqlUpdate+=",Decl_port = '"+GlobalFunc.getSqlString(Decl_port)+"'";
			strSqlUpdate+=",Bp_no = '"+GlobalFunc.getSqlString(Bp_no)+"'";
			strSqlUpdate+=",Voyage_no = '"+GlobalFunc.getSqlString(Voyage_no)+"'";
			strSqlUpdate+=",Relative_id = '"+GlobalFunc.getSqlString(Relative_id)+"'";
			strSqlUpdate+=",Bonded_no = '"+GlobalFunc.getSqlString(Bonded_no)+"'";
			strSqlUpdate+=",Declare_no = '"+GlobalFunc.getSqlString(Declare_no)+"'";
			strSqlUpdate+=",Edi_remark = '"+GlobalFunc.getSqlString(Edi_remark)+"'";
			strSqlUpdate+=",Partner_id = '"+GlobalFunc.getSqlString(Partner_id)+"'";
			strSqlUpdate+=",Relative_manual_no = '"+GlobalFunc.getSqlString(Relative_manual_no)+"'";
			strSqlUpdate+=",Receive_flag = '"+GlobalFunc.getSqlString(Receive_flag)+"'";
			strSqlUpdate+=",Hash_sign = '"+GlobalFunc.getSqlString(Hash_sign)+"'";
			strSqlUpdate+=",Input_no = '"+GlobalFunc.getSqlString(Input_no)+"'";
			strSqlUpdate+=" where pre_entry_id='"+GlobalFunc.getSqlString(this.pre_entry_id)+"'";

			//插入报关单
			string strSqlInsert="insert into form_head_rel(ie_flag,base_id, base_date, base_mark, base_error, entry_id, pre_entry_id, id_chk, customs_co, i_e_port, distinate_port, traf_name, traf_mode, co_owner, trade_co, trade_name, district_code, owner_name, owner_code, agent_name, agent_code, payment_mark, contr_no, in_ratio, bill_no, trade_country, trade_mode, cut_mode, pay_mode, duty_print, trans_mode, ex_source, pay_way, fee_mark, other_mark, insur_mark, fee_curr, fee_rate, other_curr, other_rate, insur_curr, insur_rate, pack_no, gross_wt, net_wt, wrap_type, license_no, appr_no, manual_no, i_e_date, d_date, chk_er, note_s, items_no, r_date, exam_er, rechk_er, rel_er, cert_mark, cert_flag, Process_mark, service_fee, return_code, Return_name, type_er, entry_group, is_status, username, create_date, del_flag, Edi_flag, P_date, Depot_code, Customs_field, Entry_type, qc_pass_id, h_reserve_field, check_date, sub_status, Decl_port, Bp_no, Voyage_no, Relative_id, Bonded_no, Declare_no, Edi_remark, Partner_id, Relative_manual_no, Receive_flag, Hash_sign, Input_no)" +
				"VALUES(";
			// Values follow the column list above position by position. A column added to the list
			// must be added here at the same position, or values land in the wrong columns.
			strSqlInsert+="'"+GlobalFunc.getSqlString(ie_flag)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(base_id)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(base_date)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(base_mark)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(base_error)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(entry_id)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(pre_entry_id)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(id_chk)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(customs_co)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(i_e_port)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(distinate_port)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(traf_name)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(traf_mode)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(co_owner)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(trade_co)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(trade_name)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(district_code)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(owner_name)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(owner_code)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(agent_name)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(agent_code)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(payment_mark)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(contr_no)+"'";
			// in_ratio is the first of the unquoted numeric values. An empty or null field becomes
			// NULL through PreIntString.
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(in_ratio))+"";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(bill_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(trade_country)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(trade_mode)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(cut_mode)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(pay_mode)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(duty_print)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(trans_mode)+"'";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(ex_source))+"";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(pay_way)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(fee_mark)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(other_mark)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(insur_mark)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(fee_curr)+"'";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(fee_rate))+"";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(other_curr)+"'";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(other_rate))+"";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(insur_curr)+"'";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(insur_rate))+"";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(pack_no))+"";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(gross_wt))+"";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(net_wt))+"";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(wrap_type)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(license_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(appr_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(manual_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(i_e_date)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(d_date)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(chk_er)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(note_s)+"'";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(items_no))+"";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(r_date)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(exam_er)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(rechk_er)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(rel_er)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(cert_mark)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(cert_flag)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Process_mark)+"'";
			strSqlInsert+=","+GlobalFunc.getSqlString(this.PreIntString(service_fee))+"";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(return_code)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Return_name)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(type_er)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(entry_group)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(is_status)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(username)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(create_date)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(del_flag)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Edi_flag)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(P_date)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Depot_code)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Customs_field)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Entry_type)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(qc_pass_id)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(h_reserve_field)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(check_date)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(sub_status)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Decl_port)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Bp_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Voyage_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Relative_id)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Bonded_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Declare_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Edi_remark)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Partner_id)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Relative_manual_no)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Receive_flag)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Hash_sign)+"'";
			strSqlInsert+=",'"+GlobalFunc.getSqlString(Input_no)+"')";
			
			// Set only after the lookup: to the update when a header with this pre_entry_id
			// exists, otherwise to the insert.
			string strResultSql="";
				
			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;
			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand(strSqlQuery,conn);
				OleDbDataReader dataReader=cmd.ExecuteReader();
				// A stored row with a different ie_flag blocks the save. The comparison
				// upper-cases both sides, so "i" and "I" count as the same type.
				if(dataReader.Read())
				{
					string strTypeTemp = this.getValue(dataReader["ie_flag"]);
					if (!strTypeTemp.ToUpper().Equals(ie_flag.ToUpper()))
					{
						dataReader.Close();
						// Caught by the catch below like any other failure in the try block. The
						// caller receives only false, and the message reaches just the console.
						throw new System.Exception("存在一份不同类型的报关单与当前报关单海关编号重复！请修改海关编号后再保存");
					}
					strResultSql = strSqlUpdate;
				}
				else
				{
					strResultSql = strSqlInsert;
				}				
				// The reader has to be closed before another command runs on the same connection.
				dataReader.Close();
				cmd = new OleDbCommand(strResultSql,conn);
				// The lookup and the write are separate statements with no transaction around
				// them. The header is saved on its own, apart from the detail save methods.
				cmd.ExecuteNonQuery();
			}
			catch(System.Exception e)
			{
				// Any failure inside the try block, including the type clash and a failed update
				// or insert, ends here as false.
				System.Console.Write(e.ToString());
				return false;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
			return true;
		}

		//报关单表体商品数据
		public bool SetCustomsFormListToDatabase()
		{

			// Delete and inserts run in one transaction, committed only after the last insert, so a
			// bad value or a failing insert leaves the stored lines as they were: closing the
			// connection rolls back what was not committed.
			string strResultSql="delete from FORM_LIST_REL where pre_entry_id='"+GlobalFunc.getSqlString(pre_entry_id)+"'";			
			OleDbConnection conn=new OleDbConnection();
			
			try
			{
				conn.ConnectionString=this.strConnString;
				conn.Open();
				OleDbCommand cmd=new OleDbCommand(strResultSql,conn);
				cmd.Transaction=conn.BeginTransaction();
				cmd.ExecuteNonQuery();
				clsCustomsFormListSet entryList;

				// Inserts follow list order and use each item's own g_no, so the stored numbers
				// are whatever the items hold. An empty FormLists leaves the declaration with no
				// goods lines once the commit runs.
				for(int i=0;i<FormLists.Count;i++)
				{
					entryList = (clsCustomsFormListSet)FormLists[i];
					strResultSql="insert into FORM_LIST_REL(pre_entry_id, g_no, code_t, code_s, g_name, g_model, origin_country, contr_item, qty_1, g_unit, factor, unit_1, qty_conv, qty_2, unit_2, decl_price, trade_curr, trade_total, rmb_price, usd_price, use_to, duty_value, g_process_mark, work_usd, class_mark, duty_mode, tax_type, car_type, duty_rate, real_duty, tax_rate, real_tax, reg_rate, real_reg, real_car, duty_cut, d_rate, tax_cut, t_rate, reg_cut, r_rate, car_cut, spec_tax, entry_group, username, create_date, Prdt_no, Goods_id)values(";
					// The key comes from this object's pre_entry_id, so items that were read for
					// another declaration are stored under this one.
					strResultSql+="'"+GlobalFunc.getSqlString(pre_entry_id)+"'";
					// g_no and every other unquoted value go through PreIntString. For example, a
					// qty_1 of " 12.5 " is written as 12.5, an empty one as NULL, and "12,5"
					// throws.
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.g_no));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.code_t)+"'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.code_s) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.g_name) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.g_model) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.origin_country) + "'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.contr_item));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.qty_1));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.g_unit) + "'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.factor));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.unit_1) + "'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.qty_conv));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.qty_2));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.unit_2) + "'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.decl_price));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.trade_curr) + "'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.trade_total));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.rmb_price));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.usd_price));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.use_to) + "'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.duty_value));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.g_process_mark) + "'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.work_usd));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.class_mark) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.duty_mode) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.tax_type) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.car_type) + "'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.duty_rate));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.real_duty));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.tax_rate));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.real_tax));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.reg_rate));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.real_reg));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.real_car));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.duty_cut));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.d_rate));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.tax_cut));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.t_rate));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.reg_cut));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.r_rate));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.car_cut));
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(entryList.spec_tax));
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.entry_group) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.username) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.create_date) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.Prdt_no) + "'";
					strResultSql+=",'"+GlobalFunc.getSqlString(entryList.Goods_id) + "')";
					// One command object is reused for every statement, so each insert runs inside
					// the transaction attached to it at the start.
					cmd.CommandText=strResultSql;
					cmd.ExecuteNonQuery();
				}
				cmd.Transaction.Commit();
				return true;
			}
			catch(System.Exception e)
			{
				// Rethrown to the caller, so the method never returns false. The finally block
				// then closes the connection before Commit has run.
				throw e;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}

		//报关单表体容器数据
		public bool SetCustomsContainersToDatabase()
		{
			// Same replace pattern as the goods lines: delete this declaration's containers,
			// insert ContainerList in order, then commit once at the end.
			string strResultSql="delete from Container_Number where pre_entry_id='"+GlobalFunc.getSqlString(pre_entry_id)+"'";
			
			OleDbConnection conn=new OleDbConnection();
			
			try
			{
				conn.ConnectionString=this.strConnString;
				conn.Open();
				OleDbCommand cmd=new OleDbCommand(strResultSql,conn);
				// The transaction starts before the delete. If a later insert fails, the old
				// containers are not lost, because nothing is committed.
				cmd.Transaction=conn.BeginTransaction();
				cmd.ExecuteNonQuery();
				clsCustomsContainerSet container;

				for(int i=0;i<ContainerList.Count;i++)
				{
					container = (clsCustomsContainerSet)ContainerList[i];
					strResultSql="	insert into Container_Number(pre_entry_id,Order_no,Container_no, Container_wt,Container_model )values(";
					strResultSql+="'"+GlobalFunc.getSqlString(pre_entry_id)+"'";
					// Order_no and Container_wt are unquoted. A Container_wt of "2300" is written
					// as 2300 and "" as NULL. "2,300" throws FormatException, because
					// NumberStyles.Float does not allow group separators.
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(container.Order_no));
					strResultSql+=",'"+GlobalFunc.getSqlString(container.Container_no)+"'";
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(container.Container_wt));
					strResultSql+=",'"+GlobalFunc.getSqlString(container.Container_model) + "')";
					cmd.CommandText=strResultSql;
					cmd.ExecuteNonQuery();
				}
				cmd.Transaction.Commit();
				// Returns true only after the commit. Every failure path throws instead of
				// returning false.
				return true;
			}
			catch(System.Exception e)
			{
				throw e;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}

		//报关单表体 随附证单
		public bool SetCustomsCertificatesToDatabase()
		{
			// Replaces the FORM_CERTIFICATE rows for this pre_entry_id with the contents of
			// Certificates, in list order, inside one transaction.
			string strResultSql="delete from FORM_CERTIFICATE where pre_entry_id='"+GlobalFunc.getSqlString(pre_entry_id)+"'";
			

			OleDbConnection conn=new OleDbConnection();
			
			try
			{
				conn.ConnectionString=this.strConnString;
				conn.Open();
				OleDbCommand cmd=new OleDbCommand(strResultSql,conn);
				cmd.Transaction=conn.BeginTransaction();
				cmd.ExecuteNonQuery();
				clsCustomsFormCertificatesSet certificate;
				for(int i=0;i<Certificates.Count;i++)
				{
					certificate = (clsCustomsFormCertificatesSet)Certificates[i];
					strResultSql="	insert into FORM_CERTIFICATE(pre_entry_id,Order_no, Docu_code, Cert_code )values(";
					strResultSql+="'"+GlobalFunc.getSqlString(pre_entry_id)+"'";
					// Order_no is the only numeric column here. An empty value is stored as NULL,
					// and anything that is not a decimal throws before the commit.
					strResultSql+="," + GlobalFunc.getSqlString(this.PreIntString(certificate.Order_no));
					strResultSql+=",'"+GlobalFunc.getSqlString(certificate.Docu_code)+"'";
					strResultSql+=",'"+GlobalFunc.getSqlString(certificate.Cert_code) + "')";
					cmd.CommandText=strResultSql;
					cmd.ExecuteNonQuery();
				}
				// Commits the delete and all inserts together. Only after this do the old
				// certificate rows disappear for other readers.
				cmd.Transaction.Commit();
				return true;
			}
			catch(System.Exception e)
			{
				throw e;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}

		//通过报关单预录入编号删除报关单
		public void delCustomsForm(string pre_entry_id)
		{
			// A failing delete step throws, so the later steps do not run: the header stays
			// while rows keyed by it remain, and the caller is told.
			this.delCustomsListFormToDatabase(pre_entry_id);
			// Takes the key as a parameter rather than using the field, so this object's fields
			// and lists are neither read nor changed. Each step runs on its own connection without
			// a transaction, so deletes already done are not undone when a later one fails.
			this.delCustomsContainersFormToDatabase(pre_entry_id);
			this.delCustomsCertificatesFormToDatabase(pre_entry_id);
			this.delCustomsResultToDatabase(pre_entry_id);
			// The header goes last, after every table keyed by the same pre_entry_id. This
			// includes CUSTOMS_RESULT, which no load or save method here touches.
			this.delCustomsFormToDatabase(pre_entry_id);
		}

		//删除报关单单表头
		public void delCustomsFormToDatabase(string pre_entry_id)
		{
			// Removes only the header row. Called on its own, it leaves that pre_entry_id's goods,
			// containers, certificates and result rows in place.
			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;
			
			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand();
				cmd.CommandText="delete from form_head_rel where pre_entry_id='" + GlobalFunc.getSqlString(pre_entry_id) + "'";
				cmd.CommandType=System.Data.CommandType.Text;
				cmd.Connection=conn;
				// A key with no matching row is not an error; the statement just affects no rows.
				cmd.ExecuteNonQuery();
			}
			catch (System.Exception)
			{
				// Rethrown unchanged. The finally block still closes the connection first.
				throw;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}

		//删除报关单单表体容器数据
		public void delCustomsContainersFormToDatabase(string pre_entry_id)
		{
			// Deletes every container row for the given key on its own connection. It does not
			// touch ContainerList.
			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;
			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand();
				cmd.CommandText="delete from Container_Number where pre_entry_id='" + GlobalFunc.getSqlString(pre_entry_id) + "'";
				cmd.CommandType=System.Data.CommandType.Text;
				cmd.Connection=conn;
				// Runs immediately with no transaction, so the rows are gone even if a later step
				// of delCustomsForm fails.
				cmd.ExecuteNonQuery();
			}
			catch (System.Exception)
			{
				throw;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}
		//删除报关单单表体随附单证
		public void delCustomsCertificatesFormToDatabase(string pre_entry_id)
		{
			// Deletes all certificate rows for the given key. The Certificates list in memory is
			// left as it is.
			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;
			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand();
				cmd.CommandText="delete from FORM_CERTIFICATE where pre_entry_id='" + GlobalFunc.getSqlString(pre_entry_id) + "'";
				cmd.CommandType=System.Data.CommandType.Text;
				cmd.Connection=conn;
				cmd.ExecuteNonQuery();
			}
			catch (System.Exception)
			{
				throw;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}
		//删除报关单单表体商品数据
		public void delCustomsListFormToDatabase(string pre_entry_id)
		{
			// Deletes all goods lines for the given key. delCustomsForm runs this first among its
			// steps.
			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;
			
			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand();
				cmd.CommandText="delete from FORM_LIST_REL where pre_entry_id='" + GlobalFunc.getSqlString(pre_entry_id) + "'";
				cmd.CommandType=System.Data.CommandType.Text;
				cmd.Connection=conn;
				cmd.ExecuteNonQuery();
			}
			catch (System.Exception)
			{
				throw;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}
		//删除回执结果
		public void delCustomsResultToDatabase(string pre_entry_id)
		{
			// Deletes the result rows stored in CUSTOMS_RESULT for the key; only delCustomsForm
			// calls it here.
			OleDbConnection conn=new OleDbConnection();
			conn.ConnectionString=this.strConnString;

			try
			{
				conn.Open();
				OleDbCommand cmd=new OleDbCommand();
				cmd.CommandText="delete from CUSTOMS_RESULT where pre_entry_id='" + GlobalFunc.getSqlString(pre_entry_id) + "'";
				cmd.CommandType=System.Data.CommandType.Text;
				cmd.Connection=conn;
				cmd.ExecuteNonQuery();
			}
			catch (System.Exception)
			{
				throw;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}
		/// <summary>
		/// Turns a reader column into text. A null reference or DBNull gives "", and anything else
		/// gives its ToString(), so a NULL column and a stored empty string read back the same.
		/// </summary>
		public string getValue(object obj)
		{
			if (obj == null) 
			{
				return "";
			}
			else if( obj == System.DBNull.Value)
			{
				return "";
			}
			// Non-text columns come back as their ToString() text, and that text is what the save
			// methods later send back.
			return obj.ToString();
		}
		/// <summary>
		/// Turns a numeric field into the text spliced unquoted into SQL, or rejects it.
		/// </summary>
		public string PreIntString(string source)
		{
            // null and "" both give the SQL keyword null, so the column is stored as NULL. A
            // string of only spaces is not caught here and fails the parse below.
            if (source == null)
                return "null";
            else if (source.Equals(""))
                return "null";
            decimal dValue;
            // Parses with the invariant culture and NumberStyles.Float. "-3.5", " 42 " and "1e3"
            // pass, while "1,000" and "3,5" throw FormatException with the offending text in the
            // message.
            if (!decimal.TryParse(source, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
                throw new System.FormatException("数值格式不正确：" + source);
            // The parsed decimal is only a check. The trimmed original text is returned, so " 1e3
            // " becomes "1e3", not "1000".
            return source.Trim();
		}
        /// <summary>
        /// Returns the number of header rows plus one as a string, or the next number after it
        /// that no header uses as its pre_entry_id; with 41 rows it gives "42" when "42" is free.
        /// </summary>
        public string GetMaxID()
		{
			// Counts every header row, whatever its pre_entry_id holds, so keys that are not
			// numbers still raise the starting number.
			string strSql="select count(*) from  FORM_HEAD_REL";

			OleDbConnection conn=new OleDbConnection();
			try
			{
				conn.ConnectionString=this.strConnString;
				conn.Open();

				OleDbCommand cmd=new OleDbCommand(strSql,conn);
				// The count is raised by one to get the first number to try.
				int nCount=(int)cmd.ExecuteScalar();
				nCount++;
				// After a deletion the count plus one can already be in use.
				cmd=new OleDbCommand("select count(*) from FORM_HEAD_REL where pre_entry_id=?",conn);
				// The parameter object is kept, so each pass of the loop only changes its value
				// and reruns the same command.
				OleDbParameter id=cmd.Parameters.AddWithValue("?", nCount.ToString());
				// Walks upward one number at a time. With 41 rows where "42" and "43" are taken,
				// it checks 42, 43 and 44 and returns "44".
				while((int)cmd.ExecuteScalar()>0)
				{
					nCount++;
					id.Value=nCount.ToString();
				}
				return nCount.ToString();
			}
			catch (System.Exception ex)
			{
				// Rethrown to the caller. The finally block closes the connection on this path as
				// well.
				throw ex;
			}
			finally
			{
				if(conn.State != System.Data.ConnectionState.Closed)
					conn.Close();
			}
		}
	}
}
