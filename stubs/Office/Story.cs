// Stand-in for Microsoft Word: the text of one story (the main text, a header, a footer or a text box)
// held in memory with Word's marks ('\r' ends a paragraph, "\r\a" ends a table cell, '\f' a page or
// section break), the font of each character, the format of each paragraph, and a simple fixed layout.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    internal class CharFormat
    {
        public string Name = "Times New Roman";
        public float Size = 12f;
        public int Bold, Italic, AllCaps, Superscript, Subscript, Hidden;
        public WdUnderline Underline = WdUnderline.wdUnderlineNone;
        public WdColor Color = WdColor.wdColorAutomatic;
        public WdColorIndex Highlight = WdColorIndex.wdNoHighlight;
        public float Spacing, Scaling = 100f;
        public bool SectionBreak;
        public CharFormat Clone() { return (CharFormat)MemberwiseClone(); }
    }

    internal class ParaFormat
    {
        public WdParagraphAlignment Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
        public float LeftIndent, RightIndent, FirstLineIndent, SpaceBefore, SpaceAfter, LineSpacing = 12f;
        public WdLineSpacing LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
        public int KeepWithNext, KeepTogether, WidowControl = -1, LineUnitBefore, LineUnitAfter;
        public string ListString = "";
        public string StyleName = "Normal";
        public ParaFormat Clone() { return (ParaFormat)MemberwiseClone(); }
    }

    internal class Story
    {
        public readonly Document Doc;
        public readonly WdStoryType Type;
        public readonly StringBuilder Text = new StringBuilder();
        public readonly List<CharFormat> Chars = new List<CharFormat>();
        public readonly List<ParaFormat> Paras = new List<ParaFormat>();
        public readonly List<Table> Tables = new List<Table>();
        public readonly List<Shape> Shapes = new List<Shape>();
        public HeaderFooter Owner;
        private readonly List<WeakReference<Range>> ranges = new List<WeakReference<Range>>();

        public Story(Document doc, WdStoryType type)
        {
            Doc = doc; Type = type;
            Text.Append('\r'); Chars.Add(new CharFormat()); Paras.Add(new ParaFormat());
        }

        public int Length { get { return Text.Length; } }

        public void Track(Range r)
        {
            if (ranges.Count > 256) ranges.RemoveAll(w => { Range x; return !w.TryGetTarget(out x); });
            ranges.Add(new WeakReference<Range>(r));
        }

        public int Clamp(int p) { return Math.Max(0, Math.Min(p, Text.Length)); }

        /// <summary>Inserts text at pos; the new characters take the font of the character before and the paragraph format of the paragraph they land in.</summary>
        public void Insert(int pos, string s, Range origin = null)
        {
            if (string.IsNullOrEmpty(s)) return;
            pos = Clamp(pos);
            CharFormat cf = (Chars.Count == 0 ? new CharFormat() : Chars[Math.Max(0, Math.Min(pos > 0 && Text[pos - 1] != '\a' ? pos - 1 : pos, Chars.Count - 1))]).Clone();
            cf.SectionBreak = false;
            ParaFormat pf = Paras.Count == 0 ? new ParaFormat() : Paras[Math.Min(pos, Paras.Count - 1)];
            // Text put after the story's last mark goes into a new last paragraph, so the story still ends with a mark.
            if (pos == Text.Length && pos > 0 && !s.EndsWith("\r")) { Text.Append('\r'); Chars.Add(cf); Paras.Add(pf); }
            Text.Insert(pos, s);
            for (int i = 0; i < s.Length; i++) { Chars.Insert(pos + i, cf); Paras.Insert(pos + i, pf); }
            foreach (var w in ranges.ToArray())
            {
                Range r; if (!w.TryGetTarget(out r) || r == origin) continue;
                if (r.start > pos || (r.start == pos && !r.StickyStart)) r.start += s.Length;
                if (r.end > pos || (r.end == pos && r.StickyEnd)) r.end += s.Length;
                if (r.end < r.start) r.end = r.start;
            }
        }

        public void Delete(int s, int e)
        {
            s = Clamp(s); e = Clamp(e);
            if (e <= s) return;
            // The last paragraph mark of a story cannot be deleted.
            if (e >= Text.Length && Text.Length > 0) e = Text.Length - 1;
            if (e <= s) return;
            Text.Remove(s, e - s);
            Chars.RemoveRange(s, e - s);
            Paras.RemoveRange(s, e - s);
            int n = e - s;
            foreach (var w in ranges.ToArray())
            {
                Range r; if (!w.TryGetTarget(out r)) continue;
                r.start = r.start <= s ? r.start : r.start >= e ? r.start - n : s;
                r.end = r.end <= s ? r.end : r.end >= e ? r.end - n : s;
            }
            Doc.DropDeadObjects(this);
        }

        public void Replace(int s, int e, string text, Range origin)
        {
            s = Clamp(s); e = Clamp(e);
            // Other ranges that hold all of the replaced text hold its replacement, as in Word.
            var holders = new List<Tuple<Range, int, int>>();
            foreach (var w in ranges) { Range r; if (s < e && w.TryGetTarget(out r) && r != origin && r.start <= s && r.end >= e) holders.Add(Tuple.Create(r, r.start, r.end)); }
            int before = Text.Length;
            // Formatting of the replaced text is kept from its first character.
            CharFormat keep = s < e && s < Chars.Count ? Chars[s] : null;
            Delete(s, e);
            if (keep != null && !string.IsNullOrEmpty(text))
            {
                Insert(s, text, origin);
                for (int i = s; i < s + text.Length && i < Chars.Count; i++) Chars[i] = keep;
            }
            else Insert(s, text, origin);
            foreach (var h in holders) { h.Item1.start = h.Item2; h.Item1.end = h.Item3 + Text.Length - before; }
        }

        /// <summary>Start of the paragraph that holds pos.</summary>
        public int ParaStart(int pos)
        {
            pos = Clamp(pos);
            int i = pos;
            while (i > 0)
            {
                char c = Text[i - 1];
                if (c == '\a' || (c == '\r' && !(i < Text.Length && Text[i] == '\a')) || c == '\f') break;
                i--;
            }
            return i;
        }

        /// <summary>End of the paragraph that holds pos, just after its mark.</summary>
        public int ParaEnd(int pos)
        {
            pos = Clamp(pos);
            for (int i = pos; i < Text.Length; i++)
            {
                char c = Text[i];
                if (c == '\r') return (i + 1 < Text.Length && Text[i + 1] == '\a') ? i + 2 : i + 1;
                if (c == '\f') return i + 1;
            }
            return Text.Length;
        }

        /// <summary>The paragraphs that the span [s, e) touches, as (start, end) pairs.</summary>
        public List<int[]> ParagraphSpans(int s, int e)
        {
            var list = new List<int[]>();
            int p = ParaStart(s);
            do
            {
                int pe = ParaEnd(p);
                if (pe <= p) break;
                list.Add(new[] { p, pe });
                p = pe;
            } while (p < e && p < Text.Length);
            return list;
        }

        public ParaFormat ParaAt(int pos)
        {
            int pe = ParaEnd(pos);
            int idx = Math.Max(0, Math.Min(pe - 1, Paras.Count - 1));
            if (idx > 0 && Text[idx] == '\a') idx--;
            return Paras[idx];
        }

        public void SetParaFormat(int s, int e, Action<ParaFormat> change)
        {
            foreach (var span in ParagraphSpans(s, Math.Max(s, e)))
            {
                var pf = ParaAt(span[0]).Clone();
                change(pf);
                for (int i = span[0]; i < span[1]; i++) Paras[i] = pf;
            }
        }

        public void SetCharFormat(int s, int e, Action<CharFormat> change)
        {
            var done = new Dictionary<CharFormat, CharFormat>();
            for (int i = Clamp(s); i < Clamp(e); i++)
            {
                CharFormat nf;
                if (!done.TryGetValue(Chars[i], out nf)) { nf = Chars[i].Clone(); change(nf); done[Chars[i]] = nf; }
                Chars[i] = nf;
            }
        }

        // ---- Layout: a fixed character width of half the font size, and lines of 1.2 × the font size. ----

        internal PageSetup PageSetupAt(int pos)
        {
            if (Type != WdStoryType.wdMainTextStory) return Owner != null ? Owner.Section.PageSetup : Doc.Sections[1].PageSetup;
            return Doc.SectionAt(pos).PageSetup;
        }

        /// <summary>Lays out the story up to pos and returns page (1-based), x from the text boundary and y from the page top.</summary>
        public void Locate(int pos, out int page, out float x, out float y, out float left, out float top)
        {
            pos = Clamp(pos);
            page = 1; x = 0; y = 0;
            PageSetup ps = PageSetupAt(0);
            top = ps.TopMargin; left = ps.LeftMargin;
            float used = 0;
            int p = 0;
            while (p < Text.Length)
            {
                int pe = ParaEnd(p);
                ps = PageSetupAt(p);
                left = ps.LeftMargin; top = ps.TopMargin;
                ParaFormat pf = ParaAt(p);
                float size = Chars[p].Size > 0 ? Chars[p].Size : 12f;
                float lineH = pf.LineSpacingRule == WdLineSpacing.wdLineSpaceExactly || pf.LineSpacingRule == WdLineSpacing.wdLineSpaceAtLeast
                    ? Math.Max(pf.LineSpacing, pf.LineSpacingRule == WdLineSpacing.wdLineSpaceAtLeast ? size * 1.2f : 0)
                    : size * 1.2f * (pf.LineSpacingRule == WdLineSpacing.wdLineSpaceMultiple ? pf.LineSpacing / 12f : pf.LineSpacingRule == WdLineSpacing.wdLineSpaceDouble ? 2f : pf.LineSpacingRule == WdLineSpacing.wdLineSpace1pt5 ? 1.5f : 1f);
                float width = Math.Max(36f, ps.PageWidth - ps.LeftMargin - ps.RightMargin - pf.LeftIndent - pf.RightIndent);
                float charW = size * 0.5f;
                int perLine = Math.Max(1, (int)(width / charW));
                float avail = ps.PageHeight - ps.TopMargin - ps.BottomMargin;
                if (used > 0 && used + pf.SpaceBefore > avail) { page++; used = 0; }
                used += pf.SpaceBefore;
                int textLen = pe - p;
                int lines = Math.Max(1, (textLen + perLine - 1) / perLine);
                for (int ln = 0; ln < lines; ln++)
                {
                    if (used > 0 && used + lineH > avail) { page++; used = 0; }
                    int ls = p + ln * perLine;
                    if (pos >= ls && (pos < ls + perLine || (ln == lines - 1 && pos <= pe)) && pos < pe + (pe == Text.Length ? 1 : 0))
                    {
                        x = pf.LeftIndent + (ln == 0 ? pf.FirstLineIndent : 0) + (pos - ls) * charW;
                        if (pf.Alignment == WdParagraphAlignment.wdAlignParagraphCenter) x += Math.Max(0, (width - Math.Min(textLen, perLine) * charW) / 2);
                        else if (pf.Alignment == WdParagraphAlignment.wdAlignParagraphRight) x += Math.Max(0, width - Math.Min(textLen, perLine) * charW);
                        y = top + used;
                        return;
                    }
                    used += lineH;
                }
                used += pf.SpaceAfter;
                if (Text[pe - 1] == '\f') { page++; used = 0; }
                p = pe;
            }
            y = top + used;
        }

        public int PageOf(int pos) { int pg; float x, y, l, t; Locate(pos, out pg, out x, out y, out l, out t); return pg; }
    }
}
