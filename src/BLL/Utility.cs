using System.Windows.Forms;
using gregn6Lib;
using Pub_Class;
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
            if (keyCol < 0 || keyCol >= grid.ColumnCount)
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
        /// The text the cell shows.
        /// </summary>
        private static string CellText(DataGridViewCell oCell)
        {
            return ClsPub.isStrNull(oCell.FormattedValue);
        }
        #endregion
    }
}
