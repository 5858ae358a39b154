using System;
using System.Globalization;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telberix.Customs
{
	public class DataSetTreeView : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TreeView treeView;
		private telberix.Customs.DictionaryEx dataSet;

		public ChangTable ChangTable;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DataSetTreeView()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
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
            this.treeView = new System.Windows.Forms.TreeView();
            this.dataSet = new telberix.Customs.DictionaryEx();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.ImageIndex = -1;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = -1;
            this.treeView.Size = new System.Drawing.Size(160, 424);
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // dataSet
            // 
            this.dataSet.DataSetName = "NewDataSet";
            this.dataSet.Locale = new System.Globalization.CultureInfo("zh-CN");
            // 
            // DataSetTreeView
            // 
            this.Controls.Add(this.treeView);
            this.Name = "DataSetTreeView";
            this.Size = new System.Drawing.Size(160, 424);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		public DictionaryEx DataSet
		{
			set
			{
				// Null is ignored; each non-null assignment rebuilds the tree under a single root
				// node, Nodes[0].
				if(value != null)
				{
					dataSet = value;
					this.ShowDataSet();
				}
			}
		}

        public DataTable Table
		{
			get
			{
				// Only a direct child of the first root node is a table; the root node or any
				// deeper node yields null.
				if(treeView.SelectedNode.Parent != null && treeView.SelectedNode.Parent.Equals(treeView.Nodes[0]))
					return dataSet.ChangCurrent(treeView.SelectedNode.Index);
				else
					return null;
			}
		}

		private void ShowDataSet()
		{
			// A "CName" extended property supplies the display name; without that key the
			// DataSetName or TableName is shown.
			treeView.Nodes.Clear();
			if(dataSet.ExtendedProperties.Contains("CName"))
				treeView.Nodes.Add(new TreeNode(dataSet.ExtendedProperties["CName"].ToString()));
			else
				treeView.Nodes.Add(new TreeNode(dataSet.DataSetName));
            // Child nodes are added in table order, so a node's Index matches the table's position
            // in Tables.
            foreach (DataTable dt in dataSet.Tables)
            {
                if (dt.ExtendedProperties.Contains("CName"))
                    treeView.Nodes[0].Nodes.Add(new TreeNode(dt.ExtendedProperties["CName"].ToString()));
                else
                    treeView.Nodes[0].Nodes.Add(new TreeNode(dt.TableName));
            }
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Fires on every selection, passing null when a non-table node is picked, or when the
			// picked table cannot be read, which the user is told.
			if (this.ChangTable != null)
			{
				try
				{
					this.ChangTable(this.Table);
				}
				catch(Exception error)
				{
					MessageBox.Show(this, "代码表读取失败：" + error.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.ChangTable(null);
				}
			}
		}
	}
}
