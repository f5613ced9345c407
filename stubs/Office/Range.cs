// Stand-in for Microsoft Word: Range, its Font, ParagraphFormat and Find, and the Paragraphs, Words and
// Characters collections, over the in-memory story text (see Story.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        internal readonly Story story;
        internal int start, end;
        internal bool StickyStart, StickyEnd;
        private Find find;

        internal Range(Story story, int start, int end)
        {
            this.story = story;
            this.start = story.Clamp(Math.Min(start, end));
            this.end = story.Clamp(Math.Max(start, end));
            story.Track(this);
        }

        internal static int ToInt(object o, int dflt)
        {
            if (o == null || o == Missing.Value || o is Missing) return dflt;
            return Convert.ToInt32(o);
        }
        internal static bool ToBool(object o, bool dflt)
        {
            if (o == null || o == Missing.Value || o is Missing) return dflt;
            return Convert.ToBoolean(o);
        }

        public virtual int Start { get { return start; } set { start = story.Clamp(value); if (end < start) end = start; } }
        public virtual int End { get { return end; } set { end = story.Clamp(value); if (start > end) start = end; } }
        public Document Document { get { return story.Doc; } }
        public Application Application { get { return story.Doc.Application; } }
        public WdStoryType StoryType { get { return story.Type; } }
        public int StoryLength { get { return story.Length; } }

        public virtual string Text
        {
            get { return story.Text.ToString(start, end - start); }
            set
            {
                string v = value ?? "";
                // Setting the text of a whole cell keeps the end-of-cell mark.
                string cur = Text;
                int e = end;
                if (cur.EndsWith("\r\a") && !v.EndsWith("\r\a")) e -= 2;
                else if (end == story.Length && end > start && !v.EndsWith("\r")) e -= 1;
                story.Replace(start, e, v, this);
                end = start + v.Length;
                story.Doc.SyncBoundControls(story, start, end);
            }
        }

        public string FormattedTextString { get { return Text; } }
        public Range FormattedText { get { return Duplicate; } set { if (value != null) { Text = value.Text; } } }
        public Range Duplicate { get { return new Range(story, start, end); } }
        public Range Next(object Unit = null, object Count = null) { return end < story.Length ? new Range(story, end, story.ParaEnd(end)) : null; }
        public Range Previous(object Unit = null, object Count = null) { return start > 0 ? new Range(story, story.ParaStart(start - 1), start) : null; }
        public Range NextStoryRange { get { return story.Doc.NextStory(story); } }

        public Font Font { get { return new Font(story, start, end); } set { if (value != null) value.CopyTo(story, start, end); } }
        public ParagraphFormat ParagraphFormat { get { return new ParagraphFormat(story, start, end); } set { if (value != null) value.CopyTo(story, start, end); } }
        public Find Find { get { return find ?? (find = new Find(this)); } }
        public Paragraphs Paragraphs { get { return new Paragraphs(story, start, end); } }
        public Words Words { get { return new Words(story, start, end); } }
        public Characters Characters { get { return new Characters(story, start, end); } }
        public Words Sentences { get { return new Words(story, start, end, true); } }
        public Tables Tables { get { return new Tables(story, start, end); } }
        public Cells Cells { get { var t = story.Doc.TableAt(story, start); return t == null ? new Cells(new List<Cell>()) : new Cells(t.CellsIn(start, end)); } }
        public Rows Rows { get { var t = story.Doc.TableAt(story, start); return t == null ? null : t.Rows; } }
        public Columns Columns { get { var t = story.Doc.TableAt(story, start); return t == null ? null : t.Columns; } }
        public Fields Fields { get { return new Fields(story, start, end); } }
        public InlineShapes InlineShapes { get { return new InlineShapes(story, start, end); } }
        public ShapeRange ShapeRange { get { return new ShapeRange(story.Shapes.Where(s => s.anchor.start >= start && s.anchor.start <= end).ToList()); } }
        public ContentControls ContentControls { get { return new ContentControls(story.Doc, story, start, end); } }
        public ContentControl ParentContentControl { get { return story.Doc.ContentControlAt(story, start, end); } }
        public Sections Sections { get { return new Sections(story.Doc, story.Type == WdStoryType.wdMainTextStory ? story.Doc.SectionsIn(start, end) : new List<Section> { story.Owner.Section }); } }
        public Bookmarks Bookmarks { get { return story.Doc.Bookmarks; } }
        public ListFormat ListFormat { get { return new ListFormat(story, start, end); } }
        public Borders Borders { get { return new Borders(); } }
        public Shading Shading { get { return new Shading(); } }
        public Comments Comments { get { return story.Doc.Comments; } }
        public HeaderFooter HeaderFooter { get { return story.Owner; } }
        public object Style { get { return new Style { NameLocal = story.ParaAt(start).StyleName }; } set { var n = value is Style ? ((Style)value).NameLocal : Convert.ToString(value); story.SetParaFormat(start, end, p => p.StyleName = n); } }

        public WdParagraphAlignment Alignment { get { return ParagraphFormat.Alignment; } set { ParagraphFormat.Alignment = value; } }
        public int Bold { get { return Font.Bold; } set { Font.Bold = value; } }
        public int Italic { get { return Font.Italic; } set { Font.Italic = value; } }
        public WdColorIndex HighlightColorIndex
        {
            get { return start == end ? WdColorIndex.wdNoHighlight : story.Chars.Skip(start).Take(end - start).Select(c => c.Highlight).Distinct().Count() == 1 ? story.Chars[start].Highlight : (WdColorIndex)9999999; }
            set { story.SetCharFormat(start, end, c => c.Highlight = value); }
        }
        public WdCharacterCase Case { get { string t = Text; return t == t.ToUpper() ? WdCharacterCase.wdUpperCase : t == t.ToLower() ? WdCharacterCase.wdLowerCase : WdCharacterCase.wdTitleWord; } set { string t = Text; if (value == WdCharacterCase.wdUpperCase) ReplaceKeepingFormat(t.ToUpper()); else if (value == WdCharacterCase.wdLowerCase) ReplaceKeepingFormat(t.ToLower()); } }

        internal void ReplaceKeepingFormat(string t)
        {
            for (int i = 0; i < t.Length && start + i < story.Length; i++) story.Text[start + i] = t[i];
        }

        public void SetRange(int Start, int End) { start = story.Clamp(Math.Min(Start, End)); end = story.Clamp(Math.Max(Start, End)); }
        public void Select() { story.Doc.Application.Selection.SetTo(story, start, end); }
        public bool InRange(Range r) { return r != null && r.story == story && start >= r.start && end <= r.end; }
        public bool InStory(Range r) { return r != null && r.story == story; }

        public void Collapse(object Direction = null)
        {
            // Collapsed to its end, a range that ends the story stands before the story's last mark, as in Word.
            if (ToInt(Direction, (int)WdCollapseDirection.wdCollapseStart) == (int)WdCollapseDirection.wdCollapseEnd) start = end = end == story.Length && end > start ? end - 1 : end; else end = start;
        }
        public void Collapse(ref object Direction) { Collapse(Direction); }

        public void InsertBefore(string Text)
        {
            story.Insert(start, Text, this);
            end += (Text ?? "").Length;
        }
        public void InsertAfter(string Text)
        {
            int at = end;
            // Text inserted after a range that ends the story goes before the story's last mark.
            if (at == story.Length && at > 0) at--;
            story.Insert(at, Text, this);
            end = at + (Text ?? "").Length;
            if (start > end) start = end;
        }
        public void InsertParagraphAfter() { InsertAfter("\r"); }
        public void InsertParagraphBefore() { InsertBefore("\r"); }
        public void InsertParagraph() { Text = "\r"; }
        public void InsertBreak(object Type = null)
        {
            int t = ToInt(Type, (int)WdBreakType.wdPageBreak);
            if (t == (int)WdBreakType.wdLineBreak) { Text = "\v"; return; }
            Text = "\f";
            if (t == (int)WdBreakType.wdSectionBreakNextPage || t == (int)WdBreakType.wdSectionBreakContinuous)
                story.Doc.AddSectionBreak(start);
            Collapse(WdCollapseDirection.wdCollapseEnd);
        }
        public void InsertBreak(ref object Type) { InsertBreak(Type); }
        public void InsertFile(string FileName, object Range = null, object ConfirmConversions = null, object Link = null, object Attachment = null)
        {
            var src = Documents.Load(story.Doc.Application, FileName, false);
            story.Doc.InsertStory(this, src.MainStory);
        }
        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment) { InsertFile(FileName, Range, ConfirmConversions, Link, Attachment); }
        public void InsertXML(string XML, object Transform = null) { Text = Regex.Replace(XML ?? "", "<[^>]+>", ""); }

        public object Delete(object Unit = null, object Count = null)
        {
            if (start == end)
            {
                if (end < story.Length - 1) story.Delete(start, start + 1);
                return 1;
            }
            story.Delete(start, end);
            story.Doc.SyncBoundControls(story, start, start);
            return 1;
        }

        public int MoveEnd(object Unit = null, object Count = null)
        {
            int n = ToInt(Count, 1);
            int u = ToInt(Unit, (int)WdUnits.wdCharacter);
            int old = end;
            if (u == (int)WdUnits.wdParagraph) { for (int i = 0; i < Math.Abs(n); i++) end = n > 0 ? story.ParaEnd(end) : story.ParaStart(Math.Max(0, end - 1)); }
            else if (u == (int)WdUnits.wdStory) end = n > 0 ? story.Length : 0;
            else end = story.Clamp(end + n);
            if (start > end) start = end;
            return end - old;
        }
        public int MoveStart(object Unit = null, object Count = null)
        {
            int n = ToInt(Count, 1);
            int u = ToInt(Unit, (int)WdUnits.wdCharacter);
            int old = start;
            if (u == (int)WdUnits.wdParagraph) { for (int i = 0; i < Math.Abs(n); i++) start = n > 0 ? story.ParaEnd(start) : story.ParaStart(Math.Max(0, start - 1)); }
            else if (u == (int)WdUnits.wdStory) start = n > 0 ? story.Length : 0;
            else start = story.Clamp(start + n);
            if (end < start) end = start;
            return start - old;
        }
        public int MoveEndUntil(object Cset, object Count = null)
        {
            string set = Convert.ToString(Cset); int old = end;
            while (end < story.Length && set.IndexOf(story.Text[end]) < 0) end++;
            return end - old;
        }
        public int MoveStartWhile(object Cset, object Count = null)
        {
            string set = Convert.ToString(Cset); int old = start;
            while (start < end && set.IndexOf(story.Text[start]) >= 0) start++;
            return start - old;
        }
        public int MoveEndWhile(object Cset, object Count = null)
        {
            string set = Convert.ToString(Cset); int old = end;
            int n = ToInt(Count, 1073741823);
            if (n < 0) while (end > start && set.IndexOf(story.Text[end - 1]) >= 0) end--;
            else while (end < story.Length && set.IndexOf(story.Text[end]) >= 0) end++;
            return end - old;
        }
        public int Move(object Unit = null, object Count = null) { Collapse(ToInt(Count, 1) > 0 ? WdCollapseDirection.wdCollapseEnd : WdCollapseDirection.wdCollapseStart); int n = ToInt(Count, 1); start = end = story.Clamp(start + (n > 0 ? n - 1 : n + 1)); return n; }
        public void Expand(object Unit = null) { int u = ToInt(Unit, (int)WdUnits.wdWord); if (u == (int)WdUnits.wdParagraph) { start = story.ParaStart(start); end = story.ParaEnd(Math.Max(start, end - 1)); } else if (u == (int)WdUnits.wdStory) { start = 0; end = story.Length; } }

        public object get_Information(WdInformation Type)
        {
            switch (Type)
            {
                case WdInformation.wdWithInTable: return story.Doc.TableAt(story, start) != null;
                case WdInformation.wdNumberOfPagesInDocument: return story.Doc.ComputeStatistics(WdStatistic.wdStatisticPages);
            }
            int page; float x, y, left, top;
            story.Locate(Type == WdInformation.wdActiveEndPageNumber ? Math.Max(start, end - 1) : start, out page, out x, out y, out left, out top);
            if (story.Type != WdStoryType.wdMainTextStory && Type == WdInformation.wdActiveEndPageNumber) return 1;
            switch (Type)
            {
                case WdInformation.wdActiveEndPageNumber: return page;
                case WdInformation.wdHorizontalPositionRelativeToPage: return left + x;
                case WdInformation.wdHorizontalPositionRelativeToTextBoundary: return x;
                case WdInformation.wdVerticalPositionRelativeToPage: return y;
            }
            return 0;
        }

        public int ComputeStatistics(WdStatistic Statistic)
        {
            if (Statistic == WdStatistic.wdStatisticPages) return story.PageOf(Math.Max(start, end - 1)) - story.PageOf(start) + 1;
            if (Statistic == WdStatistic.wdStatisticWords) return Regex.Matches(Text, @"\w+").Count;
            if (Statistic == WdStatistic.wdStatisticParagraphs) return Paragraphs.Count;
            return Text.Length;
        }
        public void ConvertToTable(object Separator = null, object NumRows = null, object NumColumns = null) { }
        public void Copy() { }
        public void Paste() { }
        public void WholeStory() { start = 0; end = story.Length; }
        public override string ToString() { return Text; }
    }

    /// <summary>The font of a range: reads the common value of its characters (9999999 or "" when mixed), writes them all.</summary>
    public class Font
    {
        private readonly Story story; private readonly int s, e;
        internal Font(Story story, int s, int e) { this.story = story; this.s = s; this.e = e; }
        public Font() { story = null; }

        private IEnumerable<CharFormat> Formats
        {
            get
            {
                if (story == null) return new CharFormat[0];
                if (s == e) return new[] { story.Chars[Math.Max(0, Math.Min(s > 0 ? s - 1 : s, story.Chars.Count - 1))] };
                // Paragraph and cell marks are left out when the range has other characters.
                var list = new List<CharFormat>();
                for (int i = s; i < e && i < story.Length; i++) { char c = story.Text[i]; if (c != '\r' && c != '\a') list.Add(story.Chars[i]); }
                if (list.Count == 0) for (int i = s; i < e && i < story.Length; i++) list.Add(story.Chars[i]);
                return list;
            }
        }
        private T Get<T>(Func<CharFormat, T> f, T mixed) { var v = Formats.Select(f).Distinct().ToList(); return v.Count == 1 ? v[0] : v.Count == 0 ? default(T) : mixed; }
        private void Set(Action<CharFormat> a) { if (story == null) return; if (s == e) return; story.SetCharFormat(s, e, a); }

        public string Name { get { return Get(c => c.Name, ""); } set { Set(c => c.Name = value); } }
        public string NameAscii { get { return Name; } set { Name = value; } }
        public string NameOther { get { return Name; } set { Name = value; } }
        public string NameBi { get { return Name; } set { Name = value; } }
        public float Size { get { return Get(c => c.Size, 9999999f); } set { Set(c => c.Size = value); } }
        public int Bold { get { return Get(c => c.Bold, 9999999); } set { Set(c => c.Bold = value != 0 ? -1 : 0); } }
        public int Italic { get { return Get(c => c.Italic, 9999999); } set { Set(c => c.Italic = value != 0 ? -1 : 0); } }
        public int AllCaps { get { return Get(c => c.AllCaps, 9999999); } set { Set(c => c.AllCaps = value != 0 ? -1 : 0); } }
        public int Superscript { get { return Get(c => c.Superscript, 9999999); } set { Set(c => c.Superscript = value != 0 ? -1 : 0); } }
        public int Subscript { get { return Get(c => c.Subscript, 9999999); } set { Set(c => c.Subscript = value != 0 ? -1 : 0); } }
        public int Hidden { get { return Get(c => c.Hidden, 9999999); } set { Set(c => c.Hidden = value != 0 ? -1 : 0); } }
        public WdUnderline Underline { get { return Get(c => c.Underline, (WdUnderline)9999999); } set { Set(c => c.Underline = value); } }
        public WdColor Color { get { return Get(c => c.Color, (WdColor)9999999); } set { Set(c => c.Color = value); } }
        public WdColorIndex ColorIndex { get { return Color == WdColor.wdColorRed ? WdColorIndex.wdRed : WdColorIndex.wdAuto; } set { Color = value == WdColorIndex.wdRed ? WdColor.wdColorRed : WdColor.wdColorAutomatic; } }
        public float Spacing { get { return Get(c => c.Spacing, 9999999f); } set { Set(c => c.Spacing = value); } }
        public int Scaling { get { return (int)Get(c => c.Scaling, 9999999f); } set { Set(c => c.Scaling = value); } }
        public void Reset() { Set(c => { var d = new CharFormat(); c.Name = d.Name; c.Size = d.Size; c.Bold = 0; c.Italic = 0; c.Underline = d.Underline; c.Color = d.Color; c.AllCaps = 0; }); }
        internal void CopyTo(Story st, int a, int b) { var f = Formats.FirstOrDefault(); if (f != null) st.SetCharFormat(a, b, c => { var n = f.Clone(); c.Name = n.Name; c.Size = n.Size; c.Bold = n.Bold; c.Italic = n.Italic; c.Underline = n.Underline; c.Color = n.Color; }); }
    }

    public class ParagraphFormat
    {
        private readonly Story story; private readonly int s, e;
        internal ParagraphFormat(Story story, int s, int e) { this.story = story; this.s = s; this.e = e; }
        private T Get<T>(Func<ParaFormat, T> f, T mixed) { var v = story.ParagraphSpans(s, Math.Max(s, e)).Select(sp => f(story.ParaAt(sp[0]))).Distinct().ToList(); return v.Count == 1 ? v[0] : mixed; }
        private void Set(Action<ParaFormat> a) { story.SetParaFormat(s, e, a); }

        public WdParagraphAlignment Alignment { get { return Get(p => p.Alignment, (WdParagraphAlignment)9999999); } set { Set(p => p.Alignment = value); } }
        public float LeftIndent { get { return Get(p => p.LeftIndent, 9999999f); } set { Set(p => p.LeftIndent = value); } }
        public float RightIndent { get { return Get(p => p.RightIndent, 9999999f); } set { Set(p => p.RightIndent = value); } }
        public float FirstLineIndent { get { return Get(p => p.FirstLineIndent, 9999999f); } set { Set(p => p.FirstLineIndent = value); } }
        public float SpaceBefore { get { return Get(p => p.SpaceBefore, 9999999f); } set { Set(p => { p.SpaceBefore = value; p.LineUnitBefore = 0; }); } }
        public float SpaceAfter { get { return Get(p => p.SpaceAfter, 9999999f); } set { Set(p => { p.SpaceAfter = value; p.LineUnitAfter = 0; }); } }
        public float CharacterUnitFirstLineIndent { get { return 0; } set { if (value != 0) FirstLineIndent = value * 6f; } }
        public float LineUnitBefore { get { return Get(p => p.LineUnitBefore, 9999999); } set { Set(p => p.LineUnitBefore = (int)value); } }
        public float LineUnitAfter { get { return Get(p => p.LineUnitAfter, 9999999); } set { Set(p => p.LineUnitAfter = (int)value); } }
        public float LineSpacing { get { return Get(p => p.LineSpacing, 9999999f); } set { Set(p => p.LineSpacing = value); } }
        public WdLineSpacing LineSpacingRule
        {
            get { return Get(p => p.LineSpacingRule, (WdLineSpacing)9999999); }
            set { Set(p => { p.LineSpacingRule = value; if (value == WdLineSpacing.wdLineSpaceSingle) p.LineSpacing = 12f; else if (value == WdLineSpacing.wdLineSpaceDouble) p.LineSpacing = 24f; else if (value == WdLineSpacing.wdLineSpace1pt5) p.LineSpacing = 18f; }); }
        }
        public int KeepWithNext { get { return Get(p => p.KeepWithNext, 9999999); } set { Set(p => p.KeepWithNext = value); } }
        public int KeepTogether { get { return Get(p => p.KeepTogether, 9999999); } set { Set(p => p.KeepTogether = value); } }
        public int WidowControl { get { return Get(p => p.WidowControl, 9999999); } set { Set(p => p.WidowControl = value); } }
        public Borders Borders { get { return new Borders(); } }
        public Shading Shading { get { return new Shading(); } }
        public TabStops TabStops { get { return new TabStops(); } }
        public void Reset() { Set(p => { var d = new ParaFormat(); p.Alignment = d.Alignment; p.LeftIndent = 0; p.RightIndent = 0; p.FirstLineIndent = 0; p.SpaceBefore = 0; p.SpaceAfter = 0; p.LineSpacingRule = d.LineSpacingRule; p.LineSpacing = d.LineSpacing; }); }
        internal void CopyTo(Story st, int a, int b) { var f = story.ParaAt(s).Clone(); st.SetParaFormat(a, b, p => { p.Alignment = f.Alignment; p.LeftIndent = f.LeftIndent; p.RightIndent = f.RightIndent; p.FirstLineIndent = f.FirstLineIndent; p.SpaceBefore = f.SpaceBefore; p.SpaceAfter = f.SpaceAfter; p.LineSpacing = f.LineSpacing; p.LineSpacingRule = f.LineSpacingRule; }); }
    }

    public class Paragraph
    {
        private readonly Range range;
        internal Paragraph(Story story, int s, int e) { range = new Range(story, s, e); }
        public Range Range { get { return range; } }
        public ParagraphFormat Format { get { return range.ParagraphFormat; } set { range.ParagraphFormat = value; } }
        public WdParagraphAlignment Alignment { get { return Format.Alignment; } set { Format.Alignment = value; } }
        public float LeftIndent { get { return Format.LeftIndent; } set { Format.LeftIndent = value; } }
        public float RightIndent { get { return Format.RightIndent; } set { Format.RightIndent = value; } }
        public float FirstLineIndent { get { return Format.FirstLineIndent; } set { Format.FirstLineIndent = value; } }
        public float SpaceBefore { get { return Format.SpaceBefore; } set { Format.SpaceBefore = value; } }
        public float SpaceAfter { get { return Format.SpaceAfter; } set { Format.SpaceAfter = value; } }
        public float LineSpacing { get { return Format.LineSpacing; } set { Format.LineSpacing = value; } }
        public WdLineSpacing LineSpacingRule { get { return Format.LineSpacingRule; } set { Format.LineSpacingRule = value; } }
        public int KeepWithNext { get { return Format.KeepWithNext; } set { Format.KeepWithNext = value; } }
        public int KeepTogether { get { return Format.KeepTogether; } set { Format.KeepTogether = value; } }
        public object Style { get { return range.Style; } set { range.Style = value; } }
        public int OutlineLevel { get { return 10; } set { } }
        public Paragraph Next(object Count = null) { int e = range.End; return e < range.story.Length ? new Paragraph(range.story, e, range.story.ParaEnd(e)) : null; }
        public Paragraph Previous(object Count = null) { int s = range.Start; return s > 0 ? new Paragraph(range.story, range.story.ParaStart(s - 1), s) : null; }
        public void Indent() { LeftIndent += 36f; }
        public void Outdent() { LeftIndent = Math.Max(0, LeftIndent - 36f); }
    }

    /// <summary>The paragraphs of a span, built from its text each time it is asked for.</summary>
    public class Paragraphs : IEnumerable
    {
        private readonly Story story; private readonly List<int[]> spans;
        internal Paragraphs(Story story, int s, int e)
        {
            this.story = story;
            spans = story.ParagraphSpans(s, e);
            // A collapsed range that sits between paragraphs belongs to the one that follows.
            if (spans.Count == 0) spans.Add(new[] { story.ParaStart(s), story.ParaEnd(s) });
        }
        public int Count { get { return spans.Count; } }
        public Paragraph this[int index] { get { var sp = spans[index - 1]; return new Paragraph(story, sp[0], sp[1]); } }
        public Paragraph First { get { return this[1]; } }
        public Paragraph Last { get { return this[Count]; } }
        // With a range the new blank paragraph goes before it; without one it becomes the last paragraph.
        public Paragraph Add(object Range = null) { var r = Range as Range; int at = r != null ? r.Start : story.Length - 1; story.Insert(at, "\r"); int p = r != null ? at : at + 1; return new Paragraph(story, story.ParaStart(p), story.ParaEnd(p)); }
        public WdParagraphAlignment Alignment { get { return new ParagraphFormat(story, spans[0][0], spans[spans.Count - 1][1]).Alignment; } set { new ParagraphFormat(story, spans[0][0], spans[spans.Count - 1][1]).Alignment = value; } }
        public ParagraphFormat Format { get { return new ParagraphFormat(story, spans[0][0], spans[spans.Count - 1][1]); } }
        // All paragraphs are made before the first is handed out, so (as in Word) each one follows the edits made to those before it.
        public IEnumerator GetEnumerator() { foreach (var p in spans.Select(sp => new Paragraph(story, sp[0], sp[1])).ToList()) yield return p; }
    }

    /// <summary>Words (runs of letters or digits with their trailing spaces, or single other characters), or sentences.</summary>
    public class Words : IEnumerable
    {
        private readonly List<Range> items = new List<Range>();
        internal Words(Story story, int s, int e, bool sentences = false)
        {
            string t = story.Text.ToString(s, e - s);
            var rx = sentences ? new Regex(@"[^.!?\r]+[.!?]*\s*|\r") : new Regex(@"[\w]+ *|[^\w\s] *|\s");
            foreach (Match m in rx.Matches(t)) items.Add(new Range(story, s + m.Index, s + m.Index + m.Length));
        }
        public int Count { get { return items.Count; } }
        public Range this[int index] { get { return items[index - 1]; } }
        public Range First { get { return items.Count > 0 ? items[0] : null; } }
        public Range Last { get { return items.Count > 0 ? items[items.Count - 1] : null; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class Characters : IEnumerable
    {
        private readonly Story story; private readonly int s, e;
        internal Characters(Story story, int s, int e) { this.story = story; this.s = s; this.e = e; }
        public int Count { get { return e - s; } }
        public Range this[int index] { get { return new Range(story, s + index - 1, s + index); } }
        public Range First { get { return this[1]; } }
        public Range Last { get { return this[Count]; } }
        public IEnumerator GetEnumerator() { for (int i = s; i < e; i++) yield return new Range(story, i, i + 1); }
    }

    public class ListFormat
    {
        private readonly Story story; private readonly int s, e;
        internal ListFormat(Story story, int s, int e) { this.story = story; this.s = s; this.e = e; }
        public string ListString { get { return story.ParaAt(s).ListString; } }
        public int ListType { get { return string.IsNullOrEmpty(ListString) ? 0 : 3; } }
        public int ListLevelNumber { get { return 1; } set { } }
        public void RemoveNumbers(object NumberType = null) { story.SetParaFormat(s, e, p => p.ListString = ""); }
        public void ConvertNumbersToText(object NumberType = null)
        {
            foreach (var sp in story.ParagraphSpans(s, e).ToArray())
            {
                string ls = story.ParaAt(sp[0]).ListString;
                if (string.IsNullOrEmpty(ls)) continue;
                story.SetParaFormat(sp[0], sp[0], p => p.ListString = "");
                story.Insert(sp[0], ls + "\t");
            }
        }
    }

    /// <summary>Find and replace over the story text, with Word's wildcards translated to a regular expression.</summary>
    public class Find
    {
        private readonly Range owner;
        private bool searched;
        internal Find(Range owner) { this.owner = owner; Replacement = new Replacement(); }
        public string Text { get; set; } = "";
        public Replacement Replacement { get; private set; }
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool MatchWildcards { get; set; }
        public bool MatchSoundsLike { get; set; }
        public bool MatchAllWordForms { get; set; }
        public bool MatchDiacritics { get; set; }
        public bool Forward { get; set; } = true;
        public WdFindWrap Wrap { get; set; } = WdFindWrap.wdFindStop;
        public bool Format { get; set; }
        public bool Found { get; private set; }
        public int Highlight { get; set; } = 9999999;
        public Font Font { get { return new Font(); } }
        public void ClearFormatting() { Format = false; }

        internal Regex BuildRegex(string pattern, bool wildcards, bool matchCase, bool wholeWord)
        {
            string rx;
            if (wildcards)
            {
                rx = pattern.Replace("\\(", "\u0001").Replace("\\)", "\u0002");
                rx = Regex.Replace(rx, @"\{(\d*),(\d*)\}", m => "{" + (m.Groups[1].Value == "" ? "0" : m.Groups[1].Value) + "," + m.Groups[2].Value + "}");
                var sb = new System.Text.StringBuilder();
                for (int i = 0; i < rx.Length; i++)
                {
                    char c = rx[i];
                    if (c == '\\' && i + 1 < rx.Length) { sb.Append(Regex.Escape(rx[++i].ToString())); continue; }
                    if (c == '?') sb.Append('.');
                    else if (c == '*') sb.Append(".*?");
                    else if (c == '@') sb.Append('+');
                    else if (c == '<') sb.Append(@"\b(?=\w)");
                    else if (c == '>') sb.Append(@"\b(?<=\w)");
                    else if (c == '[') { int j = rx.IndexOf(']', i); string set = rx.Substring(i + 1, j - i - 1); sb.Append('[').Append(set.StartsWith("!") ? "^" + set.Substring(1) : set).Append(']'); i = j; }
                    else if (c == '{') { int j = rx.IndexOf('}', i); sb.Append(rx.Substring(i, j - i + 1)); i = j; }
                    else if (c == '(' || c == ')') sb.Append(c);
                    else if (c == '\u0001') sb.Append(@"\(");
                    else if (c == '\u0002') sb.Append(@"\)");
                    else sb.Append(Regex.Escape(c.ToString()));
                }
                rx = sb.ToString();
            }
            else
            {
                rx = Regex.Escape(pattern.Replace("^p", "\r").Replace("^t", "\t").Replace("^l", "\v").Replace("^m", "\f").Replace("^w", " "));
                if (wholeWord) rx = @"(?<!\w)" + rx + @"(?!\w)";
            }
            return new Regex(rx, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
        }

        public bool Execute(object FindText = null, object MatchCase = null, object MatchWholeWord = null, object MatchWildcards = null,
            object MatchSoundsLike = null, object MatchAllWordForms = null, object Forward = null, object Wrap = null, object Format = null,
            object ReplaceWith = null, object Replace = null, object MatchKashida = null, object MatchDiacritics = null,
            object MatchAlefHamza = null, object MatchControl = null)
        {
            if (FindText is string) Text = (string)FindText;
            if (MatchCase != null && !(MatchCase is Missing)) this.MatchCase = Convert.ToBoolean(MatchCase);
            if (MatchWholeWord != null && !(MatchWholeWord is Missing)) this.MatchWholeWord = Convert.ToBoolean(MatchWholeWord);
            if (MatchWildcards != null && !(MatchWildcards is Missing)) this.MatchWildcards = Convert.ToBoolean(MatchWildcards);
            if (Forward != null && !(Forward is Missing)) this.Forward = Convert.ToBoolean(Forward);
            if (Wrap != null && !(Wrap is Missing)) this.Wrap = (WdFindWrap)Convert.ToInt32(Wrap);
            if (ReplaceWith is string) Replacement.Text = (string)ReplaceWith;
            int replace = Range.ToInt(Replace, (int)WdReplace.wdReplaceNone);
            var story = owner.story;
            var rx = BuildRegex(Text ?? "", this.MatchWildcards, this.MatchCase, this.MatchWholeWord);
            string all = story.Text.ToString();
            string repl = Replacement.Text ?? "";
            if (replace == (int)WdReplace.wdReplaceAll)
            {
                int s = owner.Start, e = owner.End;
                if (s == e) { s = 0; e = story.Length; }
                var matches = rx.Matches(all.Substring(s, e - s)).Cast<Match>().Where(m => m.Length > 0).ToList();
                for (int i = matches.Count - 1; i >= 0; i--)
                {
                    var m = matches[i];
                    string with = this.MatchWildcards ? Regex.Replace(repl, @"\\(\d)", x => m.Groups[int.Parse(x.Groups[1].Value)].Value) : repl.Replace("^p", "\r").Replace("^&", m.Value);
                    story.Replace(s + m.Index, s + m.Index + m.Length, with, null);
                    if (Replacement.Highlight != 9999999 && Replacement.Highlight != 0) story.SetCharFormat(s + m.Index, s + m.Index + with.Length, c => c.Highlight = WdColorIndex.wdYellow);
                }
                Found = matches.Count > 0;
                return Found;
            }
            int from, to;
            if (searched || owner.Start == owner.End) { from = this.Forward ? owner.End : 0; to = this.Forward ? story.Length : owner.Start; }
            else { from = owner.Start; to = owner.End; }
            Match hit = null;
            if (this.Forward)
            {
                var m = rx.Match(all, from);
                while (m.Success && m.Length == 0) m = m.NextMatch();
                if (m.Success && m.Index + m.Length <= to) hit = m;
            }
            else foreach (Match m in rx.Matches(all.Substring(0, to))) if (m.Length > 0 && m.Index >= from) hit = m;
            if (hit == null && this.Wrap == WdFindWrap.wdFindContinue && from > 0)
                hit = rx.Matches(all.Substring(0, from)).Cast<Match>().FirstOrDefault(m => m.Length > 0);
            Found = hit != null;
            if (!Found) return false;
            searched = true;
            owner.SetRange(hit.Index, hit.Index + hit.Length);
            if (owner is Selection) { }
            if (replace == (int)WdReplace.wdReplaceOne) { owner.Text = repl; }
            return true;
        }

        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl)
        {
            return Execute(FindText, MatchCase, MatchWholeWord, MatchWildcards, MatchSoundsLike, MatchAllWordForms, Forward, Wrap, Format, ReplaceWith, Replace, MatchKashida, MatchDiacritics, MatchAlefHamza, MatchControl);
        }
    }

    public class Replacement
    {
        public string Text { get; set; } = "";
        public int Highlight { get; set; } = 9999999;
        public Font Font { get { return new Font(); } }
        public void ClearFormatting() { Highlight = 9999999; }
    }

    public class Borders : IEnumerable
    {
        private readonly Dictionary<WdBorderType, Border> items = new Dictionary<WdBorderType, Border>();
        public int Enable
        {
            get { return items.Values.Any(b => b.Visible) ? -1 : 0; }
            set { foreach (WdBorderType t in new[] { WdBorderType.wdBorderTop, WdBorderType.wdBorderLeft, WdBorderType.wdBorderBottom, WdBorderType.wdBorderRight, WdBorderType.wdBorderHorizontal, WdBorderType.wdBorderVertical }) this[t].Visible = value != 0; }
        }
        public WdLineStyle InsideLineStyle { get; set; }
        public WdLineStyle OutsideLineStyle { get; set; }
        public Border this[WdBorderType index] { get { Border b; if (!items.TryGetValue(index, out b)) items[index] = b = new Border(); return b; } }
        public IEnumerator GetEnumerator() { return items.Values.GetEnumerator(); }
    }

    public class Border
    {
        public WdLineStyle LineStyle { get; set; }
        public WdLineWidth LineWidth { get; set; } = WdLineWidth.wdLineWidth050pt;
        public WdColor Color { get; set; } = WdColor.wdColorAutomatic;
        public bool Visible { get { return LineStyle != WdLineStyle.wdLineStyleNone; } set { LineStyle = value ? WdLineStyle.wdLineStyleSingle : WdLineStyle.wdLineStyleNone; } }
    }

    public class Shading
    {
        public WdColor BackgroundPatternColor { get; set; } = WdColor.wdColorAutomatic;
        public WdColor ForegroundPatternColor { get; set; } = WdColor.wdColorAutomatic;
    }

    public class TabStops
    {
        public void ClearAll() { }
        public object Add(float Position, object Alignment = null, object Leader = null) { return null; }
    }
}
