/*
 * Lists base records in a modal grid and returns the row the user picks. Each grid row keeps its
 * source DataRow in Tag, so a pick hands back the original record with all its columns. Choose
 * creates the form, places it, shows it and disposes it. Double-click, OK and Enter all end in
 * Sub_Pick, which sets SelectedRow before closing with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
namespace DAL
{
    /// <summary>
    /// The picker of base records: a list of number, name (and model) rows. Double-click, Enter or
    /// OK picks the current row (DialogResult.OK, SelectedRow set); Cancel or Esc gives Cancel.
    /// Shown in the middle of the screen by RefreshView, or as a drop-down at a screen point.
    /// </summary>
    public class Gy_BaseSelect : Form
    {
        #region ----变量----
        public DataGridView grdMain;
        public Button cmdOK;
        public Button cmdCancel;
        private Panel pBottom;
        /// <summary>
        /// The picked record (a row of the listed table); null until one is picked.
        /// </summary>
        public DataRow SelectedRow;
        #endregion

        public Gy_BaseSelect(string sTitle, DataTable dt, bool bHasModel)
        {
            InitializeComponent();
            this.Text = sTitle;
            // The model column shows only for tables that have HModel.
            this.colHModel.Visible = bHasModel;
            foreach (DataRow oRow in dt.Rows)
            {
                // Values go in the column order of InitializeComponent: ID, number, name, model.
                // Tables without HModel get "" there, since their query does not select it.
                int i = grdMain.Rows.Add(oRow["HItemID"], oRow["HNumber"], oRow["HName"], bHasModel ? oRow["HModel"] : "");
                grdMain.Rows[i].Tag = oRow;
            }
        }

        #region ----显示----
        /// <summary>
        /// Shows the picker modal, as a drop-down at the screen point (x, y) or in the middle of the
        /// screen, and gives the picked row, or null when cancelled.
        /// </summary>
        public static DataRow Choose(string sTitle, DataTable dt, bool bHasModel, bool bDropDown, int x, int y)
        {
            using (Gy_BaseSelect oFrm = new Gy_BaseSelect(sTitle, dt, bHasModel))
            {
                if (bDropDown)
                {
                    oFrm.StartPosition = FormStartPosition.Manual;
                    oFrm.Location = new Point(x, y);
                }
                else
                {
                    oFrm.StartPosition = FormStartPosition.CenterScreen;
                    // Only the centred picker is resized; the drop-down keeps the 380 by 240
                    // client size.
                    oFrm.Size = new Size(560, 400);
                }
                // SelectedRow is read after the dialog closes but before the using block disposes
                // the form.
                return oFrm.ShowDialog() == DialogResult.OK ? oFrm.SelectedRow : null;
            }
        }
        #endregion

        #region ----选择----
        private void Sub_Pick()
        {
            // With an empty list there is no current row, and the picker stays open.
            if (grdMain.CurrentRow == null || grdMain.CurrentRow.Index < 0)
            {
                return;
            }
            SelectedRow = grdMain.CurrentRow.Tag as DataRow;
            if (SelectedRow == null)
            {
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            Sub_Pick();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            SelectedRow = null;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void grdMain_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header gives row index -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                Sub_Pick();
            }
        }

        /// <summary>
        /// Enter picks the current row (the grid would move to the next one); Esc cancels.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                // Enter on the focused Cancel button cancels instead of picking.
                if (cmdCancel.Focused)
                {
                    cmdCancel_Click(this, EventArgs.Empty);
                }
                else
                {
                    Sub_Pick();
                }
                return true;
            }
            if (keyData == Keys.Escape)
            {
                cmdCancel_Click(this, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region ----界面----
        private DataGridViewTextBoxColumn colHItemID;
        private DataGridViewTextBoxColumn colHNumber;
        private DataGridViewTextBoxColumn colHName;
        private DataGridViewTextBoxColumn colHModel;

        private void InitializeComponent()
        {
            this.grdMain = new DataGridView();
            this.colHItemID = new DataGridViewTextBoxColumn();
            this.colHNumber = new DataGridViewTextBoxColumn();
            this.colHName = new DataGridViewTextBoxColumn();
            this.colHModel = new DataGridViewTextBoxColumn();
            this.pBottom = new Panel();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            ((ISupportInitialize)this.grdMain).BeginInit();
            this.pBottom.SuspendLayout();
            this.SuspendLayout();
            // colHItemID
            this.colHItemID.HeaderText = "HItemID";
            this.colHItemID.Name = "HItemID";
            this.colHItemID.Visible = false;
            // colHNumber
            this.colHNumber.HeaderText = "编码";
            this.colHNumber.Name = "HNumber";
            this.colHNumber.Width = 120;
            // colHName
            this.colHName.HeaderText = "名称";
            this.colHName.Name = "HName";
            this.colHName.Width = 160;
            // colHModel
            this.colHModel.HeaderText = "规格型号";
            this.colHModel.Name = "HModel";
            this.colHModel.Width = 140;
            // grdMain
            this.grdMain.AllowUserToAddRows = false;
            this.grdMain.AllowUserToDeleteRows = false;
            this.grdMain.Columns.AddRange(new DataGridViewColumn[]
            {
                this.colHItemID,
                this.colHNumber,
                this.colHName,
                this.colHModel
            });
            this.grdMain.Dock = DockStyle.Fill;
            this.grdMain.MultiSelect = false;
            this.grdMain.Name = "grdMain";
            this.grdMain.ReadOnly = true;
            this.grdMain.RowHeadersWidth = 24;
            this.grdMain.RowTemplate.Height = 23;
            this.grdMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdMain.TabIndex = 0;
            this.grdMain.CellDoubleClick += new DataGridViewCellEventHandler(this.grdMain_CellDoubleClick);
            // cmdOK
            this.cmdOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdOK.Location = new Point(216, 6);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 25);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "确定";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // cmdCancel
            this.cmdCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdCancel.Location = new Point(297, 6);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 25);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "取消";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // pBottom (sized before the buttons are put in, so that their anchors hold)
            this.pBottom.Dock = DockStyle.Bottom;
            this.pBottom.Name = "pBottom";
            this.pBottom.Size = new Size(380, 36);
            this.pBottom.Controls.Add(this.cmdOK);
            this.pBottom.Controls.Add(this.cmdCancel);
            this.pBottom.TabIndex = 1;
            // Gy_BaseSelect
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 240);
            this.Controls.Add(this.grdMain);
            this.Controls.Add(this.pBottom);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Gy_BaseSelect";
            this.ShowInTaskbar = false;
            this.Text = "选择";
            ((ISupportInitialize)this.grdMain).EndInit();
            this.pBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
