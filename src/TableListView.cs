/*
 * A user control that shows a DataTable as a paged grid in a ListView and lets the user filter it
 * by substring on one column. Setting Table rebuilds the columns and the search-field list from
 * the table's columns, using a "CName" extended property as the caption when present. It then
 * clears any filter and draws the first page. The table's DefaultView is the shared state: queries
 * set its RowFilter, and ShowRows and ShowPageNumber both read its filtered count. The page
 * spinner picks which 300-row slice of that view is drawn.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace telberix.Customs
{
	/// <summary>
	/// Summary description for TableListView.
	/// </summary>
	public class TableListView : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.Label label_Count;
		private System.Windows.Forms.Label CountText;
		private System.Windows.Forms.Label label_TableName;
		private System.Windows.Forms.Label TableNameText;
		private System.Windows.Forms.ComboBox comboBox_Field;
		private System.Windows.Forms.Label label_Field;
		private System.Windows.Forms.Label label_Value;
		private System.Windows.Forms.TextBox textBox_Value;
		private System.Windows.Forms.Button button_Query;
		private System.Windows.Forms.Button button_ShowAll;

		/// <summary>
		/// The table being shown, or null before one is set and after a reset; the page handler
		/// checks for null before drawing.
		/// </summary>
		private System.Data.DataTable table;
		private System.Windows.Forms.Label label_SumPage;
		private System.Windows.Forms.Label label_SumPageCount;
		private System.Windows.Forms.NumericUpDown DownCurrentPage;
		/// <summary>
		/// Rows per page, used by both ShowRows and ShowPageNumber, so slice bounds and page count
		/// stay consistent.
		/// </summary>
		private int PageSize = 300;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TableListView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView = new System.Windows.Forms.ListView();
			this.label_Count = new System.Windows.Forms.Label();
			this.CountText = new System.Windows.Forms.Label();
			this.label_TableName = new System.Windows.Forms.Label();
			this.TableNameText = new System.Windows.Forms.Label();
			this.comboBox_Field = new System.Windows.Forms.ComboBox();
			this.textBox_Value = new System.Windows.Forms.TextBox();
			this.label_Field = new System.Windows.Forms.Label();
			this.label_Value = new System.Windows.Forms.Label();
			this.button_Query = new System.Windows.Forms.Button();
			this.button_ShowAll = new System.Windows.Forms.Button();
			this.DownCurrentPage = new System.Windows.Forms.NumericUpDown();
			this.label_SumPage = new System.Windows.Forms.Label();
			this.label_SumPageCount = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.DownCurrentPage)).BeginInit();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.GridLines = true;
			this.listView.Location = new System.Drawing.Point(0, 80);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(416, 320);
			this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listView.TabIndex = 0;
			this.listView.TabStop = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
			// 
			// label_Count
			// 
			this.label_Count.Location = new System.Drawing.Point(0, 404);
			this.label_Count.Name = "label_Count";
			this.label_Count.Size = new System.Drawing.Size(48, 16);
			this.label_Count.TabIndex = 0;
			this.label_Count.Text = "共计：";
			this.label_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CountText
			// 
			this.CountText.Location = new System.Drawing.Point(40, 404);
			this.CountText.Name = "CountText";
			this.CountText.Size = new System.Drawing.Size(120, 16);
			this.CountText.TabIndex = 0;
			this.CountText.Text = "0 项";
			this.CountText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label_TableName
			// 
			this.label_TableName.Location = new System.Drawing.Point(8, 0);
			this.label_TableName.Name = "label_TableName";
			this.label_TableName.Size = new System.Drawing.Size(48, 23);
			this.label_TableName.TabIndex = 0;
			this.label_TableName.Text = "名称：";
			this.label_TableName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TableNameText
			// 
			this.TableNameText.Location = new System.Drawing.Point(48, -1);
			this.TableNameText.Name = "TableNameText";
			this.TableNameText.Size = new System.Drawing.Size(576, 24);
			this.TableNameText.TabIndex = 0;
			this.TableNameText.Text = "（无）";
			this.TableNameText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBox_Field
			// 
			this.comboBox_Field.Location = new System.Drawing.Point(64, 24);
			this.comboBox_Field.Name = "comboBox_Field";
			this.comboBox_Field.Size = new System.Drawing.Size(184, 20);
			this.comboBox_Field.TabIndex = 1;
			// 
			// textBox_Value
			// 
			this.textBox_Value.Location = new System.Drawing.Point(64, 48);
			this.textBox_Value.Name = "textBox_Value";
			this.textBox_Value.Size = new System.Drawing.Size(184, 21);
			this.textBox_Value.TabIndex = 2;
			this.textBox_Value.Text = "";
			this.textBox_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_Value_KeyPress);
			// 
			// label_Field
			// 
			this.label_Field.Location = new System.Drawing.Point(8, 26);
			this.label_Field.Name = "label_Field";
			this.label_Field.Size = new System.Drawing.Size(56, 16);
			this.label_Field.TabIndex = 0;
			this.label_Field.Text = "查询项：";
			this.label_Field.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label_Value
			// 
			this.label_Value.Location = new System.Drawing.Point(8, 48);
			this.label_Value.Name = "label_Value";
			this.label_Value.Size = new System.Drawing.Size(56, 16);
			this.label_Value.TabIndex = 0;
			this.label_Value.Text = "查询值：";
			this.label_Value.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_Query
			// 
			this.button_Query.Location = new System.Drawing.Point(256, 48);
			this.button_Query.Name = "button_Query";
			this.button_Query.Size = new System.Drawing.Size(80, 24);
			this.button_Query.TabIndex = 3;
			this.button_Query.TabStop = false;
			this.button_Query.Text = "查询(&Q)";
			this.button_Query.Click += new System.EventHandler(this.button_Query_Click);
			// 
			// button_ShowAll
			// 
			this.button_ShowAll.Location = new System.Drawing.Point(256, 24);
			this.button_ShowAll.Name = "button_ShowAll";
			this.button_ShowAll.Size = new System.Drawing.Size(80, 24);
			this.button_ShowAll.TabIndex = 4;
			this.button_ShowAll.TabStop = false;
			this.button_ShowAll.Text = "全部显示(&A)";
			this.button_ShowAll.Click += new System.EventHandler(this.button_ShowAll_Click);
			// 
			// DownCurrentPage
			// 
			this.DownCurrentPage.Location = new System.Drawing.Point(368, 400);
			this.DownCurrentPage.Name = "DownCurrentPage";
			this.DownCurrentPage.Size = new System.Drawing.Size(48, 21);
			this.DownCurrentPage.TabIndex = 5;
			this.DownCurrentPage.ValueChanged += new System.EventHandler(this.DownCurrentPage_ValueChanged);
			// 
			// label_SumPage
			// 
			this.label_SumPage.Location = new System.Drawing.Point(160, 404);
			this.label_SumPage.Name = "label_SumPage";
			this.label_SumPage.Size = new System.Drawing.Size(48, 16);
			this.label_SumPage.TabIndex = 6;
			this.label_SumPage.Text = "共计：";
			// 
			// label_SumPageCount
			// 
			this.label_SumPageCount.Location = new System.Drawing.Point(200, 404);
			this.label_SumPageCount.Name = "label_SumPageCount";
			this.label_SumPageCount.Size = new System.Drawing.Size(120, 16);
			this.label_SumPageCount.TabIndex = 0;
			this.label_SumPageCount.Text = "0 页";
			this.label_SumPageCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TableListView
			// 
			this.Controls.Add(this.label_SumPageCount);
			this.Controls.Add(this.DownCurrentPage);
			this.Controls.Add(this.label_SumPage);
			this.Controls.Add(this.button_ShowAll);
			this.Controls.Add(this.button_Query);
			this.Controls.Add(this.label_Field);
			this.Controls.Add(this.textBox_Value);
			this.Controls.Add(this.comboBox_Field);
			this.Controls.Add(this.TableNameText);
			this.Controls.Add(this.label_TableName);
			this.Controls.Add(this.CountText);
			this.Controls.Add(this.label_Count);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.label_Value);
			this.Name = "TableListView";
			this.Size = new System.Drawing.Size(416, 424);
			((System.ComponentModel.ISupportInitialize)(this.DownCurrentPage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public System.Data.DataTable Table
		{
			set
			{
				// A null table, or the same instance set again, falls through to the reset below
				// rather than reloading the table; the reset forgets the table.
				if((value != null)&&(!value.Equals(table)))
				{
					table = value;

					this.DownCurrentPage.Visible=true;

					ShowTable();
					return;
				}
				table = null;
				this.CountText.Text = "0 项";
				this.label_SumPageCount.Text="0 页";
				this.DownCurrentPage.Visible=false;
				listView.Items.Clear();
				listView.Columns.Clear();
				comboBox_Field.Items.Clear();
				comboBox_Field.Text = string.Empty;
				TableNameText.Text = "（无）";
				textBox_Value.Text = string.Empty;
			}
		}

		private void ShowTable()
		{
			// Columns and fields are appended below, so the previous table's entries must be
			// removed first.
			listView.Items.Clear();
			listView.Columns.Clear();
			comboBox_Field.Items.Clear();
			comboBox_Field.Text = string.Empty;
			TableNameText.Text = "（无）";
			textBox_Value.Text = string.Empty;
			try
			{
				// Columns are added in table order, so list column i, combo item i and table
				// column i all match; the query and column-click handlers rely on that.
				foreach(System.Data.DataColumn dc in table.Columns)
					if (dc.ExtendedProperties.Contains("CName"))
						listView.Columns.Add(dc.ExtendedProperties["CName"].ToString(),100,HorizontalAlignment.Left);
					else
						listView.Columns.Add(dc.ColumnName,100,HorizontalAlignment.Left);
				for(int i = 0; i < listView.Columns.Count; i++)
					comboBox_Field.Items.Add(listView.Columns[i].Text);
				// With a zero-column table this throws, and the catch below logs it, so the name
				// and rows are not shown.
				comboBox_Field.SelectedIndex = 0;
				if(table.ExtendedProperties.Contains("CName"))
					TableNameText.Text = table.ExtendedProperties["CName"].ToString();
				else
					TableNameText.Text = table.TableName;
				ShowPageNumber();
				ShowAll();
			}
				catch(Exception e)
			{
				System.Console.WriteLine(e.ToString());
			}
		}

		private void ShowRows()
		{
			listView.Items.Clear();
			// One buffer sized to the column count is filled for each row before it becomes an
			// item.
			string[] columns = new string[table.Columns.Count];
			// The count is for the filtered view, not the whole table.
			this.CountText.Text = table.DefaultView.Count.ToString() + " 项";
			listView.BeginUpdate();			
			// Page 2 covers view rows 300 to 599, stopping early at the view's end.
			for(int i=System.Convert.ToInt32(DownCurrentPage.Value-1)*PageSize;i<DownCurrentPage.Value*PageSize&&i<table.DefaultView.Count;i++)
			{
				for(int j=0;j<table.Columns.Count;j++)
				{
					try
					{
						columns[j]=table.DefaultView[i][j].ToString();					
					}
						catch(Exception f)
					{
						System.Console.WriteLine(f.ToString());
						// A cell that cannot be read shows as empty rather than stopping the row.
						columns[j]=string.Empty;
					}
				}
				try
				{
					listView.Items.Add(new ListViewItem(columns));
				}
					catch(Exception e)
				{
					System.Console.WriteLine(e.ToString());
					// A failed add clears the list, but the loop still goes on with the later
					// rows.
					listView.Items.Clear();
				}
			}
			listView.EndUpdate();
		}

		private void ShowPageNumber()
		{
			// Page count is count/300 rounded up, and at least 1. For example, 600 rows give 2
			// pages, 601 give 3, and 0 rows give 1.
			int pages=System.Math.Max(1,(table.DefaultView.Count+this.PageSize-1)/this.PageSize);
			this.label_SumPageCount.Text=pages+"  页";
			this.DownCurrentPage.Maximum=pages;
			this.DownCurrentPage.Minimum=1;
			// Each new filter or reset goes back to the first page.
			this.DownCurrentPage.Value=1;
		}

		private void ShowAll()
		{
			// Removes any query filter so the page count covers every row.
			table.DefaultView.RowFilter=string.Empty;
			ShowPageNumber();
			ShowRows();
		}

		/// <summary>
		/// Brackets the LIKE wildcards * and % and the bracket characters so they match literally,
		/// and doubles single quotes so the value stays inside its literal; "a'b*" becomes
		/// "a''b[*]".
		/// </summary>
		private static string EscapeLikeValue(string value)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(char c in value)
			{
				if(c == '*' || c == '%' || c == '[' || c == ']')
					sb.Append('[').Append(c).Append(']');
				else if(c == '\'')
					sb.Append("''");
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		private void ShowQueryResult()
		{
			// Both checks warn and leave the current filter and page as they are.
			if(comboBox_Field.Text.Equals(string.Empty))
			{
				MessageBox.Show(this,"必须选择查询项！请选择查询项后重试！","未选择查询项",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			if(textBox_Value.Text.Equals(string.Empty))
			{
				MessageBox.Show(this,"必须输入查询值！请输入查询值后重试！","未输入查询值",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			try
			{
				// The column name goes in unbracketed, so a name with spaces or special characters
				// makes the expression throw. The previous filter then stays in force, and the user
				// is told that the query did not run.
				table.DefaultView.RowFilter = table.Columns[comboBox_Field.SelectedIndex].ColumnName + " LIKE '%" + EscapeLikeValue(textBox_Value.Text) + "%'";
			}
				catch(Exception e)
			{
				System.Console.WriteLine(e.ToString());
				MessageBox.Show(this,"查询失败："+e.Message,"查询失败",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			// Reached only when the filter was accepted; the page count is redone for the narrower
			// view.
			ShowPageNumber();	
			ShowRows();
		}

		private void textBox_Value_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter in the value box runs the same query as the button.
			if(e.KeyChar=='\r')
				ShowQueryResult();
		}

		private void button_Query_Click(object sender, System.EventArgs e)
		{
			ShowQueryResult();
		}

		private void button_ShowAll_Click(object sender, System.EventArgs e)
		{
			// Show All needs a loaded table with a non-empty name; otherwise it only reports an
			// error.
			if(this.table == null || this.table.TableName == null || this.table.TableName.Equals(""))
			{
				MessageBox.Show("请从代码字典中选择基础代码表","操作错误",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			ShowAll();
		}

		private void listView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Clicking a header makes that column the search field, since header and combo indexes
			// match.
			comboBox_Field.SelectedIndex = e.Column;
		}

		private void DownCurrentPage_ValueChanged(object sender, System.EventArgs e)
		{
			// Before any table is shown there are no rows to page through.
			if(table != null)
				ShowRows();
		}
	}
}
