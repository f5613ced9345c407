// Stand-in for Microsoft Word: floating shapes (with their text frame as a story of its own), inline
// pictures (one '/' character in the text, as Word shows them), fields and bookmarks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class Shapes : IEnumerable
    {
        private readonly Story story;
        internal Shapes(Story story) { this.story = story; }
        public int Count { get { return story.Shapes.Count; } }
        public Shape this[object index] { get { return index is string ? story.Shapes.First(s => s.Name == (string)index) : story.Shapes[Convert.ToInt32(index) - 1]; } }

        private Shape Add(MsoShapeType type, float left, float top, float width, float height, object anchor)
        {
            var a = anchor as Range;
            int at = a != null && a.story == story ? a.Start : 0;
            var s = new Shape(story, at, type) { Left = left, Top = top, Width = width, Height = height };
            s.Name = type + " " + (story.Shapes.Count + 1);
            story.Shapes.Add(s);
            return s;
        }
        public Shape AddShape(int Type, float Left, float Top, float Width, float Height, object Anchor = null) { var s = Add(MsoShapeType.msoAutoShape, Left, Top, Width, Height, Anchor); s.AutoShapeType = Type; return s; }
        public Shape AddShape(int Type, float Left, float Top, float Width, float Height, ref object Anchor) { return AddShape(Type, Left, Top, Width, Height, Anchor); }
        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height, object Anchor = null) { return Add(MsoShapeType.msoTextBox, Left, Top, Width, Height, Anchor); }
        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height, ref object Anchor) { return AddTextbox(Orientation, Left, Top, Width, Height, Anchor); }
        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY, object Anchor = null) { return Add(MsoShapeType.msoLine, BeginX, BeginY, Math.Abs(EndX - BeginX), Math.Abs(EndY - BeginY), Anchor); }
        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY, ref object Anchor) { return AddLine(BeginX, BeginY, EndX, EndY, Anchor); }
        public Shape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Left = null, object Top = null, object Width = null, object Height = null, object Anchor = null)
        {
            if (!System.IO.File.Exists(FileName)) throw new System.Runtime.InteropServices.COMException("The file could not be found: " + FileName);
            float w = 100, h = 100;
            try { using (var img = System.Drawing.Image.FromFile(FileName)) { w = img.Width * 72f / 96f; h = img.Height * 72f / 96f; } } catch { }
            var s = Add(MsoShapeType.msoPicture, Convert.ToSingle(Left ?? 0f), Convert.ToSingle(Top ?? 0f), Width == null ? w : Convert.ToSingle(Width), Height == null ? h : Convert.ToSingle(Height), Anchor);
            s.PictureFile = FileName;
            return s;
        }
        public ShapeRange Range(object Index) { return new ShapeRange(new List<Shape> { this[Index] }); }
        public IEnumerator GetEnumerator() { return story.Shapes.ToList().GetEnumerator(); }
    }

    public class ShapeRange : IEnumerable
    {
        private readonly List<Shape> list;
        internal ShapeRange(List<Shape> list) { this.list = list; }
        public int Count { get { return list.Count; } }
        public Shape this[object index] { get { return list[Convert.ToInt32(index) - 1]; } }
        public void Delete() { foreach (var s in list) s.Delete(); }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class Shape
    {
        private readonly Story story;
        internal readonly Range anchor;
        private TextFrame textFrame;
        internal Shape(Story story, int at, MsoShapeType type)
        {
            this.story = story; Type = type;
            anchor = new Range(story, story.ParaStart(at), story.ParaStart(at));
            WrapFormat = new WrapFormat(); Fill = new FillFormat(); Line = new LineFormat(); Shadow = new ShadowFormat();
        }
        internal string PictureFile;
        public MsoShapeType Type { get; private set; }
        public int AutoShapeType { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string AlternativeText { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public int ZOrderPosition { get { return story.Shapes.IndexOf(this) + 1; } }
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public MsoTriState LockAspectRatio { get; set; }
        public int LayoutInCell { get; set; }
        public int LockAnchor { get; set; }
        public WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; } = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn;
        public WdRelativeVerticalPosition RelativeVerticalPosition { get; set; } = WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph;
        public Range Anchor { get { return anchor.Duplicate; } }
        public WrapFormat WrapFormat { get; private set; }
        public FillFormat Fill { get; private set; }
        public LineFormat Line { get; private set; }
        public ShadowFormat Shadow { get; private set; }
        public ReflectionFormat Reflection { get; } = new ReflectionFormat();
        public GlowFormat Glow { get; } = new GlowFormat();
        public SoftEdgeFormat SoftEdge { get; } = new SoftEdgeFormat();
        public ThreeDFormat ThreeD { get; } = new ThreeDFormat();
        public TextFrame TextFrame { get { return textFrame ?? (textFrame = new TextFrame(story.Doc)); } }
        public void Delete() { story.Shapes.Remove(this); }
        public void Select(object Replace = null) { }
        public void IncrementTop(float Increment) { Top += Increment; }
        public void IncrementLeft(float Increment) { Left += Increment; }
        public InlineShape ConvertToInlineShape() { var s = story.Doc.AddInlineShape(anchor.story, anchor.Start, PictureFile); s.Width = Width; s.Height = Height; Delete(); return s; }
    }

    public class TextFrame
    {
        private readonly Story story;
        internal TextFrame(Document doc) { story = new Story(doc, WdStoryType.wdTextFrameStory); }
        public Range TextRange { get { return new Range(story, 0, story.Length); } }
        public int HasText { get { return story.Length > 1 ? -1 : 0; } }
        public float MarginTop { get; set; } = 3.6f;
        public float MarginBottom { get; set; } = 3.6f;
        public float MarginLeft { get; set; } = 7.2f;
        public float MarginRight { get; set; } = 7.2f;
        public MsoVerticalAnchor VerticalAnchor { get; set; } = MsoVerticalAnchor.msoAnchorTop;
        public int AutoSize { get; set; }
        public int WordWrap { get; set; } = -1;
    }

    public class WrapFormat
    {
        public WdWrapType Type { get; set; } = WdWrapType.wdWrapNone;
        public int Side { get; set; }
        public float DistanceTop { get; set; }
        public float DistanceBottom { get; set; }
        public float DistanceLeft { get; set; }
        public float DistanceRight { get; set; }
        public int AllowOverlap { get; set; } = -1;
    }

    public class ColorFormat
    {
        public int RGB { get; set; }
        public int ObjectThemeColor { get; set; }
    }

    public class FillFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public ColorFormat ForeColor { get; } = new ColorFormat { RGB = 0xFFFFFF };
        public ColorFormat BackColor { get; } = new ColorFormat();
        public float Transparency { get; set; }
        public void Solid() { Visible = MsoTriState.msoTrue; }
    }

    public class LineFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public ColorFormat ForeColor { get; } = new ColorFormat();
        public float Weight { get; set; } = 0.75f;
        public float Transparency { get; set; }
        public MsoLineDashStyle DashStyle { get; set; } = MsoLineDashStyle.msoLineSolid;
    }

    public class ShadowFormat
    {
        public MsoTriState Visible { get; set; }
        public float Blur { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float Transparency { get; set; }
    }
    public class ReflectionFormat { public MsoReflectionType Type { get; set; } }
    public class GlowFormat { public float Radius { get; set; } }
    public class SoftEdgeFormat { public MsoSoftEdgeType Type { get; set; } }
    public class ThreeDFormat { public MsoTriState Visible { get; set; } }

    public class InlineShapes : IEnumerable
    {
        private readonly Story story; private readonly int s, e;
        internal InlineShapes(Story story, int s, int e) { this.story = story; this.s = s; this.e = e; }
        private List<InlineShape> List { get { return story.Doc.inlineShapes.Where(x => x.range.story == story && x.range.Start >= s && x.range.Start < Math.Max(e, s + 1)).OrderBy(x => x.range.Start).ToList(); } }
        public int Count { get { return List.Count; } }
        public InlineShape this[int index] { get { return List[index - 1]; } }
        public InlineShape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Range = null)
        {
            if (!System.IO.File.Exists(FileName)) throw new System.Runtime.InteropServices.COMException("The file could not be found: " + FileName);
            var r = Range as Range;
            int at = r != null ? r.Start : s;
            var sel = story.Doc.Application.Selection;
            if (r == null && sel != null && sel.story == story) { at = sel.Start; if (sel.End > sel.Start) story.Delete(sel.Start, sel.End); }
            var shape = story.Doc.AddInlineShape(story, at, FileName);
            if (r == null && sel != null && sel.story == story) sel.SetRange(at + 1, at + 1);
            return shape;
        }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class InlineShape
    {
        internal readonly Range range;
        internal InlineShape(Story story, int at, string file)
        {
            range = new Range(story, at, at + 1);
            PictureFile = file;
            float w = 100, h = 100;
            try { using (var img = System.Drawing.Image.FromFile(file)) { w = img.Width * 72f / 96f; h = img.Height * 72f / 96f; } } catch { }
            Width = w; Height = h;
        }
        internal string PictureFile;
        private float width, height;
        public Range Range { get { return range.Duplicate; } }
        public MsoTriState LockAspectRatio { get; set; }
        public float Width { get { return width; } set { if (LockAspectRatio == MsoTriState.msoTrue && width > 0) height = height * value / width; width = value; } }
        public float Height { get { return height; } set { if (LockAspectRatio == MsoTriState.msoTrue && height > 0) width = width * value / height; height = value; } }
        public string AlternativeText { get; set; }
        public string Title { get; set; }
        public void Delete() { range.story.Doc.inlineShapes.Remove(this); range.story.Delete(range.Start, range.End); }
    }

    public class Fields : IEnumerable
    {
        private readonly Story story; private readonly int s, e;
        internal Fields(Story story, int s, int e) { this.story = story; this.s = s; this.e = e; }
        private List<Field> List { get { return story.Doc.fields.Where(f => f.story == story && f.result.Start >= s && f.result.Start <= e).OrderBy(f => f.result.Start).ToList(); } }
        public int Count { get { return List.Count; } }
        public Field this[int index] { get { return List[index - 1]; } }
        public Field Add(Range Range, object Type = null, object Text = null, object PreserveFormatting = null)
        {
            string code = Convert.ToString(Text ?? "");
            int t = Microsoft.Office.Interop.Word.Range.ToInt(Type, (int)WdFieldType.wdFieldEmpty);
            if (t == (int)WdFieldType.wdFieldPage) code = "PAGE " + code;
            else if (t == (int)WdFieldType.wdFieldNumPages) code = "NUMPAGES " + code;
            return story.Doc.AddField(Range.story, Range.Start, Range.End, code.Trim());
        }
        public int Update() { foreach (var f in List) f.Update(); return 0; }
        public void Unlink() { foreach (var f in List) f.Unlink(); }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Field
    {
        internal readonly Story story;
        internal readonly Range result;
        private string codeText;
        internal Field(Story story, int s, int e, string codeText)
        {
            this.story = story; this.codeText = codeText;
            result = new Range(story, s, e) { StickyStart = true, StickyEnd = true };
        }
        public Range Result { get { return result.Duplicate; } }
        public Range Code { get { var d = new Document(story.Doc.Application); d.MainStory.Insert(0, " " + codeText + " "); return d.Content; } }
        public WdFieldType Type { get { return codeText.StartsWith("PAGE") ? WdFieldType.wdFieldPage : codeText.StartsWith("NUMPAGES") ? WdFieldType.wdFieldNumPages : WdFieldType.wdFieldEmpty; } }
        public bool Update()
        {
            string v = Type == WdFieldType.wdFieldPage ? story.Doc.MainStory.PageOf(0).ToString() : Type == WdFieldType.wdFieldNumPages ? story.Doc.ComputeStatistics(WdStatistic.wdStatisticPages).ToString() : result.Text;
            if (v != result.Text) { story.Replace(result.Start, result.End, v, result); result.SetRange(result.Start, result.Start + v.Length); }
            return true;
        }
        public void Unlink() { story.Doc.fields.Remove(this); }
        public void Delete() { story.Doc.fields.Remove(this); story.Delete(result.Start, result.End); }
        public void Select() { result.Select(); }
    }

    public class Bookmarks : IEnumerable
    {
        private readonly Document doc;
        private readonly Dictionary<string, Bookmark> items = new Dictionary<string, Bookmark>(StringComparer.OrdinalIgnoreCase);
        internal Bookmarks(Document doc) { this.doc = doc; }
        public int Count { get { return items.Count; } }
        public bool Exists(string Name) { return items.ContainsKey(Name); }
        public Bookmark this[object index] { get { return items[Convert.ToString(index)]; } }
        public Bookmark Add(string Name, object Range = null)
        {
            var r = Range as Range ?? doc.Application.Selection.Range;
            var b = new Bookmark(this, Name, new Microsoft.Office.Interop.Word.Range(r.story, r.Start, r.End));
            items[Name] = b;
            return b;
        }
        public Bookmark Add(string Name, ref object Range) { return Add(Name, Range); }
        internal void Remove(string name) { items.Remove(name); }
        public IEnumerator GetEnumerator() { return items.Values.ToList().GetEnumerator(); }
    }

    public class Bookmark
    {
        private readonly Bookmarks owner; private readonly Range range;
        internal Bookmark(Bookmarks owner, string name, Range range) { this.owner = owner; Name = name; this.range = range; }
        public string Name { get; private set; }
        public Range Range { get { return range.Duplicate; } }
        public int Start { get { return range.Start; } }
        public int End { get { return range.End; } }
        public void Delete() { owner.Remove(Name); }
        public void Select() { range.Select(); }
    }
}
