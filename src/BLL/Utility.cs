using System;
using System.Windows.Forms;
using gregn6Lib;
namespace BLL
{
    public class Utility
    {
        #region ----打印----
        /// <summary>
        /// Writes the grid into the report: one record for each row that has a value in keyCol,
        /// one field for each visible column, named by its header, holding the cell's text.
        /// printGrid is not needed here.
        /// </summary>
        public static void FillRecordToReport(IGridppReport report, DataGridView grid, DataGridView printGrid, int keyCol)
        {
            if (report == null || grid == null || keyCol < 0 || keyCol >= grid.ColumnCount)
            {
                return;
            }
            foreach (DataGridViewRow oRow in grid.Rows)
            {
                if (CellText(oRow.Cells[keyCol]).Length == 0)
                {
                    continue;
                }
                report.DetailGrid.Recordset.Append();
                foreach (DataGridViewColumn oCol in grid.Columns)
                {
                    if (!oCol.Visible)
                    {
                        continue;
                    }
                    string sField = oCol.HeaderText.Length > 0 ? oCol.HeaderText : oCol.Name;
                    report.FieldByName(sField).AsString = CellText(oRow.Cells[oCol.Index]);
                }
                report.DetailGrid.Recordset.Post();
            }
        }
        /// <summary>
        /// The text the cell shows; its value when the grid cannot format it.
        /// </summary>
        private static string CellText(DataGridViewCell oCell)
        {
            object o;
            try
            {
                o = oCell.FormattedValue;
            }
            catch (Exception)
            {
                o = oCell.Value;
            }
            if (o == null || o == DBNull.Value || o is System.Drawing.Image)
            {
                return "";
            }
            return o.ToString();
        }
        #endregion
    }
}
