/*
 * Shows a production kanban board: a stored procedure is run for the date picked in the header,
 * and its first result table is shown in a full-screen grid. The one-shot timer1 drives each
 * reload by setting up the grid layout and then fetching data. timer2 scrolls the board by moving
 * top rows to the bottom of the shared DataSet, and timer3 re-arms timer1 for a periodic full
 * reload. Grid layout is saved and restored under the form's Name, and the same grid feeds totals,
 * Excel export and report printing.
 */
using BLL;
using DBUtility;
using gregn6Lib;
using SQLHelper;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Pub_Class;
using Model;
using Pub_Control;
namespace Kanban
{
	public partial class KB_WorkPlanAndDoneReport : Form
	{
		/// <summary>
		/// Holds the last successful query result; Display replaces it and timer2 rotates its rows
		/// in place, so both must work on the same table.
		/// </summary>
		private DataSet DSet;
		public const string ModName = "3702";
		public string ViewName = "h_p_KB_WorkPlanAndDoneReport";
		public const string ModRightName = "KB_WorkPlanAndDoneReport";
		public const string ModRightNameEdit = "KB_WorkPlanAndDoneReport_Edit";
		public const string ModRightNameCheck = "KB_WorkPlanAndDoneReport_Check";
		public const string ModRightNameClose = "KB_WorkPlanAndDoneReport_Close";
		public const string ModRightNameDelete = "KB_WorkPlanAndDoneReport_Delete";
		public string ModCaption = "非晶部生产看板";

		public frmBillQueryCondition_New frmCondition;

		private GridppReport Report;

		private ClsGridListSum oSumGrid = new ClsGridListSum();

		private ToolStrip Tool;

		private ToolStripButton tc;
		private ToolStripSeparator toolStripSeparator3;
		public Timer timer1;
		private Timer timer2;

		private ToolStripSeparator toolStripSeparator9;
		private ToolStripSeparator toolStripSeparator7;

		private DataGridView grdPrint;

		public string sDeptID = "0";
		private DataGridView grdSum;

		/// <summary>
		/// Rows moved per scroll step; it is passed by ref to initKanBan, which may change it.
		/// </summary>
		private int FY = 29;
		private Timer timer3;
		private ToolStripButton toolStripButton1;
		private ToolStripButton toolStripButton2;
		private ToolStripLabel toolStripLabel1;
		private DataGridView grdMain;
		/// <summary>
		/// Counts timer3 ticks between full reloads.
		/// </summary>
		private int Timer3Ticks = 0;
		private DataGridView dataGridView1;
		private Label label9;
		private DateTimePicker dtpHDate;
		private SplitContainer splitContainer1;
		private IContainer components = null;
		public KB_WorkPlanAndDoneReport()
		{
			this.InitializeComponent();
		}

		private void initGrid()
		{
			// Applies the saved board settings to the grid, the toolbar label, the row step and
			// the scroll and reload timers; it runs before every timed reload so that changed
			// settings take effect.
			Xt_BaseBillFun.initKanBan(Name,this.grdMain,Tool,toolStripLabel1,null,ref FY,timer2,timer3);
		}

		private void Display()
		{
			try
			{
				ClsCN CN = new ClsCN();

				// Single quotes in the date text are doubled because the value is pasted into the
				// SQL text.
				string sDate = "'"+dtpHDate.Value.ToShortDateString().Replace("'", "''") + "'";
				
				string vProcName = "exec h_p_KB_WorkPlanAndDoneReport  " + sDate;

				
				DSet = CN.RunProcReturn(vProcName, ViewName, ref ClsPub.sExeReturnInfo);
				// On a failed call the operator is told, and the grid keeps showing the previous data.
				if (DSet == null)
				{
					MessageBox.Show("看板数据读取失败!原因:" + ClsPub.sExeReturnInfo, "提示");
					return;
				}
				// Frozen columns are cleared before rebinding, so a new column set does not
				// inherit old freezes.
				Xt_BaseBillFun.CancelFrozenCol(grdMain);
				grdMain.DataSource = DSet.Tables[0].DefaultView;
				oSumGrid.BuildTotalCols(Gy_BaseFun.GetTotalCols(DSet).Split(','));




				int iCol = 10;
				Xt_BaseBillFun.DisplayGrid(grdMain,Name,"是",iCol);
			}
			catch (Exception ex)
			{
				MessageBox.Show("看板数据读取失败!原因:" + ex.Message, "提示");
			}
		}

