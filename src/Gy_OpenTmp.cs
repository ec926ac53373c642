/*
 * Lets the user pick a print template for a bill. On load it lists the files in the Report folder
 * under AppPath whose names start with sBillName, and keeps their full paths in TmpFiles in the
 * same order as the list items. OK, or a double-click on an item, copies the matching path into
 * sOpenTmp, sets OKTag to otYES and closes with DialogResult.OK. Cancel closes without touching
 * sOpenTmp or OKTag. The caller sets sBillName and sBillModel before showing the form and reads
 * sOpenTmp and OKTag after it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Pub_Class;
namespace Kanban
{
    /// <summary>
    /// Picks a print template: lists the files in AppPath\Report whose names start with
    /// sBillName; OK leaves the chosen file's full path in sOpenTmp and otYES in OKTag.
    /// </summary>
    public class Gy_OpenTmp : Form
    {
        #region ----变量----
        /// <summary>
        /// The file-name prefix that selects templates; an empty value matches every file in the
        /// folder, because StartsWith("") is always true.
        /// </summary>
        public string sBillName = "";
        /// <summary>
        /// Only shown in the window title.
        /// </summary>
        public string sBillModel = "";
        public string sOpenTmp = "";
        public ClsPub.Enum_OKTag OKTag = ClsPub.Enum_OKTag.otNO;
        /// <summary>Full paths of the listed templates, in the order of lstTmp's items.</summary>
        public List<string> TmpFiles = new List<string>();
        public ListBox lstTmp;
        public Button cmdOK;
        public Button cmdCancel;
        private Label lblTmp;
        #endregion

        public Gy_OpenTmp()
        {
            InitializeComponent();
        }

        #region ----窗体----
        private void Gy_OpenTmp_Load(object sender, EventArgs e)
        {
            this.Text = "选择打印模板 " + sBillModel;
            Sub_ListTmp();
        }
        /// <summary>
        /// Fills lstTmp with the templates of this bill, sorted by name; the first is selected.
        /// </summary>
        public void Sub_ListTmp()
        {
            lstTmp.Items.Clear();
            TmpFiles.Clear();
            string sDir = Path.Combine(ClsPub.isStrNull(ClsPub.AppPath), "Report");
            if (!Directory.Exists(sDir))
            {
                return;
            }
            string[] sFiles = Directory.GetFiles(sDir);
            // Sorting with OrdinalIgnoreCase before filtering fixes the list order whatever order
            // the directory returns, so for example ab_1.rpt comes before AB_2.rpt.
            Array.Sort(sFiles, StringComparer.OrdinalIgnoreCase);
            string sPrefix = ClsPub.isStrNull(sBillName);
            foreach (string sFile in sFiles)
            {
                string sName = Path.GetFileName(sFile);
                if (sName.StartsWith(sPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    TmpFiles.Add(sFile);
                    lstTmp.Items.Add(sName);
                }
            }
            if (lstTmp.Items.Count > 0)
            {
                lstTmp.SelectedIndex = 0;
            }
        }
        #endregion

        #region ----按钮----
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no file matched, so this check also covers an empty list;
            // the upper bound keeps the TmpFiles lookup in range.
            if (lstTmp.SelectedIndex < 0 || lstTmp.SelectedIndex >= TmpFiles.Count)
            {
                MessageBox.Show("请选择打印模板！", "提示");
                return;
            }
            sOpenTmp = TmpFiles[lstTmp.SelectedIndex];
            OKTag = ClsPub.Enum_OKTag.otYES;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void lstTmp_DoubleClick(object sender, EventArgs e)
        {
            if (lstTmp.SelectedIndex >= 0)
            {
                cmdOK_Click(sender, e);
            }
        }
        #endregion

        private void InitializeComponent()
        {
            this.lblTmp = new Label();
            this.lstTmp = new ListBox();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            // lblTmp
            this.lblTmp.AutoSize = true;
            this.lblTmp.Location = new Point(12, 12);
            this.lblTmp.Name = "lblTmp";
            this.lblTmp.Text = "打印模板：";
            // lstTmp
            this.lstTmp.IntegralHeight = false;
            this.lstTmp.Location = new Point(12, 32);
            this.lstTmp.Name = "lstTmp";
            this.lstTmp.Size = new Size(316, 200);
            this.lstTmp.DoubleClick += new EventHandler(this.lstTmp_DoubleClick);
            // cmdOK
            this.cmdOK.Location = new Point(172, 242);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 25);
            this.cmdOK.Text = "确定";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // cmdCancel
            this.cmdCancel.Location = new Point(253, 242);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 25);
            this.cmdCancel.Text = "取消";
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            // Gy_OpenTmp
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(340, 280);
            this.Controls.Add(this.lblTmp);
            this.Controls.Add(this.lstTmp);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Gy_OpenTmp";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "选择打印模板";
            this.Load += new EventHandler(this.Gy_OpenTmp_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
