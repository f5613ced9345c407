/*
 * Rewrites Vietnamese text typed in legacy font encodings as Unicode and switches a Word document
 * to a standard font. ConvertText picks a method from the font name. ConvertCharacters maps one
 * char at a time through LegacyCharMap, ReplaceWords replaces substrings through
 * LegacySequenceMap, and text in any other font is only NFC-normalized. FixWordFonts walks either
 * the selection or the whole document (body paragraphs, headers, footers, comments, footnotes and
 * endnotes). It hands each part's range and font name to ConvertWords and then sets the standard
 * font from the resources. Screen updating is switched off for the run and restored in a finally
 * block.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Localization;

namespace App.Formatting
{
    /// <summary>
    /// Converts Vietnamese text written in legacy font encodings to Unicode.
    /// </summary>
    public static class VietnameseTextConverter
    {
        /// <summary>
        /// Maps a single legacy char to its precomposed Unicode letter, for example '¸' becomes
        /// 'á'. Chars that are not listed pass through unchanged. Each key must appear only once,
        /// because a duplicate would make the initializer throw.
        /// </summary>
        private static readonly Dictionary<char, char> LegacyCharMap = new Dictionary<char, char>
        {
            {'¸','á'},{'µ','à'},{'¶','ả'},{'·','ã'},{'¹','ạ'},{'¨','ă'},{'¾','ắ'},{'»','ằ'},{'¼','ẳ'},{'½','ẵ'},
            {'Æ','ặ'},{'©','â'},{'Ê','ấ'},{'Ç','ầ'},{'È','ẩ'},{'É','ẫ'},{'Ë','ậ'},{'Ð','é'},{'Ì','è'},{'Î','ẻ'},
            {'Ï','ẽ'},{'Ñ','ẹ'},{'ª','ê'},{'Õ','ế'},{'Ò','ề'},{'Ó','ể'},{'Ô','ễ'},{'Ö','ệ'},{'Ý','í'},{'×','ì'},
            {'Ø','ỉ'},{'Ü','ĩ'},{'Þ','ị'},{'ã','ó'},{'ß','ò'},{'á','ỏ'},{'â','õ'},{'ä','ọ'},{'«','ô'},
            {'è','ố'},{'å','ồ'},{'æ','ổ'},{'ç','ỗ'},{'é','ộ'},{'¬','ơ'},{'í','ớ'},{'ê','ờ'},{'ë','ở'},{'ì','ỡ'},
            {'î','ợ'},{'ó','ú'},{'ï','ù'},{'ñ','ủ'},{'ò','ũ'},{'ô','ụ'},{'\u00AD','ư'},{'ø','ứ'},{'õ','ừ'},{'ö','ử'},
            {'÷','ữ'},{'ù','ự'},{'ý','ý'},{'ú','ỳ'},{'û','ỷ'},{'ü','ỹ'},{'þ','ỵ'},{'®','đ'},{'§','Đ'}
        };

        /// <summary>
        /// Holds multi-char sequences and their replacements, both read from the resources when the
        /// class is first used. A duplicate key throws ArgumentException in the initializer, which
        /// surfaces as TypeInitializationException on the first call to any member of this class.
        /// </summary>
        private static readonly Dictionary<string, string> LegacySequenceMap = new Dictionary<string, string>
        {
            {StringResources.YS(), StringResources.Ys()}, {StringResources.YT(), StringResources.Yt()},
            {StringResources.YU(), StringResources.Yu()}, {StringResources.YV(), StringResources.Yv()},
            {StringResources.YW(), StringResources.Yw()}, {StringResources.YX(), StringResources.Yx()},
            {StringResources.YY(), StringResources.Yy()}, {StringResources.YZ(), StringResources.Yz()},
            {StringResources.yA(), StringResources.ya()}, {StringResources.yB(), StringResources.yb()},
            {StringResources.yC(), StringResources.yc()}, {StringResources.yD(), StringResources.yd()},
            {StringResources.yE(), StringResources.ye()}, {StringResources.yF(), StringResources.yf()},
            {StringResources.yG(), StringResources.yg()}, {StringResources.yH(), StringResources.yh()},
            {StringResources.yI(), StringResources.yi()}, {StringResources.yJ(), StringResources.yj()},
            {StringResources.yK(), StringResources.yk()}, {StringResources.yL(), StringResources.yl()},
            {StringResources.yM(), StringResources.ym()}, {StringResources.yN(), StringResources.yn()},
            {StringResources.yO(), StringResources.yo()}, {StringResources.yP(), StringResources.yp()},
            {StringResources.yQ(), StringResources.yq()}, {StringResources.yR(), StringResources.yr()},
            {StringResources.yS(), StringResources.ys()}, {StringResources.yT(), StringResources.yt()},
            {StringResources.yU(), StringResources.yu()}, {StringResources.yV(), StringResources.yv()},
            {StringResources.yW(), StringResources.yw()}, {StringResources.yX(), StringResources.yx()},
            {StringResources.yY(), StringResources.yy()}, {StringResources.yZ(), StringResources.yz()},
            {StringResources.ZA(), StringResources.Za()}, {StringResources.ZB(), StringResources.Zb()},
            {StringResources.ZC(), StringResources.Zc()}, {StringResources.ZD(), StringResources.Zd()},
            {StringResources.ZE(), StringResources.Ze()}, {StringResources.ZF(), StringResources.Zf()},
            {StringResources.ZG(), StringResources.Zg()}, {StringResources.ZH(), StringResources.Zh()},
            {StringResources.ZI(), StringResources.Zi()}, {StringResources.ZJ(), StringResources.Zj()},
            {StringResources.Ze(), StringResources.ZK()}, {StringResources.Zk(), StringResources.ZL()},
            {StringResources.Zl(), StringResources.ZM()}, {StringResources.Zm(), StringResources.ZN()},
            {StringResources.Zn(), StringResources.ZO()}, {StringResources.Zo(), StringResources.ZP()},
            {StringResources.Zp(), StringResources.ZQ()}, {StringResources.Zq(), StringResources.ZR()},
            {StringResources.Zr(), StringResources.ZS()}, {StringResources.Zs(), StringResources.ZT()},
            {StringResources.Zt(), StringResources.ZU()}, {StringResources.Zu(), StringResources.ZV()},
            {StringResources.Zv(), StringResources.ZW()}, {StringResources.Zw(), StringResources.ZX()},
            {StringResources.Zx(), StringResources.ZY()}, {StringResources.Zy(), StringResources.ZZ()},
            {StringResources.Zz(), StringResources.zA()}, {StringResources.za(), StringResources.zB()},
            {StringResources.zb(), StringResources.zC()}, {StringResources.zc(), StringResources.zD()},
            {StringResources.zd(), StringResources.zE()}, {StringResources.ze(), StringResources.zF()},
            {StringResources.zf(), StringResources.zG()}, {StringResources.zg(), StringResources.zH()},
            {StringResources.zh(), StringResources.zI()}, {StringResources.zi(), StringResources.zJ()},
            {StringResources.zj(), StringResources.zK()}, {StringResources.zk(), StringResources.zL()},
            {StringResources.zl(), StringResources.zM()}, {StringResources.zm(), StringResources.zN()},
            {StringResources.zn(), StringResources.zO()}, {StringResources.zo(), StringResources.zP()},
            {StringResources.zp(), StringResources.zQ()}, {StringResources.zq(), StringResources.zR()},
            {StringResources.zr(), StringResources.zS()}, {StringResources.zs(), StringResources.zT()},
            {StringResources.zt(), StringResources.zU()}, {StringResources.zu(), StringResources.zV()},
            {StringResources.zv(), StringResources.zW()}, {StringResources.zw(), StringResources.zX()},
            {StringResources.zx(), StringResources.zY()}, {StringResources.zy(), StringResources.zZ()},
            {StringResources.zz(), StringResources.aAA()}, {StringResources.aAa(), StringResources.aAB()},
            {StringResources.aAb(), StringResources.aAC()}, {StringResources.aAc(), StringResources.aAD()},
            {StringResources.aAd(), StringResources.aAE()}, {StringResources.aAe(), StringResources.aAF()},
            {StringResources.aAf(), StringResources.aAG()}, {StringResources.aAg(), StringResources.aAH()},
            {StringResources.aAh(), StringResources.aAI()}, {StringResources.aAi(), StringResources.aAJ()},
            {StringResources.aAj(), StringResources.aAK()}, {StringResources.aAk(), StringResources.aAL()},
            {StringResources.aAl(), StringResources.aAM()}, {StringResources.aAm(), StringResources.aAN()},
            {StringResources.aAn(), StringResources.aAO()}, {StringResources.aAo(), StringResources.aAP()},
            {StringResources.aAp(), StringResources.aAQ()}, {StringResources.aAq(), StringResources.aAR()},
            {StringResources.aAr(), StringResources.aAS()}, {StringResources.aAs(), StringResources.aAT()},
            {StringResources.aAt(), StringResources.aAU()}, {StringResources.aAu(), StringResources.aAV()},
            {StringResources.aAv(), StringResources.aAW()}, {StringResources.aAw(), StringResources.aAX()},
            {StringResources.aAx(), StringResources.aAY()}, {StringResources.aAy(), StringResources.aAZ()},
            {StringResources.aAU(), StringResources.aAz()}, {StringResources.aaA(), StringResources.aaa()},
            {StringResources.aaB(), StringResources.aab()}, {StringResources.aaC(), StringResources.aac()},
            {StringResources.aaD(), StringResources.aad()}, {StringResources.aaE(), StringResources.aae()},
            {StringResources.aaF(), StringResources.aaf()}, {StringResources.aaG(), StringResources.aag()},
            {StringResources.aaH(), StringResources.aah()}, {StringResources.aaI(), StringResources.aai()},
            {StringResources.aaJ(), StringResources.aaj()}, {StringResources.aaK(), StringResources.aak()},
            {StringResources.aaL(), StringResources.aal()}, {StringResources.aaM(), StringResources.aam()},
            {StringResources.aaN(), StringResources.aan()}, {StringResources.aaO(), StringResources.aao()},
            {StringResources.aaP(), StringResources.aap()}, {StringResources.aaQ(), StringResources.aaq()},
            {StringResources.aaR(), StringResources.aar()}, {StringResources.aaS(), StringResources.aas()},
            {StringResources.aaT(), StringResources.aat()}, {StringResources.aaU(), StringResources.aau()}
        };

        /// <summary>
        /// Null or empty input is returned unchanged. Each char is looked up on its own, so n input
        /// chars give exactly n appended chars. The result is then NFC-normalized, so a base letter
        /// followed by a combining mark becomes one precomposed char.
        /// </summary>
        public static string ConvertCharacters(string v)
        {
            if (string.IsNullOrEmpty(v)) return v;
            var sb = new StringBuilder(v.Length);
            foreach (char c in v)
            {
                if (LegacyCharMap.ContainsKey(c)) sb.Append(LegacyCharMap[c]); else sb.Append(c);
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        public static string ReplaceWords(string v)
        {
            if (string.IsNullOrEmpty(v)) return v;
            var s = v;
            // Replacements run one after another over the running string, in the dictionary's
            // enumeration order. A later key can therefore match text that an earlier replacement
            // produced, so reordering the entries can change the output.
            foreach (var kv in LegacySequenceMap)
            {
                // string.Contains and string.Replace compare ordinally, so a key must match in
                // case and in every code unit.
                if (s.Contains(kv.Key)) s = s.Replace(kv.Key, kv.Value);
            }
            return s.Normalize(NormalizationForm.FormC);
        }

        public static string ConvertText(string v, string w)
        {
            if (string.IsNullOrEmpty(v)) return v;
            // A null font name falls back to a resource string. Lowercasing and trimming let the
            // resource prefixes and fragments below match regardless of case or surrounding
            // spaces.
            string f = (w ?? StringResources.A()).ToLower().Trim();
            // This font family is checked first, so a name matching both families converts char by
            // char.
            // A name of this family ending in "h" is a capitals-only font, which shows every letter
            // as a capital.
            if (f.StartsWith(StringResources.YN()) || f.Contains(StringResources.py()) || f.Contains(StringResources.Yn()))
                return f.StartsWith(StringResources.YN()) && f.EndsWith("h") ? ConvertCharacters(v).ToUpper() : ConvertCharacters(v);
            // This family is tested only after the char-by-char family has failed to match.
            if (f.StartsWith(StringResources.YO()) || f.Contains(StringResources.Yo()))
                return ReplaceWords(v);
            // Text in a font outside both families keeps its content and is only NFC-normalized.
            return v.Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Converts the range one word at a time with the font name in w, so bold and italic words
        /// inside it keep their formatting.
        /// </summary>
        private static void ConvertWords(Microsoft.Office.Interop.Word.Range r, string w)
        {
            // Word collections are 1-based, so the loop runs from Count down to 1.
            var words = r.Words;
            // From the last word back, so a word that gets shorter does not move those still to come.
            for (int i = words.Count; i >= 1; i--)
            {
                var word = words[i];
                var orig = word.Text; var conv = ConvertText(orig, w);
                // A word is written back only when conversion changed it, so unchanged words keep
                // their text and formatting as they were.
                if (conv != orig) word.Text = conv;
            }
        }

        /// <summary>
        /// Entry point for the command. It converts the selection if there is one, otherwise the
        /// whole document, and reports the result in a message box. An error in a single paragraph,
        /// comment, note or section is swallowed so the walk goes on; any other exception ends in
        /// an error box.
        /// </summary>
        public static void FixWordFonts(Microsoft.Office.Interop.Word.Application app)
        {
            // With no Word instance or no open document, it warns and returns before screen
            // updating is touched.
            if (app == null || app.Documents.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(StringResources.YP(), StringResources.GetString741(),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            var doc = app.ActiveDocument;
            var sel = app.Selection;
            // A selection counts only when its range is not empty. A bare caret sends the run to
            // the whole-document branch.
            bool hasSel = sel != null && sel.Range != null && sel.Range.Start != sel.Range.End;
            try
            {
                app.ScreenUpdating = false;
                if (hasSel)
                {
                    var detected = sel.Font.Name;
                    // Every word of the selection is converted with the single name read above,
                    // so mixed fonts inside it are all converted with it. Font.Name can come back
                    // empty when the selection mixes fonts.
                    ConvertWords(sel.Range, detected);
                    // After conversion the whole selection gets the standard font from the
                    // resources.
                    sel.Font.Name = StringResources.GetString553();
                    int commentsOnSel = 0;
                    // The outer try covers enumerating the comments collection; the inner try lets
                    // one failing comment be skipped.
                    try
                    {
                        // In this branch every comment in the document is processed, not only the
                        // comments inside the selection. The counter grows for each comment
                        // handled, whether or not its text changed.
                        foreach (Microsoft.Office.Interop.Word.Comment c in doc.Comments)
                        {
                            try
                            {
                                if (c.Range == null) continue;
                                var cn = c.Range.Font.Name;
                                // The whole comment text is converted once as a test. Only when
                                // the result differs is the word-by-word pass run on the range.
                                var orig = c.Range.Text; var conv = ConvertText(orig, cn);
                                if (conv != orig) ConvertWords(c.Range, cn);
                                c.Range.Font.Name = StringResources.GetString553();
                                commentsOnSel++;
                            }
                            catch { }
                        }
                    }
                    catch { }
                    string msg2 = StringResources.Yp();
                    // The comment count is added to the message only when at least one comment was
                    // handled.
                    if (commentsOnSel > 0) msg2 += string.Format(StringResources.YQ(), commentsOnSel);
                    System.Windows.Forms.MessageBox.Show(msg2, StringResources.Yq(),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    int converted = 0;
                    foreach (Microsoft.Office.Interop.Word.Paragraph p in doc.Paragraphs)
                    {
                        try
                        {
                            // Each paragraph is converted with its own font name, so paragraphs in
                            // different legacy fonts each get the method for their font.
                            var font = p.Range.Font.Name;
                            var orig = p.Range.Text;
                            var conv = ConvertText(orig, font);
                            if (conv != orig) { ConvertWords(p.Range, font); converted++; }
                            p.Range.Font.Name = StringResources.GetString553();
                        }
                        catch { }
                    }
                    // Tables only receive the standard font here; this loop converts no text.
                    foreach (Microsoft.Office.Interop.Word.Table t in doc.Tables)
                    {
                        try { t.Range.Font.Name = StringResources.GetString553(); } catch { }
                    }
                    foreach (Microsoft.Office.Interop.Word.Section sec in doc.Sections)
                    {
                        // There is one try per section, so an error in any header or footer skips
                        // the rest of that section's headers and footers.
                        try
                        {
                            // Headers and footers are converted with their own font name, then
                            // receive the standard font.
                            foreach (Microsoft.Office.Interop.Word.HeaderFooter h in sec.Headers) { ConvertWords(h.Range, h.Range.Font.Name); h.Range.Font.Name = StringResources.GetString553(); }
                            foreach (Microsoft.Office.Interop.Word.HeaderFooter f in sec.Footers) { ConvertWords(f.Range, f.Range.Font.Name); f.Range.Font.Name = StringResources.GetString553(); }
                        }
                        catch { }
                    }
                    // comments / footnotes / endnotes
                    int commentsConv = 0;
                    try
                    {
                        // Uses the same test-then-convert steps as the selection branch, but here
                        // the counter grows only for comments whose text changed.
                        foreach (Microsoft.Office.Interop.Word.Comment c in doc.Comments)
                        {
                            try
                            {
                                if (c.Range == null) continue;
                                var cn = c.Range.Font.Name;
                                var orig = c.Range.Text; var conv = ConvertText(orig, cn);
                                if (conv != orig) { ConvertWords(c.Range, cn); commentsConv++; }
                                c.Range.Font.Name = StringResources.GetString553();
                            }
                            catch { }
                        }
                    }
                    catch { }
                    try
                    {
                        // Footnotes and endnotes share one outer try, so a failure while
                        // enumerating the footnotes also skips every endnote.
                        foreach (Microsoft.Office.Interop.Word.Footnote fn in doc.Footnotes)
                        {
                            try
                            {
                                var fnm = fn.Range.Font.Name;
                                var orig = fn.Range.Text; var conv = ConvertText(orig, fnm);
                                if (conv != orig) ConvertWords(fn.Range, fnm);
                                fn.Range.Font.Name = StringResources.GetString553();
                            }
                            catch { }
                        }
                        foreach (Microsoft.Office.Interop.Word.Endnote en in doc.Endnotes)
                        {
                            try
                            {
                                var enm = en.Range.Font.Name;
                                var orig = en.Range.Text; var conv = ConvertText(orig, enm);
                                if (conv != orig) ConvertWords(en.Range, enm);
                                en.Range.Font.Name = StringResources.GetString553();
                            }
                            catch { }
                        }
                    }
                    catch { }
                    // Reports the document's total paragraph count and the combined number of
                    // comments, footnotes and endnotes, not how many of them changed.
                    System.Windows.Forms.MessageBox.Show(
                        string.Format(StringResources.YR(), doc.Paragraphs.Count, doc.Comments.Count + doc.Footnotes.Count + doc.Endnotes.Count),
                        StringResources.Yr(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Any exception not caught inside the loops, such as one raised while reading the
                // selection's font, ends here, with its message appended to a resource prefix.
                System.Windows.Forms.MessageBox.Show(StringResources.Nl() + ex.Message, StringResources.kW(),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                // Screen updating was switched off at the start of the try, so it is turned back
                // on here on every path, including after an error.
                app.ScreenUpdating = true;
            }
        }
    }
}