		/// <summary>
		/// timer1 is a one-shot trigger: it switches itself off first so a slow reload is not
		/// started again by the next tick.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			timer1.Enabled = false;
			initGrid();
			Display();
		}
		
		private void tc_Click(object sender, EventArgs e)
		{
			// The column layout is saved before closing, so the next open restores it.
			Xt_BaseBillFun.SaveGrid(grdMain,this.Name);
			base.Close();
		}


		private void sx_Click(object sender, EventArgs e)
		{
			// A refresh only re-arms timer1; the reload happens on its next tick.
			timer1.Enabled = true;
		}

		private void dj_Click(object sender, EventArgs e)
		{
			Sub_ShowBill();
		}

		private void Sub_ShowBill()
		{
		}

		private int Fun_GetCol(string sCol)
		{
			return Xt_BaseBillFun.Fun_GetCol(sCol, this.grdMain);
		}

		private void KB_WorkPlanAndDoneReport_Load(object sender, EventArgs e)
		{
			frmCondition = new frmBillQueryCondition_New();
			Text = ModCaption;
			oSumGrid.ogrdMain = grdMain;
			oSumGrid.oGridsum = grdSum;
			initGrid();
		}

		private void grdMain_DblClick(object sender, EventArgs e)
		{
		}



		private void cx_Click(object sender, EventArgs e)
		{
			// SetCondition clears Tag first, so only a dialog that sets Tag to "OK" triggers a
			// reload.
			frmCondition = new frmBillQueryCondition_New();
			SetCondition(frmCondition, ViewName, Name);
			frmCondition.ShowDialog();
			if (Convert.ToString(frmCondition.Tag) == "OK")
			{
				Display();
			}
		}

		public void SetCondition(frmBillQueryCondition_New frmCondition, string ViewName, string Name)
		{
			frmCondition.Tag = "";
			frmCondition.ViewName = ViewName;
			frmCondition.ModName = Name;
		}

		private void xz_Click(object sender, EventArgs e)
		{

		}

		private void sc_Click(object sender, EventArgs e)
		{
			Sub_DeleteBill();
		}

		private void Sub_DeleteBill()
		{
		}
		private void timer2_Tick(object sender, EventArgs e)
		{
			if (DSet != null)
			{

				// Scrolling happens only when there are more rows than one step; with 35 rows and
				// FY = 29, rows 0–28 move to the end and the former row 29 becomes the top row.
				if (DSet.Tables[0].Rows.Count > FY)
				{

					for (int i = 0; i < FY; i++)
					{
						// Each top row is copied value by value into a new row, appended, and then
						// removed from the front, so the row count stays the same.
						DataRow dr1 = DSet.Tables[0].NewRow();
						for (int j = 0; j < DSet.Tables[0].Columns.Count; j++)
						{
							dr1[j] = DSet.Tables[0].Rows[0][j];
						}
						DSet.Tables[0].Rows.Add(dr1);
						DSet.Tables[0].Rows.Remove(DSet.Tables[0].Rows[0]); 

					}

					// Clearing DataSource before rebinding makes the grid pick up the new row
					// order.
					grdMain.DataSource = null;
					grdMain.DataSource = DSet.Tables[0].DefaultView;
					Xt_BaseBillFun.DisplayGrid(grdMain, Name, "", 0);


				}


			}

		}



