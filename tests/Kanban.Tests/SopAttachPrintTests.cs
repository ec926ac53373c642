/*
 * Exercises the attachment panel and the print preview of the SOP window. A file's content sits in
 * HX_LCEIFile..Gy_SOPFile and is linked to one detail row through Gy_SOPBillSub2 by HInterID and
 * HEntryID. Pick double-clicks a detail row, which lists that row's files in grdSub; Files reads
 * their names back. Upload answers the file dialog by path through Choose. The preview tests
 * answer the Gy_OpenTmp template chooser and then read the grid of the stub's GridppPreviewForm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using gregn6Lib;
using Pub_Class;
using Xunit;

namespace Kanban.Tests
{
    /// <summary>Attachments of a detail row and the print preview, through the SOP window.</summary>
    public class SopAttachPrintTests : SopFixture
    {
        private DataGridView Sub
        {
            get { return C<DataGridView>("grdSub"); }
        }

        /// <summary>Double-clicks detail row i as a user does in view mode.</summary>
        private void Pick(int i)
        {
            Grid.CurrentCell = Grid.Rows[i].Cells[Gy_SOPBill.HProcNumberCol];
            UI.Run(() => UI.Call(f, "grdMain_DoubleClick", Grid, EventArgs.Empty));
        }

        private List<string> Files()
        {
            // The name column is found by its data property, compared in lower case, rather than
            // by index. Single throws if no column or more than one matches.
            var col = Sub.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName.ToLower() == "hfilename");
            return Sub.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[col.Index].Value.ToString()).ToList();
        }

        private long InterID
        {
            // The internal ID of the document the window shows at the moment, taken from its
            // loaded model.
            get { return f.BillOld.omodel.HInterID; }
        }

        /// <summary>
        /// Writes a one-byte file and its link. The test picks each id, so ids must not repeat
        /// within a test.
        /// </summary>
        private static void Attach(long inter, long entry, long id, string name)
        {
            Sql("insert into HX_LCEIFile..Gy_SOPFile (HFileID,HFileName,HFile) values (@p0,@p1,@p2)", id, name, new byte[] { 1 });
            Sql("insert into Gy_SOPBillSub2 (HInterID,HEntryID,HFileID) values (@p0,@p1,@p2)", inter, entry, id);
        }

        private static IEnumerable<Control> All(Control c)
        {
            // Walks every control depth-first with its children, so the dialog's nested boxes and
            // buttons are found however deep they sit.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>Answers Mono's file dialog: the full path into its file-name box, then Open; null cancels.</summary>
        private static Action<Form> Choose(string path)
        {
            return d =>
            {
                // The exact ComboBox type leaves out subclasses, and the editable drop-down is
                // taken as the file-name box.
                ComboBox box = All(d).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                box.Text = path ?? "";
                DialogResult want = path == null ? DialogResult.Cancel : DialogResult.OK;
                string[] texts = path == null ? new[] { "Cancel", "取消" } : new[] { "Open", "打开" };
                // The button matches by DialogResult or by its English or Chinese caption with
                // mnemonic ampersands removed, so either kind of button is found.
                All(d).OfType<Button>().First(b => b.DialogResult == want || texts.Contains(b.Text.Replace("&", ""))).PerformClick();
            };
        }

        private void Upload(string path)
        {
            UI.Run(() => C<Button>("cmdHLoad").PerformClick(), Choose(path));
        }

        private static string TempFile(string name, string text)
        {
            // One fixed folder under the temp path is reused across runs. WriteAllText overwrites
            // any earlier file of the same name.
            string dir = Path.Combine(Path.GetTempPath(), "kanban_attach_test");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Links sit on the current document's entries 1 and 2 and on the other document's entry 1.
        /// Each row lists only the file with its own HInterID and HEntryID. In edit mode, after xg,
        /// a double-click leaves the list as it was.
        /// </summary>
        [Fact]
        public void DoubleClickListsOnlyThatRowsFiles()
        {
            Open();
            SaveNew();
            long other = InterID;
            SaveNew();
            Attach(InterID, 1, 11, "a1.txt");
            Attach(InterID, 2, 12, "b1.txt");
            Attach(other, 1, 13, "other.txt");
            Pick(1);
            Assert.Equal(new[] { "b1.txt" }, Files());
            Pick(0);
            Assert.Equal(new[] { "a1.txt" }, Files());
            Click("xg");
            Pick(1);
            Assert.Equal(new[] { "a1.txt" }, Files());
        }

        [Fact]
        public void UploadAttachesFilesToChosenRow()
        {
            Open();
            SaveNew();
            string a = TempFile("甲.txt", "甲"), b = TempFile("b.png", "bb"), c = TempFile("c.txt", "c");
            // With no row picked yet, the upload button adds no link.
            UI.Run(() => C<Button>("cmdHLoad").PerformClick());
            Assert.Equal(0, Count("select * from Gy_SOPBillSub2"));
            Pick(0);
            // Cancelling the file dialog adds nothing to the picked row.
            Upload(null);
            Assert.Empty(Files());
            Upload(a);
            Upload(b);
            // Files attached one after another show in the order they were uploaded.
            Assert.Equal(new[] { "甲.txt", "b.png" }, Files());
            Pick(1);
            Upload(c);
            Assert.Equal(new[] { "c.txt" }, Files());
            Pick(0);
            Assert.Equal(new[] { "甲.txt", "b.png" }, Files());
            // The bytes 98, 98 are the text bb that b.png was written with, so the file content is
            // stored as written, under entry 1 of this document.
            Assert.Equal(1, Count("select * from HX_LCEIFile..Gy_SOPFile f join Gy_SOPBillSub2 s on s.HFileID=f.HFileID" +
                " where f.HFileName='b.png' and s.HInterID=@p0 and s.HEntryID=1 and f.HFile=@p1", InterID, new byte[] { 98, 98 }));
            // A new document has no chosen row, whatever was picked before.
            Click("xz");
            UI.Run(() => C<Button>("cmdHLoad").PerformClick());
            // Still the three links from before: after xz, no row is chosen to attach to.
            Assert.Equal(3, Count("select * from Gy_SOPBillSub2"));
        }

        [Fact]
        public void DeleteRemovesSelectedFileOnly()
        {
            Open();
            SaveNew();
            Attach(InterID, 1, 21, "a.txt");
            Attach(InterID, 1, 22, "b.txt");
            Attach(InterID, 2, 23, "c.txt");
            Pick(0);
            // Makes b.txt, the second file of row 0, the current row of grdSub; that is the file
            // the delete removes.
            Sub.CurrentCell = Sub.Rows[1].Cells[0];
            UI.Run(() => C<Button>("cmdHDelete").PerformClick());
            Assert.Equal(new[] { "a.txt" }, Files());
            Assert.Equal(0, Count("select * from Gy_SOPBillSub2 where HFileID=22"));
            // The delete removes both the link and the file row itself.
            Assert.Equal(0, Count("select * from HX_LCEIFile..Gy_SOPFile where HFileID=22"));
            Sub.CurrentCell = null;
            // With no current cell, the delete does nothing: a.txt and c.txt stay, each with its
            // link.
            UI.Run(() => C<Button>("cmdHDelete").PerformClick());
            Assert.Equal(new[] { "a.txt" }, Files());
            Assert.Equal(2, Count("select * from Gy_SOPBillSub2"));
            Assert.Equal(2, Count("select * from HX_LCEIFile..Gy_SOPFile"));
        }

        /// <summary>
        /// Only the text after the last dot counts, compared without case. So x.tar.PNG and
        /// c:/d.x/e.Bmp pass, while a.png.txt, a., x.jpgx and d.png/readme fail, since after their
        /// last dot comes txt, nothing, jpgx or png/readme.
        /// </summary>
        [Fact]
        public void IsPictureUsesExtensionAfterLastDot()
        {
            Open();
            foreach (string s in new[] { "a.jpg", "A.JPG", "x.tar.PNG", ".gif", "c:/d.x/e.Bmp" }) Assert.True(f.IsPicture(s), s);
            foreach (string s in new[] { "jpg", "a.png.txt", "a.", "x.jpgx", "d.png/readme", "" }) Assert.False(f.IsPicture(s), s);
        }

        private static Action<Form> Chooser(List<string> listed, bool ok)
        {
            return d =>
            {
                var o = (Gy_OpenTmp)d;
                // Records every template name listed before answering OK or Cancel.
                listed.AddRange(o.lstTmp.Items.Cast<object>().Select(x => x.ToString()));
                (ok ? o.cmdOK : o.cmdCancel).PerformClick();
            };
        }

        [Fact]
        public void PreviewChooserListsBillTemplatesAndCancelPreviewsNothing()
        {
            Open();
            SaveNew();
            string other = Path.Combine(ClsPub.AppPath, "Report", "3702看板.grf");
            // An extra template that should not be listed. The finally block deletes it even when
            // the press throws, so it never shows in other tests.
            File.WriteAllText(other, "");
            var listed = new List<string>();
            try
            {
                Click("yl", Chooser(listed, false));
            }
            finally
            {
                File.Delete(other);
            }
            Assert.Equal(new[] { "3305作业指导书.grf" }, listed);
            // After Cancel, the window's Report field is still null, so no report is made.
            Assert.Null(C<GridppReport>("Report"));
        }

        [Fact]
        public void PreviewShowsOneRecordPerRowWithHeaderFields()
        {
            Open();
            Fill(1, 2, 1, 1, 2, 2);
            C<TextBox>("txtHRemark").Text = "表头说明";
            Click("bc");
            string title = null;
            var rows = new List<Dictionary<string, string>>();
            // The preview handler copies each grid row into a header-to-value map, then closes the
            // window so the press can finish.
            Click("yl", Chooser(new List<string>(), true), p =>
            {
                title = p.Text;
                DataGridView g = ((GridppPreviewForm)p).grdPreview;
                foreach (DataGridViewRow r in g.Rows)
                    rows.Add(g.Columns.Cast<DataGridViewColumn>().ToDictionary(c => c.HeaderText, c => (r.Cells[c.Index].Value ?? "").ToString()));
                p.Close();
            });
            Assert.Contains("3305作业指导书.grf", title);
            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { "P01", "P02" }, rows.Select(r => r["工序代码"]));
            Assert.Equal(new[] { "一车间", "二车间" }, rows.Select(r => r["工作中心"]));
            // 序号 numbers the records from 1 in detail-row order.
            Assert.Equal(new[] { "1", "2" }, rows.Select(r => r["序号"]));
            // The process and work-centre IDs are not fields of the report; only codes and names
            // are.
            Assert.False(rows[0].ContainsKey("工序ID") || rows[0].ContainsKey("工作中心ID"));
            foreach (var r in rows)
            {
                // Every record carries the same header fields. The date is the picker value's
                // ToString text, time included.
                Assert.Equal(Text("txtHBillNo"), r["单据号"]);
                Assert.Equal(C<DateTimePicker>("dtpHDate").Value.ToString(), r["日期"]);
                Assert.Equal("作业指导书一", r["内部单据号"]);
                Assert.Equal("表头说明", r["表头备注"]);
            }
        }
    }
}
