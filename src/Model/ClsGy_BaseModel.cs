namespace Model
{
    /// <summary>
    /// 基础资料: one base record (product, unit, process, work centre or work station).
    /// HModel and HUnitID are used by products only.
    /// </summary>
    public class ClsGy_BaseModel
    {
        public long HItemID;
        public string HNumber = "";
        public string HName = "";
        public string HModel = "";
        public long HUnitID;
    }
}
