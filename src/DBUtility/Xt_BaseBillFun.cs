using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Pub_Class;
using SQLHelper;
namespace DBUtility
{
    /// <summary>
    /// Helpers shared by the bill windows and the boards: clearing a header, setting up the bill
    /// and list grids, the sum row, adding and deleting rows, finding columns, the saved column
    /// layout (widths and visibility) and the board settings.
    ///
    /// The layout of a grid is kept in a plain UTF-8 text file
    /// AppPath/GridSet/&lt;key&gt;_&lt;grid.Name&gt;.txt, one line a column in column order:
    /// column name, TAB, width in pixels, TAB, 1 (visible) or 0 (hidden). A column without a
    /// Name is written as "#" and its index. Lines naming a column the grid lacks are skipped.
    /// </summary>
    public class Xt_BaseBillFun
    {
        #region ----清空表头----
        /// <summary>
        /// Empties every text box (Text and the id kept in Tag) and unchecks every check box in
        /// the group, nested containers included.
        /// </summary>
        public static void Sub_ClearBill(Control oGroup)
        {
            foreach (Control c in oGroup.Controls)
            {
                if (c is TextBoxBase)
                {
                    c.Text = "";
                    c.Tag = null;
                }
                else if (c is CheckBox)
                {
                    ((CheckBox)c).Checked = false;
                }
                if (c.HasChildren) Sub_ClearBill(c);
            }
        }
        #endregion

        #region ----表格初始化----
        /// <summary>
        /// The bill grid: rows cleared, one blank row, the saved layout applied. The grid is made
        /// editable (ReadOnly false); which cells may really be typed in is decided in
        /// CellBeginEdit by AllowEdit. Users add rows only through AddRow.
        /// </summary>
        public static void initGridFst(DataGridView grd, string sKey)
        {
            if (grd.DataSource != null) grd.DataSource = null;
            grd.AllowUserToAddRows = false;
            grd.AllowUserToDeleteRows = false;
            grd.Rows.Clear();
            grd.ReadOnly = false;
            foreach (DataGridViewColumn col in grd.Columns)
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            if (grd.ColumnCount > 0) grd.Rows.Add();
            ApplyLayout(grd, sKey, ClsPub.AppPath, true, true);
        }

        /// <summary>
        /// A read-only list grid (whole rows selected), the saved layout applied.
        /// </summary>
        public static void initGridList(DataGridView grd, string sKey)
        {
            grd.ReadOnly = true;
            grd.AllowUserToAddRows = false;
            grd.AllowUserToDeleteRows = false;
            grd.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            ApplyLayout(grd, sKey, ClsPub.AppPath, true, true);
        }

        /// <summary>
        /// Stores the comma lists of column indexes that may be typed in (sEditCols) and that are
        /// totalled (sSumCols) in oSumGrid; entries that are no number are skipped. Then lays out
        /// the sum row.
        /// </summary>
        public static void initGridLast(string sEditCols, string sSumCols, ClsGridViewSum oSumGrid)
        {
            oSumGrid.EditCols = ParseCols(sEditCols);
            oSumGrid.SumCols = ParseCols(sSumCols);
            SetSumGrid(oSumGrid);
        }

        private static List<int> ParseCols(string s)
        {
            List<int> l = new List<int>();
            foreach (string p in s.Split(','))
            {
                int i;
                if (int.TryParse(p.Trim(), out i) && !l.Contains(i)) l.Add(i);
            }
            return l;
        }
        #endregion

        #region ----编辑控制----
        /// <summary>
        /// True (the edit is cancelled) unless the grid is in an editing state and the column is
        /// in oSumGrid's editable list.
        /// </summary>
        public static bool AllowEdit(bool grdStatus, ClsGridViewSum oSumGrid, int iCol)
        {
            if (!grdStatus) return true;
            return !oSumGrid.EditCols.Contains(iCol);
        }
        #endregion

