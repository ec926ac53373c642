using System.Collections.Generic;
using System.Windows.Forms;
namespace DBUtility
{
    /// <summary>
    /// The state of a bill grid: the main grid, the one-row sum grid laid under it, the column
    /// that holds the row numbers, and the columns that may be typed in and that are totalled
    /// (both filled by Xt_BaseBillFun.initGridLast).
    /// </summary>
    public class ClsGridViewSum
    {
        #region ----变量----
        /// <summary>Column index that SetSumGrid numbers 1, 2, 3...; -1 for none.</summary>
        public int NoCol = -1;
        public DataGridView ogrdMain;
        public DataGridView oGridsum;
        /// <summary>The cell last left (recorded by LeaveCell and by SetSumGrid).</summary>
        public Cell OldCell = new Cell();
        /// <summary>True while a key is being handled in a cell editor.</summary>
        public bool EditStatus;
        /// <summary>Column indexes that may be typed in (AllowEdit).</summary>
        public List<int> EditCols = new List<int>();
        /// <summary>Column indexes that are totalled into the sum grid.</summary>
        public List<int> SumCols = new List<int>();
        #endregion

        #region ----离开单元格----
        /// <summary>
        /// Records the main grid's current cell in OldCell; nothing when there is none.
        /// </summary>
        public void LeaveCell()
        {
            if (ogrdMain == null || ogrdMain.CurrentCell == null) return;
            OldCell.Row = ogrdMain.CurrentCell.RowIndex;
            OldCell.Col = ogrdMain.CurrentCell.ColumnIndex;
        }
        #endregion
    }
}
