/*
 * Edits one document at a time: a header with product, unit, name, date, remark and a default
 * flag, over grdMain, whose rows each name a process, a work center and a work station, plus
 * grdSub, which lists the files attached to one detail row. BillStatus (view, add or edit) is the
 * state most routines read, and Sub_OperStatus turns it and the checker, closer and voider footer
 * labels into the live buttons and the stamp image. Every display goes through Sub_ShowBill, which
 * reloads BillOld by its HInterID and repaints header, footer and grid. Saving builds BillNew from
 * the controls and, after an add, shows the stored document through BillOld. Load binds oSumGrid
 * to grdMain and grdSum, and the first timer1 tick then shows or starts a document. Attachments
 * are read and written with SQL on the link table Gy_SOPBillSub2 and the file table Gy_SOPFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DBUtility;
using Pub_Class;
using Model;
using DAL;
using BLL;
using gregn6Lib;
using SQLHelper;
using Enum_BillStatus = Pub_Class.ClsPub.Enum_BillStatus;
using Enum_OKTag = Pub_Class.ClsPub.Enum_OKTag;
namespace Kanban
{
    public partial class Gy_SOPBill : Form
    {
        #region ----窗体变量----
        
        #region ---变量定义---
        /// <summary>
        /// Passed to Gy_OpenTmp as sBillName in yl_Click when a print template is chosen.
        /// </summary>
        public string ModName = "3305";
        /// <summary>
        /// Used as the window title and caption on Load, and passed as sBillModel to the template
        /// dialog.
        /// </summary>
        public string ModCaption = "作业指导书";
        /// <summary>
        /// Rebuilt from the controls at the start of each save. After a successful add, its
        /// HInterID is what BillOld shows next. Sub_AddBill and Sub_CopyBill use its BillType to
        /// draw a new bill number.
        /// </summary>
        public ClsGy_SOPBill BillNew = new ClsGy_SOPBill();//保存单据时用
        /// <summary>
        /// The document on screen. Navigation, check, close, void, use and the file routines all
        /// act on BillOld.omodel.HInterID, and the code treats 0 there as no saved document loaded.
        /// </summary>
        public ClsGy_SOPBill BillOld = new ClsGy_SOPBill();//显示单据用
        #endregion
        #region ---控件显示值定义---
        //当前状态
        public bool BillChange;//单据有没有改变
        /// <summary>
        /// Read by Sub_OperStatus to enable the toolbar and by timer1_Tick to choose between
        /// showing and adding. Files can only be listed by double-click while it is bsView.
        /// </summary>
        public Enum_BillStatus BillStatus;
        public Int64 KeyID;//对象KeyID
        /// <summary>
        /// Holds grdMain and grdSum once Load binds them. Add-row, delete-row and every SetSumGrid
        /// call work through it.
        /// </summary>
        private ClsGridViewSum oSumGrid = new ClsGridViewSum();
        /// <summary>
        /// True only in add and edit status. Sub_GridKey, cell-leave handling and AllowEdit read
        /// it, so lookups and editing are off while viewing.
        /// </summary>
        public bool grdStatus;
        /// <summary>
        /// HEntryID of the detail row last double-clicked in view status. Display and
        /// cmdHLoad_Click pair it with BillOld's HInterID, and 0 blocks listing and uploading.
        /// </summary>
        private long HEntryID = 0;//选中明细RowID
        /// <summary>
        /// Rebuilt for each preview by Sub_SetReport; both record callbacks fill fields of this
        /// instance.
        /// </summary>
        private GridppReport Report;
       //表体列
        public const short HTagCol = 0;
        /// <summary>
        /// Column indexes of grdMain. initGrid creates exactly 14 columns, 0 to 13, so another
        /// column needs a constant here and a larger ColumnCount there.
        /// </summary>
        public const short HSnoCol = 1;
        public const short HProcNoCol = 2;
        /// <summary>
        /// The ID columns hold the key as text and are hidden. Saving and the empty-row test read
        /// these, not the visible number columns.
        /// </summary>
        public const short HProcIDCol = 3;
        public const short HProcNumberCol = 4;
        public const short HProcNameCol = 5;
        public const short HWorkStationIDCol = 6;
        public const short HWorkStationNumberCol = 7;
        public const short HWorkStationNameCol = 8;
        public const short HCenterIDCol = 9;
        public const short HCenterNumberCol = 10;
        public const short HCenterNameCol = 11;
        public const short HRemarkCol = 12;
        /// <summary>
        /// Filled from the stored detail when a document is shown. A row with 0 here was never
        /// loaded from the database, and double-clicking it lists nothing.
        /// </summary>
        public const short HEntryIDCol = 13;
        public string _sqlConnection;
        #endregion

        #endregion
        /// <summary>
        /// Only builds the controls; nothing is loaded until the first timer1 tick.
        /// </summary>
        public Gy_SOPBill()
        {
            InitializeComponent();
        }
        #region -----窗体标准过程-----

        #region ----清空----
        //清空
        public void Sub_ClearBill()
        {
            // Xt_BaseBillFun clears the header group box. The footer labels sit outside it in
            // panel2, so they are reset by hand below, and the maker becomes the current user.
            Xt_BaseBillFun.Sub_ClearBill(gbUp);
            txtHMaker.Text = ClsPub.CurUserName;
            txtHMakeDate.Text = "";
            txtHChecker.Text = "";
            txtHCheckDate.Text = "";
            txtHCloseMan.Text = "";
            txtHCloseDate.Text = "";
            txtHDeleteMan.Text = "";
            txtHDeleteDate.Text = "";
            txtHUpDater.Text = "";
            txtHUpDateDate.Text = "";
            // initGrid rebuilds grdMain's columns and summary settings, so each show or add starts
            // from a fresh layout. Setting grdSub's source to null also makes cmdHLoad_Click
            // refuse uploads until a row is double-clicked again.
            initGrid();
            grdSub.DataSource = null;
        }
        #endregion
        #region -----编辑---------

        private void Sub_EditBill()
        {
            string reValue = "";
            // Reloads the document from the database, so the checker test below sees the stored
            // state rather than what the screen last showed.
            if (!BillOld.ShowBill(BillOld.omodel.HInterID, ref reValue))
            {
                MessageBox.Show("此单据有错误！", "提示");
                return;
            }
            if (BillOld.omodel.HChecker != "")
            {
                MessageBox.Show("此单据已经被审核，不允许修改", "提示");
                return;
            }
            // Edit status unlocks header and grid through Sub_OperStatus. The bill number box
            // stays disabled, so an edited document keeps its number.
            BillStatus = Enum_BillStatus.bsEdit;
            Sub_OperStatus();
            txtHUpDater.Text = ClsPub.CurUserName;
            txtHBillNo.Enabled = false;
        }

        #endregion
        #region -----删除-----
        private void Sub_DeleteBill()
        {
            string reValue = "";
            // Same reload and checker test as editing: a checked document cannot be deleted.
            if (!BillOld.ShowBill(BillOld.omodel.HInterID, ref reValue))
            {
                MessageBox.Show("此单据有错误！", "提示");
                return;
            }
            if (BillOld.omodel.HChecker != "")
            {
                MessageBox.Show("此单据已经被审核，不允许删除", "提示");
                return;
            }
            DialogResult reWord = MessageBox.Show("确定要删除当前单据？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (reWord != DialogResult.OK) return;
            // On failure the document stays on screen, and the reason comes back through
            // ClsPub.sExeReturnInfo.
            if (!BillOld.DeleteBill(BillOld.omodel.HInterID, ref ClsPub.sExeReturnInfo))
            {
                BillChange = true;
                MessageBox.Show("删除失败,原因:" + ClsPub.sExeReturnInfo, "提示");
                return;
            }
            else
            {
                MessageBox.Show("删除成功", "提示");
                // A fresh BillOld drops the deleted HInterID, and the code then reads an HInterID
                // still 0 as no document found. Sub_Next moves on from the deleted number still in
                // txtHBillNo, Sub_Prev is tried next, and if neither finds one the screen is
                // cleared.
                BillOld = new ClsGy_SOPBill();
                Sub_Next();
                if (BillOld.omodel.HInterID == 0)
                {
                    Sub_Prev();
                }
                if (BillOld.omodel.HInterID == 0) Sub_ClearBill();
                // Set again here because the cleared case never passes through Sub_ShowBill, which
                // is what normally refreshes the toolbar.
                BillStatus = Enum_BillStatus.bsView;
                Sub_OperStatus();
            }
        }
        #endregion

        #region----存盘----

        #region---保存列宽---
        private void bclk_Click(object sender, EventArgs e)
        {
            // Stores both grids' column widths under the form name; closing the form stores only
            // grdMain's.
            Xt_BaseBillFun.SaveGrid(grdMain, this.Name);
            Xt_BaseBillFun.SaveGrid(grdSub, this.Name);
        }
        #endregion
        #region-------增行-----------
        private void AddRow_Click(object sender, EventArgs e)
        {
            // Rows are added and removed through oSumGrid, which holds both grdMain and grdSum.
            Xt_BaseBillFun.AddRow(oSumGrid);
        }
        #endregion
        #region -------删行-----
        private void DelRow_Click(object sender, EventArgs e)
        {
            Xt_BaseBillFun.DelRow(oSumGrid);
        }
        #endregion

        #region -----默认列宽-------
        private void mrlk_Click(object sender, EventArgs e)
        {
            // Restores default widths for grdMain only; grdSub keeps whatever widths it has.
            Xt_BaseBillFun.DefaultGridView(grdMain,this.Name);
        }
        #endregion
        #region ----表体事件-----
        private void grdMain_LeaveCell(object sender, EventArgs e)
        {
            oSumGrid.LeaveCell();
        }

        private void grdMain_RowColChange(object sender, EventArgs e)
        {
            // Nothing happens while viewing; otherwise the summary grid is refreshed through
            // oSumGrid.
            if (!grdStatus) return;
            Xt_BaseBillFun.SetSumGrid(oSumGrid);
            if (!CheckGridRow(oSumGrid.OldCell.Row))
            {
            }
        }
        #endregion
        #endregion
        #region ----放弃----
        private void Sub_AbandonBill()
        {
            
            // Only an unsaved add or edit can be abandoned; in view status the call returns at
            // once.
            if (BillStatus != Enum_BillStatus.bsAdd && BillStatus != Enum_BillStatus.bsEdit)
                return;
            DialogResult reWord = MessageBox.Show("单据尚未保存,是否放弃？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (reWord != DialogResult.OK) return;
            // Abandoning means showing the first document again. When none exists, Sub_First
            // starts a new blank one instead.
            Sub_First();
        }
        #endregion
        #region-----窗口标准过程----
        #region -----窗体有效事件过程-----
        private void Gy_SOPBill_Paint(object sender, PaintEventArgs e)
        {
            // Draws a gray underline under ten footer value labels on each paint of the form. Each
            // line runs along a label's bottom edge: txtHMaker at (71,13) with size 80x15 gives a
            // line from (71,28) to (151,28).
            Graphics g = panel2.CreateGraphics();
            Pen p = new Pen(Color.Gray);
            p.Width = 1;

            g.DrawLine(p, new Point(txtHMaker.Left, txtHMaker.Top + txtHMaker.Height), new Point(txtHMaker.Left + txtHMaker.Width, txtHMaker.Top + txtHMaker.Height));
            g.DrawLine(p, new Point(txtHMakeDate.Left, txtHMakeDate.Top + txtHMakeDate.Height), new Point(txtHMakeDate.Left + txtHMakeDate.Width, txtHMakeDate.Top + txtHMakeDate.Height));

            g.DrawLine(p, new Point(txtHChecker.Left, txtHChecker.Top + txtHChecker.Height), new Point(txtHChecker.Left + txtHChecker.Width, txtHChecker.Top + txtHChecker.Height));
            g.DrawLine(p, new Point(txtHCheckDate.Left, txtHCheckDate.Top + txtHCheckDate.Height), new Point(txtHCheckDate.Left + txtHCheckDate.Width, txtHCheckDate.Top + txtHCheckDate.Height));

            g.DrawLine(p, new Point(txtHCloseMan.Left, txtHCloseMan.Top + txtHCloseMan.Height), new Point(txtHCloseMan.Left + txtHCloseMan.Width, txtHCloseMan.Top + txtHCloseMan.Height));
            g.DrawLine(p, new Point(txtHCloseDate.Left, txtHCloseDate.Top + txtHCloseDate.Height), new Point(txtHCloseDate.Left + txtHCloseDate.Width, txtHCloseDate.Top + txtHCloseDate.Height));

            g.DrawLine(p, new Point(txtHDeleteMan.Left, txtHDeleteMan.Top + txtHDeleteMan.Height), new Point(txtHDeleteMan.Left + txtHDeleteMan.Width, txtHDeleteMan.Top + txtHDeleteMan.Height));
            g.DrawLine(p, new Point(txtHDeleteDate.Left, txtHDeleteDate.Top + txtHDeleteDate.Height), new Point(txtHDeleteDate.Left + txtHDeleteDate.Width, txtHDeleteDate.Top + txtHDeleteDate.Height));

            g.DrawLine(p, new Point(txtHUpDater.Left, txtHUpDater.Top + txtHUpDater.Height), new Point(txtHUpDater.Left + txtHUpDater.Width, txtHUpDater.Top + txtHUpDater.Height));
            g.DrawLine(p, new Point(txtHUpDateDate.Left, txtHUpDateDate.Top + txtHUpDateDate.Height), new Point(txtHUpDateDate.Left + txtHUpDateDate.Width, txtHUpDateDate.Top + txtHUpDateDate.Height));
            // The Pen and Graphics are created on every paint, so both are disposed here.
            p.Dispose();
            g.Dispose();
        }
        #endregion
        #region -----窗体定位过程----
        private void Sub_ControlLocation()
        {
            
        }
        #endregion
        #region -----装载窗体----
        private void Gy_SOPBill_Load(object sender, EventArgs e)
        {
            // Defaults the date for the first new document; showing a stored one overwrites it.
            dtpHDate.Value = System.DateTime.Today;
            // oSumGrid must be bound to both grids before timer1_Tick first calls SetSumGrid.
            // NoCol is the sequence column, index 1.
            oSumGrid.NoCol = HSnoCol;
            oSumGrid.ogrdMain = grdMain;
            oSumGrid.oGridsum = grdSum;
            this.Text = ModCaption;
            lblCaption.Text = ModCaption;
        }
        #endregion
        #region-----移动记录指针----

        #region----首张----

        private void Sub_First()
        {
            // First and last start from a fresh BillOld. Previous and next reuse it and move
            // relative to the number in txtHBillNo.
            BillStatus = Enum_BillStatus.bsView;
            BillOld = new ClsGy_SOPBill();
            // With no documents at all, the form goes straight into adding one.
            if (BillOld.GetFirstBill(ref ClsPub.sExeReturnInfo))
                Sub_ShowBill();
            else
                Sub_AddBill();
               
        }
        #endregion
        #region-----上一张-----

        private void Sub_Prev()
        {
            BillStatus = Enum_BillStatus.bsView;
            // If there is no earlier document, the screen keeps what it showed.
            if (BillOld.GetPrevousBill(ref ClsPub.sExeReturnInfo, txtHBillNo.Text))
                Sub_ShowBill();

        }
        #endregion
        #region-----下一张-----
        private void Sub_Next()
        {
            BillStatus = Enum_BillStatus.bsView;
            // Moves past the number in txtHBillNo; Sub_DeleteBill relies on that after a delete.
            if (BillOld.GetNextBill(ref ClsPub.sExeReturnInfo, txtHBillNo.Text))
                Sub_ShowBill();
        }
        #endregion
        #region ----末张----

        private void Sub_Last()
        {
            BillStatus = Enum_BillStatus.bsView;
            BillOld = new ClsGy_SOPBill();
            // Unlike Sub_First, finding nothing leaves the screen as it was.
            if (BillOld.GetLastBill(ref ClsPub.sExeReturnInfo))
                Sub_ShowBill();
        }
        #endregion
        #endregion
        #region-----单据操作过程----

        #region ----审核过程----

        private void Sub_CheckBill()
        {
            // The footer labels are updated before Sub_OperStatus because it decides buttons and
            // the stamp from those label texts, not from the model. The check date is read from
            // BillOld.omodel after the call.
            if (BillOld.CheckBill(BillOld.omodel.HInterID, ref ClsPub.sExeReturnInfo))
            {
                BillChange = true;
                txtHChecker.Text = ClsPub.CurUserName;
                txtHCheckDate.Text = BillOld.omodel.HCheckDate;
                Sub_OperStatus();
            }
            else
            {
                MessageBox.Show("审核失败!原因:" + ClsPub.sExeReturnInfo, "提示");

            }
        }
        #endregion
        #region ----反审核过程----
        private void Sub_AbandonCheck()
        {
            // Emptying the checker labels makes Sub_OperStatus offer check, edit and delete again.
            if (BillOld.AbandonCheck(BillOld.omodel.HInterID, ref ClsPub.sExeReturnInfo))
            {
                BillChange = true;
                txtHChecker.Text = "";
                txtHCheckDate.Text = "";
                Sub_OperStatus();
            }
            else
            {
                MessageBox.Show("反审核失败!原因:" + ClsPub.sExeReturnInfo, "提示");
            }
        }
        #endregion
        #region ----关闭过程----
        private void Sub_CloseBill()
        {
            // A filled closer label makes Sub_OperStatus show the Closed stamp and disable both
            // check and uncheck.
            if (BillOld.CloseBill(BillOld.omodel.HInterID, ref ClsPub.sExeReturnInfo))
            {
                BillChange = true;
                txtHCloseMan.Text = ClsPub.CurUserName;
                txtHCloseDate.Text = BillOld.omodel.HCloseDate;
                Sub_OperStatus();
            }
            else
            {
               MessageBox.Show("关闭失败!原因:" + ClsPub.sExeReturnInfo, "提示");
            }
        }
        #endregion
        #region ----恢复过程----
        private void Sub_Cancel()
        {
            // With the closer label empty again, a checked document goes back to the Checked stamp
            // and uncheck.
            if (BillOld.CancelClose(BillOld.omodel.HInterID, ref ClsPub.sExeReturnInfo))
            {
                BillChange = true;
                txtHCloseMan.Text = "";
                txtHCloseDate.Text = "";
                Sub_OperStatus();
            }
            else
            {
                MessageBox.Show("恢复失败!原因:" + ClsPub.sExeReturnInfo, "提示");

            }
        }
        #endregion
        #region ----作废过程----
        private void Sub_Cancelltion()
        {
            // A filled voider label overrides every other state in Sub_OperStatus: Deleted stamp,
            // with no edit, delete, save or check buttons.
            if (BillOld.Cancelltion(BillOld.omodel.HInterID, ref ClsPub.sExeReturnInfo))
            {
                BillChange = true;
                txtHDeleteMan.Text = ClsPub.CurUserName;
                txtHDeleteDate.Text = BillOld.omodel.HDeleteDate;
                Sub_OperStatus();
            }
            else
            {
                MessageBox.Show("作废失败!原因:" + ClsPub.sExeReturnInfo, "提示");
            }
        }
        #endregion
        #region ----撤销作废过程----
        private void Sub_AbandonCancelltion()
        {
            // Emptying the voider labels lets Sub_OperStatus fall back to the check and close
            // state.
            if (BillOld.AbandonCancelltion(BillOld.omodel.HInterID, ref ClsPub.sExeReturnInfo))
            {
                BillChange = true;
                txtHDeleteMan.Text = "";
                txtHDeleteDate.Text = "";
                Sub_OperStatus();
            }
            else
            {
                MessageBox.Show("作废失败!原因:" + ClsPub.sExeReturnInfo, "提示");
            }
        }
        #endregion

        #region----按钮事件----

        /// <summary>
        /// Toolbar handlers only delegate. The sh and qsh buttons are hidden in the designer, and
        /// the 其他 drop-down items reach the same check, close and void routines.
        /// </summary>
        private void xz_Click(object sender, EventArgs e)
        {
            Sub_AddBill();

        }

        private void xg_Click(object sender, EventArgs e)
        {
            Sub_EditBill();
        }

        private void sc_Click(object sender, EventArgs e)
        {
            Sub_DeleteBill();
        }

        private void bc_Click(object sender, EventArgs e)
        {
            Sub_SaveBill();
        }

        private void fq_Click(object sender, EventArgs e)
        {
            Sub_AbandonBill();
        }



        private void sh_Click(object sender, EventArgs e)
        {
            Sub_CheckBill();
        }

        private void qsh_Click(object sender, EventArgs e)
        {
            Sub_AbandonCheck();
        }

        private void gb_Click(object sender, EventArgs e)
        {
            Sub_CloseBill();
        }

        private void hf_Click(object sender, EventArgs e)
        {
            Sub_Cancel();
        }

        private void zf_Click(object sender, EventArgs e)
        {
            Sub_Cancelltion();
        }

        private void zc_Click(object sender, EventArgs e)
        {
            Sub_AbandonCancelltion();
        }
        private void sz_Click(object sender, EventArgs e)
        {
            Sub_First();
        }


        private void syz_Click(object sender, EventArgs e)
        {
            Sub_Prev();
        }

        private void xyz_Click(object sender, EventArgs e)
        {
            Sub_Next();
        }

        private void mz_Click(object sender, EventArgs e)
        {
            Sub_Last();
        }
        private void tc_Click(object sender, EventArgs e)
        {
            // Closing raises Gy_SOPBill_FormClosing, which stores grdMain's column widths.
            Close();
        }

        #endregion
        #region-----窗口手动调整大小事件-----
        private void Gy_SOPBill_Resize(object sender, EventArgs e)
        {

        }
        #endregion
        #region-----处理文本框内容改变事件-----
        private void Sub_LrtextStatus(bool TextEnabled)
        {
            // Enabling or disabling the header group box switches all of its controls at once; the
            // grid back color marks edit versus view.
            if (TextEnabled)
            {
                gbUp.Enabled = true;
                grdMain.BackColor = ClsPub.EditColor;
           }
            else
            {
                gbUp.Enabled = false;
                grdMain.BackColor = ClsPub.ViewColor;
            }
        }
        #endregion
        #endregion
        #region---复制---
        private void Sub_CopyBill()
        {
            // Copying keeps the header and detail already on screen and only switches to add
            // status, with a new number and empty footer stamps. The next save then inserts them
            // as a new document, with entry numbers taken from grid positions.
            BillStatus = Enum_BillStatus.bsAdd;
            Sub_OperStatus();
            txtHBillNo.Text = ClsPub.CreateBillCode(BillNew.BillType, ref ClsPub.sExeReturnInfo, true);
            txtHBillNo.Enabled = true;
            txtHBillNo.Focus();
            txtHMaker.Text = ClsPub.CurUserName;
            // The make date comes from ClsPub.GetServerDate, not the local clock.
            txtHMakeDate.Text = ClsPub.GetServerDate(-1);
            txtHChecker.Text = "";
            txtHCheckDate.Text = "";
            txtHCloseMan.Text = "";
            txtHCloseDate.Text = "";
            txtHDeleteMan.Text = "";
            txtHDeleteDate.Text = "";
            txtHUpDater.Text = "";
            txtHUpDateDate.Text = "";
        }
        #endregion
        #region---复制---
        private void fz_Click(object sender, EventArgs e)
        {
            Sub_CopyBill();
        }
        #endregion
        #region----启动时加载---
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabled first so the handler runs once. With no Interval set, the timer uses its
            // default of 100 ms, so the first fetch happens after Load has finished.
            timer1.Enabled = false;
            Sub_ControlLocation();
            // A caller that sets BillStatus to bsView and BillOld's HInterID before showing the
            // form gets that document; any other status starts a new one.
            if (BillStatus == Enum_BillStatus.bsView)
                Sub_ShowBill();
            else
               Sub_AddBill();
            // Runs after the first show or add so grdSum matches the grid just built.
            Xt_BaseBillFun.SetSumGrid(oSumGrid);
        }
        #endregion
        #region----关闭窗体事件---
        private void Gy_SOPBill_FormClosing(object sender, FormClosingEventArgs e)
        {
            BillStatus = Enum_BillStatus.bsAdd;
            Xt_BaseBillFun.SaveGrid(grdMain, this.Name);
        }
        #endregion


        #region-----新增单据----
        private void Sub_AddBill()
        {
            // Both objects are replaced, so during the add BillOld.omodel.HInterID belongs to a
            // fresh object, not the previous document.
            BillNew = new ClsGy_SOPBill();
            BillOld = new ClsGy_SOPBill();
            BillStatus = Enum_BillStatus.bsAdd;
            
            // Status first enables header and grid; clearing then rebuilds the grid and resets the
            // footer.
            Sub_OperStatus();
            Sub_ClearBill();
            // CreateBillCode draws the next number for this bill type. The box stays enabled, so a
            // new document's number can be typed over.
            txtHBillNo.Text = ClsPub.CreateBillCode(BillNew.BillType, ref ClsPub.sExeReturnInfo, true);
            txtHBillNo.Enabled = true;
            txtHBillNo.Focus();
        }
        #endregion
        #region-----界面权限控制----
        /// <summary>
        /// Maps BillStatus and the footer label texts to enabled toolbar buttons, the stamp in
        /// pic1, and whether header and grid accept input. Routines that change status or stamps
        /// call it afterwards.
        /// </summary>
        public void Sub_OperStatus()
        {
            // The stamp shown so far is released before a new one, or none, takes its place.
            if (pic1.Image != null) pic1.Image.Dispose();
            switch (BillStatus)
            {
                case Enum_BillStatus.bsView://查看
                    #region 查看状态权限
                    yl.Enabled = true;
                    xz.Enabled = true;
                    xg.Enabled = true;
                    sc.Enabled = true;
                    AddRow.Enabled = false;
                    DelRow.Enabled = false;
                    bc.Enabled = false;
                    fq.Enabled = false;
                    sz.Enabled = true;
                    syz.Enabled = true;
                    xyz.Enabled = true;
                    mz.Enabled = true;
                    tc.Enabled = true;
                    fz.Enabled = true;
                    // No checker: check, edit and delete are allowed and no stamp is shown.
                    // Checked but not closed: only uncheck, with the Checked stamp. Checked and
                    // closed: neither, with the Closed stamp. For example, checker "A" with closer
                    // "" gives sh off, qsh on and Checked.jpg.
                    if (txtHChecker.Text.Trim() == "")
                    {
                        sh.Enabled = true;
                        qsh.Enabled = false;
                        xg.Enabled = true;
                        sc.Enabled = true;
                        pic1.Visible = false;
                        pic1.Image = null;
                    }
                    else
                    {
                        if (txtHCloseMan.Text.Trim() == "" && txtHChecker.Text.Trim() != "")
                        {
                            sh.Enabled = false;
                            qsh.Enabled = true;
                            xg.Enabled = false;
                            sc.Enabled = false;
                            pic1.Visible = true;
                            pic1.Image = Image.FromFile(ClsPub.AppPath + "/Pic/Checked.jpg");
                        }
                        else
                        {
                            sh.Enabled = false;
                            qsh.Enabled = false;
                            xg.Enabled = false;
                            sc.Enabled = false;
                            pic1.Visible = true;
                            pic1.Image = Image.FromFile(ClsPub.AppPath + "/Pic/Closed.jpg");
                        }
                    }
                    // Voiding is tested last so it overrides the result above: a voided, checked
                    // document shows the Deleted stamp with every change button off.
                    if (txtHDeleteMan.Text.Trim() != "")
                    {
                        xg.Enabled = false;
                        sc.Enabled = false;
                        AddRow.Enabled = false;
                        DelRow.Enabled = false;
                        bc.Enabled = false;
                        fq.Enabled = false;
                        sh.Enabled = false;
                        qsh.Enabled = false;
                        pic1.Visible = true;
                        pic1.Image = Image.FromFile(ClsPub.AppPath + "/Pic/Deleted.jpg");
                    }
                    Sub_LrtextStatus(false);
                    grdStatus = false;
                    // The file upload and delete buttons are enabled only in this branch; the add
                    // and edit branches leave them as they were.
                    cmdHLoad.Enabled = true;
                    cmdHDelete.Enabled = true;
                    #endregion
                    break;
                case Enum_BillStatus.bsAdd://新增

                    #region 新增状态权限
                    // Add and edit enable the same set: rows, save and abandon on; navigation,
                    // copy, check and preview off. A document must be saved or abandoned before
                    // moving to another.
                    yl.Enabled = false;
                    xz.Enabled = false;
                    xg.Enabled = false;
                    sc.Enabled = false;
                    AddRow.Enabled = true;
                    DelRow.Enabled = true;
                    bc.Enabled = true;
                    fq.Enabled = true;
                    sh.Enabled = false;
                    qsh.Enabled = false;
                    sz.Enabled = false;
                    syz.Enabled = false;
                    xyz.Enabled = false;
                    mz.Enabled = false;
                    tc.Enabled = true;
                    Sub_LrtextStatus(true);
                    grdStatus = true;
                    fz.Enabled = false;
                    pic1.Visible = false;
                    pic1.Image = null;
                    #endregion
                    break;
                case Enum_BillStatus.bsEdit://编辑
                    #region 编辑状态权限
                    yl.Enabled = false;
                    xz.Enabled = false;
                    xg.Enabled = false;
                    sc.Enabled = false;
                    AddRow.Enabled = true;
                    DelRow.Enabled = true;
                    bc.Enabled = true;
                    fq.Enabled = true;
                    sh.Enabled = false;
                    qsh.Enabled = false;
                    sz.Enabled = false;
                    syz.Enabled = false;
                    xyz.Enabled = false;
                    mz.Enabled = false;
                    tc.Enabled = true;
                    Sub_LrtextStatus(true);
                    grdStatus = true;
                    fz.Enabled = false;
                    pic1.Visible = false;
                    pic1.Image = null;
                    #endregion
                    break;
            }
        }
        #endregion
        #region---显示主表内容---
        /// <summary>
        /// Fills header, footer and grdMain from BillOld. grdSub stays empty until a saved row is
        /// double-clicked.
        /// </summary>
        public void Sub_ShowBill()
        {
            // One lookup object per reference type is reused for every detail row.
            ClsGy_Material_View tMaterial_View = new ClsGy_Material_View();
            ClsGy_Unit_View tUnit_View = new ClsGy_Unit_View();
            ClsGy_Process_View tProcess_View = new ClsGy_Process_View();
            ClsGy_WorkStation_View tGy_WorkStation_View = new ClsGy_WorkStation_View();
            ClsGy_WorkCenter_View tWorkCenter_View = new ClsGy_WorkCenter_View();
          
            // Reloads header and detail by BillOld's HInterID. On failure the message shows the
            // reason and the screen is left untouched.
            if (!BillOld.ShowBill(BillOld.omodel.HInterID, ref ClsPub.sExeReturnInfo))
            {
                MessageBox.Show(ClsPub.sExeReturnInfo, "提示");
                return;
            }
            // Clearing comes after a successful load, so a failed load does not blank the screen.
            Sub_ClearBill();
            if (tMaterial_View.GetInfoByID(BillOld.omodel.HMaterID))
            {
                // The Tag carries the ID that saving reads; the text is the product number.
                txtHMaterID.Tag = tMaterial_View.omodel.HItemID.ToString();
                txtHMaterID.Text =tMaterial_View.omodel.HNumber;
                txtHMaterName.Text = tMaterial_View.omodel.HName;
                txtHMaterModel.Text = tMaterial_View.omodel.HModel;
            }
            else
            {
                txtHMaterID.Text = "";
                txtHMaterName.Text = "";
                txtHMaterModel.Text = "";
            }
            if (tUnit_View.GetInfoByID(BillOld.omodel.HUnitID))
            {
                // The unit box shows the unit's name, not a number, with its ID in the Tag.
                txtHUnitID.Text = tUnit_View.omodel.HName;
                txtHUnitID.Tag = tUnit_View.omodel.HItemID.ToString();
            }
            else
            {
                txtHUnitID.Text = "";
            }
            // chkHUseFlag is disabled in the designer, so the use flag is shown but never edited
            // here.
            chkHStandard.Checked = BillOld.omodel.HStandard;
            chkHUseFlag.Checked = BillOld.omodel.HUseFlag;
            txtHName.Text = BillOld.omodel.HName;
            dtpHDate.Value = BillOld.omodel.HDate;
            txtHBillNo.Text = BillOld.omodel.HBillNo;
            txtHRemark.Text = BillOld.omodel.HRemark;
            txtHMaker.Text = BillOld.omodel.HMaker;
            txtHMakeDate.Text = BillOld.omodel.HMakeDate;
            txtHChecker.Text = BillOld.omodel.HChecker;
            txtHCheckDate.Text = BillOld.omodel.HCheckDate;
            txtHCloseMan.Text = BillOld.omodel.HCloseMan;
            txtHCloseDate.Text = BillOld.omodel.HCloseDate;
            txtHDeleteMan.Text = BillOld.omodel.HDeleteMan;
            txtHDeleteDate.Text = BillOld.omodel.HDeleteDate;
            txtHUpDater.Text = BillOld.omodel.HUpDater;
            txtHUpDateDate.Text = BillOld.omodel.HUpDateDate;
            // Rows are reused and added as needed. If initGrid leaves one row, r=0 adds a row (0
            // >= 0) and fills row 0, then r=1 adds again (1 >= 1) and fills row 1, leaving one
            // unfilled row after the loaded ones.
            int r = 0;
            #region 装载子表内容
            foreach (ClsGy_SOPBillSub tGy_SOPBillSub in BillOld.DetailColl)
            {
                if (r >= grdMain.RowCount-1) grdMain.Rows.Add();
                // "*" in the tag column marks the row as holding data, the same mark CheckGridCell
                // sets on an edit.
                grdMain.Rows[r].Cells[HTagCol].Value = "*";
                grdMain.Rows[r].Cells[HProcIDCol].Value = tGy_SOPBillSub.HProcID.ToString();
                if (tProcess_View.GetInfoByID(tGy_SOPBillSub.HProcID))
                {
                    grdMain.Rows[r].Cells[HProcNumberCol].Value = tProcess_View.omodel.HNumber;
                    grdMain.Rows[r].Cells[HProcNameCol].Value = tProcess_View.omodel.HName;
                }
                else
                {
                    grdMain.Rows[r].Cells[HProcNumberCol].Value = "";
                    grdMain.Rows[r].Cells[HProcNameCol].Value = "";
                }

                grdMain.Rows[r].Cells[HCenterIDCol].Value = tGy_SOPBillSub.HCenterID.ToString();
                if (tWorkCenter_View.GetInfoByID(tGy_SOPBillSub.HCenterID))
                {
                    grdMain.Rows[r].Cells[HCenterNumberCol].Value = tWorkCenter_View.omodel.HNumber;
                    grdMain.Rows[r].Cells[HCenterNameCol].Value = tWorkCenter_View.omodel.HName;
                }
                else
                {
                    grdMain.Rows[r].Cells[HCenterNameCol].Value = "";
                    grdMain.Rows[r].Cells[HCenterNumberCol].Value = "";
                }

                grdMain.Rows[r].Cells[HWorkStationIDCol].Value = tGy_SOPBillSub.HWorkStationID.ToString();
                if (tGy_WorkStation_View.GetInfoByID(tGy_SOPBillSub.HWorkStationID))
                {
                    grdMain.Rows[r].Cells[HWorkStationNumberCol].Value = tGy_WorkStation_View.omodel.HNumber;
                    grdMain.Rows[r].Cells[HWorkStationNameCol].Value = tGy_WorkStation_View.omodel.HName;
                }
                else
                {
                    grdMain.Rows[r].Cells[HWorkStationNumberCol].Value = "";
                    grdMain.Rows[r].Cells[HWorkStationNameCol].Value = "";
                }

                grdMain.Rows[r].Cells[HProcNoCol].Value = tGy_SOPBillSub.HProcNo.ToString();
                grdMain.Rows[r].Cells[HRemarkCol].Value = tGy_SOPBillSub.HRemark;
                // Keeps the stored HEntryID so a double-click can find the row's files.
                grdMain.Rows[r].Cells[HEntryIDCol].Value = tGy_SOPBillSub.HEntryID;
                r++;
            }
            #endregion
            Xt_BaseBillFun.SetSumGrid(oSumGrid);
            // Runs after the footer labels are filled because it decides buttons and stamps from
            // their texts.
            Sub_OperStatus();
        }
        #endregion
        #region 判断是否可以保存
        /// <summary>
        /// Refuses a save, with a message, when product or unit is unset, the number is already
        /// used, or no row has a process.
        /// </summary>
        private bool Sub_AllowSave()
        {
            // isLong turns the Tag into a number, so a Tag of "0", which the TextChanged handlers
            // set when the box is emptied, fails here.
            if (ClsPub.isLong(txtHMaterID.Tag) == 0)
            {
                MessageBox.Show("产品没有选择！", "提示");
                return false;
            }
            if (ClsPub.isLong(txtHUnitID.Tag) == 0)
            {
                MessageBox.Show("单位没有选择！", "提示");
                return false;
            }
            // The number is checked together with the current status and the shown document's
            // HInterID.
            if (BillNew.IsExistBillNo(ref ClsPub.sExeReturnInfo, txtHBillNo.Text.Trim(), BillStatus,BillOld.omodel.HInterID))
            {
                MessageBox.Show("单据号重复！", "提示");
                return false;
            }
            //明细
            bool hasRow = false;
            // At least one row must carry a process ID; IsNullRow looks only at that column.
            for (int i = 0; i < grdMain.RowCount; i++)
            {
                if (!IsNullRow(i))
                {
                    hasRow = true;
                    break;
                }
            }
            if (!hasRow)
            {
                MessageBox.Show("明细行不存在！", "提示");
                return false;
            }
            return true;
        }
        #endregion
        #region ---保存单据----
        private bool Sub_SaveBill()
        {
            // A fresh object each save; only edit status copies the existing HInterID into it
            // below.
            BillNew = new ClsGy_SOPBill();
            lblCaption.Focus();//保存区域内离开，从而绑定缓存与内存
            if (!Sub_AllowSave()) return false;
            #region 主表内容
            if (BillStatus == Enum_BillStatus.bsEdit)
                BillNew.omodel.HInterID = BillOld.omodel.HInterID;
            // Year and period are saved as 0.
            BillNew.omodel.HYear = 0;
            BillNew.omodel.HPeriod = 0;
            BillNew.omodel.HBillNo = txtHBillNo.Text.Trim();
            BillNew.omodel.HDate = dtpHDate.Value;
            BillNew.omodel.HName = txtHName.Text.Trim();
            BillNew.omodel.HMaterID = ClsPub.isLong(txtHMaterID.Tag);
            BillNew.omodel.HMaterNumber = ClsPub.isStrNull(txtHMaterID.Text);
            BillNew.omodel.HUnitID = ClsPub.isLong(txtHUnitID.Tag);
            BillNew.omodel.HUnitNumber = ClsPub.isStrNull(txtHUnitID.Tag);
            BillNew.omodel.HStandard = chkHStandard.Checked;
            BillNew.omodel.HRemark = txtHRemark.Text.Trim();
            #endregion
            BillNew.DetailColl = new List<ClsGy_SOPBillSub>();
            #region 子表内容
            for (int i = 0; i <= grdMain.RowCount - 1; i++)
            {
                // Rows without a process ID are skipped, so blank rows after the data are not
                // saved.
                if (ClsPub.isLong(grdMain.Rows[i].Cells[HProcIDCol].Value) != 0)
                {
                    Model.ClsGy_SOPBillSub tGy_SOPBillSub = new Model.ClsGy_SOPBillSub();
                    // HEntryID is the 1-based grid position, not the value loaded earlier, so
                    // skipped rows leave gaps: process IDs only in rows 0 and 2 save as entries 1
                    // and 3.
                    tGy_SOPBillSub.HEntryID = i +1 ;
                    tGy_SOPBillSub.HProcNo = ClsPub.isInt(grdMain.Rows[i].Cells[HProcNoCol].Value);
                    tGy_SOPBillSub.HProcID = ClsPub.isLong(grdMain.Rows[i].Cells[HProcIDCol].Value);
                    tGy_SOPBillSub.HCenterID = ClsPub.isLong(grdMain.Rows[i].Cells[HCenterIDCol].Value);
                    // The work center is required on every saved row, and a missing one stops the
                    // save with the 1-based row number. The work station may stay 0.
                    if (tGy_SOPBillSub.HCenterID == 0)
                    {
                        MessageBox.Show("第" + ClsPub.isStrNull(i + 1) + "行，工作中心不能为空");
                        return false;
                    }
                    tGy_SOPBillSub.HWorkStationID = ClsPub.isLong(grdMain.Rows[i].Cells[HWorkStationIDCol].Value);
                    tGy_SOPBillSub.HRemark = ClsPub.isStrNull(grdMain.Rows[i].Cells[HRemarkCol].Value);
                    BillNew.DetailColl.Add(tGy_SOPBillSub);
                }
            }
            #endregion
            bool saved;
            // Exceptions from the data layer become a message and a false return; a plain false
            // result shows sExeReturnInfo instead.
            try
            {
                if (BillStatus == Enum_BillStatus.bsAdd)
                {
                    saved = BillNew.AddBill(ref ClsPub.sExeReturnInfo);
                }
                else
                {
                    saved = BillNew.ModifyBill(BillNew.omodel.HInterID, ref ClsPub.sExeReturnInfo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存失败!原因:" + ex.Message, "提示");
                return false;
            }
            if (saved)
            {
                BillChange = true;
                MessageBox.Show("单据存盘完毕!单据号:" + txtHBillNo.Text.Trim(), "提示");
                if (BillStatus == Enum_BillStatus.bsAdd)
                {
                    BillStatus = Enum_BillStatus.bsView;
                    // The new key is read from BillNew.omodel.HInterID after AddBill, copied into
                    // BillOld and reloaded, so the grid shows the stored rows with their
                    // HEntryIDs.
                    BillOld.omodel.HInterID = BillNew.omodel.HInterID;
                    Sub_ShowBill();
                }
                else if (BillStatus == Enum_BillStatus.bsEdit)
                {
                    // After an edit the screen is not reloaded. It keeps what was typed, and rows
                    // added during the edit have no HEntryID until the document is shown again.
                    BillStatus = Enum_BillStatus.bsView;
                } 
                Sub_OperStatus();
                return true;
            }
            else
            {
                MessageBox.Show("保存失败!原因:" + ClsPub.sExeReturnInfo, "提示");
                return false;
            }
        }
        #endregion

        #region-----初始化表体——
        /// <summary>
        /// Sets up grdMain's 14 columns, headers, hidden columns and summary columns, and grdSub's
        /// list layout.
        /// </summary>
        private void initGrid()
        {
            grdMain.ColumnCount = 14;
            // Both helpers take the form name, the same key SaveGrid and DefaultGridView use for
            // widths.
            Xt_BaseBillFun.initGridFst(grdMain, this.Name);
            Xt_BaseBillFun.initGridList(grdSub, this.Name);
            grdMain.Columns[HProcIDCol].HeaderText = "工序ID";
            grdMain.Columns[HProcNoCol].HeaderText = "流水号";
            grdMain.Columns[HProcNameCol].HeaderText = "工序";
            grdMain.Columns[HProcNumberCol].HeaderText = "工序代码";
            grdMain.Columns[HCenterIDCol].HeaderText = "工作中心ID";
            grdMain.Columns[HCenterNameCol].HeaderText = "工作中心";
            grdMain.Columns[HCenterNumberCol].HeaderText = "工作中心代码";
            grdMain.Columns[HWorkStationIDCol].HeaderText = "工位ID";
            grdMain.Columns[HWorkStationNumberCol].HeaderText = "工位代码";
            grdMain.Columns[HWorkStationNameCol].HeaderText = "工位";
            grdMain.Columns[HSnoCol].HeaderText = "序号";

            grdMain.Columns[HRemarkCol].HeaderText = "备注";
            //隐藏空列,列不可见（RowID）

            grdMain.Columns[HTagCol].Visible = false;
            // The tag and ID columns are hidden; the ID columns are what saving and the empty-row
            // test read.
            grdMain.Columns[HProcIDCol].Visible = false;            
            grdMain.Columns[HCenterIDCol].Visible = false;
            grdMain.Columns[HWorkStationIDCol].Visible = false;
            //***********表体各列类型初始小计

            //**********加减乘除列号不能为空，可拼成null,0.00等    【此处修改需比较小计计算} 分隔符固定   
            string sNumCol = HProcNoCol.ToString() + "," + HProcNumberCol.ToString() + "," + HCenterNumberCol.ToString() + "," + HWorkStationNumberCol.ToString() + "," + HRemarkCol.ToString();
            // sNumCol is the comma list "2,4,10,7,12": HProcNo, the process, work-station and
            // work-center numbers, and the remark. sDigCol is left empty.
            string sDigCol = "";

            // initGridLast receives both lists and oSumGrid, which Load must already have bound to
            // grdMain.
            Xt_BaseBillFun.initGridLast(sNumCol, sDigCol, oSumGrid);
        }
        private void RowCount(int sRow, int sTag)//sTag 0--数量变化 1--工价发生改变
        {
            if (sTag == 0)
            {

            }
            else
            {
            }
        }
        #endregion
        #region 事件处理 
        /// <summary>
        /// The name columns are refused without marking the row. Any other cell marks its row with
        /// "*" in the tag column.
        /// </summary>
        public bool CheckGridCell(Cell oCell)
        {
            int row = oCell.Row;
            int col = oCell.Col;
            if (col == HProcNameCol)
            {
                return false;
            }
            else if (col == HCenterNameCol)
            {
                return false;
            }
            // Marks the row and clears oSumGrid.EditStatus, which Sub_GridKey sets back to true on
            // each key pressed in the editor.
            grdMain.Rows[row].Cells[HTagCol].Value = "*";
            oSumGrid.EditStatus = false;
            return true;
        }
        private bool IsNullRow(int Row)
        {
            // Whether a row is empty is judged on the process ID column alone, the same column
            // that decides which rows are saved.
            return Xt_BaseBillFun.IsNullRow(Row, HProcIDCol, grdMain);
        }
        private bool CheckGridRow(int Row)
        {
            Cell oCell = new Cell();
            for (int i = 0; i < grdMain.ColumnCount; i++)
            {
                oCell.Row = Row;
                oCell.Col = i;
            }
            return true;
        }
        /// <summary>
        /// 处理启用CellEdit与keydown叠加问题
        /// </summary>
        /// <param name="sKeyCode"></param>
        /// <param name="sRow"></param>
        /// <param name="sCol"></param>
        /// <param name="oEdit"></param>
        private void Sub_GridKey(int sKeyCode, int sRow, int sCol, DataGridViewTextBoxEditingControl oEdit)
        {
            // One lookup object per reference type, created on every key press.
            ClsGy_Process_View m_Process_View = new ClsGy_Process_View();
            ClsGy_WorkStation_View m_WorkStation_View = new ClsGy_WorkStation_View();
            ClsGy_WorkCenter_View m_WorkCenter_View = new ClsGy_WorkCenter_View();
    
            // Lookups only work in add and edit status. Every key that gets past this line, not
            // just F7, sets EditStatus to true.
            if (!grdStatus) return;
            oSumGrid.EditStatus = true;
            switch (sKeyCode)
            {
                // F7 on a number column opens the matching lookup.
                // Cancelling it resets that row's ID to 0 and blanks the number and name, which
                // also excludes the row from saving.
                case (int)Keys.F7:
                    #region---处理F7
                    switch (sCol)
                    {
                        case HProcNumberCol:
                            // An empty WherePart puts no filter on the lookup. The row is filled
                            // only when RefreshView returns true.
                            m_Process_View.WherePart = "";
                            if (m_Process_View.RefreshView())
                            {
                                #region
                                grdMain.Rows[sRow].Cells[HProcIDCol].Value = m_Process_View.omodel.HItemID.ToString();
                                grdMain.Rows[sRow].Cells[HProcNumberCol].Value = m_Process_View.omodel.HNumber;
                                grdMain.Rows[sRow].Cells[HProcNameCol].Value = m_Process_View.omodel.HName;
                                // The open editor shows the chosen number, which it writes back to
                                // the cell when the edit ends.
                                oEdit.Text = m_Process_View.omodel.HNumber ;

                                #endregion
                            }
                            else
                            {
                                #region
                                grdMain.Rows[sRow].Cells[HProcIDCol].Value = 0;
                                grdMain.Rows[sRow].Cells[HProcNumberCol].Value = "";
                                grdMain.Rows[sRow].Cells[HProcNameCol].Value = "";
                                oEdit.Text = "";
                                #endregion
                            }
                            break;
                        case HCenterNumberCol:
                            // Same pattern for work centers. A cleared center ID makes
                            // Sub_SaveBill reject the row if it has a process.
                            m_WorkCenter_View.WherePart = "";
                            if (m_WorkCenter_View.RefreshView())
                            {
                                #region
                                grdMain.Rows[sRow].Cells[HCenterIDCol].Value = m_WorkCenter_View.omodel.HItemID.ToString();
                                grdMain.Rows[sRow].Cells[HCenterNumberCol].Value = m_WorkCenter_View.omodel.HNumber;
                                grdMain.Rows[sRow].Cells[HCenterNameCol].Value = m_WorkCenter_View.omodel.HName;
                                oEdit.Text = m_WorkCenter_View.omodel.HNumber;
                                #endregion
                            }
                            else
                            {
                                #region
                                grdMain.Rows[sRow].Cells[HCenterIDCol].Value = 0;
                                grdMain.Rows[sRow].Cells[HCenterNumberCol].Value = "";
                                grdMain.Rows[sRow].Cells[HCenterNameCol].Value = "";
                                oEdit.Text = "";
                                #endregion
                            }
                            break;
                        case HWorkStationNumberCol:
                            // Same pattern for work stations; a cleared station ID is saved as 0.
                            m_WorkStation_View.WherePart = "";
                            if (m_WorkStation_View.RefreshView())
                            {
                                #region
                                grdMain.Rows[sRow].Cells[HWorkStationIDCol].Value = m_WorkStation_View.omodel.HItemID.ToString();
                                grdMain.Rows[sRow].Cells[HWorkStationNumberCol].Value = m_WorkStation_View.omodel.HNumber;
                                grdMain.Rows[sRow].Cells[HWorkStationNameCol].Value = m_WorkStation_View.omodel.HName;
                                oEdit.Text = m_WorkStation_View.omodel.HNumber;
                                #endregion
                            }
                            else
                            {
                                #region
                                grdMain.Rows[sRow].Cells[HWorkStationIDCol].Value = 0;
                                grdMain.Rows[sRow].Cells[HWorkStationNumberCol].Value = "";
                                grdMain.Rows[sRow].Cells[HWorkStationNameCol].Value = "";
                                oEdit.Text = "";
                                #endregion
                            }
                            break;
                    }
                    #endregion
                    break;

                // F6 is caught but does nothing.
                case (int)Keys.F6:
                    break;
            }

        }
        /// <summary>
        /// Cancels editing when Xt_BaseBillFun.AllowEdit returns true for grdStatus, oSumGrid and
        /// the current column.
        /// </summary>
        private void grdMain_CellBeginEdit(object sender,
            System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            int iCol = grdMain.CurrentCell.ColumnIndex;
            if (Xt_BaseBillFun.AllowEdit(grdStatus, oSumGrid, iCol))
            {
                e.Cancel = true;
                return;
            }
           
        }
        private void grdMain_CellEndEdit(object sender,
            System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Refreshes the summary, then removes the KeyDown hook from the editor.
            Xt_BaseBillFun.SetSumGrid(oSumGrid);
            //表格中左右控制(主要用于工价与数量改变后金额的计算)
            RowCount(e.RowIndex, 0);
            //释放EditingControl的KeyDown事件
            if (EditingControl != null)
            {
                // DataGridView can reuse one editing control for later cells. Detaching here and
                // attaching again in EditingControlShowing keeps a single handler, so Sub_GridKey
                // runs once per key.
                EditingControl.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.EditingControl_KeyDown);
                EditingControl = null;
            }

        }

        private void grdMain_CellLeave(object sender,
            System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Ignored while viewing; otherwise the summary is refreshed.
            if (!grdStatus) return;
            Xt_BaseBillFun.SetSumGrid(oSumGrid);
            if (!CheckGridRow(oSumGrid.OldCell.Row))
            {
            }

        }

        private void grdMain_ColumnWidthChanged(object sender,
            System.Windows.Forms.DataGridViewColumnEventArgs e)
        {
            // Any width change in grdMain, like a row-header width change below, reruns
            // SetSumGrid.
            Xt_BaseBillFun.SetSumGrid(oSumGrid);
        }

        //标识需要处理EditingControl_KeyDown事件
        private bool enterkey;
        /// <summary>
        /// The text editor of the cell being edited, and null between edits. ProcessCmdKey and
        /// Sub_GridKey write lookup results into it.
        /// </summary>
        DataGridViewTextBoxEditingControl EditingControl;

        private void grdMain_EditingControlShowing(object sender,
            System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e)
        {
            if (grdMain.CurrentCell != null)
            {
                // Only text-box editors are hooked; other editor types get no F7 handling.
                if (e.Control is DataGridViewTextBoxEditingControl)
                {                    
                    EditingControl = (System.Windows.Forms.DataGridViewTextBoxEditingControl)e.Control;
                    EditingControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditingControl_KeyDown);
                }
            }

        }

        private void EditingControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes the live editor, so F7 results also change the text that ending the edit
            // commits.
            Sub_GridKey(e.KeyValue, grdMain.CurrentRow.Index, grdMain.CurrentCell.ColumnIndex, EditingControl);
        }


        private void grdMain_RowHeadersWidthChanged(object sender, EventArgs e)
        {
            Xt_BaseBillFun.SetSumGrid(oSumGrid);
        }
        private void grdMain_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
        }
        #endregion
        #region 打印过程
        /// <summary>
        /// Previews a print of the shown document with a template chosen in Gy_OpenTmp.
        /// </summary>
        private void yl_Click(object sender, EventArgs e)
        {
            // The template dialog is modal. A preview happens only when it returns otYES, using
            // the template file it chose.
            Gy_OpenTmp of = new Gy_OpenTmp();
            of.sBillName = this.ModName;
            of.sBillModel = this.ModCaption;
            of.ShowDialog();
            if (of.OKTag == Enum_OKTag.otYES)
            {
                Sub_SetReport(of.sOpenTmp);
                Report.PrintPreview(true);
            }
        }
        private void Sub_SetReport(string sOpenTmp)
        {
            // A new report for each preview, loaded from the chosen file, with both callbacks
            // attached.
            Report = new GridppReport();
            Report.LoadFromFile(sOpenTmp);
            Report.FetchRecord += ReportFetchRecordByDataTable;
            Report.BeforePostRecord += ReportBeforePostRecord;
        }
        private void ReportBeforePostRecord()
        {
            try
            {
                // Header fields are found by name in the template; any exception while filling
                // them is shown as a message.
                Report.FieldByName("单据号").AsString = txtHBillNo.Text;
                // DateTime.ToString includes the time of day along with the date.
                Report.FieldByName("日期").AsString = dtpHDate.Value.ToString();
                Report.FieldByName("内部单据号").AsString = txtHName.Text;
                Report.FieldByName("表头备注").AsString = txtHRemark.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show("打印失败!表头：" + ex.Message);
            }
        }
        private void ReportFetchRecordByDataTable()
        {
            try
            {
                // grdPrint is a hidden grid passed along with grdMain; only rows with a process
                // are printed.
                BLL.Utility.FillRecordToReport(Report, grdMain, grdPrint, HProcIDCol);
            }
            catch (Exception ex)
            {
                MessageBox.Show("打印失败!表体：" + ex.Message);
            }
        }



        #region ----选择产品代码检索
        /// <summary>
        /// Picks a product through the lookup and fills product and unit together.
        /// </summary>
        private void cmdHMaterID_Click(object sender, EventArgs e)
        {
            ClsGy_Material_View m_Gy_Material_View = new ClsGy_Material_View();
            ClsGy_Unit_View m_Gy_Unit_View = new ClsGy_Unit_View();
            if (m_Gy_Material_View.RefreshView())
            {
                // The Tag is set before the re-read, so the ID is kept even if the name lookup
                // below fails.
                txtHMaterID.Tag = m_Gy_Material_View.omodel.HItemID.ToString();
                if (m_Gy_Material_View.GetInfoByID(m_Gy_Material_View.omodel.HItemID))
                {
                    txtHMaterID.Text = m_Gy_Material_View.omodel.HNumber;
                    txtHMaterName.Text = m_Gy_Material_View.omodel.HName;
                    txtHMaterModel.Text = m_Gy_Material_View.omodel.HModel;
                    // The product's own unit is copied into the unit box, so choosing a product
                    // also chooses its unit.
                    if (m_Gy_Unit_View.GetInfoByID(m_Gy_Material_View.omodel.HUnitID))
                    {
                        txtHUnitID.Tag = m_Gy_Unit_View.omodel.HItemID.ToString();
                        txtHUnitID.Text = m_Gy_Unit_View.omodel.HName;
                    }
                    else
                    {
                        // Blanking the unit text raises txtHUnitID_TextChanged, which resets its
                        // Tag to "0", but only if the text actually changed.
                        txtHUnitID.Text = "";
                    }
                }
                else
                {
                    txtHMaterID.Text = "";
                    txtHMaterName.Text = "";
                    txtHMaterModel.Text = "";
                    txtHUnitID.Text = "";
                }
            }
            else
            {
                // Cancelling blanks the texts, and txtHMaterID_TextChanged then resets the product
                // Tag to "0" when the text changed; the unit is left as it was.
                txtHMaterID.Text = "";
                txtHMaterName.Text = "";
                txtHMaterModel.Text = "";
            }
        }
        #endregion

        #region ----输入产品代码检索
        private void txtHMaterID_TextChanged(object sender, EventArgs e)
        {
            // Only emptying the box clears the ID. Typing other text leaves the Tag from the last
            // lookup until a lookup sets it again.
            if (txtHMaterID.Text.Trim() == "")
            {
                txtHMaterID.Tag = "0";
            }
        }
        #endregion

        #region ----选择计量单位编码检索
        private void cmdHUnitID_Click(object sender, EventArgs e)
        {
            ClsGy_Unit_View m_Gy_Unit_View = new ClsGy_Unit_View();
            if (m_Gy_Unit_View.RefreshView())
            {
                // The box shows the unit name; the Tag holds the ID that saving reads. Cancelling
                // clears both.
                txtHUnitID.Text = m_Gy_Unit_View.omodel.HName;
                txtHUnitID.Tag = m_Gy_Unit_View.omodel.HItemID.ToString();
            }
            else
            {
                txtHUnitID.Tag = "0";
                txtHUnitID.Text = "";
            }
        }
        #endregion

        #region ----输入计量单位编码检索
        private void txtHUnitID_TextChanged(object sender, EventArgs e)
        {
            // As for the product, only an empty box resets the unit ID.
            if (txtHUnitID.Text.Trim() == "")
            {
                txtHUnitID.Tag = "0";
            }
        }
        #endregion
        #region----关闭反关闭过程----
        private void 关闭ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Sub_CloseBill();
        }

        private void 反关闭ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Sub_Cancel();
        }
        #endregion
        #region----审核反审核过程
        private void 审核ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Sub_CheckBill();
        }

        private void 反审核ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Sub_AbandonCheck();
        }
        #endregion
        #region----作废撤销过程
        private void 作废ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Sub_Cancelltion();
        }

        private void 撤销作废ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Sub_AbandonCancelltion();
        }
        #endregion

        #endregion
        #region----隐藏列过程----
        private void 隐藏列设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog edits grdMain's hidden-column settings under the form name. HideGridView
            // then applies them to the grid from AppPath.
            Gy_GridView_Hide frm = new Gy_GridView_Hide();
            frm.KeyItem = this.Name;
            frm.oGrd = grdMain;
            frm.ShowDialog();
            Pub_Class.ClsPub.HideGridView(grdMain, this.Name, Pub_Class.ClsPub.AppPath);
        }
        #endregion
        #region---使用反使用作业指导书---
        private void sy_Click(object sender, EventArgs e)
        {
            // Needs a stored document; HInterID 0 means the screen shows nothing saved.
            if (BillOld.omodel.HInterID == 0)
            {
                MessageBox.Show("使用失败!当前作业指导书不是浏览状态!");
                return;
            }
            // The result is only reported. The screen is not reloaded, so chkHUseFlag and the use
            // labels change only on the next show.
            if (BillOld.Sub_RoutingCheckAndUsed(BillOld.omodel.HInterID))
                MessageBox.Show("使用成功！");
            else
                MessageBox.Show("使用失败！");

        }

        private void fsy_Click(object sender, EventArgs e)
        {
            if (BillOld.omodel.HInterID == 0)
            {
                MessageBox.Show("反使用失败!当前作业指导书不是浏览状态!");
                return;
            }
            // Same guard and reporting when use is taken back.
            if (BillOld.Sub_RoutingUsed_Back(BillOld.omodel.HInterID))
                MessageBox.Show("反使用成功！");
            else
                MessageBox.Show("反使用失败！");
        }

        #endregion
        #region----输入产品代码及单位检索
        private void txtHMaterID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int x = 0, y = 0;
                // SetXY fills x and y from the form, P1, gbUp and the box. The drop-down select
                // opens there and fills the product number, name and model boxes.
                ClsPub_BLL.SetXY(this, P1, gbUp, txtHMaterID, ref x, ref y);
                ClsBaseDownSelect_InterFace.SetTextByMater(txtHMaterID, txtHMaterName, txtHMaterModel, x, y);
            }
        }

        private void txtHUnitID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int x = 0, y = 0;
                // Same placement for the unit drop-down, which fills only the unit box.
                ClsPub_BLL.SetXY(this, P1, gbUp, txtHUnitID, ref x, ref y);
                ClsBaseDownSelect_InterFace.SetTextByUnit(txtHUnitID, x, y);
            }
        }
        #endregion
        #region 相应按键进行操作
        /// <summary>
        /// Handles Return while a grdMain cell is in edit mode; every other key takes the normal
        /// path.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Reset on every key and set only while Return is handled in an editing grdMain cell.
            enterkey = false;
            if (keyData == Keys.Return)
            {
                if (grdMain.IsCurrentCellInEditMode)
                {
                    enterkey = true;
                    if (grdMain.CurrentCell.RowIndex == grdMain.Rows.Count - 1)
                    {
                    }
                    else
                    {
                    }

                    // Return in any other editing column is consumed and does nothing.
                    if (grdMain.CurrentCell.ColumnIndex != HProcNumberCol && grdMain.CurrentCell.ColumnIndex != HWorkStationNumberCol &&
                        grdMain.CurrentCell.ColumnIndex != HCenterNumberCol)
                    {
                        return true;
                    }

                    // Drop-down offset: 40 plus the heights of displayed rows from the current row
                    // down to row 1, and 40 plus the widths of displayed columns from the current
                    // column down to column 1. Row 2, column 4, 23-pixel rows and 100-pixel
                    // columns with hidden column 3 give y = 40+46 = 86 and x = 40+300 = 340.
                    int y = 40;
                    int x = 40;
                    for (int i = grdMain.CurrentCell.RowIndex; i > 0; i--)
                    {
                        if (grdMain.Rows[i].Displayed)
                        {
                            y += grdMain.Rows[i].Height;
                        }
                    }
                    for (int i = grdMain.CurrentCell.ColumnIndex; i > 0; i--)
                    {
                        if (grdMain.Columns[i].Displayed)
                        {
                            x += grdMain.Columns[i].Width;
                        }
                    }
                    // Screen point: the form location plus grdMain.Location, which is relative to
                    // its own panel, plus the offsets. py adds 35 more.
                    int px = this.Location.X + grdMain.Location.X + x;
                    int py = this.Location.Y + grdMain.Location.Y + y + 35;

                    // The typed text is written into the cell first because the edit is still open
                    // and the cell does not hold it yet.
                    grdMain.Rows[grdMain.CurrentRow.Index].Cells[grdMain.CurrentCell.ColumnIndex].Value = EditingControl.Text;
                    string sText = ClsPub.isStrNull(grdMain.Rows[grdMain.CurrentRow.Index].Cells[grdMain.CurrentCell.ColumnIndex].Value);

                    if (grdMain.CurrentCell.ColumnIndex == HProcNumberCol)
                    {
                        // The drop-down writes the chosen ID into HProcIDCol. If one was set,
                        // number and name are re-read by ID, and the number is put back in the
                        // editor so that ending the edit keeps it.
                        ClsBaseDownSelect_InterFace.SetGridByProc(grdMain, sText, grdMain.CurrentRow.Index, HProcIDCol, px, py);
                        if (ClsPub.isLong(grdMain.Rows[grdMain.CurrentRow.Index].Cells[HProcIDCol].Value) != 0)
                        {
                            ClsGy_Process_View mGy_Process_View = new ClsGy_Process_View();

                            if (mGy_Process_View.GetInfoByID(ClsPub.isLong(grdMain.Rows[grdMain.CurrentRow.Index].Cells[HProcIDCol].Value)))
                            {
                               grdMain.Rows[grdMain.CurrentRow.Index].Cells[HProcNumberCol].Value = mGy_Process_View.omodel.HNumber;
                               grdMain.Rows[grdMain.CurrentRow.Index].Cells[HProcNameCol].Value = mGy_Process_View.omodel.HName;
                                EditingControl.Text = grdMain.Rows[grdMain.CurrentRow.Index].Cells[grdMain.CurrentCell.ColumnIndex].Value.ToString();

                            }
                        }
                    }
                    else if (grdMain.CurrentCell.ColumnIndex == HCenterNumberCol)
                    {
                        // Same lookup and write-back for work centers.
                        ClsBaseDownSelect_InterFace.SetGridByCenter(grdMain, sText, grdMain.CurrentRow.Index, HCenterIDCol, px, py);
                        if (ClsPub.isLong(grdMain.Rows[grdMain.CurrentRow.Index].Cells[HCenterIDCol].Value) != 0)
                        {
                            ClsGy_WorkCenter_View mGy_WorkCenter_View = new ClsGy_WorkCenter_View();
                            if (mGy_WorkCenter_View.GetInfoByID(ClsPub.isLong(grdMain.Rows[grdMain.CurrentRow.Index].Cells[HCenterIDCol].Value)))
                            {
                                grdMain.Rows[grdMain.CurrentRow.Index].Cells[HCenterNumberCol].Value = mGy_WorkCenter_View.omodel.HNumber;
                                grdMain.Rows[grdMain.CurrentRow.Index].Cells[HCenterNameCol].Value = mGy_WorkCenter_View.omodel.HName;
                                EditingControl.Text = grdMain.Rows[grdMain.CurrentRow.Index].Cells[grdMain.CurrentCell.ColumnIndex].Value.ToString();

                            }
                        }
                    }
                    else if (grdMain.CurrentCell.ColumnIndex == HWorkStationNumberCol)
                    {
                        // Same lookup and write-back for work stations.
                        ClsBaseDownSelect_InterFace.SetGridByStation(grdMain, sText, grdMain.CurrentRow.Index, HWorkStationIDCol, px, py);
                        if (ClsPub.isLong(grdMain.Rows[grdMain.CurrentRow.Index].Cells[HWorkStationIDCol].Value) != 0)
                        {
                            ClsGy_WorkStation_View mGy_WorkStation_View = new ClsGy_WorkStation_View();
                            if (mGy_WorkStation_View.GetInfoByID(ClsPub.isLong(grdMain.Rows[grdMain.CurrentRow.Index].Cells[HWorkStationIDCol].Value)))
                            {
                                grdMain.Rows[grdMain.CurrentRow.Index].Cells[HWorkStationNumberCol].Value = mGy_WorkStation_View.omodel.HNumber;
                                grdMain.Rows[grdMain.CurrentRow.Index].Cells[HWorkStationNameCol].Value = mGy_WorkStation_View.omodel.HName;
                                EditingControl.Text = grdMain.Rows[grdMain.CurrentRow.Index].Cells[grdMain.CurrentCell.ColumnIndex].Value.ToString();
                            }
                        }
                    }



                    // Return is consumed after a lookup too, so the grid does not move on.
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary>
        /// Lists the files of the double-clicked row.
        /// </summary>
        private void grdMain_DoubleClick(object sender, EventArgs e)
        {
            // Files can only be listed for a saved row of a document in view status.
            if (this.BillStatus != Enum_BillStatus.bsView)
                return;
            if (grdMain.CurrentRow == null) return;

            HEntryID = ClsPub.isLong(grdMain.Rows[grdMain.CurrentRow.Index].Cells[HEntryIDCol].Value);

            // A row with HEntryID 0 was never loaded from the database, so there is nothing to
            // list.
            if (HEntryID == 0) return;
            Display();
        }
        #region 加载文件列表
        /// <summary>
        /// Removes the file selected in grdSub and refreshes the list.
        /// </summary>
        private void cmdHDelete_Click(object sender, EventArgs e)
        {
            ClsCN tCN = new ClsCN(); 
            // The file ID column is found by name in grdSub through Fun_GetCol.
            if (grdSub.CurrentRow == null) return;
            long lFileID = ClsPub.isLong(grdSub.Rows[grdSub.CurrentRow.Index].Cells[Fun_GetCol("HFileID")].Value);
            if (lFileID == 0) return;
            // Every link row with this HFileID and the stored file itself are removed, then the
            // list is re-read.
            tCN.RunProc("delete Gy_SOPBillSub2 where HFileID=" + lFileID.ToString());
            tCN.RunProc("delete HX_LCEIFile..Gy_SOPFile where HFileID=" + lFileID.ToString());
            Display();
        }
        /// <summary>
        /// Lists in grdSub the files attached to the detail row HEntryID of the shown document.
        /// </summary>
        private void Display()
        {
            // @p0 and @p1 are bound from the last two arguments: the shown document's HInterID and
            // the double-clicked HEntryID.
            var ds = new ClsCN().RunProcReturn("select a.HFileID,b.HFileName from Gy_SOPBillSub2 a join HX_LCEIFile..Gy_SOPFile b on a.HFileID=b.HFileID" +
                " where a.HInterID=@p0 and a.HEntryID=@p1 order by a.HFileID", "Gy_SOPFile", ref ClsPub.sExeReturnInfo, BillOld.omodel.HInterID, HEntryID);
            // A null result empties the list, which also makes cmdHLoad_Click refuse uploads.
            grdSub.DataSource = ds == null ? null : ds.Tables[0].DefaultView;
            Xt_BaseBillFun.DisplayGrid(grdSub, this.Name, "", 0);
        }
        /// <summary>
        /// Uploads a file the user picks and links it to the detail row HEntryID; nothing when no
        /// row of the shown document was chosen (showing or clearing a document empties grdSub).
        /// </summary>
        private void cmdHLoad_Click(object sender, EventArgs e)
        {
            if (HEntryID == 0 || grdSub.DataSource == null) return;
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() != DialogResult.OK) return;
            // The new HFileID is the current maximum plus one, or 1 for an empty table. With IDs 1
            // to 7 the file gets 8, and the second statement links max(HFileID), that same 8, to
            // this document and entry. The whole file is read into memory, and only its name
            // without folders is stored.
            new ClsCN().RunProc("insert into HX_LCEIFile..Gy_SOPFile (HFileID,HFileName,HFile) select coalesce(max(HFileID),0)+1,@p0,@p1 from HX_LCEIFile..Gy_SOPFile;" +
                "insert into Gy_SOPBillSub2 (HInterID,HEntryID,HFileID) select @p2,@p3,max(HFileID) from HX_LCEIFile..Gy_SOPFile",
                System.IO.Path.GetFileName(ofd.FileName), System.IO.File.ReadAllBytes(ofd.FileName), BillOld.omodel.HInterID, HEntryID);
            Display();
        }
        #endregion
        private int Fun_GetCol(string sCol)
        {
            // Returns grdSub's column index for the given column name through Xt_BaseBillFun.
            return Xt_BaseBillFun.Fun_GetCol(sCol,grdSub);
        }

        #region 判断文件格式是否为图片形式
        /// <summary>
        /// 对文件类型进行类型判断
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public bool IsPicture(string fileName)
        {
            // Compares the text from the last dot onward, ignoring case. "a.photo.JPG" gives
            // ".JPG", which matches ".jpg" after ToUpper. A name with no dot returns false.
            string strFileTpye = ".jpeg|.gif|.jpg|.png|.bmp|.pic|.tiff|.ico|.iff|.lbm|.mag|.mac|.mpt|.opt|";
            char[] splitChar = { '|' };
            string[] fileTypes = StringSplit(strFileTpye, splitChar);
            if (fileName.LastIndexOf(".") < 0)
            {
                return false;
            }
            foreach (string fileType in fileTypes)
            {
                //判断文件类型是否为图片类型，如果是则返回true
                if (
                    fileType.ToUpper() ==
                     fileName.Substring(fileName.LastIndexOf("."), fileName.Length - fileName.LastIndexOf(".")).ToUpper()
                    )
                {
                    return true;
                }
            }
            return false;
        }
        public string[] StringSplit(string s, char[] separtor)
        {

            // Trims the whole string, then splits it at each separator character.
            return s.Trim().Split(separtor);

        }
        #endregion
        #endregion
        #endregion
    }
}