        #region ----合计行----
        /// <summary>
        /// Numbers the rows 1, 2, 3... in NoCol, records the current cell in OldCell, lays the sum
        /// grid under the main grid's columns (same columns, widths and visibility, one row) and
        /// writes the totals of the sum columns into it, with "合计" in NoCol.
        /// </summary>
        public static void SetSumGrid(ClsGridViewSum oSumGrid)
        {
            DataGridView grd = oSumGrid.ogrdMain;
            if (oSumGrid.NoCol >= 0 && oSumGrid.NoCol < grd.ColumnCount)
            {
                int n = 0;
                foreach (DataGridViewRow row in grd.Rows)
                {
                    if (row.IsNewRow) continue;
                    n++;
                    DataGridViewCell cell = row.Cells[oSumGrid.NoCol];
                    if (ClsPub.isStrNull(cell.Value) != n.ToString()) cell.Value = n;
                }
            }
            oSumGrid.LeaveCell();
            if (oSumGrid.oGridsum == null || grd.ColumnCount == 0) return;
            LaySumGrid(grd, oSumGrid.oGridsum);
            TotalInto(grd, oSumGrid.oGridsum, oSumGrid.SumCols, oSumGrid.NoCol);
        }

        /// <summary>
        /// Gives the sum grid the main grid's column count, widths and visibility, its row header
        /// width, no column headers, and exactly one read-only row.
        /// </summary>
        internal static void LaySumGrid(DataGridView grd, DataGridView sum)
        {
            if (sum.DataSource != null) sum.DataSource = null;
            sum.AllowUserToAddRows = false;
            sum.AllowUserToDeleteRows = false;
            sum.ReadOnly = true;
            sum.ColumnHeadersVisible = false;
            if (sum.ColumnCount != grd.ColumnCount)
            {
                sum.Rows.Clear();
                sum.Columns.Clear();
                for (int i = 0; i < grd.ColumnCount; i++)
                {
                    DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
                    c.Name = "Sum" + i.ToString();
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                    sum.Columns.Add(c);
                }
            }
            for (int i = 0; i < grd.ColumnCount; i++)
            {
                DataGridViewColumn m = grd.Columns[i];
                DataGridViewColumn s = sum.Columns[i];
                if (s.MinimumWidth != m.MinimumWidth) s.MinimumWidth = m.MinimumWidth;
                if (s.Width != m.Width) s.Width = m.Width;
                if (s.Visible != m.Visible) s.Visible = m.Visible;
            }
            sum.RowHeadersVisible = grd.RowHeadersVisible;
            if (sum.RowHeadersWidth != grd.RowHeadersWidth) sum.RowHeadersWidth = grd.RowHeadersWidth;
            while (sum.Rows.Count > 1) sum.Rows.RemoveAt(sum.Rows.Count - 1);
            if (sum.Rows.Count == 0) sum.Rows.Add();
            try
            {
                sum.HorizontalScrollingOffset = grd.HorizontalScrollingOffset;
            }
            catch (Exception)
            {
                // Only keeps the sum row in step with a scrolled grid; not essential.
            }
        }

        /// <summary>
        /// Sums the given columns of grd (cells that are no number count 0) into the one row of
        /// sum; the other cells are emptied, and "合计" goes into labelCol, or into the first
        /// visible column that is not totalled when labelCol is -1 or not shown.
        /// </summary>
        internal static void TotalInto(DataGridView grd, DataGridView sum, List<int> cols, int labelCol)
        {
            if (sum.Rows.Count == 0 || sum.ColumnCount != grd.ColumnCount) return;
            DataGridViewRow target = sum.Rows[0];
            for (int i = 0; i < grd.ColumnCount; i++)
            {
                object v = "";
                if (cols != null && cols.Contains(i))
                {
                    double d = 0;
                    foreach (DataGridViewRow row in grd.Rows)
                    {
                        if (row.IsNewRow) continue;
                        d += ClsPub.isDouble(row.Cells[i].Value);
                    }
                    v = d;
                }
                if (!object.Equals(target.Cells[i].Value, v)) target.Cells[i].Value = v;
            }
            if (labelCol < 0 || labelCol >= grd.ColumnCount || !grd.Columns[labelCol].Visible
                || (cols != null && cols.Contains(labelCol)))
            {
                labelCol = -1;
                for (int i = 0; i < grd.ColumnCount; i++)
                {
                    if (grd.Columns[i].Visible && (cols == null || !cols.Contains(i)))
                    {
                        labelCol = i;
                        break;
                    }
                }
            }
            if (labelCol >= 0) target.Cells[labelCol].Value = "合计";
        }
        #endregion

