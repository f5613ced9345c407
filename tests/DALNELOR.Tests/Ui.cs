using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DALNELOR.Tests
{
    /// <summary>
    /// Answers the add-in's message boxes and modal forms as a user would: a timer on the UI thread
    /// looks at the open windows, records each message box's text and closes it, and hands every
    /// other form to the test's own handler (which clicks or closes it).
    /// </summary>
    public static class Ui
    {
        public static List<string> Messages = new List<string>();

        /// <summary>Text of a message box window (Mono draws it as a form of its own).</summary>
        public static string MessageText(Form f)
        {
            foreach (var name in new[] { "msgbox_text", "text", "message" })
            {
                var fi = f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (fi != null && fi.GetValue(f) is string s) return s;
            }
            return f.Text;
        }

        public static bool IsMessageBox(Form f) { return f.GetType().FullName.Contains("MessageBox"); }

        /// <summary>Runs the job; each message box is recorded and answered with its first button, each other form goes to onForm.</summary>
        public static List<string> Run(Action job, Func<Form, bool> onForm = null)
        {
            Messages = new List<string>();
            var seen = new HashSet<Form>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible) continue;
                    if (IsMessageBox(f))
                    {
                        if (seen.Add(f)) { Messages.Add(MessageText(f)); f.DialogResult = DialogResult.OK; f.Close(); }
                    }
                    else if (onForm != null && !seen.Contains(f) && onForm(f)) seen.Add(f);
                }
            };
            timer.Start();
            try { job(); }
            finally { timer.Stop(); timer.Dispose(); }
            return Messages;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return root.Controls.Find(name, true).OfType<T>().FirstOrDefault();
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t) yield return t;
                foreach (var x in All<T>(c)) yield return x;
            }
        }
    }

    public class TestRibbonControl : IRibbonControl
    {
        public TestRibbonControl(string id, string tag = null) { Id = id; Tag = tag; }
        public string Id { get; }
        public object Context { get { return null; } }
        public string Tag { get; }
    }

    /// <summary>A Word stand-in with the add-in loaded as the host loads it, and a document opened from text lines.</summary>
    public class AddIn
    {
        public readonly Word.Application App = new Word.Application();
        public readonly Connect Connect;

        public AddIn(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), "dalnelor_" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, string.Join("\n", lines));
            App.Documents.Open(path);
            Connect = (Connect)Host.Program.LoadAddIn(typeof(Connect).Assembly.Location);
            Array custom = new object[0];
            Connect.OnConnection(App, Extensibility.ext_ConnectMode.ext_cm_Startup, null, ref custom);
        }

        public Word.Document Doc { get { return App.ActiveDocument; } }

        /// <summary>Runs the ribbon control's job as the start runs it once the licence check has passed.</summary>
        public List<string> Click(string id, string tag = null, Func<Form, bool> onForm = null)
        {
            return Ui.Run(() => Connect.ChayChucNang(new TestRibbonControl(id, tag)), onForm);
        }

        public string Text { get { return Doc.Content.Text; } }
    }
}
