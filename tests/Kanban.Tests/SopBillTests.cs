/*
 * Walks the SOP document through its life in the window: new, save, edit, delete, abandon, check,
 * close, void, use, navigation, copy and exit. Each step is pressed through its toolbar item or
 * menu entry. Click and UI.Run return the message texts shown during the press, which the tests
 * match with Assert.Contains. Effects in the database are read back with Count on Gy_SOPBillMain
 * and Gy_SOPBillSub. SaveNew stores a complete two-row document and returns its number, so most
 * steps start from a stored document in view state.
 */
using System.Windows.Forms;
using Pub_Class;
using Xunit;

namespace Kanban.Tests
{
    /// <summary>The SOP document's life cycle, through the window as the program opens it.</summary>
    public class SopBillTests : SopFixture
    {
        private bool On(string item)
        {
            return C<ToolStripItem>(item).Enabled;
        }

        /// <summary>
        /// Numbers are SOP followed by six digits. xz takes the next number, 000001 then 000002,
        /// even though the first document was never saved.
        /// </summary>
        [Fact]
        public void OpensOnNewDocumentNumberedFromBillCode()
        {
            Open();
            Assert.Equal(ClsPub.Enum_BillStatus.bsAdd, f.BillStatus);
            Assert.Equal("SOP000001", Text("txtHBillNo"));
            Click("xz");
            Assert.Equal("SOP000002", Text("txtHBillNo"));
        }

        [Fact]
        public void SaveStoresNewDocumentAndShowsIt()
        {
            Open();
            string no = SaveNew();
            Assert.Equal(ClsPub.Enum_BillStatus.bsView, f.BillStatus);
            // The fixture's user, tester, is stamped as maker. One SaveNew stores two detail rows.
            Assert.Equal(1, Count("select * from Gy_SOPBillMain where HBillNo=@p0 and HMaker='tester'", no));
            Assert.Equal(2, Count("select * from Gy_SOPBillSub"));
            Assert.Equal("铁芯", Text("txtHMaterName"));
            Assert.Equal("千克", Text("txtHUnitID"));
            Assert.Equal("tester", Text("txtHMaker"));
            Assert.NotEqual("", Text("txtHMakeDate"));
            // In view state the upload group gbUp is disabled.
            Assert.False(C<GroupBox>("gbUp").Enabled);
        }

        /// <summary>
        /// Each refusal leaves the document unsaved and still in add state. Only the document saved
        /// at the start stays in Gy_SOPBillMain.
        /// </summary>
        [Fact]
        public void SaveRefusesIncompleteDocuments()
        {
            Open();
            string no = SaveNew();
            Click("xz");
            Fill(1, 2, 1, 1);
            C<TextBox>("txtHMaterID").Text = "";
            Assert.Contains("产品没有选择！", Click("bc"));
            Fill(1, 2, 1, 1);
            C<TextBox>("txtHUnitID").Text = "";
            Assert.Contains("单位没有选择！", Click("bc"));
            Fill(1, 2, 1, 1);
            C<TextBox>("txtHBillNo").Text = no;
            // A number that is already stored is refused as a duplicate.
            Assert.Contains("单据号重复！", Click("bc"));
            C<TextBox>("txtHBillNo").Text = "SOP000099";
            Grid.Rows[0].Cells[Gy_SOPBill.HProcIDCol].Value = null;
            // A row without a process does not count as a detail row, so the document is taken as
            // having none.
            Assert.Contains("明细行不存在！", Click("bc"));
            Fill(1, 2, 1, 1);
            Grid.Rows[0].Cells[Gy_SOPBill.HCenterIDCol].Value = null;
            // Rows are numbered from 1 in messages, so grid row 0 is reported as 第1行.
            Assert.Contains("第1行，工作中心不能为空", Click("bc"));
            Assert.Equal(ClsPub.Enum_BillStatus.bsAdd, f.BillStatus);
            Assert.Equal(1, Count("select * from Gy_SOPBillMain"));
        }

        [Fact]
        public void EditSavesChangesAndCheckedDocumentRefusesEditAndDelete()
        {
            Open();
            string no = SaveNew();
            Click("xg");
            Assert.Equal(ClsPub.Enum_BillStatus.bsEdit, f.BillStatus);
            C<TextBox>("txtHName").Text = "改过的";
            // A row whose process is cleared is dropped on save, leaving one detail row. Updater
            // and update date are stamped.
            Grid.Rows[1].Cells[Gy_SOPBill.HProcIDCol].Value = null;
            Assert.Contains("单据存盘完毕!单据号:" + no, Click("bc"));
            Assert.Equal(1, Count("select * from Gy_SOPBillMain where HName='改过的' and HUpDater='tester' and HUpDateDate is not null"));
            Assert.Equal(1, Count("select * from Gy_SOPBillSub"));
            // Checked in another session after it was shown.
            Sql("update Gy_SOPBillMain set HChecker='other'");
            // The check is made against the stored row, not the values shown, so a check stamped
            // elsewhere refuses both edit and delete.
            Assert.Contains("此单据已经被审核，不允许修改", Click("xg"));
            Assert.Contains("此单据已经被审核，不允许删除", Click("sc"));
            Assert.Equal(ClsPub.Enum_BillStatus.bsView, f.BillStatus);
            Assert.Equal(1, Count("select * from Gy_SOPBillMain"));
        }

