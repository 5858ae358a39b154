/*
 * Edits a two-character value stored in the PORT_HEAD table through OleDb. On load it reads every
 * row and keeps the last value in strPortHead and the text box. OK inserts when no value was read
 * and updates otherwise, then records the saved value, so a second save in the same session
 * updates. Key presses limit typing to digits, backspace and '.', and MaxLength caps the box at
 * two characters.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace telberix.Customs
{
	/// <summary>
	/// DlgPortHeadEdit 的摘要说明。
	/// </summary>
	public class DlgPortHeadEdit : System.Windows.Forms.Form
	{
		public string strConn;
		/// <summary>
		/// Empty means no row was read, which makes OK insert rather than update.
		/// </summary>
		string strPortHead=string.Empty;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbPortHead;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DlgPortHeadEdit()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			strConn = DBConnection.GetSqlConn();
		}
		/// <summary>
		/// 初始化表头数据
		/// </summary>
		private void InitData()
		{
			strConn = DBConnection.GetSqlConn();
			OleDbConnection conn=new OleDbConnection();
			try
			{
				string strSql="select port_head "+
				" from  PORT_HEAD";
				conn.ConnectionString =strConn ;
				conn.Open();
				OleDbCommand command =new OleDbCommand();
				command.CommandType=CommandType.Text;
				command.CommandText=strSql;
				command.Connection=conn;
				OleDbDataReader dataReader=command.ExecuteReader();				
				// When there are several rows each one overwrites the previous, so the final row
				// read is the one shown.
				while(dataReader.Read())
				{
					strPortHead=dataReader["port_head"].ToString();		
					tbPortHead.Text=strPortHead;	
					
				}			
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				// If Open failed, the state is still Closed and nothing is closed.
				if (conn.State != ConnectionState.Closed)
				{
					conn.Close();
				}	
			}
				
		}
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.tbPortHead = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "申报口岸前两位：";
			// 
			// tbPortHead
			// 
			this.tbPortHead.Location = new System.Drawing.Point(120, 20);
			this.tbPortHead.MaxLength = 2;
			this.tbPortHead.Name = "tbPortHead";
			this.tbPortHead.Size = new System.Drawing.Size(96, 21);
			this.tbPortHead.TabIndex = 1;
			this.tbPortHead.Text = "";
			this.tbPortHead.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPortHead_KeyPress);
			this.tbPortHead.Enter += new System.EventHandler(this.tbPortHead_Enter);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(40, 72);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 2;
			this.btOK.Text = "确  定(&O)";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(176, 72);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 3;
			this.btCancel.Tag = "";
			this.btCancel.Text = "退  出(&C)";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// DlgPortHeadEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(290, 127);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.tbPortHead);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgPortHeadEdit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "申报口岸前两位";
			this.Load += new System.EventHandler(this.DlgPortHeadEdit_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region 退出
		private void btCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region 确定
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// The trimmed length must be exactly 2, so " 1" fails because it trims to one
			// character.
			if(tbPortHead.Text.Trim().Length!=2)
			{
				MessageBox.Show(null, "保存失败：必须输入两位字符！", "提示",MessageBoxButtons.OK, MessageBoxIcon.Error); 
			}
			else
			{
				string strSql=string.Empty;
				if(strPortHead.Equals(string.Empty))
					strSql = "insert into PORT_HEAD (port_head) values(?)";
				else
					strSql = "Update PORT_HEAD set port_head=?";
				OleDbConnection conn=new OleDbConnection();
				try
				{
					conn.ConnectionString =strConn ;
					conn.Open();
					OleDbCommand command =new OleDbCommand();
					command.CommandType=CommandType.Text;
					command.CommandText=strSql;
					// OleDb binds parameters by position to '?', so the name given here does not
					// choose the placeholder.
					command.Parameters.AddWithValue("port_head", tbPortHead.Text.Trim());
					command.Connection=conn;
					command.ExecuteNonQuery();
				}
				catch(Exception ex)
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
				// Reached only when the statement ran: the value is recorded and success reported.
				strPortHead=tbPortHead.Text.Trim();
				MessageBox.Show(null, "数据保存成功！", "提示",MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		private void DlgPortHeadEdit_Load(object sender, System.EventArgs e)
		{
			InitData();
		}

		private void tbPortHead_Enter(object sender, System.EventArgs e)
		{
			this.tbPortHead.SelectAll();
		}

		private void tbPortHead_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char key=e.KeyChar;
			if (key =='\r')
			{
				e.Handled=true;
				// Enter is swallowed and moves focus to OK instead of saving.
				this.btOK.Focus();
			}
			else
			switch (key)
			{
				// Backspace and '.' return without setting Handled, so they reach the box.
				case '\b':
					return;
				case '.':
					return;
				default:
					if (key<'0' || key>'9')
						e.Handled=true;
					break;
			}
		}
	}
}
