namespace DAL
{
    /// <summary>
    /// 计量单位: table Gy_Unit.
    /// </summary>
    public class ClsGy_Unit_View : ClsGy_Base_View
    {
        public ClsGy_Unit_View()
            : base("Gy_Unit", "计量单位", false)
        {
        }
    }
}