        [Fact]
        public void DeleteShowsNextThenPreviousThenEmpty()
        {
            Open();
            string a = SaveNew(), b = SaveNew(), c = SaveNew();
            Click("syz");
            Assert.Equal(b, Text("txtHBillNo"));
            // The queued Cancel answers the delete confirmation, so nothing is removed and all
            // three documents stay.
            UI.Answers.Enqueue(DialogResult.Cancel);
            Click("sc");
            Assert.Equal(3, Count("select * from Gy_SOPBillMain"));
            Assert.Contains("删除成功", Click("sc"));
            // After a delete the next document by number is shown. When there is no next, as after
            // deleting c, the previous one is shown. When none remain, the number box is empty.
            Assert.Equal(c, Text("txtHBillNo"));
            Click("sc");
            Assert.Equal(a, Text("txtHBillNo"));
            Click("sc");
            Assert.Equal("", Text("txtHBillNo"));
            Assert.Equal(0, Count("select * from Gy_SOPBillMain"));
            // Deleting a document removes its detail rows as well.
            Assert.Equal(0, Count("select * from Gy_SOPBillSub"));
        }

        [Fact]
        public void AbandonShowsFirstDocumentOrNewOne()
        {
            Open();
            // Abandoning an unsaved new document asks first and leaves a new document in add
            // state.
            Assert.Contains("单据尚未保存,是否放弃？", Click("fq"));
            Assert.Equal(ClsPub.Enum_BillStatus.bsAdd, f.BillStatus);
            string a = SaveNew();
            SaveNew();
            Click("xg");
            Click("fq");
            Assert.Equal(ClsPub.Enum_BillStatus.bsView, f.BillStatus);
            // Abandoning an edit of the second document goes back to view state on the first
            // document, a, not on the one that was being edited.
            Assert.Equal(a, Text("txtHBillNo"));
        }

        [Fact]
        public void CheckAndUncheckShowCheckerStampAndButtons()
        {
            Open();
            SaveNew();
            // Checking stamps checker and date and shows the pic1 stamp. It turns off check, edit
            // and delete and turns on uncheck; unchecking reverses all of this.
            Click("sh");
            Assert.Equal("tester", Text("txtHChecker"));
            Assert.NotEqual("", Text("txtHCheckDate"));
            Assert.True(C<PictureBox>("pic1").Visible);
            Assert.False(On("sh") || On("xg") || On("sc"));
            Assert.True(On("qsh"));
            UI.Run(() => C<ToolStripItem>("反审核ToolStripMenuItem").PerformClick());
            Assert.Equal("", Text("txtHChecker"));
            Assert.False(C<PictureBox>("pic1").Visible);
            Assert.True(On("sh") && On("xg") && On("sc"));
            UI.Run(() => C<ToolStripItem>("审核ToolStripMenuItem").PerformClick());
            UI.Run(() => C<ToolStripItem>("关闭ToolStripMenuItem").PerformClick());
            // A closed document refuses uncheck, and its checker stays.
            Assert.Contains("反审核失败!原因:单据已关闭", UI.Run(() => C<ToolStripItem>("反审核ToolStripMenuItem").PerformClick()));
            Assert.Equal("tester", Text("txtHChecker"));
        }

        /// <summary>
        /// Closing needs a checked document. It stamps the closer and turns uncheck off; reopening
        /// clears the closer and turns uncheck back on.
        /// </summary>
        [Fact]
        public void CloseAndReopenShowCloser()
        {
            Open();
            SaveNew();
            Click("sh");
            UI.Run(() => C<ToolStripItem>("关闭ToolStripMenuItem").PerformClick());
            Assert.Equal("tester", Text("txtHCloseMan"));
            Assert.NotEqual("", Text("txtHCloseDate"));
            Assert.True(C<PictureBox>("pic1").Visible);
            Assert.False(On("qsh"));
            UI.Run(() => C<ToolStripItem>("反关闭ToolStripMenuItem").PerformClick());
            Assert.Equal("", Text("txtHCloseMan"));
            Assert.True(On("qsh"));
        }

        [Fact]
        public void VoidLocksEveryEditingButtonAndUnvoidFreesThem()
        {
            Open();
            SaveNew();
            UI.Run(() => C<ToolStripItem>("作废ToolStripMenuItem").PerformClick());
            Assert.Equal("tester", Text("txtHDeleteMan"));
            Assert.NotEqual("", Text("txtHDeleteDate"));
            Assert.True(C<PictureBox>("pic1").Visible);
            // Voiding turns off every editing button, save and abandon included, until it is
            // undone.
            foreach (string b in new[] { "xg", "sc", "AddRow", "DelRow", "bc", "fq", "sh", "qsh" }) Assert.False(On(b), b);
            UI.Run(() => C<ToolStripItem>("撤销作废ToolStripMenuItem").PerformClick());
            Assert.Equal("", Text("txtHDeleteMan"));
            Assert.True(On("xg") && On("sh"));
        }

