/*
 * Exercises the SOP window's detail grid and its base-record pickers from the outside. Each test
 * opens a fresh window on the fixture's seeded database. It then drives the window through toolbar
 * items and buttons, or by invoking the window's private event handlers and ProcessCmdKey through
 * reflection. Pickers are answered by the delegates Pick builds, which UI.Run hands to each window
 * that opens during a step, so any window a step does not expect fails the test. Rows are read
 * back by Gy_SOPBill's column constants, with each lookup keeping id, number and name in three
 * adjacent columns.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DAL;
using Point = System.Drawing.Point;
using Xunit;

namespace Kanban.Tests
{
    /// <summary>The detail grid and the pickers of base records, through the SOP window.</summary>
    public class SopGridTests : SopFixture
    {
        /// <summary>
        /// Proc, Station and Centre point at id columns, so Proc + 1 is the process number column
        /// the pickers are opened from.
        /// </summary>
        const short Sno = Gy_SOPBill.HSnoCol, Remark = Gy_SOPBill.HRemarkCol, Proc = Gy_SOPBill.HProcIDCol, Station = Gy_SOPBill.HWorkStationIDCol, Centre = Gy_SOPBill.HCenterIDCol;

        /// <summary>Answers the picker: checks the numbers listed (if given), picks the number, or cancels on null.</summary>
        static Action<Form> Pick(string number, params string[] listed)
        {
            // UI.Run calls this on the picker window; a failed assert, or a number missing from
            // the list that makes First throw, is recorded there and fails the step.
            return form =>
            {
                var s = (Gy_BaseSelect)form;
                // Compared in order, so the picker must list exactly these numbers, e.g. only M002
                // after typing 线.
                if (listed.Length > 0)
                    Assert.Equal(listed, s.grdMain.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["HNumber"].Value));
                if (number == null) { s.cmdCancel.PerformClick(); return; }
                s.grdMain.CurrentCell = s.grdMain.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["HNumber"].Value == number).Cells["HNumber"];
                s.cmdOK.PerformClick();
            };
        }

        /// <summary>
        /// Convert.ToString turns a null or DBNull cell into "", which the emptied-row asserts
        /// compare against.
        /// </summary>
        string Cell(int row, int col) { return Convert.ToString(Grid.Rows[row].Cells[col].Value); }

        /// <summary>Id, number and name of a lookup in a row.</summary>
        string[] Looked(int row, int idCol) { return new[] { Cell(row, idCol), Cell(row, idCol + 1), Cell(row, idCol + 2) }; }

        /// <summary>
        /// Header(3) reads the product's number, name and model; Header(4) adds the unit box, which
        /// shows the unit's name.
        /// </summary>
        string[] Header(int n) { return new[] { "txtHMaterID", "txtHMaterName", "txtHMaterModel", "txtHUnitID" }.Take(n).Select(Text).ToArray(); }

        bool Refused(int col)
        {
            Grid.CurrentCell = Grid.Rows[0].Cells[col];
            var e = new DataGridViewCellCancelEventArgs(col, 0);
            // The handler is called directly instead of starting an edit, and whether it set
            // Cancel is the answer; row 0 is always used.
            UI.Call(f, "grdMain_CellBeginEdit", Grid, e);
            return e.Cancel;
        }

        /// <summary>
        /// With no dialogs given, any window the key opens fails the step.
        /// </summary>
        void Key(string box, Keys key, params Action<Form>[] dialogs) { UI.Run(() => UI.Call(f, box + "_KeyDown", C<TextBox>(box), new KeyEventArgs(key)), dialogs); }

        /// <summary>Opens the cell's editor, types the text, and presses the key (F7 or Enter) as the window gets it.</summary>
        object Press(int col, string typed, Keys key, params Action<Form>[] dialogs)
        {
            Grid.CurrentCell = Grid.Rows[0].Cells[col];
            // Fails if the grid refuses the edit; the open editor is then read from the window's
            // EditingControl field.
            Assert.True(Grid.BeginEdit(true));
            var edit = C<DataGridViewTextBoxEditingControl>("EditingControl");
            if (typed != null) edit.Text = typed;
            object result = null;
            UI.Run(() =>
            {
                // F7 goes to the window's EditingControl_KeyDown; any other key is sent as Return
                // to ProcessCmdKey in a WM_KEYDOWN (0x100) message from the editor's handle.
                if (key == Keys.F7) UI.Call(f, "EditingControl_KeyDown", edit, new KeyEventArgs(Keys.F7));
                else result = f.GetType().GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(f, new object[] { Message.Create(edit.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero), Keys.Return });
            }, dialogs);
            // ProcessCmdKey's result, true when the window handled the key; null after F7.
            return result;
        }

        [Fact]
        public void AddRowAndDelRowKeepRowsNumbered()
        {
            Open();
            Click("AddRow");
            Click("AddRow");
            // Two AddRow clicks give three rows, so Open leaves one; Sno numbers them 1 to 3.
            Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, 3).Select(r => Cell(r, Sno)));
            Grid.Rows[1].Cells[Remark].Value = "二";
            Grid.CurrentCell = Grid.Rows[1].Cells[Remark];
            // Removes the current row, here row 1, and renumbers the rows after it.
            Click("DelRow");
            Assert.Equal(2, Grid.Rows.Count);
            Assert.Equal(new[] { "1", "2" }, Enumerable.Range(0, 2).Select(r => Cell(r, Sno)));
            Assert.DoesNotContain("二", Enumerable.Range(0, 2).Select(r => Cell(r, Remark)));
            // The last row is emptied, not removed, so there is always a row to type in.
            Click("DelRow");
            // One row is left after the second DelRow; giving it a value shows the next DelRow
            // empties it rather than keeping it.
            Grid.Rows[0].Cells[Proc].Value = "1";
            Grid.CurrentCell = Grid.Rows[0].Cells[Remark];
            Click("DelRow");
            Assert.Equal(1, Grid.Rows.Count);
            Assert.Equal("", Cell(0, Proc));
            Assert.Equal("1", Cell(0, Sno));
        }

        [Fact]
        public void OnlyTypedInColumnsEditAndOnlyInNewOrEditMode()
        {
            Open();
            short[] typed = { Gy_SOPBill.HProcNoCol, Gy_SOPBill.HProcNumberCol, Gy_SOPBill.HCenterNumberCol, Gy_SOPBill.HWorkStationNumberCol, Remark };
            short[] shown = Enumerable.Range(0, Grid.ColumnCount).Where(c => Grid.Columns[c].Visible).Select(c => (short)c).ToArray();
            // Five visible columns are never editable, whatever the mode.
            Assert.Equal(typed.Length + 5, shown.Length);
            // In add mode a column is refused exactly when it is not one of the five typed-in
            // columns.
            foreach (short c in shown) Assert.True(Refused(c) != typed.Contains(c), "new, column " + c);
            SaveNew();
            // After saving, the window shows the document and every visible column is refused.
            foreach (short c in shown) Assert.True(Refused(c), "view, column " + c);
            Click("xg");
            // xg brings back the add-mode rule for the saved document.
            foreach (short c in shown) Assert.True(Refused(c) != typed.Contains(c), "edit, column " + c);
        }

        [Fact]
        public void ProductButtonPicksProductWithItsUnitAndCancelEmpties()
        {
            Open();
            // The picker must list both products and the pick must raise no message box.
            Assert.Empty(UI.Run(() => C<Button>("cmdHMaterID").PerformClick(), Pick("M001", "M001", "M002")));
            // The unit comes from material 1's HUnitID (2, shown by name), without a second pick.
            Assert.Equal(new[] { "M001", "铁芯", "A-1", "千克" }, Header(4));
            Assert.Equal("1", C<TextBox>("txtHMaterID").Tag);
            Assert.Equal("2", C<TextBox>("txtHUnitID").Tag);
            // Cancel empties number, name and model and sets Tag to "0"; the unit box is not
            // checked here.
            UI.Run(() => C<Button>("cmdHMaterID").PerformClick(), Pick(null));
            Assert.Equal(new[] { "", "", "" }, Header(3));
            Assert.Equal("0", C<TextBox>("txtHMaterID").Tag);
        }

        [Fact]
        public void EnterInProductOpensFilteredDropDownUnderTheBox()
        {
            Open();
            TextBox box = C<TextBox>("txtHMaterID");
            box.Text = "线";
            // The drop-down must open at the box's bottom-left corner in screen coordinates; the
            // handler records its Location before picking.
            Point under = box.Parent.PointToScreen(new Point(box.Left, box.Bottom)), at = default(Point);
            Key("txtHMaterID", Keys.Enter, s => { at = s.Location; Pick("M002", "M002")(s); });
            Assert.Equal(under, at);
            Assert.Equal(new[] { "M002", "线圈", "B-2" }, Header(3));
            Assert.Equal("2", box.Tag);
            // The number is matched too, case ignored; Cancel leaves the pick as it was.
            box.Text = "m00";
            // m00 lists both products because it matches their numbers, where 线 matched only M002
            // by name.
            Key("txtHMaterID", Keys.Enter, Pick(null, "M001", "M002"));
            Assert.Equal("m00", box.Text);
            Assert.Equal("线圈", Text("txtHMaterName"));
            Assert.Equal("2", box.Tag);
            Key("txtHMaterID", Keys.A);   // no other key opens it (an unexpected window fails the step)
        }

        [Fact]
        public void UnitButtonAndEnterPickUnit()
        {
            Open();
            UI.Run(() => C<Button>("cmdHUnitID").PerformClick(), Pick("U01", "U01", "U02"));
            Assert.Equal("个", Text("txtHUnitID"));
            Assert.Equal("1", C<TextBox>("txtHUnitID").Tag);
            UI.Run(() => C<Button>("cmdHUnitID").PerformClick(), Pick(null));
            Assert.Equal("", Text("txtHUnitID"));
            Assert.Equal("0", C<TextBox>("txtHUnitID").Tag);
            C<TextBox>("txtHUnitID").Text = "千";
            // Part of a unit name followed by Enter lists only the matching unit, U02 for 千.
            Key("txtHUnitID", Keys.Enter, Pick("U02", "U02"));
            Assert.Equal("千克", Text("txtHUnitID"));
            Assert.Equal("2", C<TextBox>("txtHUnitID").Tag);
        }

        [Fact]
        public void F7InLookupColumnsPicksAndCancelEmpties()
        {
            Open();
            // With no text typed, F7 lists every record of the lookup, here both processes.
            Press(Proc + 1, null, Keys.F7, Pick("P02", "P01", "P02"));
            Grid.EndEdit();
            Assert.Equal(new[] { "2", "P02", "退火" }, Looked(0, Proc));
            Press(Centre + 1, null, Keys.F7, Pick("C01", "C01", "C02"));
            Grid.EndEdit();
            Assert.Equal(new[] { "1", "C01", "一车间" }, Looked(0, Centre));
            Press(Station + 1, null, Keys.F7, Pick("S01", "S01"));
            Grid.EndEdit();
            Assert.Equal(new[] { "1", "S01", "工位一" }, Looked(0, Station));
            Press(Proc + 1, null, Keys.F7, Pick(null));
            Grid.EndEdit();
            // Cancel in the process column resets its id to "0" and blanks number and name, while
            // the centre id in the same row stays 1.
            Assert.Equal(new[] { "0", "", "" }, Looked(0, Proc));
            Assert.Equal("1", Cell(0, Centre));
        }

        [Fact]
        public void EnterInLookupColumnsOpensFilteredDropDown()
        {
            Open();
            // True because ProcessCmdKey handled the Enter; the typed 退 narrows the list to P02.
            Assert.Equal(true, Press(Proc + 1, "退", Keys.Return, Pick("P02", "P02")));
            // Before EndEdit the editor already holds the picked number in place of the typed
            // text.
            Assert.Equal("P02", C<DataGridViewTextBoxEditingControl>("EditingControl").Text);
            Grid.EndEdit();
            Assert.Equal(new[] { "2", "P02", "退火" }, Looked(0, Proc));
            Press(Centre + 1, "二", Keys.Return, Pick("C02", "C02"));
            Grid.EndEdit();
            Assert.Equal(new[] { "2", "C02", "二车间" }, Looked(0, Centre));
            Press(Station + 1, "工位", Keys.Return, Pick("S01", "S01"));
            Grid.EndEdit();
            Assert.Equal(new[] { "1", "S01", "工位一" }, Looked(0, Station));
            // Cancel keeps the row's pick; Enter elsewhere is swallowed without a drop-down.
            Press(Centre + 1, "C", Keys.Return, Pick(null));
            // Cell(0, Centre) is the centre id column, still 2 from the previous pick.
            Assert.Equal("2", Cell(0, Centre));
            // CancelEdit drops the typed C so EndEdit does not commit it.
            Grid.CancelEdit();
            Grid.EndEdit();
            // No dialog handler is given, so a drop-down opened from the remark column would fail
            // the step.
            Assert.Equal(true, Press(Remark, "备注", Keys.Return));
        }

        [Fact]
        public void SavedDocumentShowsStoredProductUnitAndRows()
        {
            Open();
            Fill(1, 2, 1, 1, 2, 2);
            Grid.Rows[1].Cells[Station].Value = "1";
            // SOP000001 is the first number after the fixture sets HLastNo for 3305 back to 0.
            Assert.Contains("单据存盘完毕!单据号:SOP000001", Click("bc"));
            // After the save the header and rows show the stored ids together with their numbers
            // and names.
            Assert.Equal(new[] { "M001", "铁芯", "A-1", "千克" }, Header(4));
            Assert.Equal(new[] { "1", "P01", "切割" }, Looked(0, Proc));
            Assert.Equal(new[] { "1", "C01", "一车间" }, Looked(0, Centre));
            Assert.Equal(new[] { "2", "P02", "退火" }, Looked(1, Proc));
            Assert.Equal(new[] { "2", "C02", "二车间" }, Looked(1, Centre));
            Assert.Equal(new[] { "1", "S01", "工位一" }, Looked(1, Station));
            Assert.Equal(new[] { "1", "2" }, new[] { Cell(0, Sno), Cell(1, Sno) });
            // A base record removed elsewhere: the row keeps its stored id, number and name go blank.
            Sql("delete from Gy_Process where HItemID=2");
            Click("sz");
            // The id column keeps 2 while the deleted process's number and name come back empty.
            Assert.Equal(new[] { "2", "", "" }, Looked(1, Proc));
            Assert.Equal("P01", Cell(0, Proc + 1));
        }
    }
}