		private void bclk_Click(object sender, EventArgs e)
		{
			Xt_BaseBillFun.SaveGrid(grdMain,Name);
		}
		private void mrlk_Click(object sender, EventArgs e)
		{
			Xt_BaseBillFun.DefaultGridView(grdMain,Name);
		}

		private void GraphLine()
		{
			int iMainID = Fun_GetCol("hmainid");
			int iSubID = Fun_GetCol("hsubid");
			string Xs = frmCondition.cmbHComplete.Text;
			long icount = 0;
		}
		private void sh_Click(object sender, EventArgs e)
		{
			Sub_CheckBill();
		}
		private void Sub_CheckBill()
		{
		}
		private void Sub_AbandonCheck()
		{
		}
		private void qsh_Click(object sender, EventArgs e)
		{
			Sub_AbandonCheck();
		}

		private void GraphicsGrid()
		{
			// Runs on every paint of the main grid.
			Xt_BaseBillFun.GraphicsGrid(this.grdMain);
		}
		private void yl_Click(object sender, EventArgs e)
		{
			Gy_OpenTmp Opentmp = new Gy_OpenTmp();
			Opentmp.sBillName = ModName;
			Opentmp.sBillModel = ModCaption;
			Opentmp.ShowDialog();
			if (Opentmp.OKTag == ClsPub.Enum_OKTag.otYES)
			{
				// A new report is built from the chosen template each time, and its FetchRecord
				// handler fills rows from grdMain.
				Sub_SetReport(Opentmp.sOpenTmp);
				Report.PrintPreview(true);
			}
		}

		private void Sub_SetReport(string sOpenTmp)
		{
			Report = new GridppReport();
			Report.LoadFromFile(sOpenTmp);
			Report.FetchRecord += ReportFetchRecordByDataTable;
		}

		
		private void ReportFetchRecordByDataTable()
		{
			try
			{
				BLL.Utility.FillRecordToReport(Report, this.grdMain, this.grdPrint, Fun_GetCol("HMaterID"));
			}
			catch (Exception ex)
			{
				MessageBox.Show("打印失败!：" + ex.Message);
			}
		}

