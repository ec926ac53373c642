/*
 * Drives the production board window KB_WorkPlanAndDoneReport through its own controls and private
 * handlers. Each test first seeds plan lines in Sc_WorkPlan, done rows in Sc_WorkDone and, at
 * times, a settings row in Xt_KanbanSet. It then opens a board and reads grdMain. Board treats
 * timer1 turning off as the end of a data load. The paging timer (timer2) and the reload timer
 * (timer3) are not waited on: their Tick handlers are called by name, so each tick happens exactly
 * when the test asks. Every board opened is recorded, so Dispose can close any that a test left
 * open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Pub_Class;
using Xunit;

namespace Kanban.Tests
{
    /// <summary>The production board (非晶部生产看板), opened as the program opens it.</summary>
    public class BoardTests : SopFixture, IDisposable
    {
        /// <summary>
        /// Every board Board opens goes here, whether or not the test closes it itself; Dispose
        /// closes only those not yet disposed.
        /// </summary>
        private readonly List<Form> boards = new List<Form>();
        /// <summary>
        /// Static readonly, so it is read once for the class, and every plan date in a run is built
        /// from the same day even if the run crosses midnight.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// The window starts loading when shown and keeps timer1 on while the load runs. Waiting
        /// until timer1 is off means grdMain already holds the lines of the date picker's day when
        /// the test reads it.
        /// </summary>
        private KB_WorkPlanAndDoneReport Board()
        {
            var kb = new KB_WorkPlanAndDoneReport();
            boards.Add(kb);
            kb.Show();
            UI.Pump(() => !T(kb, "timer1").Enabled);
            return kb;
        }

        private static Timer T(Form kb, string name)
        {
            return UI.Get<Timer>(kb, name);
        }

        /// <summary>
        /// main and sub make the key that Keys prints, and date decides which board day the line
        /// belongs to. mater and proc point at material and process rows that the fixture seeds.
        /// </summary>
        private static void Plan(int main, int sub, DateTime date, int mater, int proc, decimal qty)
        {
            Sql("insert into Sc_WorkPlan (HMainID,HSubID,HDate,HMaterID,HProcID,HPlanQty) values (@p0,@p1,@p2,@p3,@p4,@p5)",
                main, sub, date, mater, proc, qty);
        }

        /// <summary>
        /// A done row counts toward the plan line with the same HMainID and HSubID. Several rows
        /// add up, so 30 and 20 show as 50 done.
        /// </summary>
        private static void Done(int main, int sub, decimal qty)
        {
            Sql("insert into Sc_WorkDone (HMainID,HSubID,HQty) values (@p0,@p1,@p2)", main, sub, qty);
        }

        private static DataGridView Grd(Form kb)
        {
            return UI.Get<DataGridView>(kb, "grdMain");
        }

        /// <summary>The shown lines as "main:sub,...".</summary>
        private static string Keys(Form kb)
        {
            // Reads the cells by column name, so the order follows the grid rows as shown,
            // including after paging has moved them.
            return string.Join(",", Grd(kb).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["hmainid"].Value + ":" + r.Cells["hsubid"].Value));
        }

        /// <summary>Columns 3 to 10 of a shown line, numbers as plain numbers.</summary>
        private static string Line(Form kb, int row)
        {
            var c = Grd(kb).Rows[row].Cells;
            // Indexes 3 to 6 are the four text columns; indexes 7 to 10 are plan, done, undone and
            // rate, which go through ClsPub.isDouble so that the expected strings can be plain
            // numbers.
            return string.Join("|", Enumerable.Range(3, 8).Select(i => i < 7 ? c[i].Value + "" : ClsPub.isDouble(c[i].Value) + ""));
        }

        /// <summary>
        /// Dialog handlers answer the windows that the click opens. The returned texts are asserted
        /// empty where no message box is expected.
        /// </summary>
        private static List<string> Press(Form kb, string item, params Action<Form>[] dialogs)
        {
            return UI.Run(() => UI.Get<ToolStripItem>(kb, item).PerformClick(), dialogs);
        }

        /// <summary>Fills the settings, then presses OK or Cancel.</summary>
        private static Action<Form> Settings(bool ok, Action<Kanban_BaseSet> fill)
        {
            // The cast throws if the click opened any window other than Kanban_BaseSet, which
            // fails the test.
            return f =>
            {
                var s = (Kanban_BaseSet)f;
                fill(s);
                (ok ? s.cmdOK : s.cmdCancel).PerformClick();
            };
        }

        /// <summary>
        /// First line: 100 planned and 30 + 20 done gives 50 done, 50 undone and a rate of 50.
        /// Second line: no done rows gives 0 done, all 40 undone and a rate of 0.
        /// </summary>
        [Fact]
        public void OpensOnTodaysLinesWithQuantitiesAndFrozenColumns()
        {
            Plan(1, 1, Today.AddHours(8), 1, 1, 100);
            Plan(1, 2, Today.AddHours(9), 2, 2, 40);
            Done(1, 1, 30);
            Done(1, 1, 20);
            var kb = Board();
            Assert.Equal("1:1,1:2", Keys(kb));
            Assert.Equal(new[] { "计划数量", "完成数量", "未完成数量", "完成率" }, Enumerable.Range(7, 4).Select(i => Grd(kb).Columns[i].HeaderText));
            Assert.Equal("M001|铁芯|A-1|切割|100|50|50|50", Line(kb, 0));
            Assert.Equal("M002|线圈|B-2|退火|40|0|40|0", Line(kb, 1));
            // All of the first eleven columns are frozen, the four quantity columns included.
            Assert.True(Enumerable.Range(0, 11).All(i => Grd(kb).Columns[i].Frozen));
        }

        [Fact]
        public void LinesAreThoseOfTheDayAgainstTheirOwnDoneRows()
        {
            Plan(1, 1, Today, 1, 1, 3);
            Plan(1, 2, Today.AddDays(1).AddSeconds(-1), 1, 1, 0);
            Plan(2, 1, Today.AddDays(1), 1, 1, 5);
            Plan(3, 1, Today.AddSeconds(-1), 1, 1, 5);
            Done(1, 1, 1);
            Done(1, 2, 4);
            // Done row 2:2 matches no plan line, so it counts toward nothing.
            Done(2, 2, 9);
            var kb = Board();
            Assert.Equal("1:1,1:2", Keys(kb));
            // The rate is 1 / 3 = 33.33, kept to two decimals.
            Assert.Equal("M001|铁芯|A-1|切割|3|1|2|33.33", Line(kb, 0));
            // When the plan is 0, done 4 gives undone 0 - 4 = -4 and the rate falls to 0 rather
            // than dividing by zero.
            Assert.Equal("M001|铁芯|A-1|切割|0|4|-4|0", Line(kb, 1));
        }

        [Fact]
        public void AnotherDateShowsItsLinesAndADateWithoutPlanNone()
        {
            Plan(1, 1, Today.AddHours(8), 1, 1, 10);
            Plan(2, 1, Today.AddDays(-1).AddHours(8), 2, 1, 20);
            Plan(2, 2, Today.AddDays(-1).AddHours(9), 2, 2, 30);
            var kb = Board();
            Assert.Equal("1:1", Keys(kb));
            // Setting the picker's value reloads the grid by itself, with no button press.
            UI.Get<DateTimePicker>(kb, "dtpHDate").Value = Today.AddDays(-1);
            Assert.Equal("2:1,2:2", Keys(kb));
            UI.Get<DateTimePicker>(kb, "dtpHDate").Value = Today.AddDays(-30);
            Assert.Equal(0, Grd(kb).Rows.Count);
        }

        /// <summary>
        /// With HRows = 3 and five lines, each tick moves the first three rows to the end:
        /// 1,2,3,4,5 becomes 4,5,1,2,3 and then 2,3,4,5,1.
        /// </summary>
        [Fact]
        public void EachPagingTickMovesTheFirstPageToTheEndOnlyWhenThereIsMoreThanAPage()
        {
            Sql("insert into Xt_KanbanSet (HName,HTitle,HRows,HPageSeconds,HReloadMinutes,HFontSize) values (@p0,'',3,600,30,9)", KB_WorkPlanAndDoneReport.ModRightName);
            for (int i = 1; i <= 5; i++) Plan(i, 1, Today.AddHours(8), 1, 1, i);
            Plan(6, 1, Today.AddDays(-1), 1, 1, 1);
            Plan(7, 1, Today.AddDays(-1), 1, 1, 1);
            var kb = Board();
            // FY is the page size taken from HRows.
            Assert.Equal(3, UI.Get<int>(kb, "FY"));
            UI.Call(kb, "timer2_Tick", null, EventArgs.Empty);
            Assert.Equal("4:1,5:1,1:1,2:1,3:1", Keys(kb));
            UI.Call(kb, "timer2_Tick", null, EventArgs.Empty);
            Assert.Equal("2:1,3:1,4:1,5:1,1:1", Keys(kb));
            // The date change reloads yesterday's two lines in their stored order. Two is not more
            // than a page of three, so the tick leaves them as they are.
            UI.Get<DateTimePicker>(kb, "dtpHDate").Value = Today.AddDays(-1);
            UI.Call(kb, "timer2_Tick", null, EventArgs.Empty);
            Assert.Equal("6:1,7:1", Keys(kb));
        }

        /// <summary>
        /// toolStripButton1 toggles paging. Its text names the action the next press will take, and
        /// timer2 follows the text.
        /// </summary>
        [Fact]
        public void PauseStopsPagingAndRunStartsItAgain()
        {
            var kb = Board();
            Press(kb, "toolStripButton1");
            Assert.Equal("运行", UI.Get<ToolStripItem>(kb, "toolStripButton1").Text);
            Assert.False(T(kb, "timer2").Enabled);
            Press(kb, "toolStripButton1");
            Assert.Equal("暂停", UI.Get<ToolStripItem>(kb, "toolStripButton1").Text);
            Assert.True(T(kb, "timer2").Enabled);
        }

        /// <summary>
        /// Seconds and minutes become timer intervals in milliseconds: 600 s gives 600000 and 5 min
        /// gives 300000.
        /// </summary>
        [Fact]
        public void SettingsReloadTheBoardWithNewTitleAndPageSizeThatStay()
        {
            var kb = Board();
            Assert.Empty(Press(kb, "toolStripButton2", Settings(true, s =>
            {
                s.txtHTitle.Text = "一号线看板";
                s.numHRows.Value = 2;
                s.numHPageSeconds.Value = 600;
                s.numHReloadMinutes.Value = 5;
            })));
            // OK starts a reload at once, so the test waits for it before reading the board.
            Assert.True(T(kb, "timer1").Enabled);
            UI.Pump(() => !T(kb, "timer1").Enabled);
            // A second, freshly opened board gets the same values, so OK stores them and does not
            // only apply them to the open window.
            foreach (var b in new[] { kb, Board() })
            {
                Assert.Equal("一号线看板", UI.Get<ToolStripItem>(b, "toolStripLabel1").Text);
                Assert.Equal(2, UI.Get<int>(b, "FY"));
                Assert.Equal(600000, T(b, "timer2").Interval);
                Assert.Equal(300000, T(b, "timer3").Interval);
            }
        }

        /// <summary>
        /// A stored row of empty title and zeros falls back to the defaults: title 非晶部生产看板, page
        /// size 29 and a paging interval of 60000 ms.
        /// </summary>
        [Fact]
        public void SettingsIgnoreEmptyValuesShowTheStoredRowAndCancelKeepsIt()
        {
            Sql("insert into Xt_KanbanSet (HName,HTitle,HRows,HPageSeconds,HReloadMinutes,HFontSize) values (@p0,'',0,0,0,0)", KB_WorkPlanAndDoneReport.ModRightName);
            var kb = Board();
            Assert.Equal("非晶部生产看板", UI.Get<ToolStripItem>(kb, "toolStripLabel1").Text);
            Assert.Equal(29, UI.Get<int>(kb, "FY"));
            Assert.Equal(60000, T(kb, "timer2").Interval);
            Assert.Empty(Press(kb, "toolStripButton2", Settings(true, s =>
            {
                s.txtHTitle.Text = "A";
                s.numHRows.Value = 4;
            })));
            // Opening the dialog again shows the values stored by the last OK. Cancel drops the
            // typed B.
            Assert.Empty(Press(kb, "toolStripButton2", Settings(false, s =>
            {
                Assert.Equal("A", s.txtHTitle.Text);
                Assert.Equal(4, s.numHRows.Value);
                s.txtHTitle.Text = "B";
            })));
            UI.Pump(() => !T(kb, "timer1").Enabled);
            Assert.Equal("A", UI.Get<ToolStripItem>(kb, "toolStripLabel1").Text);
            // There is still exactly one settings row, so OK on this module updates the row that
            // exists rather than adding a second one.
            Assert.Equal(1, Count("select * from Xt_KanbanSet where HTitle='A' and HRows=4"));
            Assert.Equal(1, Count("select * from Xt_KanbanSet"));
        }

        /// <summary>
        /// A plan added after opening shows only after a reload. Reloads come on every eleventh
        /// timer3 tick, and the count starts again after each reload: ten ticks leave the rows at
        /// round - 1, and the eleventh turns timer1 on.
        /// </summary>
        [Fact]
        public void EveryEleventhReloadTickReloadsTheData()
        {
            var kb = Board();
            var timer1 = T(kb, "timer1");
            Plan(1, 1, Today.AddHours(8), 1, 1, 10);
            for (int round = 1; round <= 2; round++)
            {
                for (int i = 0; i < 10; i++)
                {
                    UI.Call(kb, "timer3_Tick", null, EventArgs.Empty);
                    Assert.False(timer1.Enabled);
                }
                Assert.Equal(round - 1, Grd(kb).Rows.Count);
                UI.Call(kb, "timer3_Tick", null, EventArgs.Empty);
                Assert.True(timer1.Enabled);
                UI.Pump(() => !timer1.Enabled);
                Assert.Equal(round, Grd(kb).Rows.Count);
                Plan(round + 1, 1, Today.AddHours(8), 1, 1, 10);
            }
        }

        /// <summary>
        /// The back button tc stores grdMain's widths and hidden columns in a file under GridSet,
        /// named after the form and grid. The next board opened reads that file back.
        /// </summary>
        [Fact]
        public void BackStoresTheColumnLayoutAndClosesTheBoard()
        {
            Plan(1, 1, Today.AddHours(8), 1, 1, 10);
            var kb = Board();
            Grd(kb).Columns["产品名称"].Width = 222;
            Grd(kb).Columns["hsubid"].Visible = false;
            Press(kb, "tc");
            Assert.True(kb.IsDisposed);
            Assert.True(File.Exists(Path.Combine(ClsPub.AppPath, "GridSet", "KB_WorkPlanAndDoneReport_grdMain.txt")));
            var again = Board();
            Assert.Equal(222, Grd(again).Columns["产品名称"].Width);
            Assert.False(Grd(again).Columns["hsubid"].Visible);
        }

        /// <summary>
        /// Because the class lists IDisposable again, xUnit's call through the interface reaches
        /// this method, which hides SopFixture's; each close runs inside UI.Run, and base.Dispose
        /// then still runs the fixture's own cleanup.
        /// </summary>
        public new void Dispose()
        {
            foreach (Form b in boards)
                if (!b.IsDisposed) UI.Run(() => b.Close());
            base.Dispose();
        }
    }
}
