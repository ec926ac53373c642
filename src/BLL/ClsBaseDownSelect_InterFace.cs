using System.Windows.Forms;
using DAL;
namespace BLL
{
    /// <summary>
    /// Drop-downs of base records opened from a text box or a grid cell: the picker at the screen
    /// point (x, y) lists the records whose number or name holds the typed text; a pick writes the
    /// record back, Cancel leaves everything as it was.
    /// </summary>
    public class ClsBaseDownSelect_InterFace
    {
        #region ----文本框----
        /// <summary>
        /// Products matching txtNumber's text; a pick writes number (ID in Tag), name and model.
        /// </summary>
        public static void SetTextByMater(TextBox txtNumber, TextBox txtName, TextBox txtModel, int x, int y)
        {
            ClsGy_Material_View oView = new ClsGy_Material_View();
            if (!DownSelect(oView, txtNumber.Text, x, y))
            {
                return;
            }
            // Text before Tag: blanking the text zeroes the Tag in the form.
            txtNumber.Text = oView.omodel.HNumber;
            txtNumber.Tag = oView.omodel.HItemID.ToString();
            txtName.Text = oView.omodel.HName;
            txtModel.Text = oView.omodel.HModel;
        }

        /// <summary>
        /// Units matching txtUnit's text; a pick writes the unit's name, and its ID in Tag.
        /// </summary>
        public static void SetTextByUnit(TextBox txtUnit, int x, int y)
        {
            ClsGy_Unit_View oView = new ClsGy_Unit_View();
            if (!DownSelect(oView, txtUnit.Text, x, y))
            {
                return;
            }
            txtUnit.Text = oView.omodel.HName;
            txtUnit.Tag = oView.omodel.HItemID.ToString();
        }
        #endregion

        #region ----表格----
        /// <summary>
        /// Processes matching sText; a pick writes the ID (as text) into the cell (iRow, iIDCol).
        /// </summary>
        public static void SetGridByProc(DataGridView grd, string sText, int iRow, int iIDCol, int x, int y)
        {
            SetGrid(new ClsGy_Process_View(), grd, sText, iRow, iIDCol, x, y);
        }

        public static void SetGridByCenter(DataGridView grd, string sText, int iRow, int iIDCol, int x, int y)
        {
            SetGrid(new ClsGy_WorkCenter_View(), grd, sText, iRow, iIDCol, x, y);
        }

        public static void SetGridByStation(DataGridView grd, string sText, int iRow, int iIDCol, int x, int y)
        {
            SetGrid(new ClsGy_WorkStation_View(), grd, sText, iRow, iIDCol, x, y);
        }

        private static void SetGrid(ClsGy_Base_View oView, DataGridView grd, string sText, int iRow, int iIDCol, int x, int y)
        {
            if (DownSelect(oView, sText, x, y))
            {
                grd.Rows[iRow].Cells[iIDCol].Value = oView.omodel.HItemID.ToString();
            }
        }
        #endregion

        /// <summary>
        /// The picker at (x, y) over the records whose number or name holds sText, case ignored.
        /// </summary>
        private static bool DownSelect(ClsGy_Base_View oView, string sText, int x, int y)
        {
            string sLike = "%" + (sText == null ? "" : sText.Trim()).ToUpper() + "%";
            return oView.DownSelect("upper(HNumber) like @p0 or upper(HName) like @p1", x, y, sLike, sLike);
        }
    }
}
