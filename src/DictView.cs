/*
 * Puts a tree of the dictionary's tables beside a list of one table. The DataSet property passes
 * the dictionary to the tree, and any table the tree hands back through its ChangTable delegate is
 * shown in the list by ShowTable.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace telberix.Customs
{
	/// <summary>
	/// 标准代码字典视图：左边为代码表树，右边为所选代码表的列表。
	/// </summary>
	public class DictView : System.Windows.Forms.UserControl
	{
		private telberix.Customs.DataSetTreeView dataSetTreeView;
		private telberix.Customs.TableListView tableListView;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DictView()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
			// This must come after InitializeComponent, because that call creates dataSetTreeView;
			// before it the field is null.
			this.dataSetTreeView.ChangTable = new ChangTable(this.ShowTable);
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

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.dataSetTreeView = new telberix.Customs.DataSetTreeView();
			this.tableListView = new telberix.Customs.TableListView();
			this.SuspendLayout();
			// 
			// dataSetTreeView
			// 
			this.dataSetTreeView.Location = new System.Drawing.Point(0, 0);
			this.dataSetTreeView.Name = "dataSetTreeView";
			this.dataSetTreeView.Size = new System.Drawing.Size(160, 424);
			this.dataSetTreeView.TabIndex = 0;
			// 
			// tableListView
			// 
			this.tableListView.Location = new System.Drawing.Point(168, 0);
			this.tableListView.Name = "tableListView";
			this.tableListView.Size = new System.Drawing.Size(416, 424);
			this.tableListView.TabIndex = 1;
			// 
			// DictView
			// 
			this.Controls.Add(this.tableListView);
			this.Controls.Add(this.dataSetTreeView);
			this.Name = "DictView";
			this.Size = new System.Drawing.Size(584, 424);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The property is write-only: the view keeps no reference of its own, so the dictionary
		/// cannot be read back from here.
		/// </summary>
		public DictionaryEx DataSet
		{
			set
			{
				this.dataSetTreeView.DataSet = value;
			}
		}

		private void ShowTable(DataTable dataTable)
		{
			this.tableListView.Table = dataTable;
		}
	}
}
