/*
 * Shows a fixed-layout notice window with a title label, a multiline text box and three buttons.
 * The title and body keep their designer defaults, since nothing here sets them. Only the close
 * button gets a Click handler.
 */
#region using 引用

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace telberix.Customs
{
    /// <summary>
    /// DlgNewsDetail 的摘要说明。
    /// </summary>
    public class DlgNewsDetail : Form
    {
        private Button btnExit;
        private Button btnPre;
        private Button btnNext;
        private TextBox txtNewsDetail;
        private Label lbTitle;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private Container components = null;

        public DlgNewsDetail()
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
            btnExit = new System.Windows.Forms.Button();
            btnPre = new System.Windows.Forms.Button();
            btnNext = new System.Windows.Forms.Button();
            txtNewsDetail = new System.Windows.Forms.TextBox();
            lbTitle = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // btnExit
            // 
            btnExit.Location = new System.Drawing.Point(264, 240);
            btnExit.Name = "btnExit";
            btnExit.TabIndex = 0;
            btnExit.Text = "关闭(&C)";
            btnExit.Click += new System.EventHandler(btnExit_Click);
            // 
            // btnPre
            // 
            btnPre.Location = new System.Drawing.Point(88, 240);
            btnPre.Name = "btnPre";
            btnPre.TabIndex = 1;
            btnPre.Text = "上一条(&P)";
            // 
            // btnNext
            // 
            btnNext.Location = new System.Drawing.Point(176, 240);
            btnNext.Name = "btnNext";
            btnNext.TabIndex = 2;
            btnNext.Text = "下一条(&N)";
            // 
            // txtNewsDetail
            // 
            txtNewsDetail.Location = new System.Drawing.Point(8, 40);
            txtNewsDetail.Multiline = true;
            txtNewsDetail.Name = "txtNewsDetail";
            txtNewsDetail.Size = new System.Drawing.Size(336, 192);
            txtNewsDetail.TabIndex = 3;
            txtNewsDetail.Text = "公告内容";
            // 
            // lbTitle
            // 
            lbTitle.Location = new System.Drawing.Point(8, 8);
            lbTitle.Name = "lbTitle";
            lbTitle.Size = new System.Drawing.Size(336, 23);
            lbTitle.TabIndex = 4;
            lbTitle.Text = "公告标题";
            // 
            // DlgNewsDetail
            // 
            AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            ClientSize = new System.Drawing.Size(352, 273);
            Controls.Add(lbTitle);
            Controls.Add(txtNewsDetail);
            Controls.Add(btnNext);
            Controls.Add(btnPre);
            Controls.Add(btnExit);
            Name = "DlgNewsDetail";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "公告内容";
            ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Closes the window; the previous and next buttons have no handlers attached.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
