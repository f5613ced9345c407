// Stand-in for Microsoft Word: tables over the story text. A table is a span of cells, each ending with
// "\r\a"; the table keeps how many cells each row has, and its rows, columns and cells are read from the span.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class Tables : IEnumerable
    {
        private readonly Story story;
        internal readonly List<Table> List;
        internal Tables(Story story, int s, int e)
        {
            this.story = story;
            List = story.Tables.Where(t => t.range.End > s && t.range.Start < e || (s == e && s >= t.range.Start && s < t.range.End))
                .OrderBy(t => t.range.Start).ToList();
        }
        public int Count { get { return List.Count; } }
        public Table this[int index] { get { return List[index - 1]; } }
        public Table Add(Range Range, int NumRows, int NumColumns, object DefaultTableBehavior = null, object AutoFitBehavior = null)
        {
            var t = story.Doc.CreateTable(Range.story, Range.Start, NumRows, NumColumns);
            Range.SetRange(t.range.Start, t.range.Start);
            return t;
        }
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior) { return Add(Range, NumRows, NumColumns, DefaultTableBehavior, AutoFitBehavior); }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Table
    {
        internal readonly Range range;
        internal readonly List<int> RowCounts;
        private readonly Dictionary<int, float> columnWidths = new Dictionary<int, float>();
        internal Table(Story story, int s, int e, List<int> rowCounts)
        {
            range = new Range(story, s, e) { StickyStart = true };
            RowCounts = rowCounts;
            Borders = new Borders();
            Shading = new Shading();
        }

        /// <summary>The cells in order, each as its span without the end-of-cell mark, read from the text.</summary>
        internal List<int[]> CellSpans()
        {
            var list = new List<int[]>();
            string t = range.story.Text.ToString(range.Start, range.End - range.Start);
            int from = 0;
            for (int i = 0; i + 1 < t.Length; i++)
                if (t[i] == '\r' && t[i + 1] == '\a') { list.Add(new[] { range.Start + from, range.Start + i }); from = i + 2; i++; }
            return list;
        }

        internal List<Cell> AllCells()
        {
            var spans = CellSpans();
            var cells = new List<Cell>();
            int k = 0;
            for (int r = 0; r < RowCounts.Count; r++)
                for (int c = 0; c < RowCounts[r]; c++, k++)
                    if (k < spans.Count) cells.Add(new Cell(this, r + 1, c + 1, spans[k]));
            return cells;
        }
        internal List<Cell> CellsIn(int s, int e) { return AllCells().Where(c => c.span[1] + 2 > s && c.span[0] <= Math.Max(s, e - 1)).ToList(); }
        internal float ColumnWidth(int col) { float w; return columnWidths.TryGetValue(col, out w) ? w : (range.story.PageSetupAt(range.Start).PageWidth - 180f) / Math.Max(1, RowCounts.DefaultIfEmpty(1).Max()); }
        internal void SetColumnWidth(int col, float w) { columnWidths[col] = w; }

        public Range Range { get { return range.Duplicate; } }
        public Cell Cell(int Row, int Column)
        {
            var c = AllCells().FirstOrDefault(x => x.RowIndex == Row && x.ColumnIndex == Column);
            if (c == null) throw new System.Runtime.InteropServices.COMException("The requested member of the collection does not exist.");
            return c;
        }
        public Rows Rows { get { return new Rows(this); } }
        public Columns Columns { get { return new Columns(this); } }
        public Borders Borders { get; set; }
        public Shading Shading { get; private set; }
        public bool AllowAutoFit { get; set; } = true;
        public bool Uniform { get { return RowCounts.Distinct().Count() <= 1; } }
        public float PreferredWidth { get; set; }
        public WdPreferredWidthType PreferredWidthType { get; set; } = WdPreferredWidthType.wdPreferredWidthAuto;
        public float TopPadding { get; set; }
        public float BottomPadding { get; set; }
        public float LeftPadding { get; set; } = 5.4f;
        public float RightPadding { get; set; } = 5.4f;
        public float Spacing { get; set; }
        public int NestingLevel { get { return 1; } }
        public Tables Tables { get { return new Tables(range.story, range.Start, range.Start); } }
        public object Style { get; set; }
        public string Title { get; set; }
        public string Descr { get; set; }
        public int ID { get; set; }
        public void AutoFitBehavior(WdAutoFitBehavior Behavior) { AllowAutoFit = Behavior != WdAutoFitBehavior.wdAutoFitFixed; }
        public void Select() { range.Select(); }
        public void Delete()
        {
            var st = range.story;
            st.Tables.Remove(this);
            st.Delete(range.Start, range.End);
        }
        public void ConvertToText(object Separator = null, object NestedTables = null)
        {
            var cells = AllCells();
            var st = range.story;
            string text = string.Join("\r", RowCounts.Select((n, r) => string.Join("\t", cells.Where(c => c.RowIndex == r + 1).Select(c => c.Text())))) + "\r";
            int s = range.Start, e = range.End;
            st.Tables.Remove(this);
            st.Replace(s, e, text, null);
        }
    }

    public class Cell
    {
        private readonly Table table;
        private readonly int[] span0;
        /// <summary>The cell's current span, read again from the table's text, so that a Cell kept across edits still covers its cell.</summary>
        internal int[] span { get { var spans = table.CellSpans(); int k = table.RowCounts.Take(RowIndex - 1).Sum() + ColumnIndex - 1; return k < spans.Count ? spans[k] : span0; } }
        internal Cell(Table table, int row, int col, int[] span) { this.table = table; RowIndex = row; ColumnIndex = col; span0 = span; }
        internal string Text() { return table.range.story.Text.ToString(span[0], span[1] - span[0]).Replace("\r", " ").Replace("\t", " "); }
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        /// <summary>The cell's text with its end-of-cell mark, as Word gives it.</summary>
        public Range Range { get { return new Range(table.range.story, span[0], span[1] + 2); } }
        public float Width { get { return table.ColumnWidth(ColumnIndex); } set { table.SetColumnWidth(ColumnIndex, value); } }
        public float Height { get; set; }
        public WdRowHeightRule HeightRule { get; set; }
        public WdCellVerticalAlignment VerticalAlignment { get; set; }
        public float PreferredWidth { get { return Width; } set { Width = value; } }
        public WdPreferredWidthType PreferredWidthType { get; set; } = WdPreferredWidthType.wdPreferredWidthPoints;
        public float TopPadding { get; set; }
        public float BottomPadding { get; set; }
        public float LeftPadding { get; set; }
        public float RightPadding { get; set; }
        public Borders Borders { get; } = new Borders();
        public Shading Shading { get; } = new Shading();
        public Row Row { get { return table.Rows[RowIndex]; } }
        public Column Column { get { return table.Columns[ColumnIndex]; } }
        public Tables Tables { get { return new Tables(table.range.story, span[0], span[1]); } }
        public Cell Next { get { var all = table.AllCells(); int i = all.FindIndex(c => c.span[0] == span[0]); return i + 1 < all.Count ? all[i + 1] : null; } }
        public void Select() { Range.Select(); }
        public void Delete(object ShiftCells = null) { }

        /// <summary>Merges this cell with the cell given, in the same row: the text goes together in the first one.</summary>
        public void Merge(Cell MergeTo)
        {
            if (MergeTo == null || MergeTo.RowIndex != RowIndex) return;
            int a = Math.Min(ColumnIndex, MergeTo.ColumnIndex), b = Math.Max(ColumnIndex, MergeTo.ColumnIndex);
            if (a == b) return;
            var cells = table.AllCells().Where(c => c.RowIndex == RowIndex && c.ColumnIndex >= a && c.ColumnIndex <= b).ToList();
            var st = table.range.story;
            string joined = string.Join("\r", cells.Select(c => st.Text.ToString(c.span[0], c.span[1] - c.span[0])).Where(x => x.Length > 0));
            float w = cells.Sum(c => c.Width);
            st.Replace(cells[0].span[0], cells[cells.Count - 1].span[1], joined, null);
            table.RowCounts[RowIndex - 1] -= (b - a);
            table.SetColumnWidth(a, w);
        }
        public void Split(object NumRows = null, object NumColumns = null) { }
        public void SetWidth(float ColumnWidth, object RulerStyle = null) { Width = ColumnWidth; }
    }

    public class Cells : IEnumerable
    {
        private readonly List<Cell> list;
        internal Cells(List<Cell> list) { this.list = list; }
        public int Count { get { return list.Count; } }
        public Cell this[int index] { get { return list[index - 1]; } }
        public WdCellVerticalAlignment VerticalAlignment { get { return list.Count > 0 ? list[0].VerticalAlignment : 0; } set { foreach (var c in list) c.VerticalAlignment = value; } }
        public float Width { get { return list.Count > 0 ? list[0].Width : 0; } set { foreach (var c in list) c.Width = value; } }
        public float Height { get { return list.Count > 0 ? list[0].Height : 0; } set { foreach (var c in list) c.Height = value; } }
        public WdRowHeightRule HeightRule { get { return list.Count > 0 ? list[0].HeightRule : 0; } set { foreach (var c in list) c.HeightRule = value; } }
        public Borders Borders { get { return new Borders(); } }
        public Shading Shading { get { return new Shading(); } }
        public void Merge() { if (list.Count > 1) list[0].Merge(list[list.Count - 1]); }
        public void Split(object NumRows = null, object NumColumns = null, object MergeBeforeSplit = null) { }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class Rows : IEnumerable
    {
        private readonly Table table;
        internal Rows(Table table) { this.table = table; }
        public int Count { get { return table.RowCounts.Count; } }
        public Row this[int index] { get { if (index < 1 || index > Count) throw new System.Runtime.InteropServices.COMException("The requested member of the collection does not exist."); return new Row(table, index); } }
        public Row First { get { return this[1]; } }
        public Row Last { get { return this[Count]; } }
        public WdRowAlignment Alignment { get; set; }
        public float LeftIndent { get; set; }
        public int AllowBreakAcrossPages { get; set; } = -1;
        public int HeadingFormat { get; set; }
        public float Height { get { return this[1].Height; } set { foreach (Row r in this) r.Height = value; } }
        public WdRowHeightRule HeightRule { get { return this[1].HeightRule; } set { foreach (Row r in this) r.HeightRule = value; } }
        public Borders Borders { get { return table.Borders; } }
        public Shading Shading { get { return table.Shading; } }
        public void Clear() { }
        public Row Add(object BeforeRow = null)
        {
            var before = BeforeRow as Row;
            int cols = table.RowCounts.Count > 0 ? table.RowCounts[table.RowCounts.Count - 1] : 1;
            int at = before != null ? before.CellList[0].span[0] : table.range.End;
            int idx = before != null ? before.Index - 1 : table.RowCounts.Count;
            var st = table.range.story;
            string marks = string.Concat(Enumerable.Repeat("\r\a", cols));
            bool atEnd = at == table.range.End;
            st.Insert(at, marks);
            if (atEnd) table.range.End = at + marks.Length;
            table.RowCounts.Insert(idx, cols);
            return new Row(table, idx + 1);
        }
        public void Delete() { table.Delete(); }
        public IEnumerator GetEnumerator() { for (int i = 1; i <= Count; i++) yield return new Row(table, i); }
    }

    public class Row
    {
        private readonly Table table;
        internal Row(Table table, int index) { this.table = table; Index = index; }
        internal List<Cell> CellList { get { return table.AllCells().Where(c => c.RowIndex == Index).ToList(); } }
        public int Index { get; private set; }
        public Cells Cells { get { return new Cells(CellList); } }
        public Range Range { get { var cl = CellList; return new Range(table.range.story, cl[0].span[0], cl[cl.Count - 1].span[1] + 2); } }
        public float Height { get { var c = CellList; return c.Count > 0 ? c[0].Height : 0; } set { foreach (var c in CellList) c.Height = value; } }
        public WdRowHeightRule HeightRule { get { var c = CellList; return c.Count > 0 ? c[0].HeightRule : 0; } set { foreach (var c in CellList) c.HeightRule = value; } }
        public int AllowBreakAcrossPages { get; set; } = -1;
        public float LeftIndent { get; set; }
        public int HeadingFormat { get; set; }
        public Borders Borders { get; } = new Borders();
        public Shading Shading { get; } = new Shading();
        public object Tag { get; set; }
        public bool IsFirst { get { return Index == 1; } }
        public bool IsLast { get { return Index == table.RowCounts.Count; } }
        public void Select() { Range.Select(); }
        public void Delete()
        {
            var cl = CellList;
            var st = table.range.story;
            if (table.RowCounts.Count == 1) { table.Delete(); return; }
            table.RowCounts.RemoveAt(Index - 1);
            st.Delete(cl[0].span[0], cl[cl.Count - 1].span[1] + 2);
        }
    }

    public class Columns : IEnumerable
    {
        private readonly Table table;
        internal Columns(Table table) { this.table = table; }
        public int Count { get { return table.RowCounts.DefaultIfEmpty(0).Max(); } }
        public Column this[int index] { get { return new Column(table, index); } }
        public Column First { get { return this[1]; } }
        public Column Last { get { return this[Count]; } }
        public float Width { get { return table.ColumnWidth(1); } set { for (int i = 1; i <= Count; i++) table.SetColumnWidth(i, value); } }
        public WdPreferredWidthType PreferredWidthType { get; set; }
        public float PreferredWidth { get; set; }
        public Borders Borders { get { return table.Borders; } }
        public Column Add(object BeforeColumn = null)
        {
            var st = table.range.story;
            var cells = table.AllCells();
            for (int r = table.RowCounts.Count; r >= 1; r--)
            {
                var last = cells.Where(c => c.RowIndex == r).Last();
                int at = last.span[1] + 2;
                bool atEnd = at == table.range.End;
                st.Insert(at, "\r\a");
                if (atEnd) table.range.End = at + 2;
                table.RowCounts[r - 1]++;
            }
            return new Column(table, Count);
        }
        public void DistributeWidth() { }
        public IEnumerator GetEnumerator() { for (int i = 1; i <= Count; i++) yield return new Column(table, i); }
    }

    public class Column
    {
        private readonly Table table;
        internal Column(Table table, int index) { this.table = table; Index = index; }
        public int Index { get; private set; }
        public float Width { get { return table.ColumnWidth(Index); } set { table.SetColumnWidth(Index, value); } }
        public float PreferredWidth { get { return Width; } set { Width = value; } }
        public WdPreferredWidthType PreferredWidthType { get; set; } = WdPreferredWidthType.wdPreferredWidthPoints;
        public Cells Cells { get { return new Cells(table.AllCells().Where(c => c.ColumnIndex == Index).ToList()); } }
        public Borders Borders { get; } = new Borders();
        public Shading Shading { get; } = new Shading();
        public void Select() { }
        public void Delete()
        {
            var st = table.range.story;
            foreach (var c in table.AllCells().Where(c => c.ColumnIndex == Index).OrderByDescending(c => c.span[0]).ToList())
            {
                st.Delete(c.span[0], c.span[1] + 2);
                table.RowCounts[c.RowIndex - 1]--;
            }
        }
        public void SetWidth(float ColumnWidth, object RulerStyle = null) { Width = ColumnWidth; }
    }
}
