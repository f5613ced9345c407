// Stand-in for Microsoft Word as the add-in's host: creates the Word stand-in's Application, opens the
// document named on the command line (a new blank one without), loads the add-in class by its ProgId
// from DALNELOR.dll, calls OnConnection, GetCustomUI and the ribbon's onLoad as Word does, and shows one
// window with the ribbon's controls and the document's text. A click calls the control's callback by
// name; the text shown is then read again from the document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace Host
{
    public class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }
        public object Context { get; set; }
        public string Tag { get; set; }
    }

    public class HostWindow : Form, IRibbonUI
    {
        private readonly Word.Application word;
        private readonly object addin;
        private readonly TextBox docText = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 10f) };
        private readonly List<Action> refreshers = new List<Action>();

        public HostWindow(Word.Application word, object addin, string ribbonXml)
        {
            this.word = word; this.addin = addin;
            Text = "Word — " + word.ActiveDocument.Name;
            Size = new Size(1280, 900);
            var ribbonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 530, AutoScroll = true, WrapContents = true };
            var save = new Button { Text = "Lưu tài liệu", AutoSize = true };
            save.Click += (s, e) => SaveDocument();
            ribbonPanel.Controls.Add(save);
            XNamespace ns = XDocument.Parse(ribbonXml).Root.Name.Namespace;
            var root = XDocument.Parse(ribbonXml).Root;
            foreach (var group in root.Descendants(ns + "group"))
            {
                var box = new GroupBox { Text = (string)group.Attribute("label"), Size = new Size(300, 255) };
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
                foreach (var el in group.Elements()) { var c = MakeControl(el); if (c != null) flow.Controls.Add(c); }
                box.Controls.Add(flow);
                ribbonPanel.Controls.Add(box);
            }
            Controls.Add(docText);
            Controls.Add(ribbonPanel);
            word.MainWindowHandle = Handle;
            string onLoad = (string)root.Attribute("onLoad");
            if (onLoad != null) Call(onLoad, this);
            Invalidate();
            ShowDocument();
        }

        private Control MakeControl(XElement el)
        {
            var ctl = new RibbonControl { Id = (string)el.Attribute("id"), Tag = (string)el.Attribute("tag") };
            string label = (string)el.Attribute("label") ?? ctl.Id;
            string getLabel = (string)el.Attribute("getLabel");
            string onAction = (string)el.Attribute("onAction");
            switch (el.Name.LocalName)
            {
                case "button":
                    {
                        var b = new Button { Text = label, AutoSize = true, Name = ctl.Id };
                        b.Click += (s, e) => Click(() => Call(onAction, ctl));
                        if (getLabel != null) refreshers.Add(() => b.Text = (string)Call(getLabel, ctl));
                        return b;
                    }
                case "toggleButton":
                    {
                        var b = new CheckBox { Text = label, AutoSize = true, Appearance = Appearance.Button, Name = ctl.Id };
                        b.Click += (s, e) => Click(() => Call(onAction, ctl, b.Checked));
                        return b;
                    }
                case "labelControl":
                    {
                        var l = new Label { Text = label, AutoSize = true, Name = ctl.Id, Padding = new Padding(0, 6, 0, 0) };
                        if (getLabel != null) refreshers.Add(() => l.Text = (string)Call(getLabel, ctl));
                        return l;
                    }
                case "editBox":
                    {
                        var t = new TextBox { Width = 220, Name = ctl.Id };
                        var p = new FlowLayoutPanel { AutoSize = true };
                        p.Controls.Add(new Label { Text = label, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
                        p.Controls.Add(t);
                        string onChange = (string)el.Attribute("onChange");
                        t.Leave += (s, e) => Click(() => Call(onChange, ctl, t.Text));
                        return p;
                    }
                case "dropDown":
                    {
                        var d = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240, Name = ctl.Id };
                        var p = new FlowLayoutPanel { AutoSize = true };
                        p.Controls.Add(new Label { Text = label, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
                        p.Controls.Add(d);
                        var ids = new List<string>();
                        Action fill = () =>
                        {
                            d.Items.Clear(); ids.Clear();
                            var items = el.Elements(el.Name.Namespace + "item").ToList();
                            foreach (var it in items) { ids.Add((string)it.Attribute("id")); d.Items.Add((string)it.Attribute("label")); }
                            string count = (string)el.Attribute("getItemCount");
                            if (count != null)
                            {
                                int n = (int)Call(count, ctl);
                                for (int i = 0; i < n; i++)
                                {
                                    string lbl = (string)Call((string)el.Attribute("getItemLabel"), ctl, i);
                                    string id = el.Attribute("getItemID") != null ? (string)Call((string)el.Attribute("getItemID"), ctl, i) : ctl.Id + "_" + i;
                                    ids.Add(id); d.Items.Add(lbl);
                                }
                            }
                        };
                        fill();
                        refreshers.Add(fill);
                        d.SelectionChangeCommitted += (s, e) => Click(() => Call(onAction, ctl, ids[d.SelectedIndex], d.SelectedIndex));
                        return p;
                    }
            }
            return null;
        }

        private object Call(string method, params object[] args)
        {
            if (string.IsNullOrEmpty(method)) return null;
            MethodInfo m = addin.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(addin, args);
        }

        /// <summary>The text box's selection becomes Word's selection, the callback runs, and the text is shown again.</summary>
        private void Click(Action callback)
        {
            try
            {
                var doc = word.ActiveDocument;
                doc.Range(docText.SelectionStart, docText.SelectionStart + docText.SelectionLength).Select();
                callback();
            }
            catch (TargetInvocationException ex) { MessageBox.Show(ex.InnerException.ToString(), "Host"); }
            ShowDocument();
        }

        private void ShowDocument()
        {
            if (word.Documents.Count == 0) return;
            // One character on screen for each character of the document, so that selections match.
            int caret = Math.Min(docText.SelectionStart, word.ActiveDocument.Content.End);
            docText.Text = word.ActiveDocument.Content.Text.Replace('\a', '¦').Replace('\r', '\n').Replace('\f', '\n').Replace('\v', '\n');
            docText.Select(caret, 0);
        }

        private void SaveDocument()
        {
            var doc = word.ActiveDocument;
            using (var dlg = new SaveFileDialog { Filter = "Văn bản (*.txt)|*.txt", FileName = doc.Name })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK) doc.SaveAs2(dlg.FileName);
            }
            Text = "Word — " + doc.Name;
        }

        public new void Invalidate() { foreach (var r in refreshers) r(); }
        public void InvalidateControl(string ControlID) { Invalidate(); }
    }

    public static class Program
    {
        /// <summary>Creates the add-in class the way Word does: by the ProgId registered in its assembly.</summary>
        public static object LoadAddIn(string dllPath)
        {
            Assembly asm = Assembly.LoadFrom(dllPath);
            Type t = asm.GetTypes().First(x => x.GetCustomAttribute<ProgIdAttribute>() != null && typeof(IDTExtensibility2).IsAssignableFrom(x));
            return Activator.CreateInstance(t);
        }

        [STAThread]
        public static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            var word = new Word.Application();
            if (args.Length > 0) word.Documents.Open(args[0]); else word.Documents.Add();
            object addin = LoadAddIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DALNELOR.dll"));
            Array custom = new object[0];
            ((IDTExtensibility2)addin).OnConnection(word, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            string xml = ((IRibbonExtensibility)addin).GetCustomUI("Microsoft.Word.Document");
            System.Windows.Forms.Application.Run(new HostWindow(word, addin, xml));
            ((IDTExtensibility2)addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }
    }
}
