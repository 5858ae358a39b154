/*
 * A fixed-size modal dialog for a company's customs code, full name and tax registration number.
 * The three text boxes are public, so the caller sets and reads the values on them directly. OK
 * closes the dialog only when the trimmed customs code has exactly ten characters; otherwise it
 * shows an error and stays open. Cancel and Escape close it with Cancel.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace telberix.Customs
{
    /// <summary>
    /// 企业信息的添加与编辑对话框，标题由调用者设置。
    /// </summary>
    public class DlgCompanyEdit : Form
    {
        private Label label1;
        private Label label2;
        private Label label3;
        public TextBox tbTRADE_CO;
        public TextBox tbFULL_CO;
        public TextBox tbTAXYRGNO;
        private Button btOK;
        private Button btCancel;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private Container components = null;

        public DlgCompanyEdit()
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
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            tbTRADE_CO = new System.Windows.Forms.TextBox();
            tbFULL_CO = new System.Windows.Forms.TextBox();
            tbTAXYRGNO = new System.Windows.Forms.TextBox();
            btOK = new System.Windows.Forms.Button();
            btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "海关编码：";
            // 
            // tbTRADE_CO
            // 
            this.tbTRADE_CO.Location = new System.Drawing.Point(100, 20);
            this.tbTRADE_CO.MaxLength = 10;
            this.tbTRADE_CO.Name = "tbTRADE_CO";
            this.tbTRADE_CO.Size = new System.Drawing.Size(176, 21);
            this.tbTRADE_CO.TabIndex = 1;
            this.tbTRADE_CO.Text = "";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(20, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "企业名称：";
            // 
            // tbFULL_CO
            // 
            this.tbFULL_CO.Location = new System.Drawing.Point(100, 56);
            this.tbFULL_CO.Name = "tbFULL_CO";
            this.tbFULL_CO.Size = new System.Drawing.Size(176, 21);
            this.tbFULL_CO.TabIndex = 3;
            this.tbFULL_CO.Text = "";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(20, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "税务登记号：";
            // 
            // tbTAXYRGNO
            // 
            this.tbTAXYRGNO.Location = new System.Drawing.Point(100, 92);
            this.tbTAXYRGNO.Name = "tbTAXYRGNO";
            this.tbTAXYRGNO.Size = new System.Drawing.Size(176, 21);
            this.tbTAXYRGNO.TabIndex = 5;
            this.tbTAXYRGNO.Text = "";
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(60, 136);
            this.btOK.Name = "btOK";
            this.btOK.TabIndex = 6;
            this.btOK.Text = "确  定(&O)";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(172, 136);
            this.btCancel.Name = "btCancel";
            this.btCancel.TabIndex = 7;
            this.btCancel.Text = "取  消(&C)";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // DlgCompanyEdit
            // 
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(300, 177);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbTAXYRGNO);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbFULL_CO);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbTRADE_CO);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCompanyEdit";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 海关编码须为10位：调用者从前5位取地区、第6位取企业性质。
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            // Only the length is checked, after trimming. " 1234567890 " passes, and letters are
            // not rejected.
            if (tbTRADE_CO.Text.Trim().Length != 10)
            {
                MessageBox.Show(null, "保存失败：海关编码必须为十位！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Setting DialogResult on a modal form closes it. The early return above leaves it
            // unset, so the dialog stays open for correction.
            DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
