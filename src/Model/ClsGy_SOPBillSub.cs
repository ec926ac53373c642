/*
 * Holds one process-step line of a work-instruction document as plain fields; HRemark starts empty
 * rather than null.
 */
namespace Model
{
    /// <summary>
    /// 作业指导书表体: one process step.
    /// </summary>
    public class ClsGy_SOPBillSub
    {
        public long HInterID;
        public long HEntryID;
        public int HProcNo;
        public long HProcID;
        public long HCenterID;
        public long HWorkStationID;
        public string HRemark = "";
    }
}
