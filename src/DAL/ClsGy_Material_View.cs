namespace DAL
{
    /// <summary>
    /// 产品: table Gy_Material.
    /// </summary>
    public class ClsGy_Material_View : ClsGy_Base_View
    {
        public ClsGy_Material_View()
            : base("Gy_Material", "产品", true)
        {
        }
    }
}