        [Fact]
        public void StateStepsRefuseWrongStartingState()
        {
            // Each state step names why it refuses. A refused void leaves no void stamp.
            Open();
            SaveNew();
            Assert.Contains("关闭失败!原因:单据未审核", UI.Run(() => C<ToolStripItem>("关闭ToolStripMenuItem").PerformClick()));
            Assert.Contains("恢复失败!原因:单据未关闭", UI.Run(() => C<ToolStripItem>("反关闭ToolStripMenuItem").PerformClick()));
            // Undoing a void on a document that is not void reports with the 作废失败 prefix.
            Assert.Contains("作废失败!原因:单据未作废", UI.Run(() => C<ToolStripItem>("撤销作废ToolStripMenuItem").PerformClick()));
            Assert.Contains("反审核失败!原因:单据未审核", UI.Run(() => C<ToolStripItem>("反审核ToolStripMenuItem").PerformClick()));
            UI.Run(() => C<ToolStripItem>("作废ToolStripMenuItem").PerformClick());
            Assert.Contains("审核失败!原因:单据已作废", UI.Run(() => C<ToolStripItem>("审核ToolStripMenuItem").PerformClick()));
            Assert.Contains("作废失败!原因:单据已作废", UI.Run(() => C<ToolStripItem>("作废ToolStripMenuItem").PerformClick()));
            UI.Run(() => C<ToolStripItem>("撤销作废ToolStripMenuItem").PerformClick());
            UI.Run(() => C<ToolStripItem>("审核ToolStripMenuItem").PerformClick());
            Assert.Contains("审核失败!原因:单据已审核", UI.Run(() => C<ToolStripItem>("审核ToolStripMenuItem").PerformClick()));
            Assert.Contains("作废失败!原因:单据已审核", UI.Run(() => C<ToolStripItem>("作废ToolStripMenuItem").PerformClick()));
            Assert.Equal("", Text("txtHDeleteMan"));
        }

        [Fact]
        public void UseAndUnuseNeedStoredCheckedDocument()
        {
            Open();
            // Use and unuse both need a stored document in view state, so a new unsaved document
            // is refused.
            Assert.Contains("使用失败!当前作业指导书不是浏览状态!", Click("sy"));
            Assert.Contains("反使用失败!当前作业指导书不是浏览状态!", Click("fsy"));
            SaveNew();
            // An unchecked document cannot be put to use.
            Assert.Contains("使用失败！", Click("sy"));
            Click("sh");
            Assert.Contains("使用成功！", Click("sy"));
            Assert.Equal(1, Count("select * from Gy_SOPBillMain where HUseFlag=1 and HUseMan='tester'"));
            Assert.Contains("反使用成功！", Click("fsy"));
            // A second unuse fails because the document is already out of use; HUseFlag is back to
            // 0.
            Assert.Contains("反使用失败！", Click("fsy"));
            Assert.Equal(1, Count("select * from Gy_SOPBillMain where HUseFlag=0"));
        }

        [Fact]
        public void NavigationMovesByNumber()
        {
            Open();
            string a = SaveNew(), b = SaveNew(), c = SaveNew();
            // Navigation follows bill number order. Previous on the first document stays on it,
            // and previous from the last (c) goes to b.
            Click("sz");
            Assert.Equal(a, Text("txtHBillNo"));
            Click("syz");
            Assert.Equal(a, Text("txtHBillNo"));
            Click("xyz");
            Assert.Equal(b, Text("txtHBillNo"));
            Click("mz");
            Assert.Equal(c, Text("txtHBillNo"));
            Click("syz");
            Assert.Equal(b, Text("txtHBillNo"));
        }

        [Fact]
        public void CopyMakesNewDocumentWithNewNumber()
        {
            Open();
            string a = SaveNew();
            Click("sh");
            // Copying a checked document gives a new, unsaved document with a new number. The
            // checker is cleared and the other header values, such as the name, are kept.
            Click("fz");
            Assert.Equal(ClsPub.Enum_BillStatus.bsAdd, f.BillStatus);
            Assert.NotEqual(a, Text("txtHBillNo"));
            Assert.Equal("", Text("txtHChecker"));
            Assert.Equal("作业指导书一", Text("txtHName"));
            Assert.Contains("单据存盘完毕!单据号:" + Text("txtHBillNo"), Click("bc"));
            Assert.Equal(2, Count("select * from Gy_SOPBillMain"));
            // Saving the copy adds a second header and two more detail rows, 2 + 2 = 4.
            Assert.Equal(4, Count("select * from Gy_SOPBillSub"));
        }

        [Fact]
        public void ExitClosesWindow()
        {
            Open();
            Click("tc");
            // Either a disposed window or a hidden one counts as closed.
            Assert.True(f.IsDisposed || !f.Visible);
        }
    }
}
