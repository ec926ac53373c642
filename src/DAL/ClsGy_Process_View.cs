namespace DAL
{
    /// <summary>
    /// 工序: table Gy_Process.
    /// </summary>
    public class ClsGy_Process_View : ClsGy_Base_View
    {
        public ClsGy_Process_View()
            : base("Gy_Process", "工序", false)
        {
        }
    }
}
