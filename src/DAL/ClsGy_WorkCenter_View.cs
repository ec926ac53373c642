namespace DAL
{
    /// <summary>
    /// 工作中心: table Gy_WorkCenter.
    /// </summary>
    public class ClsGy_WorkCenter_View : ClsGy_Base_View
    {
        public ClsGy_WorkCenter_View()
            : base("Gy_WorkCenter", "工作中心", false)
        {
        }
    }
}
