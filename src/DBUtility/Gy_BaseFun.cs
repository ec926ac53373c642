using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Pub_Class;
namespace DBUtility
{
    /// <summary>
    /// Helpers of the list windows and boards: the columns worth totalling and the export of a
    /// grid to a file.
    /// </summary>
    public class Gy_BaseFun
    {
        #region ----合计列----
        /// <summary>
        /// Comma list of the names of the numeric columns of the first table ("" when there is
        /// none).
        /// </summary>
        public static string GetTotalCols(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0) return "";
            StringBuilder b = new StringBuilder();
            foreach (DataColumn c in ds.Tables[0].Columns)
            {
                if (!IsNumeric(c.DataType)) continue;
                if (b.Length > 0) b.Append(",");
                b.Append(c.ColumnName);
            }
            return b.ToString();
        }

        private static bool IsNumeric(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region ----导出----
        /// <summary>
        /// Asks for a file name (default "&lt;title&gt;.xls") and writes the grid's visible
        /// columns there as tab-separated text: a header line of the column headers, then one line
        /// a row, as shown. Excel opens it. False when the user cancels or the write fails (the
        /// reason is shown).
        /// </summary>
        public static bool DataToExcel(string sTitle, DataGridView grd)
        {
            if (grd == null) return false;
            string sFile;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = "导出";
                dlg.Filter = "Excel文件(*.xls)|*.xls|文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";
                dlg.FileName = (sTitle ?? "") + ".xls";
                dlg.OverwritePrompt = true;
                if (dlg.ShowDialog() != DialogResult.OK || dlg.FileName == "") return false;
                sFile = dlg.FileName;
            }
            try
            {
                File.WriteAllText(sFile, GridText(grd), Encoding.Unicode);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("导出失败!原因:" + ex.Message, "提示");
                return false;
            }
        }

        /// <summary>
        /// The grid's visible columns (in display order) as tab-separated lines.
        /// </summary>
        private static string GridText(DataGridView grd)
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn c in grd.Columns)
                if (c.Visible) cols.Add(c);
            cols.Sort(delegate (DataGridViewColumn x, DataGridViewColumn y) { return x.DisplayIndex.CompareTo(y.DisplayIndex); });
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < cols.Count; i++)
            {
                if (i > 0) b.Append('\t');
                b.Append(Clean(cols[i].HeaderText));
            }
            b.Append("\r\n");
            foreach (DataGridViewRow row in grd.Rows)
            {
                if (row.IsNewRow) continue;
                for (int i = 0; i < cols.Count; i++)
                {
                    if (i > 0) b.Append('\t');
                    object v = row.Cells[cols[i].Index].FormattedValue;
                    b.Append(Clean(ClsPub.isStrNull(v)));
                }
                b.Append("\r\n");
            }
            return b.ToString();
        }

        private static string Clean(string s)
        {
            return (s ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }
        #endregion
    }
}
