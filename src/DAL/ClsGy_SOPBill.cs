/*
 * Loads, saves and steps through SOP documents, and moves them through their states, keeping the
 * header in omodel and the process steps in DetailColl. ShowBill reads both from the database, and
 * every other read path ends in it: browsing first finds a bill number, and each state change
 * reloads the bill to test it, updates it, then reloads it again. Callers fill omodel and
 * DetailColl before AddBill or ModifyBill. Each of those writes the header and all steps in one
 * RunProc batch, with positional parameters built by DetailSql. A successful ShowBill replaces
 * whatever omodel and DetailColl held.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Pub_Class;
using SQLHelper;
namespace DAL
{
    /// <summary>
    /// 作业指导书 (bill type 3305): the header in omodel, the process steps in DetailColl.
    /// </summary>
    public class ClsGy_SOPBill
    {
        public string BillType = "3305";
        public ClsGy_SOPBillMain omodel = new ClsGy_SOPBillMain();
        public List<ClsGy_SOPBillSub> DetailColl = new List<ClsGy_SOPBillSub>();
        private ClsCN oCN = new ClsCN();

        #region ----显示----
        public bool ShowBill(long lInterID, ref string sReturn)
        {
            // sReturn carries the database message when ds is null, and the "not found" text when
            // the header row is missing; callers show it as it stands.
            DataSet ds = oCN.RunProcReturn("select * from Gy_SOPBillMain where HInterID=@p0", "Gy_SOPBillMain", ref sReturn, lInterID);
            if (ds == null) return false;
            if (ds.Tables[0].Rows.Count == 0)
            {
                sReturn = "单据不存在";
                return false;
            }
            DataRow r = ds.Tables[0].Rows[0];
            // omodel is replaced here, before the steps are read, so a failing second query leaves
            // the new header in omodel with the previous DetailColl.
            omodel = new ClsGy_SOPBillMain();
            omodel.HInterID = ClsPub.isLong(r["HInterID"]);
            omodel.HBillNo = ClsPub.isStrNull(r["HBillNo"]);
            omodel.HBillType = ClsPub.isStrNull(r["HBillType"]);
            // HDate stays a DateTime, while the stamp dates below become text through DateText.
            omodel.HDate = Convert.ToDateTime(r["HDate"]);
            omodel.HYear = ClsPub.isInt(r["HYear"]);
            omodel.HPeriod = ClsPub.isInt(r["HPeriod"]);
            omodel.HName = ClsPub.isStrNull(r["HName"]);
            omodel.HMaterID = ClsPub.isLong(r["HMaterID"]);
            omodel.HUnitID = ClsPub.isLong(r["HUnitID"]);
            // A stored 1 reads as true; any other value reads as false.
            omodel.HStandard = ClsPub.isInt(r["HStandard"]) == 1;
            omodel.HUseFlag = ClsPub.isInt(r["HUseFlag"]) == 1;
            omodel.HUseMan = ClsPub.isStrNull(r["HUseMan"]);
            // An unset date becomes "", and a set one becomes text such as "2024-03-05 14:07:09".
            omodel.HUseDate = DateText(r["HUseDate"]);
            omodel.HRemark = ClsPub.isStrNull(r["HRemark"]);
            omodel.HMaker = ClsPub.isStrNull(r["HMaker"]);
            omodel.HMakeDate = DateText(r["HMakeDate"]);
            omodel.HChecker = ClsPub.isStrNull(r["HChecker"]);
            omodel.HCheckDate = DateText(r["HCheckDate"]);
            omodel.HCloseMan = ClsPub.isStrNull(r["HCloseMan"]);
            omodel.HCloseDate = DateText(r["HCloseDate"]);
            omodel.HDeleteMan = ClsPub.isStrNull(r["HDeleteMan"]);
            omodel.HDeleteDate = DateText(r["HDeleteDate"]);
            omodel.HUpDater = ClsPub.isStrNull(r["HUpDater"]);
            omodel.HUpDateDate = DateText(r["HUpDateDate"]);
            // The steps come back in HEntryID order, so DetailColl lists them as entered.
            ds = oCN.RunProcReturn("select * from Gy_SOPBillSub where HInterID=@p0 order by HEntryID", "Gy_SOPBillSub", ref sReturn, lInterID);
            if (ds == null) return false;
            DetailColl = new List<ClsGy_SOPBillSub>();
            foreach (DataRow s in ds.Tables[0].Rows)
            {
                ClsGy_SOPBillSub oSub = new ClsGy_SOPBillSub();
                // The header ID comes from the argument, not from the row, so every step carries
                // the ID that was asked for.
                oSub.HInterID = lInterID;
                oSub.HEntryID = ClsPub.isLong(s["HEntryID"]);
                oSub.HProcNo = ClsPub.isInt(s["HProcNo"]);
                oSub.HProcID = ClsPub.isLong(s["HProcID"]);
                oSub.HCenterID = ClsPub.isLong(s["HCenterID"]);
                oSub.HWorkStationID = ClsPub.isLong(s["HWorkStationID"]);
                oSub.HRemark = ClsPub.isStrNull(s["HRemark"]);
                DetailColl.Add(oSub);
            }
            return true;
        }
        private static string DateText(object o)
        {
            return o == null || o == DBNull.Value ? "" : Convert.ToDateTime(o).ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion

        #region ----新增 修改 删除----
        public bool AddBill(ref string sReturn)
        {
            // The new ID is the highest stored one plus one, for example 41 gives 42; coalesce
            // makes an empty table give 1.
            DataSet ds = oCN.RunProcReturn("select coalesce(max(HInterID),0)+1 as HInterID from Gy_SOPBillMain", "Gy_SOPBillMain", ref sReturn);
            if (ds == null) return false;
            omodel.HInterID = ClsPub.isLong(ds.Tables[0].Rows[0][0]);
            omodel.HMaker = ClsPub.CurUserName;
            // These twelve values are @p0 to @p11, in the column order of the insert below;
            // DetailSql then appends each step's values after them.
            List<object> v = new List<object> { omodel.HInterID, BillType, omodel.HBillNo, omodel.HDate, omodel.HYear, omodel.HPeriod,
                omodel.HName, omodel.HMaterID, omodel.HUnitID, omodel.HStandard ? 1 : 0, omodel.HRemark, omodel.HMaker };
            string sql = "insert into Gy_SOPBillMain (HInterID,HBillType,HBillNo,HDate,HYear,HPeriod,HName,HMaterID,HUnitID,HStandard,HRemark,HMaker,HMakeDate)" +
                " values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,CURRENT_TIMESTAMP);" + DetailSql(v);
            if (oCN.RunProc(sql, ref sReturn, v.ToArray())) return true;
            // On failure HInterID goes back to 0, so the caller can tell the document was not
            // stored.
            omodel.HInterID = 0;
            return false;
        }
        public bool ModifyBill(long lInterID, ref string sReturn)
        {
            omodel.HUpDater = ClsPub.CurUserName;
            // Nine values, @p0 to @p8. The steps therefore start at @p9. HBillType, HYear and
            // HPeriod are not written and keep their stored values.
            List<object> v = new List<object> { lInterID, omodel.HBillNo, omodel.HDate, omodel.HName, omodel.HMaterID, omodel.HUnitID,
                omodel.HStandard ? 1 : 0, omodel.HRemark, omodel.HUpDater };
            // All steps are deleted and DetailColl is inserted again, so the stored steps end up
            // as exactly the list in memory; an empty DetailColl leaves the bill with no steps.
            string sql = "update Gy_SOPBillMain set HBillNo=@p1,HDate=@p2,HName=@p3,HMaterID=@p4,HUnitID=@p5,HStandard=@p6,HRemark=@p7," +
                "HUpDater=@p8,HUpDateDate=CURRENT_TIMESTAMP where HInterID=@p0;delete from Gy_SOPBillSub where HInterID=@p0;" + DetailSql(v);
            return oCN.RunProc(sql, ref sReturn, v.ToArray());
        }
        /// <summary>
        /// The insert statements of DetailColl; their values are added to v, whose first value is the HInterID.
        /// </summary>
        private string DetailSql(List<object> v)
        {
            string sql = "";
            foreach (ClsGy_SOPBillSub oSub in DetailColl)
            {
                // n is the index of the next free parameter. With AddBill's twelve values, the
                // first step uses @p12 to @p17 and the second @p18 to @p23, while each insert
                // reuses @p0 for HInterID.
                int n = v.Count;
                sql += "insert into Gy_SOPBillSub (HInterID,HEntryID,HProcNo,HProcID,HCenterID,HWorkStationID,HRemark) values (@p0,@p" + n +
                    ",@p" + (n + 1) + ",@p" + (n + 2) + ",@p" + (n + 3) + ",@p" + (n + 4) + ",@p" + (n + 5) + ");";
                // The values are appended after the SQL text is built, so the parameter numbers
                // and the list positions stay in step.
                v.AddRange(new object[] { oSub.HEntryID, oSub.HProcNo, oSub.HProcID, oSub.HCenterID, oSub.HWorkStationID, oSub.HRemark });
            }
            return sql;
        }
        public bool DeleteBill(long lInterID, ref string sReturn)
        {
            // The stored files that Gy_SOPBillSub2 points to are removed first, while those links
            // still exist. After them go the rows of Gy_SOPBillSub2, then the steps, and the
            // header last.
            return oCN.RunProc("delete from HX_LCEIFile..Gy_SOPFile where HFileID in (select HFileID from Gy_SOPBillSub2 where HInterID=@p0);" +
                "delete from Gy_SOPBillSub2 where HInterID=@p0;delete from Gy_SOPBillSub where HInterID=@p0;delete from Gy_SOPBillMain where HInterID=@p0",
                ref sReturn, lInterID);
        }
        /// <summary>
        /// Another document has the number; in bsEdit the document itself does not count.
        /// </summary>
        public bool IsExistBillNo(ref string sReturn, string sBillNo, ClsPub.Enum_BillStatus oStatus, long lInterID)
        {
            // Outside bsEdit the ID compared is 0, so every row with that number counts. When
            // editing bill 42, row 42 itself is excluded.
            DataSet ds = oCN.RunProcReturn("select HInterID from Gy_SOPBillMain where HBillNo=@p0 and HInterID<>@p1", "Gy_SOPBillMain", ref sReturn,
                sBillNo, oStatus == ClsPub.Enum_BillStatus.bsEdit ? lInterID : 0);
            return ds != null && ds.Tables[0].Rows.Count > 0;
        }
        #endregion

        #region ----首张 上张 下张 末张----
        public bool GetFirstBill(ref string sReturn)
        {
            // Browsing follows HBillNo order, not HInterID order.
            return GetBillByNo("select min(HBillNo) from Gy_SOPBillMain", ref sReturn);
        }
        public bool GetLastBill(ref string sReturn)
        {
            return GetBillByNo("select max(HBillNo) from Gy_SOPBillMain", ref sReturn);
        }
        public bool GetPrevousBill(ref string sReturn, string sBillNo)
        {
            // At the first bill the sub-query gives null, which equals no number, so the result is
            // "没有单据".
            return GetBillByNo("select max(HBillNo) from Gy_SOPBillMain where HBillNo<@p0", ref sReturn, sBillNo);
        }
        public bool GetNextBill(ref string sReturn, string sBillNo)
        {
            return GetBillByNo("select min(HBillNo) from Gy_SOPBillMain where HBillNo>@p0", ref sReturn, sBillNo);
        }
        /// <summary>
        /// Loads the document whose number the sub-query gives; false, with omodel untouched, when there is none.
        /// </summary>
        private bool GetBillByNo(string sNoSql, ref string sReturn, params object[] values)
        {
            // If two headers share the number, the first row returned is loaded.
            DataSet ds = oCN.RunProcReturn("select HInterID from Gy_SOPBillMain where HBillNo=(" + sNoSql + ")", "Gy_SOPBillMain", ref sReturn, values);
            if (ds == null) return false;
            if (ds.Tables[0].Rows.Count == 0)
            {
                sReturn = "没有单据";
                return false;
            }
            return ShowBill(ClsPub.isLong(ds.Tables[0].Rows[0][0]), ref sReturn);
        }
        #endregion

        #region ----审核 关闭 作废----
        /// <summary>
        /// Together these guards give the order of states: a bill is voided only while unchecked,
        /// closed only after it is checked, and unchecked only while it is not closed.
        /// </summary>
        public bool CheckBill(long lInterID, ref string sReturn)
        {
            if (!ShowBill(lInterID, ref sReturn)) return false;
            if (omodel.HChecker != "") return Refuse("单据已审核", ref sReturn);
            if (omodel.HDeleteMan != "") return Refuse("单据已作废", ref sReturn);
            // The reload inside ShowBill supplies omodel's state for the guards that follow; stale
            // values from the form are never tested.
            return SetMark(lInterID, "HChecker", "HCheckDate", true, ref sReturn);
        }
        public bool AbandonCheck(long lInterID, ref string sReturn)
        {
            if (!ShowBill(lInterID, ref sReturn)) return false;
            if (omodel.HChecker == "") return Refuse("单据未审核", ref sReturn);
            if (omodel.HCloseMan != "") return Refuse("单据已关闭", ref sReturn);
            return SetMark(lInterID, "HChecker", "HCheckDate", false, ref sReturn);
        }
        public bool CloseBill(long lInterID, ref string sReturn)
        {
            if (!ShowBill(lInterID, ref sReturn)) return false;
            if (omodel.HChecker == "") return Refuse("单据未审核", ref sReturn);
            if (omodel.HCloseMan != "") return Refuse("单据已关闭", ref sReturn);
            return SetMark(lInterID, "HCloseMan", "HCloseDate", true, ref sReturn);
        }
        public bool CancelClose(long lInterID, ref string sReturn)
        {
            if (!ShowBill(lInterID, ref sReturn)) return false;
            if (omodel.HCloseMan == "") return Refuse("单据未关闭", ref sReturn);
            return SetMark(lInterID, "HCloseMan", "HCloseDate", false, ref sReturn);
        }
        public bool Cancelltion(long lInterID, ref string sReturn)
        {
            if (!ShowBill(lInterID, ref sReturn)) return false;
            if (omodel.HChecker != "") return Refuse("单据已审核", ref sReturn);
            if (omodel.HDeleteMan != "") return Refuse("单据已作废", ref sReturn);
            return SetMark(lInterID, "HDeleteMan", "HDeleteDate", true, ref sReturn);
        }
        public bool AbandonCancelltion(long lInterID, ref string sReturn)
        {
            if (!ShowBill(lInterID, ref sReturn)) return false;
            if (omodel.HDeleteMan == "") return Refuse("单据未作废", ref sReturn);
            return SetMark(lInterID, "HDeleteMan", "HDeleteDate", false, ref sReturn);
        }
        private static bool Refuse(string sReason, ref string sReturn)
        {
            sReturn = sReason;
            return false;
        }
        /// <summary>
        /// Sets (the current user, now) or clears a man and date pair, then reloads omodel so it holds them.
        /// </summary>
        private bool SetMark(long lInterID, string sManCol, string sDateCol, bool bSet, ref string sReturn)
        {
            // The column names come only from the calls in this class. For example, SetMark(42,
            // "HCloseMan", "HCloseDate", true) runs "update Gy_SOPBillMain set
            // HCloseMan=@p0,HCloseDate=CURRENT_TIMESTAMP where HInterID=@p1".
            string sql = "update Gy_SOPBillMain set " + sManCol + "=@p0," + sDateCol + "=" + (bSet ? "CURRENT_TIMESTAMP" : "null") + " where HInterID=@p1";
            // Clearing writes "" as the man, matching the empty text that the state guards test.
            return oCN.RunProc(sql, ref sReturn, bSet ? ClsPub.CurUserName : "", lInterID) && ShowBill(lInterID, ref sReturn);
        }
        #endregion

        #region ----使用 反使用----
        /// <summary>
        /// Puts a checked, not void document into use; false when nothing changed.
        /// </summary>
        public bool Sub_RoutingCheckAndUsed(long lInterID)
        {
            string s = "";
            // Any failure message stays in the local s; the caller gets only false.
            if (!ShowBill(lInterID, ref s) || omodel.HChecker == "" || omodel.HDeleteMan != "" || omodel.HUseFlag) return false;
            return oCN.RunProc("update Gy_SOPBillMain set HUseFlag=1,HUseMan=@p0,HUseDate=CURRENT_TIMESTAMP where HInterID=@p1", ref s, ClsPub.CurUserName, lInterID)
                && ShowBill(lInterID, ref s);
        }
        public bool Sub_RoutingUsed_Back(long lInterID)
        {
            string s = "";
            // Only a bill in use can be taken back; the user is cleared and the date set to null.
            if (!ShowBill(lInterID, ref s) || !omodel.HUseFlag) return false;
            return oCN.RunProc("update Gy_SOPBillMain set HUseFlag=0,HUseMan=@p0,HUseDate=null where HInterID=@p1", ref s, "", lInterID)
                && ShowBill(lInterID, ref s);
        }
        #endregion
    }
}