		private void grdMain_Paint(object sender, PaintEventArgs e)
		{
			GraphicsGrid();
		}
		private void Total()
		{
			// Totals are skipped on an empty grid or a grid with no columns.
			if (this.grdMain.Rows.Count > 0 && this.grdMain.ColumnCount > 0)
			{
				this.oSumGrid.SetGridsum();
				this.oSumGrid.Total();
				return;
			}
		}
		private void grdMain_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			this.Total();
		}
		private void grdMain_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
		{
			this.Total();
		}

		private void dc_Click(object sender, EventArgs e)
		{
			Gy_BaseFun.DataToExcel(this.Text, this.grdMain);
		}
		private void timer3_Tick(object sender, EventArgs e)
		{
			// The first ten ticks only count; on the eleventh the counter resets and a full reload
			// is queued through timer1.
			if (this.Timer3Ticks < 10)
			{
				this.Timer3Ticks++;
				return;
			}
			this.Timer3Ticks = 0;
			this.timer1.Enabled = true;
		}

		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			// The button caption records the state: while it reads "暂停", scrolling runs, and a
			// click stops timer2 and flips the caption.
			if (this.toolStripButton1.Text == "暂停")
			{
				this.toolStripButton1.Text = "运行";
				this.timer2.Enabled = false;
				return;
			}
			this.toolStripButton1.Text = "暂停";
			this.timer2.Enabled = true;
		}

		private void toolStripButton2_Click(object sender, EventArgs e)
		{
			Kanban_BaseSet fm = new Kanban_BaseSet();
			fm.HName = this.Name;
			fm.ShowDialog();
			// After the settings dialog closes, timer1 is re-armed so initGrid reapplies the
			// settings before the reload.
			this.timer1.Enabled = true;
		}

		private void grdMain_Sorted(object sender, EventArgs e)
		{
		}

		private void dtpHDate_ValueChanged(object sender, EventArgs e)
		{
			// A date change reloads data at once, without reapplying grid settings.
			Display();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the form's Name to ModRightName, and that Name is the key for saved grid layouts
		/// and kanban settings; timer1 starts enabled, so the first data load comes from its first
		/// tick after Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(KB_WorkPlanAndDoneReport));
			DataGridViewCellStyle altRowStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle colHeaderStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowStyle = new DataGridViewCellStyle();
			this.Tool = new ToolStrip();
			this.tc = new ToolStripButton();
			this.toolStripButton1 = new ToolStripButton();
			this.toolStripButton2 = new ToolStripButton();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.toolStripSeparator9 = new ToolStripSeparator();
			this.toolStripSeparator7 = new ToolStripSeparator();
			this.toolStripLabel1 = new ToolStripLabel();
			this.timer1 = new Timer(this.components);
			this.timer2 = new Timer(this.components);
			this.grdPrint = new DataGridView();
			this.grdSum = new DataGridView();
			this.timer3 = new Timer(this.components);
			this.grdMain = new DataGridView();
			this.dataGridView1 = new DataGridView();
			this.label9 = new Label();
			this.dtpHDate = new DateTimePicker();
			this.splitContainer1 = new SplitContainer();
			this.Tool.SuspendLayout();
			((ISupportInitialize)this.grdPrint).BeginInit();
			((ISupportInitialize)this.grdSum).BeginInit();
			((ISupportInitialize)this.grdMain).BeginInit();
			((ISupportInitialize)this.dataGridView1).BeginInit();
			((ISupportInitialize)this.splitContainer1).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// Tool
			this.Tool.AutoSize = false;
			this.Tool.BackColor = Color.Black;
			this.Tool.BackgroundImageLayout = ImageLayout.Stretch;
			this.Tool.ImageScalingSize = new Size(22, 22);
			this.Tool.Items.AddRange(new ToolStripItem[]
			{
				this.tc,
				this.toolStripButton1,
				this.toolStripButton2,
				this.toolStripSeparator3,
				this.toolStripSeparator9,
				this.toolStripSeparator7,
				this.toolStripLabel1
			});
			this.Tool.Location = new Point(0, 0);
			this.Tool.Name = "Tool";
			this.Tool.Padding = new Padding(0);
			this.Tool.Size = new Size(906, 50);
			this.Tool.Stretch = true;
			this.Tool.TabIndex = 16;
			this.Tool.Text = "toolStrip1";
			// tc
			this.tc.AutoSize = false;
			this.tc.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.tc.Font = new Font("Microsoft YaHei UI", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.tc.ForeColor = Color.White;
			this.tc.Image = (Image)resources.GetObject("tc.Image");
			this.tc.ImageAlign = ContentAlignment.BottomCenter;
			this.tc.ImageScaling = ToolStripItemImageScaling.None;
			this.tc.ImageTransparentColor = Color.White;
			this.tc.Name = "tc";
			this.tc.Size = new Size(50, 47);
			this.tc.Text = "<返回";
			this.tc.TextImageRelation = TextImageRelation.TextAboveImage;
			this.tc.Click += new EventHandler(this.tc_Click);
			// toolStripButton1
			this.toolStripButton1.AutoSize = false;
			this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButton1.Font = new Font("Microsoft YaHei UI", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.toolStripButton1.ForeColor = Color.White;
			this.toolStripButton1.Image = (Image)resources.GetObject("toolStripButton1.Image");
			this.toolStripButton1.ImageAlign = ContentAlignment.BottomCenter;
			this.toolStripButton1.ImageScaling = ToolStripItemImageScaling.None;
			this.toolStripButton1.ImageTransparentColor = Color.White;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new Size(50, 47);
			this.toolStripButton1.Text = "暂停";
			this.toolStripButton1.TextImageRelation = TextImageRelation.TextAboveImage;
			this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
			// toolStripButton2
			this.toolStripButton2.AutoSize = false;
			this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButton2.Font = new Font("Microsoft YaHei UI", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.toolStripButton2.ForeColor = Color.White;
			this.toolStripButton2.ImageTransparentColor = Color.Magenta;
			this.toolStripButton2.Name = "toolStripButton2";
			this.toolStripButton2.Size = new Size(36, 47);
			this.toolStripButton2.Text = "设置";
			this.toolStripButton2.Click += new EventHandler(this.toolStripButton2_Click);
			// toolStripSeparator3
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(6, 50);
			// toolStripSeparator9
			this.toolStripSeparator9.Alignment = ToolStripItemAlignment.Right;
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new Size(6, 50);
			// toolStripSeparator7
			this.toolStripSeparator7.Alignment = ToolStripItemAlignment.Right;
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new Size(6, 50);
			// toolStripLabel1
			this.toolStripLabel1.BackgroundImageLayout = ImageLayout.None;
			this.toolStripLabel1.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripLabel1.Font = new Font("Microsoft YaHei UI", 15f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.toolStripLabel1.ForeColor = Color.White;
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new Size(152, 47);
			this.toolStripLabel1.Text = "非晶部生产看板";
			this.toolStripLabel1.TextDirection = ToolStripTextDirection.Horizontal;
			// timer1
			this.timer1.Enabled = true;
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
			// timer2
			this.timer2.Enabled = true;
			this.timer2.Interval = 60000;
			this.timer2.Tick += new EventHandler(this.timer2_Tick);
			// grdPrint
			this.grdPrint.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grdPrint.Location = new Point(772, 146);
			this.grdPrint.Name = "grdPrint";
			this.grdPrint.RowTemplate.Height = 23;
			this.grdPrint.Size = new Size(25, 24);
			this.grdPrint.TabIndex = 8;
			this.grdPrint.Visible = false;
			// grdSum
			this.grdSum.AllowUserToAddRows = false;
			this.grdSum.AllowUserToDeleteRows = false;
			this.grdSum.BackgroundColor = SystemColors.Control;
			this.grdSum.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grdSum.Dock = DockStyle.Bottom;
			this.grdSum.Location = new Point(0, 512);
			this.grdSum.Name = "grdSum";
			this.grdSum.ReadOnly = true;
			this.grdSum.RowTemplate.Height = 23;
			this.grdSum.ScrollBars = ScrollBars.None;
			this.grdSum.Size = new Size(906, 19);
			this.grdSum.TabIndex = 47;
			this.grdSum.Visible = false;
			// timer3
			this.timer3.Enabled = true;
			this.timer3.Interval = 1800000;
			this.timer3.Tick += new EventHandler(this.timer3_Tick);
			// grdMain
			this.grdMain.AllowUserToAddRows = false;
			this.grdMain.AllowUserToDeleteRows = false;
			altRowStyle.BackColor = Color.FromArgb(104, 97, 118);
			altRowStyle.ForeColor = Color.White;
			altRowStyle.SelectionBackColor = Color.FromArgb(104, 97, 118);
			altRowStyle.SelectionForeColor = Color.White;
			this.grdMain.AlternatingRowsDefaultCellStyle = altRowStyle;
			this.grdMain.BackgroundColor = Color.Black;
			this.grdMain.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			colHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			colHeaderStyle.BackColor = Color.FromArgb(60, 134, 202);
			colHeaderStyle.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			colHeaderStyle.ForeColor = Color.White;
			colHeaderStyle.SelectionBackColor = Color.FromArgb(60, 134, 202);
			colHeaderStyle.SelectionForeColor = Color.White;
			colHeaderStyle.WrapMode = DataGridViewTriState.True;
			this.grdMain.ColumnHeadersDefaultCellStyle = colHeaderStyle;
			this.grdMain.ColumnHeadersHeight = 40;
			this.grdMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.grdMain.Dock = DockStyle.Fill;
			this.grdMain.EnableHeadersVisualStyles = false;
			this.grdMain.Location = new Point(0, 0);
			this.grdMain.Name = "grdMain";
			this.grdMain.ReadOnly = true;
			this.grdMain.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			rowHeaderStyle.BackColor = Color.CornflowerBlue;
			rowHeaderStyle.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			rowHeaderStyle.ForeColor = SystemColors.WindowText;
			rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			rowHeaderStyle.WrapMode = DataGridViewTriState.True;
			this.grdMain.RowHeadersDefaultCellStyle = rowHeaderStyle;
			this.grdMain.RowHeadersVisible = false;
			rowStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			rowStyle.BackColor = Color.FromArgb(47, 47, 47);
			rowStyle.ForeColor = Color.White;
			rowStyle.SelectionBackColor = Color.FromArgb(47, 47, 47);
			rowStyle.SelectionForeColor = Color.White;
			this.grdMain.RowsDefaultCellStyle = rowStyle;
			this.grdMain.RowTemplate.Height = 23;
			this.grdMain.ScrollBars = ScrollBars.Vertical;
			this.grdMain.Size = new Size(906, 452);
			this.grdMain.TabIndex = 48;
			this.grdMain.CellMouseUp += new DataGridViewCellMouseEventHandler(this.grdMain_CellMouseUp);
			this.grdMain.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.grdMain_ColumnWidthChanged);
			this.grdMain.Sorted += new EventHandler(this.grdMain_Sorted);
			this.grdMain.DoubleClick += new EventHandler(this.grdMain_DblClick);
			// dataGridView1
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.BackgroundColor = Color.Black;
			this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Dock = DockStyle.Fill;
			this.dataGridView1.Location = new Point(0, 0);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.RowTemplate.Height = 23;
			this.dataGridView1.ScrollBars = ScrollBars.Vertical;
			this.dataGridView1.Size = new Size(906, 452);
			this.dataGridView1.TabIndex = 19;
			// label9
			this.label9.AutoSize = true;
			this.label9.ForeColor = Color.White;
			this.label9.Location = new Point(13, 18);
			this.label9.Name = "label9";
			this.label9.Size = new Size(59, 12);
			this.label9.TabIndex = 146;
			this.label9.Text = "时   间：";
			// dtpHDate
			this.dtpHDate.Format = DateTimePickerFormat.Short;
			this.dtpHDate.ImeMode = ImeMode.NoControl;
			this.dtpHDate.Location = new Point(74, 14);
			this.dtpHDate.Name = "dtpHDate";
			this.dtpHDate.Size = new Size(188, 21);
			this.dtpHDate.TabIndex = 147;
			this.dtpHDate.ValueChanged += new EventHandler(this.dtpHDate_ValueChanged);
			// splitContainer1
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Location = new Point(0, 50);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = Orientation.Horizontal;
			this.splitContainer1.Panel1.BackColor = Color.Black;
			this.splitContainer1.Panel1.Controls.Add(this.dtpHDate);
			this.splitContainer1.Panel1.Controls.Add(this.label9);
			this.splitContainer1.Panel1MinSize = 15;
			this.splitContainer1.Panel2.Controls.Add(this.grdMain);
			this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
			this.splitContainer1.Size = new Size(906, 481);
			this.splitContainer1.SplitterDistance = 25;
			this.splitContainer1.TabIndex = 49;
			// KB_WorkPlanAndDoneReport
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(906, 531);
			this.Controls.Add(this.grdSum);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.Tool);
			this.Controls.Add(this.grdPrint);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = ModRightName;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "单据列表";
			this.WindowState = FormWindowState.Maximized;
			this.Load += new EventHandler(this.KB_WorkPlanAndDoneReport_Load);
			this.Tool.ResumeLayout(false);
			this.Tool.PerformLayout();
			((ISupportInitialize)this.grdPrint).EndInit();
			((ISupportInitialize)this.grdSum).EndInit();
			((ISupportInitialize)this.grdMain).EndInit();
			((ISupportInitialize)this.dataGridView1).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)this.splitContainer1).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
