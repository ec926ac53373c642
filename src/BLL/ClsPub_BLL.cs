using System.Drawing;
using System.Windows.Forms;
namespace BLL
{
    public class ClsPub_BLL
    {
        #region ----下拉位置----
        /// <summary>
        /// The screen point just below the text box (its left edge), wherever it is nested. The
        /// form, panel and group box that hold it are not needed for that.
        /// </summary>
        public static void SetXY(Form frm, Panel p, GroupBox gb, TextBox txt, ref int x, ref int y)
        {
            Point pt = txt.Parent != null
                ? txt.Parent.PointToScreen(new Point(txt.Left, txt.Bottom))
                : txt.PointToScreen(new Point(0, txt.Height));
            x = pt.X;
            y = pt.Y;
        }
        #endregion
    }
}
