/*
 * Loads the company table into a DataSet over OleDb, renames its columns to Chinese captions, and
 * shows it in a read-only grid through a DataView that the query button rebuilds with a RowFilter.
 * Add and edit both fill the shared DlgCompanyEdit dialog, copy its results into the str* fields
 * and pass control to EditCompanyTable, which changes the in-memory row and then the database.
 * Delete removes the row in memory and then from the database. Every database write goes through
 * UpdateData with positional parameters. After loading, a background thread replaces DBNull cells
 * in the later rows with empty strings.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace telberix.Customs
{
    /// <summary>
    /// DlgCompanyMgr 的摘要说明。
    /// </summary>
    public class DlgCompanyMgr : Form
    {
        //接受参数

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string strConn;

        /// <summary>
        /// Created once in InitData and reused by add and edit; its three text boxes are reset or
        /// refilled before each ShowDialog.
        /// </summary>
        private DlgCompanyEdit comEdit;
        /// <summary>
        /// Holds the single table "company"; after InitData renames its columns, all in-memory
        /// access uses the Chinese column names, and only SQL text uses the database names.
        /// </summary>
        private DataSet dsCompany = new DataSet("company");
        /// <summary>
        /// Replaced by btSelect_Click and btShowAll_Click on every query; it is the view the grid
        /// shows when filtered.
        /// </summary>
        private DataView dvCompany;
        private Label label1;
        private TextBox tbTRADE_CO;
        private Label label2;
        private TextBox tbFull_CO;
        private Button btShowAll;
        private Button btSelect;
        private Button btAdd;
        private Button btEdit;
        private Button btDelete;
        private Button btOk;
        private DataGrid dgCompany;
        /// <summary>
        /// Last RowFilter built by btSelect_Click; empty means unfiltered, and btEdit_Click and
        /// btDelete_Click reuse it to turn the grid's row index into a DataRow.
        /// </summary>
        private string strSelect = string.Empty;
        /// <summary>
        /// These str* fields carry one company's values from a click handler into EditCompanyTable
        /// or UpdateData.
        /// </summary>
        private string strTradeCo = string.Empty;
        private string strFullCo = string.Empty;
        private string strTAXYRGNO = string.Empty;
        private Thread ClearThread = null;
        private string strDISTRICT = string.Empty;
        private string strOwner = string.Empty;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private Container components = null;

        public DlgCompanyMgr()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            // InitData binds dgCompany, so InitializeComponent must already have created it.
            InitData();
        }

        private void InitData()
        {
            strConn = DBConnection.GetCompany();
            OleDbConnection dbConnection = new OleDbConnection();
            try
            {
                // The column order here sets the grid's column order.
                string cmdText = "select TRADE_CO,FULL_CO,TAXY_RG_NO,DISTRICT_C,CO_OWNER,CO_TYPE  from  company  ";
                dbConnection.ConnectionString = strConn;
                dbConnection.Open();
                OleDbCommand dbCommand = new OleDbCommand();
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = cmdText;
                dbCommand.Connection = dbConnection;
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
                dataAdapter.SelectCommand = dbCommand;
                // Fill creates the table "company" with columns named as in the select list.
                dataAdapter.Fill(dsCompany, "company");
            }
            catch (Exception ex)
            {
                // A load failure propagates out of the constructor, after the finally block closes
                // the connection.
                throw ex;
            }
            finally
            {
                if (dbConnection.State != ConnectionState.Closed)
                {
                    dbConnection.Close();
                }
            }

            #region 解决了NULL显示的问题
            // Only the first 20 rows (indexes 0 to 19) have DBNull replaced by empty strings here.
            // ClearTable, started on ClearThread at the end of InitData, does the rows past that.
            for (int i = 0; i < 20 && i < dsCompany.Tables["company"].Rows.Count; i++)
            {
                if (dsCompany.Tables["company"].Rows[i]["DISTRICT_C"].Equals(System.DBNull.Value))
                    dsCompany.Tables["company"].Rows[i]["DISTRICT_C"] = "";
                if (dsCompany.Tables["company"].Rows[i]["CO_OWNER"].Equals(System.DBNull.Value))
                    dsCompany.Tables["company"].Rows[i]["CO_OWNER"] = "";
                if (dsCompany.Tables["company"].Rows[i]["CO_TYPE"].Equals(System.DBNull.Value))
                    dsCompany.Tables["company"].Rows[i]["CO_TYPE"] = "";
            }
            #endregion

            // From here on every row lookup, filter string and ClearTable must use these caption
            // names.
            dsCompany.Tables["company"].Columns["TRADE_CO"].ColumnName = "海关编号";
            dsCompany.Tables["company"].Columns["FULL_CO"].ColumnName = "企业名称";
            dsCompany.Tables["company"].Columns["TAXY_RG_NO"].ColumnName = "税务登记号";
            dsCompany.Tables["company"].Columns["DISTRICT_C"].ColumnName = "企业所在地区";
            dsCompany.Tables["company"].Columns["CO_OWNER"].ColumnName = "企业性质";
            dsCompany.Tables["company"].Columns["CO_TYPE"].ColumnName = "企业类别";

            dvCompany = new DataView(dsCompany.Tables["company"]);
            dgCompany.DataSource = dvCompany;
            comEdit = new DlgCompanyEdit();
            // Started only after the rename, since ClearTable reads the renamed columns.
            ClearThread = new Thread(new ThreadStart(ClearTable));
            ClearThread.IsBackground = true;
            ClearThread.Start();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            tbTRADE_CO = new System.Windows.Forms.TextBox();
            tbFull_CO = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            btShowAll = new System.Windows.Forms.Button();
            btSelect = new System.Windows.Forms.Button();
            btAdd = new System.Windows.Forms.Button();
            btEdit = new System.Windows.Forms.Button();
            btDelete = new System.Windows.Forms.Button();
            btOk = new System.Windows.Forms.Button();
            dgCompany = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dgCompany)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "海关编码：";
            // 
            // tbTRADE_CO
            // 
            this.tbTRADE_CO.Location = new System.Drawing.Point(100, 20);
            this.tbTRADE_CO.Name = "tbTRADE_CO";
            this.tbTRADE_CO.Size = new System.Drawing.Size(176, 21);
            this.tbTRADE_CO.TabIndex = 1;
            this.tbTRADE_CO.Text = "";
            // 
            // tbFull_CO
            // 
            this.tbFull_CO.Location = new System.Drawing.Point(100, 56);
            this.tbFull_CO.Name = "tbFull_CO";
            this.tbFull_CO.Size = new System.Drawing.Size(176, 21);
            this.tbFull_CO.TabIndex = 3;
            this.tbFull_CO.Text = "";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(20, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "企业名称：";
            // 
            // btShowAll
            // 
            this.btShowAll.Location = new System.Drawing.Point(296, 20);
            this.btShowAll.Name = "btShowAll";
            this.btShowAll.Size = new System.Drawing.Size(108, 23);
            this.btShowAll.TabIndex = 4;
            this.btShowAll.Text = "显示全部信息(&A)";
            this.btShowAll.Click += new System.EventHandler(this.btShowAll_Click);
            // 
            // btSelect
            // 
            this.btSelect.Location = new System.Drawing.Point(296, 56);
            this.btSelect.Name = "btSelect";
            this.btSelect.Size = new System.Drawing.Size(108, 23);
            this.btSelect.TabIndex = 5;
            this.btSelect.Text = "查　　询(&S)";
            this.btSelect.Click += new System.EventHandler(this.btSelect_Click);
            // 
            // btAdd
            // 
            this.btAdd.Location = new System.Drawing.Point(48, 320);
            this.btAdd.Name = "btAdd";
            this.btAdd.TabIndex = 7;
            this.btAdd.Text = "添  加";
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btEdit
            // 
            this.btEdit.Location = new System.Drawing.Point(148, 320);
            this.btEdit.Name = "btEdit";
            this.btEdit.TabIndex = 8;
            this.btEdit.Text = "编  辑";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // btDelete
            // 
            this.btDelete.Location = new System.Drawing.Point(256, 320);
            this.btDelete.Name = "btDelete";
            this.btDelete.TabIndex = 9;
            this.btDelete.Text = "删  除";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btOk
            // 
            this.btOk.Location = new System.Drawing.Point(356, 320);
            this.btOk.Name = "btOk";
            this.btOk.TabIndex = 10;
            this.btOk.Text = "退  出";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // dgCompany
            // 
            this.dgCompany.AllowSorting = false;
            this.dgCompany.CaptionVisible = false;
            this.dgCompany.DataMember = "";
            this.dgCompany.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgCompany.Location = new System.Drawing.Point(16, 100);
            this.dgCompany.Name = "dgCompany";
            this.dgCompany.ReadOnly = true;
            this.dgCompany.Size = new System.Drawing.Size(444, 212);
            this.dgCompany.TabIndex = 11;
            // 
            // DlgCompanyMgr
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(476, 357);
            this.Controls.Add(this.dgCompany);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.btSelect);
            this.Controls.Add(this.btShowAll);
            this.Controls.Add(this.tbFull_CO);
            this.Controls.Add(this.tbTRADE_CO);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCompanyMgr";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "企业基本信息维护";
            ((System.ComponentModel.ISupportInitialize)(this.dgCompany)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        //更改后的CLEAR方法
        private void ClearTable()
        {
            // With a 100 ms pause before the loop and after each row, 120 rows take about 10 s
            // (rows 19 to 119, 101 pauses plus one). Rows.Count is re-read on each pass, so rows
            // added meanwhile are also visited. Row 19 was already cleared by InitData, so its
            // checks find no DBNull.
            Thread.Sleep(100);
            for (int i = 19; i < dsCompany.Tables["company"].Rows.Count; i++)
            {
                if (dsCompany.Tables["company"].Rows[i]["企业所在地区"].Equals(System.DBNull.Value))
                    dsCompany.Tables["company"].Rows[i]["企业所在地区"] = "";
                if (dsCompany.Tables["company"].Rows[i]["企业性质"].Equals(System.DBNull.Value))
                    dsCompany.Tables["company"].Rows[i]["企业性质"] = "";
                if (dsCompany.Tables["company"].Rows[i]["企业类别"].Equals(System.DBNull.Value))
                    dsCompany.Tables["company"].Rows[i]["企业类别"] = "";
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// 添加按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btAdd_Click(object sender, EventArgs e)
        {
            comEdit.Text = "增加新企业";
            comEdit.tbFULL_CO.Text = string.Empty;
            comEdit.tbTRADE_CO.Text = string.Empty;
            comEdit.tbTAXYRGNO.Text = string.Empty;
            // Cancelling leaves the table, the database and the str* fields unchanged.
            if (comEdit.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            strFullCo = comEdit.tbFULL_CO.Text.Trim();
            strTradeCo = comEdit.tbTRADE_CO.Text.Trim();
            strTAXYRGNO = comEdit.tbTAXYRGNO.Text.Trim();
            // Region is the first five characters of the trade code and owner is the sixth. For
            // example "12345X7890" gives "12345" and "X". A code shorter than six characters makes
            // Substring throw ArgumentOutOfRangeException.
            strDISTRICT = strTradeCo.Substring(0, 5);     //去前5位 
            strOwner = strTradeCo.Substring(5, 1);        //取第6位
            EditCompanyTable();
        }
        /// <summary>
        /// Looks for a row by trade code in a linear scan. A match becomes an UPDATE and no match
        /// becomes a new row plus an INSERT.
        /// </summary>
        private void EditCompanyTable()
        {
            string strSql = string.Empty;
            int k;
            for (k = 0; k < dsCompany.Tables["company"].Rows.Count; k++)
            {
                // The cell is a boxed string, so Equals compares the text, not the reference.
                if (dsCompany.Tables["company"].Rows[k]["海关编号"].Equals(strTradeCo))
                {
                    // When name and tax number are both unchanged, it returns without a database
                    // call.
                    if (dsCompany.Tables["company"].Rows[k]["企业名称"].Equals(strFullCo) &&
                        dsCompany.Tables["company"].Rows[k]["税务登记号"].Equals(strTAXYRGNO))
                        return;
                    dsCompany.Tables["company"].Rows[k]["企业名称"] = strFullCo;
                    dsCompany.Tables["company"].Rows[k]["税务登记号"] = strTAXYRGNO;
                    // Reapplies the current filter so the grid shows the changed row.
                    this.btSelect_Click(null, null);
                    //update
                    strSql = "update company set Full_Co =?,";
                    strSql = strSql + "TAXY_RG_NO=?,";
                    strSql = strSql + "DISTRICT_C=?,";
                    strSql = strSql + "CO_OWNER=?";
                    strSql = strSql + "   WHERE TRADE_CO=?";
                    // The values follow the order of the ? marks: name, tax number, district,
                    // owner, trade code.
                    UpdateData(strSql, strFullCo, strTAXYRGNO, strDISTRICT, strOwner, strTradeCo);
                    return;

                }
            }
            //add
            DataRow dr = dsCompany.Tables["company"].NewRow();
            dr["海关编号"] = strTradeCo;
            dr["企业名称"] = strFullCo;
            dr["税务登记号"] = strTAXYRGNO;
            dr["企业性质"] = strOwner;
            dr["企业所在地区"] = strDISTRICT;
            dsCompany.Tables["company"].Rows.Add(dr);
            strSql = "INSERT INTO company (TRADE_CO,Full_Co,TAXY_RG_NO,DISTRICT_C,CO_OWNER) values";
            strSql = strSql + " (?,?,?,?,?)";
            // The values follow the INSERT column list: trade code, name, tax number, district,
            // owner.
            UpdateData(strSql, strTradeCo, strFullCo, strTAXYRGNO, strDISTRICT, strOwner);
        }

        /// <summary>
        /// OleDb binds parameters by position, and the "?" names are ignored. Each value must
        /// therefore appear in the order of the ? marks in strSql. Each call opens and closes its
        /// own connection.
        /// </summary>
        private void UpdateData(string strSql, params object[] values)
        {
            strConn = DBConnection.GetCompany();
            OleDbConnection conn = new OleDbConnection();
            try
            {
                conn.ConnectionString = strConn;
                conn.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = strSql;
                cmd.Connection = conn;
                foreach (object value in values)
                {
                    cmd.Parameters.AddWithValue("?", value);
                }
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Clears both search boxes and strSelect and binds the grid to the table itself rather
        /// than to a view.
        /// </summary>
        private void btShowAll_Click(object sender, EventArgs e)
        {
            tbTRADE_CO.Text = string.Empty;
            tbFull_CO.Text = string.Empty;
            strSelect = "";
            dvCompany = new DataView(dsCompany.Tables["company"]);
            dgCompany.DataSource = dvCompany.Table;
        }

        private void btSelect_Click(object sender, EventArgs e)
        {
            // Builds a RowFilter from the non-empty boxes, doubling single quotes so the input
            // stays inside the literal. For example, trade "12" and name "A'B" give "海关编号 like
            // '%12%' AND 企业名称 like '%A''B%'".
            strSelect = string.Empty;
            string strEdit = string.Empty;
            strEdit = tbTRADE_CO.Text.Trim().Replace("'", "''");
            if (!strEdit.Equals(string.Empty))
                strSelect = "海关编号 like '%" + strEdit + "%'";
            strEdit = tbFull_CO.Text.Trim().Replace("'", "''");
            if (!strEdit.Equals(string.Empty))
            {
                if (strSelect.Equals(string.Empty))
                    strSelect = "企业名称 like '%" + strEdit + "%'";
                else
                    strSelect = strSelect + " AND 企业名称 like '%" + strEdit + "%'";
            }
            // CurrentRows leaves out rows deleted from the table.
            dvCompany = new DataView(dsCompany.Tables["company"], strSelect, "", DataViewRowState.CurrentRows);
            dgCompany.DataSource = dvCompany;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // The DataSet is disposed before the form closes.
            dsCompany.Dispose();
            Close();
        }

        private void btEdit_Click(object sender, EventArgs e)
        {
            //暂时不提供修改海关编码代码
            //编辑时的变量赋值工作较多，不再现实修改海关编码
            if (dgCompany.CurrentRowIndex <= -1)
            {
                return;
            }
            //从DataView中获取编辑列的数据
            DataRow dr;
            // Unfiltered, the grid index is used as a Rows index. Filtered, it indexes the array
            // that Select returns for the same filter.
            if (strSelect.Equals(""))
            {
                dr = dsCompany.Tables["company"].Rows[dgCompany.CurrentRowIndex];
            }
            else
            {
                DataRow[] drcs = dvCompany.Table.Select(strSelect, "", DataViewRowState.CurrentRows);
                dr = drcs[dgCompany.CurrentRowIndex];
            }
            // A DBNull cell is shown as an empty box.
            strTradeCo = dr["海关编号"].ToString();
            strFullCo = dr["企业名称"].ToString();
            strTAXYRGNO = dr["税务登记号"].ToString();
            //使用Edit界面显示数据
            comEdit.Text = "编辑企业注册信息";
            comEdit.tbTRADE_CO.Text = strTradeCo;
            comEdit.tbFULL_CO.Text = strFullCo;
            comEdit.tbTAXYRGNO.Text = strTAXYRGNO;
            // Cancelling changes nothing.
            if (comEdit.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            strFullCo = comEdit.tbFULL_CO.Text.Trim();
            // If the trade code was changed in the dialog, EditCompanyTable finds no match and
            // adds a new company instead of updating the old one.
            strTradeCo = comEdit.tbTRADE_CO.Text.Trim();
            strTAXYRGNO = comEdit.tbTAXYRGNO.Text.Trim();
            strDISTRICT = strTradeCo.Substring(0, 5);     //去前5位 
            strOwner = strTradeCo.Substring(5, 1);        //取第6位
            EditCompanyTable();
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            if (dgCompany.CurrentRowIndex <= -1)
            {
                return;
            }
            //从DataView中获取编辑列的数据
            DataRow[] drcs = dvCompany.Table.Select(strSelect, "", DataViewRowState.CurrentRows);
            DataRow dr = drcs[dgCompany.CurrentRowIndex];
            strTradeCo = (string)dr["海关编号"];
            //从DataSet的基础表中删除相应的信息
            dsCompany.Tables["company"].Rows.Remove(dr);
            this.btSelect_Click(null, null);
            //从数据库中删除相应信息
            string strSql = "delete from company where trade_co=?";
            UpdateData(strSql, strTradeCo);
        }
    }
}
