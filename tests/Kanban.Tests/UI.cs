using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kanban.Tests
{
    /// <summary>
    /// Drives the program's windows: reads their private fields, presses their buttons, and answers
    /// the message boxes and dialogs that open while a step runs.
    /// </summary>
    static class UI
    {
        /// <summary>The answer the next message boxes get, in order; OK when none is queued.</summary>
        public static readonly Queue<DialogResult> Answers = new Queue<DialogResult>();

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        public static void Pump(Func<bool> until = null, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while ((until == null || !until()) && DateTime.Now < end);
        }

        public static string MessageText(Form box)
        {
            return Get<string>(box, "msgbox_text");
        }

        /// <summary>
        /// Runs the step; each window that opens meanwhile gets the next dialog handler, each message
        /// box is recorded and answered. Returns the texts of the message boxes.
        /// </summary>
        public static List<string> Run(Action step, params Action<Form>[] dialogs)
        {
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var queue = new Queue<Action<Form>>(dialogs);
            var said = new List<string>();
            var errors = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (seen.Contains(f) || !f.Visible) continue;
                    seen.Add(f);
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        said.Add(MessageText(f));
                        DialogResult answer = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
                        Button[] buttons = Get<Button[]>(f, "buttons");
                        (buttons.FirstOrDefault(b => b != null && b.DialogResult == answer) ?? buttons.First(b => b != null)).PerformClick();
                    }
                    else if (queue.Count > 0)
                    {
                        // Run after this tick, so that a message box the handler opens is answered too.
                        Action<Form> handler = queue.Dequeue();
                        f.BeginInvoke(new Action(() =>
                        {
                            try { handler(f); }
                            catch (Exception ex) { errors.Add(ex.ToString()); }
                            if (!f.IsDisposed && f.Visible && f.DialogResult == DialogResult.None)
                            {
                                errors.Add("window left open " + f.GetType().Name + " " + f.Text);
                                f.Close();
                            }
                        }));
                    }
                    else
                    {
                        errors.Add("unexpected window " + f.GetType().Name + " " + f.Text);
                        f.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                step();
                Pump(null, 100);
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            Assert.Empty(errors);
            return said;
        }
    }
}
