using System.Collections.Generic;
using System.Windows.Forms;
using Pub_Class;
namespace DBUtility
{
    /// <summary>
    /// Totals of a list grid: the named columns of ogrdMain summed into the one row of oGridsum,
    /// which is laid under ogrdMain's columns.
    /// </summary>
    public class ClsGridListSum
    {
        #region ----变量----
        public DataGridView ogrdMain;
        public DataGridView oGridsum;
        /// <summary>Names of the columns to total (set by BuildTotalCols).</summary>
        public List<string> TotalCols = new List<string>();
        #endregion

        #region ----合计列----
        /// <summary>
        /// Stores the names of the columns to total; empty names are skipped.
        /// </summary>
        public void BuildTotalCols(string[] sCols)
        {
            TotalCols = new List<string>();
            if (sCols == null) return;
            foreach (string s in sCols)
            {
                if (s != null && s.Trim() != "")
                    TotalCols.Add(s.Trim());
            }
        }
        #endregion

        #region ----合计行布局----
        /// <summary>
        /// Gives oGridsum the same number of columns as ogrdMain, with the same widths and
        /// visibility, and exactly one row. Nothing when either grid is missing or ogrdMain has
        /// no columns.
        /// </summary>
        public void SetGridsum()
        {
            if (ogrdMain == null || oGridsum == null || ogrdMain.ColumnCount == 0) return;
            Xt_BaseBillFun.LaySumGrid(ogrdMain, oGridsum);
        }
        #endregion

        #region ----合计----
        /// <summary>
        /// Sums the TotalCols of ogrdMain (cells that are no number count 0) into the row of
        /// oGridsum, and writes "合计" in the first visible column that is not totalled.
        /// </summary>
        public void Total()
        {
            if (ogrdMain == null || oGridsum == null || ogrdMain.ColumnCount == 0) return;
            if (oGridsum.ColumnCount != ogrdMain.ColumnCount || oGridsum.Rows.Count == 0) SetGridsum();
            List<int> cols = new List<int>();
            foreach (string s in TotalCols)
            {
                int c = Xt_BaseBillFun.Fun_GetCol(s, ogrdMain);
                if (c >= 0 && !cols.Contains(c)) cols.Add(c);
            }
            Xt_BaseBillFun.TotalInto(ogrdMain, oGridsum, cols, -1);
        }
        #endregion
    }
}