        #region ----增删行----
        /// <summary>
        /// Appends a blank row to the bill grid, then renumbers and retotals.
        /// </summary>
        public static void AddRow(ClsGridViewSum oSumGrid)
        {
            DataGridView grd = oSumGrid.ogrdMain;
            if (grd.DataSource != null || grd.ColumnCount == 0) return;
            grd.Rows.Add();
            SetSumGrid(oSumGrid);
        }

        /// <summary>
        /// Removes the current row of the bill grid. The last remaining row is not removed but
        /// emptied, so the grid always keeps one row to type in. Then renumbers and retotals.
        /// </summary>
        public static void DelRow(ClsGridViewSum oSumGrid)
        {
            DataGridView grd = oSumGrid.ogrdMain;
            if (grd.DataSource != null || grd.CurrentRow == null || grd.CurrentRow.IsNewRow) return;
            int r = grd.CurrentRow.Index;
            grd.EndEdit();
            if (grd.Rows.Count > 1)
            {
                grd.Rows.RemoveAt(r);
            }
            else
            {
                foreach (DataGridViewCell cell in grd.Rows[r].Cells)
                    cell.Value = null;
            }
            SetSumGrid(oSumGrid);
        }

        /// <summary>
        /// True when the cell at (Row, Col) holds no value, blank text or 0.
        /// </summary>
        public static bool IsNullRow(int Row, int Col, DataGridView grd)
        {
            string s = ClsPub.isStrNull(grd.Rows[Row].Cells[Col].Value).Trim();
            if (s == "") return true;
            double d;
            return double.TryParse(s, out d) && d == 0;
        }
        #endregion

        #region ----列查找----
        /// <summary>
        /// Index of the column whose Name, else DataPropertyName, else HeaderText equals sCol
        /// (case ignored); -1 when there is none.
        /// </summary>
        public static int Fun_GetCol(string sCol, DataGridView grd)
        {
            string s = sCol.Trim();
            foreach (DataGridViewColumn c in grd.Columns)
                if (string.Equals(c.Name, s, StringComparison.OrdinalIgnoreCase)) return c.Index;
            foreach (DataGridViewColumn c in grd.Columns)
                if (string.Equals(c.DataPropertyName, s, StringComparison.OrdinalIgnoreCase)) return c.Index;
            foreach (DataGridViewColumn c in grd.Columns)
                if (string.Equals(c.HeaderText, s, StringComparison.OrdinalIgnoreCase)) return c.Index;
            return -1;
        }
        #endregion

        #region ----列宽与隐藏列----
        /// <summary>
        /// Stores the widths and visibility of the grid's columns under sKey (in
        /// AppPath/GridSet). A grid without columns stores nothing, so an earlier layout is kept.
        /// </summary>
        public static void SaveGrid(DataGridView grd, string sKey)
        {
            WriteLayout(grd, sKey, ClsPub.AppPath, false);
        }

        /// <summary>
        /// Forgets the layout stored for the grid under sKey and puts every column back to the
        /// default width of 100. Visibility is left as it is on screen (columns the window hides
        /// itself stay hidden); the forgotten layout no longer hides anything at the next start.
        /// </summary>
        public static void DefaultGridView(DataGridView grd, string sKey)
        {
            string f = LayoutFile(grd, sKey, ClsPub.AppPath);
            if (File.Exists(f)) File.Delete(f);
            foreach (DataGridViewColumn c in grd.Columns)
                c.Width = Math.Max(100, c.MinimumWidth);
        }

