using System;
using System.Data;
using System.Windows.Forms;
using Model;
using Pub_Class;
using SQLHelper;
namespace DAL
{
    /// <summary>
    /// A view of one base table (HItemID, HNumber, HName; products also HModel, HUnitID): reads one
    /// record by its ID, or lets the user pick one in Gy_BaseSelect.
    /// </summary>
    public class ClsGy_Base_View
    {
        #region ----变量----
        /// <summary>
        /// An extra SQL condition on the records that RefreshView lists; "" lists them all.
        /// </summary>
        public string WherePart = "";
        /// <summary>
        /// The record read or picked.
        /// </summary>
        public ClsGy_BaseModel omodel = new ClsGy_BaseModel();
        protected string TableName;
        protected string Caption;
        protected bool HasModel;
        #endregion

        protected ClsGy_Base_View(string sTableName, string sCaption, bool bHasModel)
        {
            TableName = sTableName;
            Caption = sCaption;
            HasModel = bHasModel;
        }

        #region ----按ID读取----
        /// <summary>
        /// Fills omodel with the record of that ID; false, with omodel empty, when there is none.
        /// </summary>
        public bool GetInfoByID(long lID)
        {
            string sReturn = "";
            omodel = new ClsGy_BaseModel();
            DataSet ds = new ClsCN().RunProcReturn(SelectText() + " where HItemID=@p0", TableName, ref sReturn, lID);
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            omodel = ToModel(ds.Tables[0].Rows[0]);
            return true;
        }
        #endregion

        #region ----选择----
        /// <summary>
        /// Lists the records that WherePart lets through in a picker in the middle of the screen;
        /// true with omodel filled when one is picked, false on Cancel or Esc.
        /// </summary>
        public bool RefreshView()
        {
            return Fun_Pick("", false, 0, 0);
        }

        /// <summary>
        /// The same picker as a drop-down at the screen point (x, y), listing the records that
        /// WherePart and sFilter (SQL with the values as @p0, @p1, ...) both let through.
        /// </summary>
        internal bool DownSelect(string sFilter, int x, int y, params object[] values)
        {
            return Fun_Pick(sFilter, true, x, y, values);
        }

        private bool Fun_Pick(string sFilter, bool bDropDown, int x, int y, params object[] values)
        {
            string sReturn = "";
            string sWhere = WherePart == null ? "" : WherePart.Trim();
            if (sFilter != "")
            {
                sWhere = sWhere == "" ? sFilter : "(" + sWhere + ") and (" + sFilter + ")";
            }
            string sSql = SelectText() + (sWhere == "" ? "" : " where " + sWhere) + " order by HNumber";
            DataSet ds = new ClsCN().RunProcReturn(sSql, TableName, ref sReturn, values);
            if (ds == null)
            {
                MessageBox.Show(sReturn, "提示");
                return false;
            }
            DataRow oRow = Gy_BaseSelect.Choose("选择" + Caption, ds.Tables[0], HasModel, bDropDown, x, y);
            if (oRow == null)
            {
                return false;
            }
            omodel = ToModel(oRow);
            return true;
        }
        #endregion

        #region ----内部----
        private string SelectText()
        {
            return "select HItemID,HNumber,HName" + (HasModel ? ",HModel,HUnitID" : "") + " from " + TableName;
        }

        private ClsGy_BaseModel ToModel(DataRow oRow)
        {
            ClsGy_BaseModel m = new ClsGy_BaseModel();
            m.HItemID = ClsPub.isLong(oRow["HItemID"]);
            m.HNumber = ClsPub.isStrNull(oRow["HNumber"]);
            m.HName = ClsPub.isStrNull(oRow["HName"]);
            if (HasModel)
            {
                m.HModel = ClsPub.isStrNull(oRow["HModel"]);
                m.HUnitID = ClsPub.isLong(oRow["HUnitID"]);
            }
            return m;
        }
        #endregion
    }
}
