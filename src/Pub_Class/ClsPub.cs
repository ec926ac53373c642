/*
 * Holds static state and helpers that the forms share. The conversions never throw: each goes
 * through isStrNull, so null and DBNull become "", and text that fails to parse becomes 0. Bill
 * numbers and the server time are read through ClsCN; when the query fails, one returns "" with a
 * reason and the other falls back to the local clock.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SQLHelper;
namespace Pub_Class
{
    public class ClsPub
    {
        #region ----公共变量----
        /// <summary>
        /// bsAdd comes first so that a window opened with no document starts a new one.
        /// </summary>
        public enum Enum_BillStatus { bsAdd, bsEdit, bsView }
        public enum Enum_OKTag { otNO, otYES }
        public static string CurUserName = "";
        public static string AppPath = "";
        public static string sExeReturnInfo = "";
        public static Color EditColor = Color.White;
        public static Color ViewColor = Color.WhiteSmoke;
        #endregion

        #region ----类型转换----
        public static long isLong(object o)
        {
            long l;
            // Trimming lets padded database text such as " 12 " parse as 12.
            return long.TryParse(isStrNull(o).Trim(), out l) ? l : 0;
        }
        public static int isInt(object o)
        {
            int i;
            return int.TryParse(isStrNull(o).Trim(), out i) ? i : 0;
        }
        public static double isDouble(object o)
        {
            double d;
            return double.TryParse(isStrNull(o).Trim(), out d) ? d : 0;
        }
        public static string isStrNull(object o)
        {
            return o == null || o == DBNull.Value ? "" : o.ToString();
        }
        #endregion

        #region ----单据号----
        /// <summary>
        /// The next number of the bill type: its prefix and running number from Xt_BillCode. When
        /// bTake is true the number is used up at once, so the next call gives the one after it.
        /// </summary>
        public static string CreateBillCode(string sBillType, ref string sReturn, bool bTake)
        {
            ClsCN oCN = new ClsCN();
            DataSet ds = oCN.RunProcReturn("select HPrefix,HLastNo from Xt_BillCode where HBillType=@p0", "Xt_BillCode", ref sReturn, sBillType);
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                sReturn = "单据类型" + sBillType + "没有编码规则";
                return "";
            }
            // Worked example: HLastNo 41 with prefix "A" gives A000042; the format pads to at
            // least six digits, so 1234567 stays whole.
            long lNo = isLong(ds.Tables[0].Rows[0]["HLastNo"]) + 1;
            // With bTake false the stored number is left alone, so repeated calls return the same
            // preview number; with true the update must succeed, or "" comes back with the reason
            // in sReturn.
            if (bTake && !oCN.RunProc("update Xt_BillCode set HLastNo=@p0 where HBillType=@p1", ref sReturn, lNo, sBillType))
                return "";
            return isStrNull(ds.Tables[0].Rows[0]["HPrefix"]) + lNo.ToString("000000");
        }
        #endregion

        #region ----服务器时间----
        public static string GetServerDate(int iDays)
        {
            string s = "";
            DataSet ds = new ClsCN().RunProcReturn("select CURRENT_TIMESTAMP as HNow", "HNow", ref s);
            // The result is always formatted yyyy-MM-dd HH:mm:ss, whichever clock supplied the
            // time.
            DateTime d = ds == null ? DateTime.Now : Convert.ToDateTime(ds.Tables[0].Rows[0][0]);
            return d.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion

        #region ----隐藏列----
        public static void HideGridView(DataGridView grd, string sKey, string sAppPath)
        {
            DBUtility.Xt_BaseBillFun.ApplyGridVisible(grd, sKey, sAppPath);
        }
        #endregion
    }
}
