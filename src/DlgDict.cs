#region

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

#endregion

namespace telberix.Customs
{
    /// <summary>
    /// DlgDict 的摘要说明。
    /// </summary>
    public class DlgDict : Form
    {
        public static DictionaryEx dictionaryEx;
        public static DlgDict dlgDict;
        private DictView dictView;
        private Button button_Close;

        /// <summary>
        /// Creates a new dialog on each call and keeps it and the dictionary in static fields; the
        /// dialog is disposed once it closes, or at once when the dictionary cannot be read.
        /// InitTableDecript must run before the DataSet is handed to the view.
        /// </summary>
        public static void OpenDlgDict()
        {
            dlgDict = new DlgDict();
            try
            {
                dictionaryEx = DataAccess.GetDictEx();
            }
            catch (Exception error)
            {
                // Without the dictionary description there is nothing to show.
                MessageBox.Show(null, "标准代码读取失败：" + error.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                dlgDict.Dispose();
                return;
            }
            dictionaryEx.InitTableDecript();
            dlgDict.dictView.DataSet = dictionaryEx;
            dlgDict.ShowDialog();
            dlgDict.Dispose();
            return;
        }

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private Container components = null;

        /// <summary>
        /// ControlBox is off, so button_Close is the only visible way to close the dialog.
        /// </summary>
        public DlgDict()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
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
            this.dictView = new DictView();
            this.button_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dictView
            // 
            this.dictView.Location = new System.Drawing.Point(0, 0);
            this.dictView.Name = "dictView";
            this.dictView.Size = new System.Drawing.Size(584, 424);
            this.dictView.TabIndex = 0;
            // 
            // button_Close
            // 
            this.button_Close.Location = new System.Drawing.Point(496, 424);
            this.button_Close.Name = "button_Close";
            this.button_Close.TabIndex = 1;
            this.button_Close.Text = "关闭(&C)";
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // DlgDict
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(578, 447);
            this.ControlBox = false;
            this.Controls.Add(this.button_Close);
            this.Controls.Add(this.dictView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgDict";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "查询标准代码";
            this.ResumeLayout(false);

        }
        #endregion

        private void button_Close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
