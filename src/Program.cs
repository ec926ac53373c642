using System;
using System.Windows.Forms;
using Pub_Class;
namespace Kanban
{
    static class Program
    {
        /// <summary>
        /// Runs Gy_SOPBill, or the production board when the first argument is its name.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            ClsPub.AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            ClsPub.CurUserName = Environment.UserName;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0 && args[0] == KB_WorkPlanAndDoneReport.ModRightName)
                Application.Run(new KB_WorkPlanAndDoneReport());
            else
                Application.Run(new Gy_SOPBill());
        }
    }
}