        /// <summary>
        /// Applies the stored layout of the grid under sKey (widths and visibility), then, when
        /// sFrozen is "是" and the grid has column iCol, freezes the columns 0 to iCol.
        /// </summary>
        public static void DisplayGrid(DataGridView grd, string sKey, string sFrozen, int iCol)
        {
            ApplyLayout(grd, sKey, ClsPub.AppPath, true, true);
            if (sFrozen == "是" && iCol >= 0 && iCol < grd.ColumnCount)
            {
                for (int i = 0; i <= iCol; i++)
                    grd.Columns[i].Frozen = true;
            }
        }

        /// <summary>
        /// Unfreezes every column of the grid.
        /// </summary>
        public static void CancelFrozenCol(DataGridView grd)
        {
            for (int i = grd.ColumnCount - 1; i >= 0; i--)
                grd.Columns[i].Frozen = false;
        }

        /// <summary>
        /// Called from the board grid's Paint: nothing is drawn over the cells (the grid's own
        /// styles do the colouring). Never throws.
        /// </summary>
        public static void GraphicsGrid(DataGridView grd)
        {
        }

        /// <summary>
        /// Applies only the stored visibility of the grid under sKey from the layout file in
        /// sAppPath/GridSet (the body of ClsPub.HideGridView).
        /// </summary>
        internal static void ApplyGridVisible(DataGridView grd, string sKey, string sAppPath)
        {
            ApplyLayout(grd, sKey, sAppPath, false, true);
        }

        /// <summary>
        /// Stores the grid's current visibility under sKey, keeping the widths already stored
        /// (used by Gy_GridView_Hide).
        /// </summary>
        internal static void SaveGridVisible(DataGridView grd, string sKey, string sAppPath)
        {
            WriteLayout(grd, sKey, sAppPath, true);
        }

        /// <summary>
        /// The layout file of a grid under a key: sAppPath/GridSet/&lt;key&gt;_&lt;grid name&gt;.txt.
        /// </summary>
        internal static string LayoutFile(DataGridView grd, string sKey, string sAppPath)
        {
            return Path.Combine(Path.Combine(sAppPath, "GridSet"), sKey + "_" + grd.Name + ".txt");
        }

        private static string ColKey(DataGridViewColumn c)
        {
            return string.IsNullOrEmpty(c.Name) ? "#" + c.Index.ToString() : c.Name;
        }

        private static DataGridViewColumn FindLayoutCol(DataGridView grd, string sKey)
        {
            foreach (DataGridViewColumn c in grd.Columns)
                if (!string.IsNullOrEmpty(c.Name) && string.Equals(c.Name, sKey, StringComparison.OrdinalIgnoreCase))
                    return c;
            int i;
            if (sKey.StartsWith("#") && int.TryParse(sKey.Substring(1), out i) && i >= 0 && i < grd.ColumnCount
                && string.IsNullOrEmpty(grd.Columns[i].Name))
                return grd.Columns[i];
            return null;
        }

        /// <summary>
        /// Reads the stored layout: column key -> (width, visible). Empty when there is no file;
        /// lines that do not parse are skipped.
        /// </summary>
        private static Dictionary<string, KeyValuePair<int, bool>> ReadLayout(string sFile)
        {
            Dictionary<string, KeyValuePair<int, bool>> d =
                new Dictionary<string, KeyValuePair<int, bool>>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(sFile)) return d;
            foreach (string line in File.ReadAllLines(sFile, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                string name = string.Join("\t", p, 0, p.Length - 2);
                int w;
                if (name == "" || !int.TryParse(p[p.Length - 2].Trim(), out w)) continue;
                string v = p[p.Length - 1].Trim();
                d[name] = new KeyValuePair<int, bool>(w, v != "0");
            }
            return d;
        }

        /// <summary>
        /// Applies the stored widths and/or visibility to the grid's columns; stored columns the
        /// grid lacks are skipped, and nothing happens when there is no stored layout.
        /// </summary>
        internal static void ApplyLayout(DataGridView grd, string sKey, string sAppPath, bool bWidth, bool bVisible)
        {
            if (grd.ColumnCount == 0) return;
            Dictionary<string, KeyValuePair<int, bool>> d = ReadLayout(LayoutFile(grd, sKey, sAppPath));
            foreach (KeyValuePair<string, KeyValuePair<int, bool>> e in d)
            {
                DataGridViewColumn c = FindLayoutCol(grd, e.Key);
                if (c == null) continue;
                try
                {
                    if (bWidth && e.Value.Key > 0) c.Width = Math.Max(e.Value.Key, c.MinimumWidth);
                    if (bVisible && c.Visible != e.Value.Value) c.Visible = e.Value.Value;
                }
                catch (Exception)
                {
                    // A column the grid refuses to change (e.g. the one being edited) keeps its state.
                }
            }
        }

