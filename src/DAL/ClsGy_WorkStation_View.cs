namespace DAL
{
    /// <summary>
    /// 工位: table Gy_WorkStation.
    /// </summary>
    public class ClsGy_WorkStation_View : ClsGy_Base_View
    {
        public ClsGy_WorkStation_View()
            : base("Gy_WorkStation", "工位", false)
        {
        }
    }
}
