/*
 * Loads and saves the display settings of one board, stored as the Xt_KanbanSet row keyed by
 * HName. On load the boxes first get defaults (29 rows, 60 seconds, 30 minutes, font size 9), and
 * a stored row overwrites them when one exists. Each stored number passes through SetNum, so it
 * always lands inside its box's range. OK calls SaveSet, which checks whether the row exists and
 * then updates it or inserts it, and the dialog closes with DialogResult.OK only when that write
 * succeeded.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Pub_Class;
using SQLHelper;
namespace Kanban
{
    /// <summary>
    /// Edits the Xt_KanbanSet row of the board named HName: title, rows a page, seconds a page,
    /// minutes between reloads and font size. OK stores it (a new row when there is none).
    /// </summary>
    public class Kanban_BaseSet : Form
    {
        #region ----变量----
        /// <summary>
        /// Must be set before the form loads, because reading and saving both look up the row by
        /// it.
        /// </summary>
        public string HName = "";
        public TextBox txtHTitle;
        public NumericUpDown numHRows;
        public NumericUpDown numHPageSeconds;
        public NumericUpDown numHReloadMinutes;
        public NumericUpDown numHFontSize;
        public Button cmdOK;
        public Button cmdCancel;
        private Label lblHTitle;
        private Label lblHRows;
        private Label lblHPageSeconds;
        private Label lblHReloadMinutes;
        private Label lblHFontSize;
        #endregion

        public Kanban_BaseSet()
        {
            InitializeComponent();
        }

        #region ----读取----
        private void Kanban_BaseSet_Load(object sender, EventArgs e)
        {
            this.Text = "看板设置 " + HName;
            Sub_ShowSet();
        }
        /// <summary>
        /// Shows the board's stored row, or the defaults when it has none.
        /// </summary>
        public void Sub_ShowSet()
        {
            txtHTitle.Text = "";
            SetNum(numHRows, 29);
            SetNum(numHPageSeconds, 60);
            SetNum(numHReloadMinutes, 30);
            SetNum(numHFontSize, 9);
            string sInfo = "";
            // A failed query keeps the defaults on screen after the warning; an empty result keeps
            // them silently, and a first save then inserts them.
            DataSet ds = new ClsCN().RunProcReturn("select HName,HTitle,HRows,HPageSeconds,HReloadMinutes,HFontSize from Xt_KanbanSet where HName=@p0", "Xt_KanbanSet", ref sInfo, HName);
            if (ds == null)
            {
                MessageBox.Show("读取看板设置失败！" + sInfo, "提示");
                return;
            }
            if (ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            DataRow dr = ds.Tables[0].Rows[0];
            txtHTitle.Text = ClsPub.isStrNull(dr["HTitle"]);
            // isDouble gives 0 for an empty or non-numeric cell, and SetNum then raises it to the
            // box minimum of 1.
            SetNum(numHRows, ClsPub.isDouble(dr["HRows"]));
            SetNum(numHPageSeconds, ClsPub.isDouble(dr["HPageSeconds"]));
            SetNum(numHReloadMinutes, ClsPub.isDouble(dr["HReloadMinutes"]));
            SetNum(numHFontSize, ClsPub.isDouble(dr["HFontSize"]));
        }
        /// <summary>
        /// Puts the value into the box, kept within the box's range.
        /// </summary>
        private static void SetNum(NumericUpDown oNum, double dValue)
        {
            // NumericUpDown throws when Value is set outside Minimum..Maximum, so the value is
            // clamped first; a stored HRows of 5000 shows as 1000, and 0 shows as 1.
            decimal d = (decimal)dValue;
            if (d < oNum.Minimum) d = oNum.Minimum;
            if (d > oNum.Maximum) d = oNum.Maximum;
            oNum.Value = d;
        }
        #endregion

        #region ----保存----
        /// <summary>
        /// Updates the board's row, or inserts it when there is none; false with a message when
        /// the database refuses.
        /// </summary>
        public bool SaveSet()
        {
            string sInfo = "";
            ClsCN oCN = new ClsCN();
            DataSet ds = oCN.RunProcReturn("select HName from Xt_KanbanSet where HName=@p0", "Xt_KanbanSet", ref sInfo, HName);
            if (ds == null)
            {
                MessageBox.Show("保存看板设置失败！" + sInfo, "提示");
                return false;
            }
            string sSql;
            if (ds.Tables[0].Rows.Count > 0)
            {
                sSql = "update Xt_KanbanSet set HTitle=@p1,HRows=@p2,HPageSeconds=@p3,HReloadMinutes=@p4,HFontSize=@p5 where HName=@p0";
            }
            else
            {
                sSql = "insert into Xt_KanbanSet (HName,HTitle,HRows,HPageSeconds,HReloadMinutes,HFontSize) values (@p0,@p1,@p2,@p3,@p4,@p5)";
            }
            // Both statements use the same @p0..@p5 order. The first three numbers are cast to int
            // because their boxes have no decimal places, while the font size keeps its half
            // steps, for example 10.5.
            if (!oCN.RunProc(sSql, ref sInfo, HName, txtHTitle.Text.Trim(), (int)numHRows.Value, (int)numHPageSeconds.Value, (int)numHReloadMinutes.Value, numHFontSize.Value))
            {
                MessageBox.Show("保存看板设置失败！" + sInfo, "提示");
                return false;
            }
            return true;
        }
        #endregion

        #region ----按钮----
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // When the save fails the dialog stays open with the user's edits, so they can try
            // again or cancel.
            if (!SaveSet())
            {
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        private void InitializeComponent()
        {
            this.lblHTitle = new Label();
            this.lblHRows = new Label();
            this.lblHPageSeconds = new Label();
            this.lblHReloadMinutes = new Label();
            this.lblHFontSize = new Label();
            this.txtHTitle = new TextBox();
            this.numHRows = new NumericUpDown();
            this.numHPageSeconds = new NumericUpDown();
            this.numHReloadMinutes = new NumericUpDown();
            this.numHFontSize = new NumericUpDown();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)this.numHRows).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numHPageSeconds).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numHReloadMinutes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numHFontSize).BeginInit();
            this.SuspendLayout();
            // labels
            this.lblHTitle.AutoSize = true;
            this.lblHTitle.Location = new Point(20, 23);
            this.lblHTitle.Name = "lblHTitle";
            this.lblHTitle.Text = "看板标题：";
            this.lblHRows.AutoSize = true;
            this.lblHRows.Location = new Point(20, 55);
            this.lblHRows.Name = "lblHRows";
            this.lblHRows.Text = "每页行数：";
            this.lblHPageSeconds.AutoSize = true;
            this.lblHPageSeconds.Location = new Point(20, 87);
            this.lblHPageSeconds.Name = "lblHPageSeconds";
            this.lblHPageSeconds.Text = "翻页秒数：";
            this.lblHReloadMinutes.AutoSize = true;
            this.lblHReloadMinutes.Location = new Point(20, 119);
            this.lblHReloadMinutes.Name = "lblHReloadMinutes";
            this.lblHReloadMinutes.Text = "刷新分钟：";
            this.lblHFontSize.AutoSize = true;
            this.lblHFontSize.Location = new Point(20, 151);
            this.lblHFontSize.Name = "lblHFontSize";
            this.lblHFontSize.Text = "字体大小：";
            // txtHTitle
            this.txtHTitle.Location = new Point(110, 20);
            this.txtHTitle.Name = "txtHTitle";
            this.txtHTitle.Size = new Size(200, 21);
            // numHRows
            this.numHRows.Location = new Point(110, 52);
            this.numHRows.Minimum = 1;
            this.numHRows.Maximum = 1000;
            this.numHRows.Name = "numHRows";
            this.numHRows.Size = new Size(100, 21);
            // numHPageSeconds
            this.numHPageSeconds.Location = new Point(110, 84);
            this.numHPageSeconds.Minimum = 1;
            this.numHPageSeconds.Maximum = 86400;
            this.numHPageSeconds.Name = "numHPageSeconds";
            this.numHPageSeconds.Size = new Size(100, 21);
            // numHReloadMinutes
            this.numHReloadMinutes.Location = new Point(110, 116);
            this.numHReloadMinutes.Minimum = 1;
            this.numHReloadMinutes.Maximum = 1440;
            this.numHReloadMinutes.Name = "numHReloadMinutes";
            this.numHReloadMinutes.Size = new Size(100, 21);
            // numHFontSize
            this.numHFontSize.DecimalPlaces = 1;
            this.numHFontSize.Increment = 0.5m;
            this.numHFontSize.Location = new Point(110, 148);
            this.numHFontSize.Minimum = 1;
            this.numHFontSize.Maximum = 72;
            this.numHFontSize.Name = "numHFontSize";
            this.numHFontSize.Size = new Size(100, 21);
            // cmdOK
            this.cmdOK.Location = new Point(154, 188);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 25);
            this.cmdOK.Text = "确定";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // cmdCancel
            this.cmdCancel.Location = new Point(235, 188);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 25);
            this.cmdCancel.Text = "取消";
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            // Kanban_BaseSet
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(330, 228);
            this.Controls.Add(this.lblHTitle);
            this.Controls.Add(this.lblHRows);
            this.Controls.Add(this.lblHPageSeconds);
            this.Controls.Add(this.lblHReloadMinutes);
            this.Controls.Add(this.lblHFontSize);
            this.Controls.Add(this.txtHTitle);
            this.Controls.Add(this.numHRows);
            this.Controls.Add(this.numHPageSeconds);
            this.Controls.Add(this.numHReloadMinutes);
            this.Controls.Add(this.numHFontSize);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Kanban_BaseSet";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "看板设置";
            this.Load += new EventHandler(this.Kanban_BaseSet_Load);
            ((System.ComponentModel.ISupportInitialize)this.numHRows).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.numHPageSeconds).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.numHReloadMinutes).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.numHFontSize).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
