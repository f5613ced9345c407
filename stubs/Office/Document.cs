// Stand-in for Microsoft Word: Application, Documents, Document, Selection, Window, Sections, PageSetup and
// headers/footers. A document opens from, and saves to, a UTF-8 text file: one paragraph a line; consecutive
// lines that contain tabs form a table, one row a line, one cell per tab-separated field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application { }
    public interface _Document { void Repaginate(); }

    public class Application : _Application
    {
        private readonly List<Document> docs = new List<Document>();
        internal Document active;
        private Selection selection;
        public Application() { Documents = new Documents(this, docs); Options = new Options(); }
        public Documents Documents { get; private set; }
        public Document ActiveDocument { get { if (active == null) throw new System.Runtime.InteropServices.COMException("This command is not available because no document is open."); return active; } }
        public Selection Selection { get { if (active == null) return null; if (selection == null || selection.story.Doc != active) selection = new Selection(active.MainStory, 0, 0); return selection; } }
        internal void Activate(Document d) { if (d != active) { active = d; selection = null; } }
        public Window ActiveWindow { get { return ActiveDocument.ActiveWindow; } }
        public bool ScreenUpdating { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string StatusBar { get; set; } = "";
        public string Name { get { return "Microsoft Word"; } }
        public string Version { get { return "16.0"; } }
        public string UserName { get; set; } = Environment.UserName;
        public Options Options { get; private set; }
        /// <summary>The handle that the host's window gives, for dialogs owned by Word's window.</summary>
        public IntPtr MainWindowHandle { get; set; }
        public float CentimetersToPoints(float Centimeters) { return Centimeters * 72f / 2.54f; }
        public float MillimetersToPoints(float Millimeters) { return Millimeters * 72f / 25.4f; }
        public float InchesToPoints(float Inches) { return Inches * 72f; }
        public float PointsToCentimeters(float Points) { return Points * 2.54f / 72f; }
        public void ScreenRefresh() { }
        public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null) { }
    }

    public class Options
    {
        public bool CheckSpellingAsYouType { get; set; } = true;
        public bool CheckGrammarAsYouType { get; set; } = true;
    }

    public class Documents : IEnumerable
    {
        private readonly Application app; private readonly List<Document> docs;
        internal Documents(Application app, List<Document> docs) { this.app = app; this.docs = docs; }
        public int Count { get { return docs.Count; } }
        public Document this[object index] { get { return index is string ? docs.First(d => d.FullName == (string)index || d.Name == (string)index) : docs[Convert.ToInt32(index) - 1]; } }
        public IEnumerator GetEnumerator() { return docs.ToList().GetEnumerator(); }

        public Document Add(object Template = null, object NewTemplate = null, object DocumentType = null, object Visible = null)
        {
            var d = new Document(app);
            d.Name = "Document" + (docs.Count + 1);
            Attach(d, Visible);
            return d;
        }
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible) { return Add(Template, NewTemplate, DocumentType, Visible); }

        public Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null,
            object PasswordDocument = null, object PasswordTemplate = null, object Revert = null, object WritePasswordDocument = null,
            object WritePasswordTemplate = null, object Format = null, object Encoding = null, object Visible = null,
            object OpenAndRepair = null, object DocumentDirection = null, object NoEncodingDialog = null, object XMLTransform = null)
        {
            var d = Load(app, Convert.ToString(FileName), true);
            Attach(d, Visible);
            return d;
        }
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible)
        { return Open(FileName, ConfirmConversions, ReadOnly, AddToRecentFiles, PasswordDocument, PasswordTemplate, Revert, WritePasswordDocument, WritePasswordTemplate, Format, Encoding, Visible); }

        private void Attach(Document d, object visible)
        {
            docs.Add(d);
            if (Range.ToBool(visible, true) || app.active == null) app.Activate(d);
        }
        internal void Remove(Document d) { docs.Remove(d); if (app.active == d) app.Activate(docs.LastOrDefault()); }

        /// <summary>Reads a UTF-8 text file: one paragraph a line; consecutive lines with tabs form a table.</summary>
        internal static Document Load(Application app, string path, bool named)
        {
            if (!File.Exists(path)) throw new System.Runtime.InteropServices.COMException("Word cannot find the file: " + path);
            var d = new Document(app);
            if (named) { d.FullName = Path.GetFullPath(path); d.Name = Path.GetFileName(path); d.Path = Path.GetDirectoryName(d.FullName); d.Saved = true; }
            var lines = File.ReadAllText(path, Encoding.UTF8).Replace("\r\n", "\n").Split('\n').ToList();
            if (lines.Count > 1 && lines[lines.Count - 1] == "") lines.RemoveAt(lines.Count - 1);
            var story = d.MainStory;
            int i = 0;
            while (i < lines.Count)
            {
                if (lines[i].Contains("\t"))
                {
                    var rows = new List<string[]>();
                    while (i < lines.Count && lines[i].Contains("\t")) rows.Add(lines[i++].Split('\t'));
                    int at = story.Length - 1;
                    var t = d.CreateTable(story, at, rows.Count, rows.Max(r => r.Length));
                    for (int r = 0; r < rows.Count; r++)
                        for (int c = 0; c < rows[r].Length; c++) t.Cell(r + 1, c + 1).Range.Text = rows[r][c];
                }
                else
                {
                    int at = story.Length - 1;
                    story.Insert(at, lines[i++] + "\r");
                }
            }
            // The document's own last mark follows the last line read.
            if (story.Length > 2 && story.Text[story.Length - 2] == '\r' && story.Text[story.Length - 3] != '\a') story.Delete(story.Length - 2, story.Length - 1);
            d.Saved = true;
            return d;
        }
    }

    public class Document : _Document
    {
        internal readonly Story MainStory;
        internal readonly List<Section> sectionList = new List<Section>();
        internal readonly List<ContentControl> controls = new List<ContentControl>();
        internal readonly List<InlineShape> inlineShapes = new List<InlineShape>();
        internal readonly List<Field> fields = new List<Field>();
        private Window window;

        internal Document(Application app)
        {
            Application = app;
            MainStory = new Story(this, WdStoryType.wdMainTextStory);
            sectionList.Add(new Section(this, null));
            CustomXMLParts = new CustomXMLParts(this);
            Bookmarks = new Bookmarks(this);
            Comments = new Comments();
            Name = "Document1";
            FullName = Name;
            Path = "";
        }

        public Application Application { get; private set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Path { get; set; }
        public bool Saved { get; set; }
        public bool ReadOnly { get { return false; } }
        public bool TrackRevisions { get; set; }
        public bool ShowGrammaticalErrors { get; set; }
        public bool ShowSpellingErrors { get; set; }
        public CustomXMLParts CustomXMLParts { get; private set; }
        public Bookmarks Bookmarks { get; private set; }
        public Comments Comments { get; private set; }
        public Footnotes Footnotes { get { return new Footnotes(); } }
        public Footnotes Endnotes { get { return new Footnotes(); } }
        public Window ActiveWindow { get { return window ?? (window = new Window(this)); } }
        public Windows Windows { get { return new Windows(ActiveWindow); } }

        public Range Content { get { return new Range(MainStory, 0, MainStory.Length); } }
        public Range Range(object Start = null, object End = null)
        {
            int s = Microsoft.Office.Interop.Word.Range.ToInt(Start, 0);
            int e = Microsoft.Office.Interop.Word.Range.ToInt(End, Start == null || Start is System.Reflection.Missing ? MainStory.Length : s);
            return new Range(MainStory, s, e);
        }
        public Range Range(ref object Start, ref object End) { return Range(Start, End); }
        public Paragraphs Paragraphs { get { return new Paragraphs(MainStory, 0, MainStory.Length); } }
        public Words Words { get { return new Words(MainStory, 0, MainStory.Length); } }
        public Characters Characters { get { return new Characters(MainStory, 0, MainStory.Length); } }
        public Tables Tables { get { return new Tables(MainStory, 0, MainStory.Length); } }
        public Sections Sections { get { return new Sections(this, sectionList); } }
        public PageSetup PageSetup { get { return sectionList[0].PageSetup; } set { } }
        public Shapes Shapes { get { return new Shapes(MainStory); } }
        public InlineShapes InlineShapes { get { return new InlineShapes(MainStory, 0, MainStory.Length); } }
        public Fields Fields { get { return new Fields(MainStory, 0, MainStory.Length); } }
        public ContentControls ContentControls { get { return new ContentControls(this, MainStory, 0, MainStory.Length); } }
        public StoryRanges StoryRanges { get { return new StoryRanges(this); } }
        public Styles Styles { get { return new Styles(); } }

        public void Activate() { Application.Activate(this); }
        public void Repaginate() { }
        public void Select() { Content.Select(); }
        public void UndoClear() { }
        public bool Undo(object Times = null) { return false; }
        public int ComputeStatistics(WdStatistic Statistic, object IncludeFootnotesAndEndnotes = null)
        {
            if (Statistic == WdStatistic.wdStatisticPages) return MainStory.PageOf(MainStory.Length);
            return Content.ComputeStatistics(Statistic);
        }

        public void Save() { if (string.IsNullOrEmpty(Path)) throw new System.Runtime.InteropServices.COMException("The document has no file name."); Write(FullName); }
        public void SaveAs2(object FileName = null, object FileFormat = null, object LockComments = null, object Password = null,
            object AddToRecentFiles = null, object WritePassword = null, object ReadOnlyRecommended = null, object EmbedTrueTypeFonts = null,
            object SaveNativePictureFormat = null, object SaveFormsData = null, object SaveAsAOCELetter = null, object Encoding = null,
            object InsertLineBreaks = null, object AllowSubstitutions = null, object LineEnding = null, object AddBiDiMarks = null, object CompatibilityMode = null)
        {
            string f = Convert.ToString(FileName);
            FullName = System.IO.Path.GetFullPath(f); Name = System.IO.Path.GetFileName(f); Path = System.IO.Path.GetDirectoryName(FullName);
            Write(FullName);
        }
        public void SaveAs2(ref object FileName, ref object FileFormat) { SaveAs2(FileName, FileFormat); }
        public void SaveAs(object FileName = null, object FileFormat = null) { SaveAs2(FileName, FileFormat); }

        /// <summary>Writes the text file: one paragraph a line, a table row a line with its cells tab-separated.</summary>
        private void Write(string path)
        {
            var sb = new StringBuilder();
            string t = MainStory.Text.ToString();
            int i = 0;
            var tables = new Tables(MainStory, 0, MainStory.Length).List;
            while (i < t.Length)
            {
                var tab = tables.FirstOrDefault(x => x.range.Start == i);
                if (tab != null)
                {
                    foreach (Row r in tab.Rows)
                        sb.Append(string.Join("\t", r.CellList.Select(c => c.Text()))).Append('\n');
                    i = tab.range.End;
                    continue;
                }
                int pe = MainStory.ParaEnd(i);
                sb.Append(t.Substring(i, pe - i).TrimEnd('\r', '\f').Replace("\v", " ")).Append('\n');
                i = pe;
            }
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
            Saved = true;
        }

        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            if (Microsoft.Office.Interop.Word.Range.ToInt(SaveChanges, 0) == (int)WdSaveOptions.wdSaveChanges && !string.IsNullOrEmpty(Path)) Save();
            Application.Documents.Remove(this);
        }
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { Close(SaveChanges, OriginalFormat, RouteDocument); }

        // ---- Internal helpers used by the other stand-in classes ----

        internal Table CreateTable(Story story, int at, int rows, int cols)
        {
            at = story.Clamp(at);
            // A table starts its own paragraph.
            if (at > 0 && story.Text[at - 1] != '\r' && story.Text[at - 1] != '\a') { story.Insert(at, "\r"); at++; }
            var sb = new StringBuilder();
            for (int i = 0; i < rows * cols; i++) sb.Append("\r\a");
            story.Insert(at, sb.ToString());
            var t = new Table(story, at, at + sb.Length, Enumerable.Repeat(cols, rows).ToList());
            story.Tables.Add(t);
            return t;
        }

        internal InlineShape AddInlineShape(Story story, int at, string file)
        {
            story.Insert(at, "/");
            var s = new InlineShape(story, at, file);
            inlineShapes.Add(s);
            return s;
        }

        internal Field AddField(Story story, int s, int e, string code)
        {
            story.Delete(s, e);
            var f = new Field(story, s, s, code);
            fields.Add(f);
            f.Update();
            if (f.Result.Text.Length == 0) { story.Insert(s, " "); f.result.SetRange(s, s + 1); }
            return f;
        }

        internal Table TableAt(Story story, int pos)
        {
            return story.Tables.Where(t => pos >= t.range.Start && pos < t.range.End).OrderBy(t => t.range.End - t.range.Start).FirstOrDefault();
        }

        internal void DropDeadObjects(Story story)
        {
            story.Tables.RemoveAll(t => t.range.End <= t.range.Start);
            controls.RemoveAll(c => c.story == story && c.range.End < c.range.Start);
            inlineShapes.RemoveAll(s => s.range.story == story && s.range.End <= s.range.Start);
            fields.RemoveAll(f => f.story == story && f.result.End <= f.result.Start);
        }

        internal Section SectionAt(int pos)
        {
            foreach (var s in sectionList) if (s.breakRange == null || pos < s.breakRange.End) return s;
            return sectionList[sectionList.Count - 1];
        }
        internal List<Section> SectionsIn(int s, int e)
        {
            var first = SectionAt(s); var last = SectionAt(Math.Max(s, e - 1));
            return sectionList.Skip(sectionList.IndexOf(first)).Take(sectionList.IndexOf(last) - sectionList.IndexOf(first) + 1).ToList();
        }
        internal void AddSectionBreak(int breakPos)
        {
            var cur = SectionAt(breakPos);
            int idx = sectionList.IndexOf(cur);
            var brk = new Range(MainStory, breakPos, breakPos + 1);
            // The new section takes the break; the old one goes on after it.
            var sec = new Section(this, brk);
            sec.PageSetup.CopyFrom(cur.PageSetup);
            sectionList.Insert(idx, sec);
        }

        internal void InsertStory(Range at, Story src)
        {
            string text = src.Text.ToString();
            if (text.EndsWith("\r")) text = text.Substring(0, text.Length - 1) + "\r";
            int s = at.Start;
            at.story.Replace(at.Start, at.End, text, at);
            for (int i = 0; i < text.Length && s + i < at.story.Length; i++) { at.story.Chars[s + i] = src.Chars[i]; at.story.Paras[s + i] = src.Paras[i]; }
            foreach (var t in src.Tables)
                at.story.Tables.Add(new Table(at.story, s + t.range.Start, s + t.range.End, t.RowCounts.ToList()));
            at.SetRange(s, s + text.Length);
        }

        internal Range NextStory(Story s)
        {
            var all = new List<Story> { MainStory };
            foreach (var sec in sectionList) { all.AddRange(sec.Headers.Stories); all.AddRange(sec.Footers.Stories); }
            int i = all.IndexOf(s);
            return i >= 0 && i + 1 < all.Count ? new Range(all[i + 1], 0, all[i + 1].Length) : null;
        }

        internal ContentControl ContentControlAt(Story story, int s, int e)
        {
            return controls.Where(c => c.story == story && s >= c.range.Start && e <= c.range.End).OrderBy(c => c.range.End - c.range.Start).FirstOrDefault();
        }

        /// <summary>After an edit, pushes the text of the bound content controls that it touched to their XML nodes.</summary>
        internal void SyncBoundControls(Story story, int s, int e)
        {
            foreach (var c in controls.ToList())
                if (c.story == story && c.XMLMapping.IsMapped && s >= c.range.Start && e <= c.range.End && !c.updating)
                    c.XMLMapping.PushToNode(c.Range.Text);
        }
    }

    public class Selection : Range
    {
        internal Selection(Story story, int s, int e) : base(story, s, e) { }
        internal void SetTo(Story st, int s, int e) { if (st != story) { story.Doc.Application.Activate(st.Doc); } SetRange(s, e); }
        public Range Range { get { return new Range(story, start, end); } }
        public PageSetup PageSetup { get { return Sections[1].PageSetup; } }
        public WdSelectionType Type { get { return start == end ? WdSelectionType.wdSelectionIP : WdSelectionType.wdSelectionNormal; } }
        public void TypeText(string Text) { base.Text = Text; Collapse(WdCollapseDirection.wdCollapseEnd); }
        public void TypeParagraph() { TypeText("\r"); }
        public void TypeBackspace() { if (start > 0) { story.Delete(start - 1, start); } }
        public int HomeKey(object Unit = null, object Extend = null) { start = end = Range.ToInt(Unit, 5) == (int)WdUnits.wdStory ? 0 : story.ParaStart(start); return 0; }
        public int EndKey(object Unit = null, object Extend = null) { start = end = Range.ToInt(Unit, 5) == (int)WdUnits.wdStory ? story.Length - 1 : Math.Max(story.ParaStart(start), story.ParaEnd(start) - 1); return 0; }
        public void Copy() { }
        public void Paste() { }
        public void ClearFormatting() { Font.Reset(); ParagraphFormat.Reset(); }
    }

    public class Window
    {
        private readonly Document doc;
        internal Window(Document doc) { this.doc = doc; View = new View(); }
        public Document Document { get { return doc; } }
        /// <summary>The window handle: the host's window, where the host has set one.</summary>
        public int Hwnd { get { return (int)doc.Application.MainWindowHandle; } }
        public View View { get; private set; }
        public Selection Selection { get { return doc.Application.Selection; } }
        public bool Visible { get; set; } = true;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 800;
        public int Height { get; set; } = 600;
        public void Activate() { doc.Activate(); }
        public void ScrollIntoView(object obj, object Start = null) { }
    }

    public class Windows : IEnumerable
    {
        private readonly Window w;
        internal Windows(Window w) { this.w = w; }
        public int Count { get { return 1; } }
        public Window this[object index] { get { return w; } }
        public IEnumerator GetEnumerator() { yield return w; }
    }

    public class View
    {
        public int Type { get; set; } = 3;
        public bool ShowAll { get; set; }
        public Zoom Zoom { get; } = new Zoom();
        public int SeekView { get; set; }
    }

    public class Zoom { public int Percentage { get; set; } = 100; }

    public class Style { public string NameLocal { get; set; } = "Normal"; public Font Font { get { return new Font(); } } }
    public class Styles { public Style this[object index] { get { return new Style { NameLocal = Convert.ToString(index) }; } } }

    public class Comments : IEnumerable
    {
        internal readonly List<Comment> list = new List<Comment>();
        public int Count { get { return list.Count; } }
        public Comment this[int index] { get { return list[index - 1]; } }
        public Comment Add(Range Range, object Text = null) { var c = new Comment(this, Range.Duplicate, Convert.ToString(Text)); list.Add(c); return c; }
        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }
    }

    public class Comment
    {
        private readonly Comments owner;
        internal Comment(Comments owner, Range scope, string text) { this.owner = owner; Scope = scope; Text = text; Author = Environment.UserName; }
        public Range Scope { get; private set; }
        public string Text { get; set; }
        public string Author { get; set; }
        public string Initial { get; set; }
        public Range Range { get { var d = new Document(Scope.Document.Application); d.MainStory.Insert(0, Text ?? ""); return d.Content; } }
        public void Delete() { owner.list.Remove(this); }
    }

    public class Footnote { public Range Range { get; internal set; } public Range Reference { get; internal set; } public void Delete() { } }
    public class Endnote { public Range Range { get; internal set; } public Range Reference { get; internal set; } public void Delete() { } }

    public class Footnotes : IEnumerable
    {
        public int Count { get { return 0; } }
        public IEnumerator GetEnumerator() { yield break; }
    }

    public class StoryRanges : IEnumerable
    {
        private readonly Document doc;
        internal StoryRanges(Document doc) { this.doc = doc; }
        public int Count { get { return 1; } }
        public Range this[WdStoryType index] { get { return index == WdStoryType.wdMainTextStory ? doc.Content : doc.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range; } }
        public IEnumerator GetEnumerator() { yield return doc.Content; }
    }

    public class Sections : IEnumerable
    {
        private readonly Document doc; private readonly List<Section> list;
        internal Sections(Document doc, List<Section> list) { this.doc = doc; this.list = list; }
        public int Count { get { return list.Count; } }
        public Section this[int index] { get { return list[index - 1]; } }
        public Section First { get { return list[0]; } }
        public Section Last { get { return list[list.Count - 1]; } }
        public PageSetup PageSetup { get { return list[0].PageSetup; } }
        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }
    }

    public class Section
    {
        private readonly Document doc;
        internal readonly Range breakRange;
        internal Section(Document doc, Range breakRange)
        {
            this.doc = doc; this.breakRange = breakRange;
            PageSetup = new PageSetup();
            Headers = new HeadersFooters(this, true);
            Footers = new HeadersFooters(this, false);
        }
        public Document Document { get { return doc; } }
        public PageSetup PageSetup { get; private set; }
        public HeadersFooters Headers { get; private set; }
        public HeadersFooters Footers { get; private set; }
        public int Index { get { return doc.sectionList.IndexOf(this) + 1; } }
        public Range Range
        {
            get
            {
                int i = doc.sectionList.IndexOf(this);
                int s = i == 0 ? 0 : doc.sectionList[i - 1].breakRange.End;
                int e = breakRange != null ? breakRange.End : doc.MainStory.Length;
                return new Range(doc.MainStory, s, e);
            }
        }
    }

    public class PageSetup
    {
        public float PageWidth { get; set; } = 595.3f;
        public float PageHeight { get; set; } = 841.9f;
        public float TopMargin { get; set; } = 72f;
        public float BottomMargin { get; set; } = 72f;
        public float LeftMargin { get; set; } = 90f;
        public float RightMargin { get; set; } = 90f;
        public float HeaderDistance { get; set; } = 36f;
        public float FooterDistance { get; set; } = 36f;
        public float Gutter { get; set; }
        public int DifferentFirstPageHeaderFooter { get; set; }
        public int OddAndEvenPagesHeaderFooter { get; set; }
        public int PaperSize { get; set; } = 7;
        public WdOrientation Orientation
        {
            get { return PageWidth > PageHeight ? WdOrientation.wdOrientLandscape : WdOrientation.wdOrientPortrait; }
            set { if (value != Orientation) { float w = PageWidth; PageWidth = PageHeight; PageHeight = w; } }
        }
        internal void CopyFrom(PageSetup o)
        {
            PageWidth = o.PageWidth; PageHeight = o.PageHeight; TopMargin = o.TopMargin; BottomMargin = o.BottomMargin;
            LeftMargin = o.LeftMargin; RightMargin = o.RightMargin; HeaderDistance = o.HeaderDistance; FooterDistance = o.FooterDistance;
            DifferentFirstPageHeaderFooter = o.DifferentFirstPageHeaderFooter;
        }
    }

    public class HeadersFooters : IEnumerable
    {
        private readonly Dictionary<WdHeaderFooterIndex, HeaderFooter> items = new Dictionary<WdHeaderFooterIndex, HeaderFooter>();
        private readonly Section section; private readonly bool isHeader;
        internal HeadersFooters(Section section, bool isHeader) { this.section = section; this.isHeader = isHeader; }
        public int Count { get { return 3; } }
        public HeaderFooter this[WdHeaderFooterIndex index]
        {
            get { HeaderFooter h; if (!items.TryGetValue(index, out h)) items[index] = h = new HeaderFooter(section, isHeader, index); return h; }
        }
        internal IEnumerable<Story> Stories { get { return items.Values.Select(h => h.story); } }
        public IEnumerator GetEnumerator() { foreach (WdHeaderFooterIndex i in new[] { WdHeaderFooterIndex.wdHeaderFooterPrimary, WdHeaderFooterIndex.wdHeaderFooterFirstPage, WdHeaderFooterIndex.wdHeaderFooterEvenPages }) yield return this[i]; }
    }

    public class HeaderFooter
    {
        internal readonly Story story;
        internal HeaderFooter(Section section, bool isHeader, WdHeaderFooterIndex index)
        {
            Section = section; IsHeader = isHeader; Index = index;
            story = new Story(section.Document, isHeader ? WdStoryType.wdPrimaryHeaderStory : WdStoryType.wdPrimaryFooterStory) { Owner = this };
            PageNumbers = new PageNumbers(this);
        }
        public Section Section { get; private set; }
        public bool IsHeader { get; private set; }
        public WdHeaderFooterIndex Index { get; private set; }
        public bool Exists { get; set; } = true;
        public bool LinkToPrevious { get; set; }
        public Range Range { get { return new Range(story, 0, story.Length); } }
        public Shapes Shapes { get { return new Shapes(story); } }
        public PageNumbers PageNumbers { get; private set; }
    }

    public class PageNumbers : IEnumerable
    {
        private readonly HeaderFooter owner;
        private readonly List<PageNumber> list = new List<PageNumber>();
        internal PageNumbers(HeaderFooter owner) { this.owner = owner; }
        public int Count { get { return list.Count; } }
        public bool RestartNumberingAtSection { get; set; }
        public int StartingNumber { get; set; } = 1;
        public bool ShowFirstPageNumber { get; set; } = true;
        public PageNumber Add(object PageNumberAlignment = null, object FirstPage = null)
        {
            var r = owner.Range; r.Collapse(WdCollapseDirection.wdCollapseStart);
            var f = owner.Section.Document.AddField(owner.story, r.Start, r.Start, "PAGE");
            f.Result.ParagraphFormat.Alignment = (WdParagraphAlignment)Range.ToInt(PageNumberAlignment, 1);
            var p = new PageNumber { Alignment = (WdPageNumberAlignment)Range.ToInt(PageNumberAlignment, 1) };
            ShowFirstPageNumber = Range.ToBool(FirstPage, true);
            list.Add(p);
            return p;
        }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class PageNumber { public WdPageNumberAlignment Alignment { get; set; } public void Delete() { } }
}
