/*
 * Holds the header of one work-instruction document as plain public fields with no behaviour. Text
 * fields start as empty strings rather than null, so they can be written out without null checks.
 */
using System;
namespace Model
{
    /// <summary>
    /// 作业指导书表头. People and their dates are text, "" when unset.
    /// </summary>
    public class ClsGy_SOPBillMain
    {
        public long HInterID;
        public string HBillNo = "";
        public string HBillType = "";
        /// <summary>
        /// DateTime.Today is read when the object is created and carries no time part, so a new
        /// header is dated midnight of that day.
        /// </summary>
        public DateTime HDate = DateTime.Today;
        public int HYear;
        public int HPeriod;
        public string HName = "";
        public long HMaterID;
        public string HMaterNumber = "";
        public long HUnitID;
        public string HUnitNumber = "";
        public bool HStandard;
        public bool HUseFlag;
        public string HUseMan = "";
        public string HUseDate = "";
        public string HRemark = "";
        public string HMaker = "";
        public string HMakeDate = "";
        public string HChecker = "";
        public string HCheckDate = "";
        public string HCloseMan = "";
        public string HCloseDate = "";
        public string HDeleteMan = "";
        public string HDeleteDate = "";
        public string HUpDater = "";
        public string HUpDateDate = "";
    }
}
