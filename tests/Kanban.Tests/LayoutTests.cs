/*
 * Checks that the SOP window keeps its column layout in grdMain, grdSum and grdSub across a close
 * and a reopen. Restart closes the window inside UI.Run and opens a fresh one through the fixture,
 * so assertions after it read a newly built window. A layout changes through the bclk and mrlk
 * toolbar items, through the hide-columns dialog, or by simply closing the window. grdSub has no
 * columns until a detail row's files are listed, so ShowFiles fills it before its widths are set
 * or read.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Kanban.Tests
{
    /// <summary>Column layout of the SOP window: saved widths, default widths, hidden columns.</summary>
    public class LayoutTests : SopFixture
    {
        private DataGridView Sub
        {
            get { return C<DataGridView>("grdSub"); }
        }

        /// <summary>Closes the window and opens a new one, as the program starts.</summary>
        private void Restart()
        {
            UI.Run(() => f.Close());
            Open();
        }

        /// <summary>Double-clicks the first detail row of the shown document, listing its one file in grdSub.</summary>
        private void ShowFiles()
        {
            // The double-click handler is called by name and works on the current cell, so the
            // first detail row is made current first.
            Grid.CurrentCell = Grid.Rows[0].Cells[Gy_SOPBill.HProcNumberCol];
            UI.Call(f, "grdMain_DoubleClick", Grid, EventArgs.Empty);
            Assert.Equal(1, Sub.Rows.Count);
        }

        private int[] Widths(DataGridView g)
        {
            return g.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToArray();
        }

        /// <summary>Opens 隐藏列设置, ticks or unticks one column and closes the dialog by OK or Cancel.</summary>
        private void HideDialog(string col, bool show, bool ok, Action<Gy_GridView_Hide> look = null)
        {
            // The lambda runs on the dialog while it is open. look sees the list before any tick,
            // and a ticked item means shown, so show = false hides the column. A col that is not
            // listed gives IndexOf -1, and SetItemChecked then throws.
            UI.Run(() => C<ToolStripItem>("隐藏列设置ToolStripMenuItem").PerformClick(), d =>
            {
                var h = (Gy_GridView_Hide)d;
                if (look != null) look(h);
                h.lstCols.SetItemChecked(h.lstCols.Items.IndexOf(col), show);
                (ok ? h.cmdOK : h.cmdCancel).PerformClick();
            });
        }

        [Fact]
        public void SaveWidthsKeepsBothGridsAfterRestart()
        {
            Open();
            SaveNew();
            // One file, linked to the lowest HEntryID of the saved document, is what ShowFiles
            // expects as the single row of grdSub.
            Sql("insert into HX_LCEIFile..Gy_SOPFile (HFileID,HFileName,HFile) values (1,'a.txt',@p0)", new byte[] { 1 });
            Sql("insert into Gy_SOPBillSub2 (HInterID,HEntryID,HFileID) select HInterID,HEntryID,1 from Gy_SOPBillSub where HEntryID=(select min(HEntryID) from Gy_SOPBillSub)");
            ShowFiles();
            Grid.Columns[Gy_SOPBill.HProcNumberCol].Width = 140;
            Sub.Columns[0].Width = 50;
            Sub.Columns[1].Width = 230;
            Click("bclk");
            Restart();
            Assert.Equal(140, Grid.Columns[Gy_SOPBill.HProcNumberCol].Width);
            // Saving while the file list is empty keeps its stored layout.
            Assert.Equal(0, Sub.ColumnCount);
            // This bclk press runs while grdSub has no columns. sz then shows the first stored
            // document, so its file can be listed again and its earlier widths checked.
            Click("bclk");
            Click("sz");
            ShowFiles();
            Assert.Equal(new[] { 50, 230 }, Widths(Sub));
        }

        [Fact]
        public void DefaultWidthsForgetStoredLayout()
        {
            Open();
            // Taken on a fresh window before any change, so these are the widths the window gives
            // when nothing is stored.
            int[] defaults = Widths(Grid);
            Grid.Columns[Gy_SOPBill.HProcNameCol].Width = 170;
            Click("bclk");
            Click("mrlk");
            Assert.Equal(defaults, Widths(Grid));
            // grdSum is compared with grdMain's defaults, so after mrlk both grids are expected to
            // have the same column widths.
            Assert.Equal(defaults, Widths(C<DataGridView>("grdSum")));
            // A new document sets the grid up again from the stored layout, which is gone.
            Click("xz");
            Assert.Equal(defaults, Widths(Grid));
        }

        [Fact]
        public void HiddenColumnsHideAtOnceAndAfterRestart()
        {
            Open();
            string[] listed = null;
            HideDialog("备注", false, true, h => listed = h.lstCols.Items.Cast<string>().ToArray());
            // The dialog lists every grdMain column that has a non-empty header, in column order.
            Assert.Equal(Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.HeaderText != "").Select(c => c.HeaderText), listed);
            Assert.False(Grid.Columns[Gy_SOPBill.HRemarkCol].Visible);
            Restart();
            Assert.False(Grid.Columns[Gy_SOPBill.HRemarkCol].Visible);
            // Reopened after the restart, the dialog shows 备注 unticked, so the hidden state is
            // read back from what was stored.
            HideDialog("备注", true, true, h => Assert.False(h.lstCols.GetItemChecked(h.lstCols.Items.IndexOf("备注"))));
            Assert.True(Grid.Columns[Gy_SOPBill.HRemarkCol].Visible);
            Restart();
            Assert.True(Grid.Columns[Gy_SOPBill.HRemarkCol].Visible);
        }

        [Fact]
        public void HideDialogCancelChangesNothing()
        {
            Open();
            // The column is unticked but Cancel is pressed: nothing is applied now, and nothing is
            // stored for the next start either.
            HideDialog("工序", false, false);
            Assert.True(Grid.Columns[Gy_SOPBill.HProcNameCol].Visible);
            Restart();
            Assert.True(Grid.Columns[Gy_SOPBill.HProcNameCol].Visible);
        }

        [Fact]
        public void ClosingStoresDetailGridLayout()
        {
            Open();
            // There is no bclk press here; the restart's close alone stores the new width.
            Grid.Columns[Gy_SOPBill.HRemarkCol].Width = 180;
            Restart();
            Assert.Equal(180, Grid.Columns[Gy_SOPBill.HRemarkCol].Width);
        }
    }
}