        /// <summary>
        /// Writes the layout file of the grid under sKey. With bKeepWidths the widths already
        /// stored are kept and only the visibility is taken from the grid.
        /// </summary>
        internal static void WriteLayout(DataGridView grd, string sKey, string sAppPath, bool bKeepWidths)
        {
            if (grd.ColumnCount == 0) return;
            string f = LayoutFile(grd, sKey, sAppPath);
            Dictionary<string, KeyValuePair<int, bool>> old = bKeepWidths
                ? ReadLayout(f) : new Dictionary<string, KeyValuePair<int, bool>>();
            StringBuilder b = new StringBuilder();
            foreach (DataGridViewColumn c in grd.Columns)
            {
                string k = ColKey(c);
                int w = c.Width;
                KeyValuePair<int, bool> o;
                if (bKeepWidths && old.TryGetValue(k, out o) && o.Key > 0) w = o.Key;
                b.Append(k).Append('\t').Append(w.ToString()).Append('\t').Append(c.Visible ? "1" : "0").Append("\r\n");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, b.ToString(), new UTF8Encoding(false));
        }
        #endregion

        #region ----看板设置----
        /// <summary>
        /// Applies the board's Xt_KanbanSet row (HName = sName): HTitle into the label, HRows into
        /// iRows, HPageSeconds into the paging timer, HReloadMinutes into the reload timer,
        /// HFontSize to the grid. Nothing happens when there is no row; an empty title and values
        /// of 0 or less are ignored. oTool and oCaption are not used.
        /// </summary>
        public static void initKanBan(string sName, DataGridView grd, ToolStrip oTool, ToolStripLabel oLabel,
            Control oCaption, ref int iRows, System.Windows.Forms.Timer timerPage, System.Windows.Forms.Timer timerReload)
        {
            string sInfo = "";
            DataSet ds = new ClsCN().RunProcReturn("select HTitle,HRows,HPageSeconds,HReloadMinutes,HFontSize from Xt_KanbanSet where HName=@p0",
                "Xt_KanbanSet", ref sInfo, sName);
            if (ds == null || ds.Tables[0].Rows.Count == 0) return;
            DataRow dr = ds.Tables[0].Rows[0];
            if (ClsPub.isStrNull(dr["HTitle"]).Trim() != "") oLabel.Text = ClsPub.isStrNull(dr["HTitle"]).Trim();
            if (ClsPub.isInt(dr["HRows"]) > 0) iRows = ClsPub.isInt(dr["HRows"]);
            if (ClsPub.isInt(dr["HPageSeconds"]) > 0) timerPage.Interval = ClsPub.isInt(dr["HPageSeconds"]) * 1000;
            if (ClsPub.isInt(dr["HReloadMinutes"]) > 0) timerReload.Interval = ClsPub.isInt(dr["HReloadMinutes"]) * 60000;
            float fSize = (float)ClsPub.isDouble(dr["HFontSize"]);
            if (fSize <= 0) return;
            Font f = grd.DefaultCellStyle.Font ?? grd.Font;
            grd.DefaultCellStyle.Font = new Font(f.FontFamily, fSize, f.Style, GraphicsUnit.Point, f.GdiCharSet);
            f = grd.ColumnHeadersDefaultCellStyle.Font ?? grd.Font;
            grd.ColumnHeadersDefaultCellStyle.Font = new Font(f.FontFamily, fSize, f.Style, GraphicsUnit.Point, f.GdiCharSet);
            grd.RowTemplate.Height = Math.Max(23, grd.DefaultCellStyle.Font.Height + 8);
        }
        #endregion
    }
}
