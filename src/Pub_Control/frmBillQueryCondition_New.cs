/*
 * Shows a single completion filter (all, unfinished, finished) for a list query. OK sets Tag to
 * "OK" before closing, while Cancel closes through DialogResult.Cancel and leaves Tag as the
 * caller set it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Pub_Control
{
    /// <summary>
    /// The query condition of a list: the caller sets Tag to "" with ViewName and ModName, and
    /// reads Tag "OK" after the dialog when the user confirmed.
    /// </summary>
    public class frmBillQueryCondition_New : Form
    {
        #region ----变量----
        public string ViewName = "";
        public string ModName = "";
        public ComboBox cmbHComplete;
        public Button cmdOK;
        public Button cmdCancel;
        private Label lblHComplete;
        #endregion

        public frmBillQueryCondition_New()
        {
            InitializeComponent();
        }

        #region ----按钮----
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Tag is set before Close because the caller checks Tag, not just the dialog result.
            this.Tag = "OK";
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        private void InitializeComponent()
        {
            this.lblHComplete = new Label();
            this.cmbHComplete = new ComboBox();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            // lblHComplete
            this.lblHComplete.AutoSize = true;
            this.lblHComplete.Location = new Point(20, 24);
            this.lblHComplete.Name = "lblHComplete";
            this.lblHComplete.Text = "完成情况：";
            // cmbHComplete
            this.cmbHComplete.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbHComplete.Items.AddRange(new object[] { "全部", "未完成", "已完成" });
            this.cmbHComplete.Location = new Point(100, 20);
            this.cmbHComplete.Name = "cmbHComplete";
            this.cmbHComplete.Size = new Size(160, 20);
            this.cmbHComplete.SelectedIndex = 0;
            // cmdOK
            this.cmdOK.Location = new Point(100, 64);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 25);
            this.cmdOK.Text = "确定";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // cmdCancel
            this.cmdCancel.Location = new Point(185, 64);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 25);
            this.cmdCancel.Text = "取消";
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            // frmBillQueryCondition_New
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(290, 110);
            this.Controls.Add(this.lblHComplete);
            this.Controls.Add(this.cmbHComplete);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBillQueryCondition_New";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "过滤条件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
