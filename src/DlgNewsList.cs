/*
 * Shows a modal list of notices read from the SH_USERPROMPT table, with a text pane for the
 * selected notice. The table is loaded through DataAccess and its DefaultView is sorted, then the
 * list is filled in that view's order, so each item's index is also its row index in the view;
 * selection, delete and display all rely on this. Opening an unread notice writes its read flag to
 * the database, sets it in the local row and rebuilds the list, while delete writes to the
 * database and then reloads everything.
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
	/// DlgNewsList 的摘要说明。
	/// </summary>
	public class DlgNewsList : System.Windows.Forms.Form
	{
		private const string DELETE="DELETE FROM SH_USERPROMPT WHERE VERSIONID = '@pk'";
		private const string UPDATE="UPDATE SH_USERPROMPT SET ISVIEW='1' WHERE VERSIONID='@pk'";
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.RichTextBox richTextBox;
		private System.Windows.Forms.Label label_Content;
		private System.Windows.Forms.ColumnHeader SeqNo;
		private System.Windows.Forms.ColumnHeader PublishDate;
		private System.Data.DataTable dataTable;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menu_Refresh;
		private System.Windows.Forms.MenuItem menu_Delete;
		/// <summary>
		/// Holds the most recently opened instance; each static opener replaces it.
		/// </summary>
		private static DlgNewsList dlgNewsList;
		/// <summary>
		/// Unread notices share this font, which is disposed with the dialog.
		/// </summary>
		private System.Drawing.Font boldFont=new Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DlgNewsList()
		{
			InitializeComponent();
			DataRefresh();
		}
		/// <summary>
		/// Builds the list, then shows every row whose key text in the second column equals
		/// strNewData; for example, if it matches the third listed item, that row's text appears
		/// and, when unread, the row is marked read.
		/// </summary>
		public DlgNewsList(string strNewData)
		{
			InitializeComponent();
			DataRefresh();
			for (int i=0;i<listView.Items.Count;i++)
				if(listView.Items[i].SubItems[1].Text.Equals(strNewData))
					DisplayContent(dataTable.DefaultView[i]);
		}
		public static void OpenDlgNewsList()
		{
			dlgNewsList=new DlgNewsList();
			dlgNewsList.ShowDialog();
		}
		public static void OpenDlgNewsList(string strNewData)
		{
			dlgNewsList=new DlgNewsList(strNewData);
			dlgNewsList.ShowDialog();
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				boldFont.Dispose();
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
			this.listView = new System.Windows.Forms.ListView();
			this.SeqNo = new System.Windows.Forms.ColumnHeader();
			this.PublishDate = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menu_Refresh = new System.Windows.Forms.MenuItem();
			this.menu_Delete = new System.Windows.Forms.MenuItem();
			this.btnClose = new System.Windows.Forms.Button();
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.label_Content = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.SeqNo,
																					   this.PublishDate});
			this.listView.ContextMenu = this.contextMenu;
			this.listView.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.Location = new System.Drawing.Point(8, 8);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(160, 280);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			// 
			// SeqNo
			// 
			this.SeqNo.Text = "序号";
			this.SeqNo.Width = 66;
			// 
			// PublishDate
			// 
			this.PublishDate.Text = "发布日期";
			this.PublishDate.Width = 90;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menu_Refresh,
																						this.menu_Delete});
			// 
			// menu_Refresh
			// 
			this.menu_Refresh.Index = 0;
			this.menu_Refresh.Text = "刷新";
			this.menu_Refresh.Click += new System.EventHandler(this.menu_Refresh_Click);
			// 
			// menu_Delete
			// 
			this.menu_Delete.Index = 1;
			this.menu_Delete.Text = "删除";
			this.menu_Delete.Click += new System.EventHandler(this.menu_Delete_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(389, 289);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "关闭(&C)";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// richTextBox
			// 
			this.richTextBox.Location = new System.Drawing.Point(176, 24);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.Size = new System.Drawing.Size(288, 264);
			this.richTextBox.TabIndex = 2;
			this.richTextBox.Text = "";
			// 
			// label_Content
			// 
			this.label_Content.Location = new System.Drawing.Point(176, 8);
			this.label_Content.Name = "label_Content";
			this.label_Content.Size = new System.Drawing.Size(56, 16);
			this.label_Content.TabIndex = 3;
			this.label_Content.Text = "公告内容";
			this.label_Content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DlgNewsList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(466, 311);
			this.ControlBox = false;
			this.Controls.Add(this.label_Content);
			this.Controls.Add(this.richTextBox);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.listView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgNewsList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "公告信息";
			this.ResumeLayout(false);

		}
		#endregion
		private void InitListView()
		{
			int seq = 1;
			listView.Items.Clear();
			// A first read that failed leaves no table, and so an empty list.
			if(dataTable == null)
				return;
			foreach(DataRowView dataRowView in dataTable.DefaultView)
			{
				string []strItem=new string[listView.Columns.Count];
				// Column 0 is a running number starting at 1, and the remaining columns take row
				// columns 0, 1 and so on in turn, so with two headers the second column shows row
				// column 0, the key.
				strItem[0] = Convert.ToString(seq++); 
				for(int i = 1;i<listView.Columns.Count;i++)
					strItem[i] = dataRowView[i-1].ToString();
				//未读新闻用红色显示，已读新闻用蓝色显示
				if(!dataRowView[2].ToString().Equals("1"))
					listView.Items.Add(new ListViewItem(strItem,0,System.Drawing.Color.Red,this.listView.BackColor,boldFont));
				else
					listView.Items.Add(new ListViewItem(strItem,0,System.Drawing.Color.Blue,this.listView.BackColor,this.listView.Font));
			}
		}
		private void InitDataTable()
		{
			try
			{
				dataTable=DataAccess.GetTableByName("SH_USERPROMPT","SqlServer");
				// Sorts by ISVIEW ascending, then VERSIONID descending; for example, rows (ISVIEW
				// 0, VERSIONID 5), (1, 9) and (0, 7) are listed as 7, 5, 9.
				dataTable.DefaultView.Sort="ISVIEW,VERSIONID DESC";	
			}
			catch(System.Exception error)
			{
				// On failure, dataTable keeps its previous contents, or stays null the first time,
				// and the user is told.
				Console.WriteLine(error.ToString());
				MessageBox.Show(null, "公告读取失败：" + error.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void Delete(string pk)
		{
			try
			{
				// Only the database row is removed; the caller must reload the table to see the
				// change.
				DataAccess.ExcProcess("SH_USERPROMPT","SqlServer",DELETE.Replace("@pk",pk.Replace("'","''")));
			}
			catch(System.Exception error)
			{
				Console.WriteLine(error.ToString());
				MessageBox.Show(null, "公告删除失败：" + error.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void Update(string pk)
		{
			try
			{
				DataAccess.ExcProcess("SH_USERPROMPT","SqlServer",UPDATE.Replace("@pk",pk.Replace("'","''")));
			}
			catch(System.Exception error)
			{
				// DisplayContent shows the failure and leaves the row unread.
				Console.WriteLine(error.ToString());
				throw;
			}
		}
		private void DataRefresh()
		{
			InitDataTable();
			// Clears the text pane so it never shows a notice from before the reload.
			richTextBox.Clear();
			InitListView();
		}
		private void DisplayContent(DataRowView dataRowView)
		{
			try
			{
				string str=dataRowView[0].ToString()+"\n"+dataRowView[1].ToString()+"\n";				
				richTextBox.Text=string.Empty;
				richTextBox.Text=str;
				if (!dataRowView[2].ToString().Equals("1"))
				{
					Update(dataRowView[0].ToString());
					// Marks the local row read without reloading, and the list is rebuilt because
					// the sort on ISVIEW can move this row.
					dataRowView[2]='1';
					InitListView();
				}
			}
			catch(Exception error)
			{
				MessageBox.Show(null, "公告显示失败：" + error.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void RemoveContent()
		{
			foreach(ListViewItem item in listView.SelectedItems)
				Delete(dataTable.DefaultView[item.Index][0].ToString());
		}
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listView.SelectedItems.Count>0)
				DisplayContent(dataTable.DefaultView[listView.SelectedItems[0].Index]);
		}

		private void menu_Refresh_Click(object sender, System.EventArgs e)
		{
			DataRefresh();
		}

		private void menu_Delete_Click(object sender, System.EventArgs e)
		{
			RemoveContent();
			// Reloads because RemoveContent changed only the database.
			DataRefresh();
		}

	}
}
