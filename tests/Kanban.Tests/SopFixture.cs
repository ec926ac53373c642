/*
 * Sets up each test's starting state and gives the tests short ways to drive the SOP window. The
 * constructor empties the document, base and kanban tables, resets the 3305 bill counter and seeds
 * units, materials, processes, centres and one station. The window opens only when a test calls
 * Open. Helpers read the window's private fields through UI.Get and run clicks inside UI.Run,
 * which answers message boxes and returns their texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Pub_Class;
using SQLHelper;
using Xunit;

namespace Kanban.Tests
{
    /// <summary>
    /// A clean test database with a few base records, and the SOP window opened as the program opens it.
    /// </summary>
    public class SopFixture : IDisposable
    {
        /// <summary>
        /// Null until Open runs, and the control helpers all read it, so Open must come first.
        /// </summary>
        protected Gy_SOPBill f;

        public SopFixture()
        {
            ClsPub.AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            ClsPub.CurUserName = "tester";
            if (Directory.Exists(Path.Combine(ClsPub.AppPath, "GridSet"))) Directory.Delete(Path.Combine(ClsPub.AppPath, "GridSet"), true);
            // Answers left queued by an earlier test would otherwise answer this test's message
            // boxes.
            UI.Answers.Clear();
            Sql("delete from Gy_SOPBillSub2;delete from HX_LCEIFile..Gy_SOPFile;delete from Gy_SOPBillSub;delete from Gy_SOPBillMain;" +
                "delete from Gy_Material;delete from Gy_Unit;delete from Gy_Process;delete from Gy_WorkCenter;delete from Gy_WorkStation;" +
                "delete from Xt_KanbanSet;delete from Sc_WorkDone;delete from Sc_WorkPlan;update Xt_BillCode set HLastNo=0 where HBillType='3305';" +
                "insert into Gy_Unit (HItemID,HNumber,HName) values (1,'U01','个'),(2,'U02','千克');" +
                "insert into Gy_Material (HItemID,HNumber,HName,HModel,HUnitID) values (1,'M001','铁芯','A-1',2),(2,'M002','线圈','B-2',1);" +
                "insert into Gy_Process (HItemID,HNumber,HName) values (1,'P01','切割'),(2,'P02','退火');" +
                "insert into Gy_WorkCenter (HItemID,HNumber,HName) values (1,'C01','一车间'),(2,'C02','二车间');" +
                "insert into Gy_WorkStation (HItemID,HNumber,HName) values (1,'S01','工位一')");
        }

        public static void Sql(string sql, params object[] values)
        {
            string info = "";
            // A failed RunProc fails the test with the message left in info.
            Assert.True(new ClsCN().RunProc(sql, ref info, values), info);
        }

        public static int Count(string sql, params object[] values)
        {
            string info = "";
            var ds = new ClsCN().RunProcReturn(sql, "t", ref info, values);
            Assert.True(ds != null, info);
            // Row count of the first table, e.g. 0 when the query matches nothing.
            return ds.Tables[0].Rows.Count;
        }

        protected void Open()
        {
            f = new Gy_SOPBill();
            f.Show();
            // Waits until the window's private timer1 is disabled, giving up after five seconds.
            UI.Pump(() => !UI.Get<Timer>(f, "timer1").Enabled);
        }

        protected T C<T>(string name)
        {
            return UI.Get<T>(f, name);
        }

        protected string Text(string name)
        {
            return C<Control>(name).Text;
        }

        protected DataGridView Grid
        {
            get { return C<DataGridView>("grdMain"); }
        }

        protected List<string> Click(string item, params Action<Form>[] dialogs)
        {
            // Returns the message box texts; each other window the click opens gets the next of
            // dialogs.
            return UI.Run(() => C<ToolStripItem>(item).PerformClick(), dialogs);
        }

        /// <summary>
        /// Fills the header with a product and unit, and one detail row per (process, centre) pair.
        /// </summary>
        protected void Fill(long mater, long unit, params long[] procCentre)
        {
            // Text is "M00" plus the id, which matches the seeded numbers only for one-digit ids;
            // Tag holds the id.
            C<TextBox>("txtHMaterID").Text = "M00" + mater;
            C<TextBox>("txtHMaterID").Tag = mater.ToString();
            C<TextBox>("txtHUnitID").Text = "U0" + unit;
            C<TextBox>("txtHUnitID").Tag = unit.ToString();
            C<TextBox>("txtHName").Text = "作业指导书一";
            // procCentre is read in pairs: Fill(1, 2, 1, 1, 2, 2) sets row 0 to process 1 and
            // centre 1, and row 1 to process 2 and centre 2. An odd count throws on the missing
            // centre.
            for (int i = 0; i * 2 < procCentre.Length; i++)
            {
                if (Grid.Rows.Count <= i) Click("AddRow");
                Grid.Rows[i].Cells[Gy_SOPBill.HProcIDCol].Value = procCentre[i * 2].ToString();
                Grid.Rows[i].Cells[Gy_SOPBill.HCenterIDCol].Value = procCentre[i * 2 + 1].ToString();
            }
        }

        /// <summary>
        /// A new document with two detail rows, saved; returns its number.
        /// </summary>
        protected string SaveNew()
        {
            if (f.BillStatus != ClsPub.Enum_BillStatus.bsAdd) Click("xz");
            Fill(1, 2, 1, 1, 2, 2);
            string no = Text("txtHBillNo");
            // The number is read before saving and must appear in the save message.
            Assert.Contains("单据存盘完毕!单据号:" + no, Click("bc"));
            return no;
        }

        public void Dispose()
        {
            // Closing through UI.Run answers any message box the close raises.
            if (f != null && !f.IsDisposed) UI.Run(() => f.Close());
        }
    }
}
