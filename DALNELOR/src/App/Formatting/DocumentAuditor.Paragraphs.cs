/*
 * Checks a Word document's paragraphs against formatting rules and appends a Record to the shared
 * records list for each mismatch it finds. Each Check method reads paragraphs through the Word
 * interop Document and cleans their text with MetniTemizle. It then compares font name, size, bold
 * and italic flags, alignment, indents and the text's leading and trailing characters with values
 * taken from StringResources. The heading, subheading, clause and title checks first look for
 * resource keywords in the raw document text and return early when none is found, and most of them
 * scan only a fixed number of leading paragraphs. Each check has a catch-all, so a failing interop
 * call ends that check silently and keeps the records already added; DescribeAlignment turns an
 * alignment value into the text used in alignment records.
 */
using System;
using System.Collections.Generic;
using Localization;
using Microsoft.Office.Interop.Word;

namespace App.Formatting
{
    public partial class DocumentAuditor
    {
        // Yazı Tipi Kontrolü
        private static void CheckBodyFont(Document doc, List<Record> records)
        {
            // Adds at most one record: the first paragraph whose font name does not contain the
            // GetString550 text, ignoring paragraphs from just before the position returned by
            // TitlePageAlaniniBul onward.
            try
            {
                // This inner try only guards the whole-content font read, so if that read throws,
                // the method goes on to the per-paragraph scan instead of ending.
                try
                {
                    // When the content mixes several fonts, Word reports an empty font name, so
                    // the test below fails and the paragraph scan runs.
                    string varsayilanFont = doc.Content.Font.Name;
                    // The match is a case-insensitive substring test: a single font across the
                    // whole document whose name contains the resource text means no paragraph
                    // needs to be checked.
                    if (!string.IsNullOrEmpty(varsayilanFont) &&
                        varsayilanFont.IndexOf(StringResources.GetString550(), StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return;
                    }
                }
                catch
                {
                }

                // Paragraphs that start ten or more characters past this position minus ten are
                // skipped below; a result of zero or less turns that cut-off off.
                int baslangicNoktasi = TitlePageAlaniniBul(doc);

                // Belgenin tüm paragraflarını tara
                foreach (Paragraph paragraph in doc.Paragraphs)
                {
                    try
                    {
                        // A paragraph that mixes fonts also returns an empty name here and is
                        // never reported by this check.
                        string fontName = paragraph.Range.Font.Name;
                        if (!string.IsNullOrEmpty(fontName) && fontName.IndexOf(StringResources.GetString550(), StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            Range aralik = paragraph.Range;
                            // Example: with baslangicNoktasi at 500, a paragraph starting at 490
                            // or later is skipped and one starting at 489 is still checked. Using
                            // continue means every later paragraph is still visited and skipped
                            // one at a time.
                            if (baslangicNoktasi > 0 && aralik.Start >= baslangicNoktasi - 10)
                            {
                                continue;
                            }

                            string paragrafMetni = aralik.Text;
                            // Paragraphs whose trimmed text has two characters or fewer, such as
                            // empty lines holding only the paragraph mark, are passed over without
                            // a record.
                            if (string.IsNullOrEmpty(paragrafMetni) || paragrafMetni.Trim().Length <= 2)
                            {
                                continue;
                            }

                            // The record shows at most the first 20 characters of the cleaned
                            // text; a 45-character paragraph is cut to 20, and a 12-character one
                            // is shown whole.
                            string ozet = MetniTemizle(paragrafMetni);
                            records.Add(new Record(
                                StringResources.GetString100(),
                                ozet.Length > 20 ? ozet.Substring(0, 20) : ozet,
                                StringResources.GetString551(),
                                StringResources.GetString552(),
                                StringResources.GetString553(),
                                fontName,
                                StringResources.GetDefaultText()
                            ));
                            // Stopping here makes the check report only the first mismatching
                            // paragraph, not every one.
                            break; // İlk hatalı yazı tipini bulup çık
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // Hata durumunda sessizce devam et
            }
        }

        // Başlık Kontrolleri
        private static void CheckHeadingParagraphs(Document doc, List<Record> records, string rawText)
        {
            // Reports on the first paragraph among the first 35 whose lowercased text starts with
            // one of two resource prefixes: its prefix, size, italic and bold flags, and how it
            // ends.
            try
            {
                // Unless rawText contains GetKeywordText or GetString195, ignoring case, nothing
                // is checked and no record is added.
                if (string.IsNullOrEmpty(rawText) ||
                    (rawText.IndexOf(StringResources.GetKeywordText(), StringComparison.OrdinalIgnoreCase) < 0 &&
                     rawText.IndexOf(StringResources.GetString195(), StringComparison.OrdinalIgnoreCase) < 0))
                {
                    return;
                }

                // The counter counts every paragraph, empty ones included, so the 36th paragraph
                // triggers the break and at most 35 are examined.
                int paragrafSayaci = 0;
                foreach (Paragraph paragraph in doc.Paragraphs)
                {
                    paragrafSayaci++;
                    if (paragrafSayaci > 35)
                    {
                        break; // Sadece ilk 35 paragrafı kontrol et
                    }

                    // Text is cleaned, then trimmed; a paragraph with nothing left is skipped but
                    // still counts toward the 35.
                    string metin = MetniTemizle(paragraph.Range.Text).Trim();
                    if (string.IsNullOrEmpty(metin))
                    {
                        continue;
                    }

                    // The lowered text is compared with the resource strings as they are, so the
                    // prefix test only matches resource text that is itself lowercase.
                    string metinKucuk = metin.ToLower();
                    // Every path inside this block ends with break, so only the first matching
                    // paragraph is checked.
                    if (metinKucuk.StartsWith(StringResources.GetKeywordText()) || metinKucuk.StartsWith(StringResources.GetString195()))
                    {
                        // A paragraph that matched through GetString195 alone gets no record here,
                        // only the size, italic, bold and ending checks.
                        if (metinKucuk.StartsWith(StringResources.GetKeywordText()))
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                StringResources.GetString554(),
                                StringResources.GetString555(),
                                StringResources.GetString556(),
                                metin,
                                StringResources.GetDefaultText()
                            ));
                        }

                        // Accepted sizes run from 11.5 to 12.5 points inclusive: 12 passes, while
                        // 11 or 14 is reported. A range with mixed sizes returns Word's undefined
                        // value, which lies outside the band and is reported.
                        float tamPuntol = paragraph.Range.Font.Size;
                        if (tamPuntol < 11.5f || tamPuntol > 12.5f)
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                StringResources.GetString557(),
                                StringResources.GetString558(),
                                StringResources.GetString439(),
                                String.Format(StringResources.GetString144(), tamPuntol),
                                StringResources.GetDefaultText()
                            ));
                        }

                        // Italic is zero only when none of the range is italic; fully or partly
                        // italic text returns a nonzero value and passes.
                        if (paragraph.Range.Font.Italic == 0)
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                StringResources.GetString557(),
                                StringResources.GetString559(),
                                StringResources.GetString185(),
                                StringResources.GetString560(),
                                StringResources.GetDefaultText()
                            ));
                        }

                        // Any nonzero Bold value, whether the whole range or only part of it is
                        // bold, is reported.
                        if (paragraph.Range.Font.Bold != 0)
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                StringResources.GetString557(),
                                StringResources.GetString561(),
                                StringResources.GetString562(),
                                StringResources.GetString563(),
                                StringResources.GetDefaultText()
                            ));
                        }

                        // A paragraph that does not end with the GetString456 text ends the check
                        // with no ending record.
                        if (!metin.EndsWith(StringResources.GetString456()))
                        {
                            break;
                        }

                        // The record shows the last 25 characters: for a 40-character text that is
                        // characters 15 through 39; shorter text is shown whole.
                        string sonKarakterler = metin.Length > 25 ? metin.Substring(metin.Length - 25) : metin;
                        records.Add(new Record(
                            StringResources.GetString100(),
                            sonKarakterler,
                            StringResources.GetString564(),
                            StringResources.GetString565(),
                            StringResources.GetString566(),
                            sonKarakterler,
                            StringResources.GetDefaultText()
                        ));
                        // The ending record is the last one this check can add.
                        break;
                    }
                }
            }
            catch
            {
                // Hata durumunda sessizce devam et
            }
        }

        // Alt Başlık Kontrolleri
        private static void CheckSubheadingParagraphs(Document doc, List<Record> records, string rawText)
        {
            // Checks the first paragraph among the first 35 whose lowercased text starts with one
            // of the same two prefixes as the heading check. It looks at its prefix, ending, the
            // case of the first title letter, and its size, bold and italic flags, which depend on
            // PageSettings.IsImperial().
            try
            {
                // This uses the same keyword gate as CheckHeadingParagraphs, so on a given rawText
                // both checks run or neither does.
                if (string.IsNullOrEmpty(rawText) ||
                    (rawText.IndexOf(StringResources.GetKeywordText(), StringComparison.OrdinalIgnoreCase) < 0 &&
                     rawText.IndexOf(StringResources.GetString195(), StringComparison.OrdinalIgnoreCase) < 0))
                {
                    return;
                }

                // Empty paragraphs count toward the 35-paragraph limit here too.
                int paragrafSayaci = 0;
                foreach (Paragraph paragraph in doc.Paragraphs)
                {
                    paragrafSayaci++;
                    if (paragrafSayaci > 35)
                    {
                        break; // Sadece ilk 35 paragrafı kontrol et
                    }

                    string metin = MetniTemizle(paragraph.Range.Text).Trim();
                    if (string.IsNullOrEmpty(metin))
                    {
                        continue;
                    }

                    string metinKucuk = metin.ToLower();
                    // As in the heading check, every path inside this block ends in a break, so
                    // only the first matching paragraph is checked.
                    if (metinKucuk.StartsWith(StringResources.GetKeywordText()) || metinKucuk.StartsWith(StringResources.GetString195()))
                    {
                        // Unlike the lowercased test above, this prefix test uses the original
                        // text, so case matters; the GetString569 prefix is only tried when this
                        // one fails.
                        if (metin.StartsWith(StringResources.GetKeywordText()))
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                StringResources.GetString567(),
                                StringResources.GetString568(),
                                StringResources.GetString116(),
                                metin,
                                StringResources.GetDefaultText()
                            ));
                        }
                        else if (metin.StartsWith(StringResources.GetString569()))
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                StringResources.GetString567(),
                                StringResources.GetString570(),
                                StringResources.GetString116(),
                                metin,
                                StringResources.GetDefaultText()
                            ));
                        }

                        // Unlike the heading check, a paragraph ending with GetString456 is
                        // reported here, and the checks continue afterward.
                        if (metin.EndsWith(StringResources.GetString456()))
                        {
                            string sonKarakterler = metin.Length > 25 ? metin.Substring(metin.Length - 25) : metin;
                            records.Add(new Record(
                                StringResources.GetString100(),
                                sonKarakterler,
                                StringResources.GetString571(),
                                StringResources.GetString572(),
                                StringResources.GetString573(),
                                sonKarakterler,
                                StringResources.GetDefaultText()
                            ));
                        }

                        // The title text starts as GetDefaultText and is only replaced when the
                        // paragraph starts with one of the two prefixes below.
                        string baslikMetni = StringResources.GetDefaultText();
                        // A fixed count of leading characters is dropped: 3 after a GetString116
                        // prefix and 7 after a GetString368 prefix, and the rest is trimmed.
                        if (metin.StartsWith(StringResources.GetString116()))
                        {
                            baslikMetni = metin.Substring(3).Trim();
                        }
                        else if (metin.StartsWith(StringResources.GetString368()))
                        {
                            baslikMetni = metin.Substring(7).Trim();
                        }

                        // One more leading character is removed when the remainder starts with the
                        // GetString295 text.
                        if (baslikMetni.StartsWith(StringResources.GetString295()))
                        {
                            baslikMetni = baslikMetni.Substring(1).Trim();
                        }

                        // Only the first character of the title text is looked at; a record
                        // follows when it is uppercase and the text starts with none of the listed
                        // exception prefixes.
                        if (!string.IsNullOrEmpty(baslikMetni))
                        {
                            char ilkHarf = baslikMetni[0];
                            if (char.IsUpper(ilkHarf))
                            {
                                // The exception list is rebuilt on each pass, and each entry is
                                // compared as a case-insensitive prefix of the title text.
                                string[] istisnalar = new string[]
                                {
                                    StringResources.GetString574(), StringResources.GetString575(),
                                    StringResources.GetString576(), StringResources.GetString577(),
                                    StringResources.GetString578(), StringResources.GetString579(),
                                    StringResources.GetString580(), StringResources.GetString581(),
                                    StringResources.GetString582(), StringResources.GetString583(),
                                    StringResources.GetString584(), StringResources.GetString585(),
                                    StringResources.GetString586(), StringResources.GetString587()
                                };

                                bool istisnaVar = false;
                                foreach (string istisna in istisnalar)
                                {
                                    if (baslikMetni.StartsWith(istisna, StringComparison.OrdinalIgnoreCase))
                                    {
                                        istisnaVar = true;
                                        break;
                                    }
                                }

                                if (!istisnaVar)
                                {
                                    // The record shows at most the first 20 characters of the
                                    // title text, not of the full paragraph.
                                    records.Add(new Record(
                                        StringResources.GetString100(),
                                        baslikMetni.Length > 20 ? baslikMetni.Substring(0, 20) : baslikMetni,
                                        StringResources.GetString588(),
                                        StringResources.GetString589(),
                                        StringResources.GetString590(),
                                        baslikMetni.Length > 20 ? baslikMetni.Substring(0, 20) : baslikMetni,
                                        StringResources.GetDefaultText()
                                    ));
                                }
                            }
                        }

                        // When IsImperial() is true, this branch checks size, bold and italic and
                        // always ends the loop, so the bold and italic checks after it apply only
                        // when it is false.
                        if (PageSettings.IsImperial())
                        {
                            float tamPuntol = paragraph.Range.Font.Size;
                            // The size must be within 0.5 points of 12: 11.5 through 12.5 passes,
                            // while 13 or 11 is reported.
                            if (Math.Abs(tamPuntol - 12f) > 0.5f)
                            {
                                records.Add(new Record(
                                    StringResources.GetString100(),
                                    metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                    StringResources.GetString554(),
                                    StringResources.GetString591(),
                                    StringResources.GetString439(),
                                    String.Format(StringResources.GetString144(), tamPuntol),
                                    StringResources.GetDefaultText()
                                ));
                            }

                            if (paragraph.Range.Font.Bold != 0)
                            {
                                records.Add(new Record(
                                    StringResources.GetString100(),
                                    metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                    StringResources.GetString564(),
                                    StringResources.GetString592(),
                                    StringResources.GetString562(),
                                    StringResources.GetString563(),
                                    StringResources.GetDefaultText()
                                ));
                            }

                            // Any italic ends the check quietly; only a paragraph with no italic
                            // at all reaches the italic record below.
                            if (paragraph.Range.Font.Italic != 0)
                            {
                                break; // italik ise çık
                            }

                            records.Add(new Record(
                                StringResources.GetString100(),
                                metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                StringResources.GetString557(),
                                StringResources.GetString559(),
                                StringResources.GetString593(),
                                StringResources.GetString560(),
                                StringResources.GetDefaultText()
                            ));
                            break;
                        }

                        // When IsImperial() is false, bold text is reported under GetString594
                        // instead of GetString564.
                        if (paragraph.Range.Font.Bold != 0)
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                metin.Length > 25 ? metin.Substring(0, 25) : metin,
                                StringResources.GetString594(),
                                StringResources.GetString595(),
                                StringResources.GetString562(),
                                StringResources.GetString563(),
                                StringResources.GetDefaultText()
                            ));
                        }

                        // In this branch the rule is the reverse of the imperial one: a paragraph
                        // with no italic ends the check, and any italic is reported.
                        if (paragraph.Range.Font.Italic == 0)
                        {
                            break;
                        }

                        records.Add(new Record(
                            StringResources.GetString100(),
                            metin.Length > 25 ? metin.Substring(0, 25) : metin,
                            StringResources.GetString594(),
                            StringResources.GetString596(),
                            StringResources.GetString597(),
                            StringResources.GetString598(),
                            StringResources.GetDefaultText()
                        ));
                        break;
                    }
                }
            }
            catch
            {
                // Hata durumunda sessizce devam et
            }
        }

        // Madde Kontrolleri
        private static void CheckClauseParagraphs(Document doc, List<Record> records, string rawText)
        {
            // Finds a list heading among the first 50 paragraphs and checks it, then either checks
            // inline content that follows it or checks the list items gathered from the paragraphs
            // after it.
            try
            {
                // Unless rawText contains GetString366 or GetString599, ignoring case, the check
                // stops at once.
                if (string.IsNullOrEmpty(rawText) ||
                    (rawText.IndexOf(StringResources.GetString366(), StringComparison.OrdinalIgnoreCase) < 0 &&
                     rawText.IndexOf(StringResources.GetString599(), StringComparison.OrdinalIgnoreCase) < 0))
                {
                    return;
                }

                bool listeBasligiVar = false;
                // listeBasligiVar is only computed when IsImperial() is true and stays false
                // otherwise. It is set when the uppercased raw text contains any of three resource
                // strings, compared with case.
                if (PageSettings.IsImperial())
                {
                    string buyukMetin = rawText.ToUpper();
                    listeBasligiVar = buyukMetin.Contains(StringResources.GetString119()) || buyukMetin.Contains(StringResources.GetString600()) || buyukMetin.Contains(StringResources.GetString601());
                }

                // The first 50 paragraphs are copied into a list so later steps can use indexes
                // and look ahead; the break comes right after the 50th is added.
                List<Paragraph> paragraflar = new List<Paragraph>();
                int sayac = 0;

                foreach (Paragraph paragraph in doc.Paragraphs)
                {
                    paragraflar.Add(paragraph);
                    sayac++;
                    if (sayac >= 50) // İlk 50 paragrafa kadar
                    {
                        break;
                    }
                }

                Paragraph baslikParagraf = null;
                int baslikIndeksi = -1;
                bool ikinciTur = false;

                // The first paragraph whose text starts with GetString602 or GetString603 sets
                // ikinciTur false, and one starting with GetString604 or GetString605 sets it
                // true. The first pair is tested first on each paragraph, and the scan stops at
                // the first hit.
                for (int i = 0; i < paragraflar.Count; i++)
                {
                    Paragraph paragraph = paragraflar[i];
                    string metin = MetniTemizle(paragraph.Range.Text).Trim();

                    if (metin.StartsWith(StringResources.GetString602(), StringComparison.OrdinalIgnoreCase) ||
                        metin.StartsWith(StringResources.GetString603(), StringComparison.OrdinalIgnoreCase))
                    {
                        baslikParagraf = paragraph;
                        baslikIndeksi = i;
                        ikinciTur = false;
                        break;
                    }

                    if (metin.StartsWith(StringResources.GetString604(), StringComparison.OrdinalIgnoreCase) ||
                        metin.StartsWith(StringResources.GetString605(), StringComparison.OrdinalIgnoreCase))
                    {
                        baslikParagraf = paragraph;
                        baslikIndeksi = i;
                        ikinciTur = true;
                        break;
                    }
                }

                // Without a heading paragraph there is nothing to check and no record is added.
                if (baslikParagraf == null)
                {
                    return;
                }

                if (PageSettings.IsImperial())
                {
                    // When listeBasligiVar is set, a heading from the first pair is reported with
                    // GetString604 as the expected text.
                    if (listeBasligiVar && !ikinciTur)
                    {
                        records.Add(new Record(
                            StringResources.GetString100(),
                            StringResources.GetString602(),
                            StringResources.GetString606(),
                            StringResources.GetString607(),
                            StringResources.GetString604(),
                            StringResources.GetString602(),
                            StringResources.GetDefaultText()
                        ));
                    }

                    // Accepted heading sizes run from 13.5 to 15.5 points inclusive: 14 passes and
                    // 12 is reported.
                    float tamPuntol = baslikParagraf.Range.Font.Size;
                    if (tamPuntol < 13.5f || tamPuntol > 15.5f)
                    {
                        records.Add(new Record(
                            StringResources.GetString100(),
                            ikinciTur ? StringResources.GetString604() : StringResources.GetString602(),
                            StringResources.GetString608(),
                            StringResources.GetString609(),
                            StringResources.GetString189(),
                            String.Format(StringResources.GetString144(), tamPuntol),
                            StringResources.GetDefaultText()
                        ));
                    }

                    // A heading with no italic at all is reported; a partly italic heading passes.
                    if (baslikParagraf.Range.Font.Italic == 0)
                    {
                        records.Add(new Record(
                            StringResources.GetString100(),
                            ikinciTur ? StringResources.GetString604() : StringResources.GetString602(),
                            StringResources.GetString608(),
                            StringResources.GetString610(),
                            StringResources.GetString185(),
                            StringResources.GetString560(),
                            StringResources.GetDefaultText()
                        ));
                    }
                }

                // The content is whatever follows the first GetString295 in the heading. The
                // Length - 1 bound makes sure at least one character follows it: with the
                // separator at index 10 of a 30-character text, the content starts at index 11.
                string ParagrafMetni = MetniTemizle(baslikParagraf.Range.Text).Trim();
                string icerik = StringResources.GetDefaultText();
                int ayiracIndeksi = ParagrafMetni.IndexOf(StringResources.GetString295());
                if (ayiracIndeksi >= 0 && ayiracIndeksi < ParagrafMetni.Length - 1)
                {
                    icerik = ParagrafMetni.Substring(ayiracIndeksi + 1).Trim();
                }

                // Content longer than three characters means the heading carries its text inline.
                // Its ending, indents and alignment are checked and the method returns before any
                // list items are gathered.
                if (!string.IsNullOrEmpty(icerik) && icerik.Length > 3)
                {
                    // The record shows the last 35 characters of the heading text.
                    if (icerik.EndsWith(StringResources.GetString456()))
                    {
                        records.Add(new Record(
                            StringResources.GetString100(),
                            ParagrafMetni.Length > 35 ? ParagrafMetni.Substring(ParagrafMetni.Length - 35) : ParagrafMetni,
                            StringResources.GetString611(),
                            StringResources.GetString612(),
                            StringResources.GetString613(),
                            ParagrafMetni.Length > 35 ? ParagrafMetni.Substring(ParagrafMetni.Length - 35) : ParagrafMetni,
                            StringResources.GetDefaultText()
                        ));
                    }

                    // Word reports indents in points, and dividing by 28.3465 points per
                    // centimetre turns them into centimetres. A 36-point indent is about 1.27 cm,
                    // above the 0.8 cm limit, so it is reported.
                    float solGirinti = baslikParagraf.Format.LeftIndent;
                    float sagGirinti = baslikParagraf.Format.RightIndent;
                    float solCm = solGirinti / 28.3465f;
                    float sagCm = sagGirinti / 28.3465f;
                    if (solCm > 0.8f || sagCm > 0.8f)
                    {
                        // The left indent is reported when it is over the limit; otherwise the
                        // right one is.
                        float girinti = solCm > 0.8f ? solCm : sagCm;
                        records.Add(new Record(
                            StringResources.GetString614(),
                            ParagrafMetni.Length > 35 ? ParagrafMetni.Substring(0, 35) : ParagrafMetni,
                            StringResources.GetString615(),
                            String.Format(StringResources.GetString616(), girinti, PageSettings.LeftMargin(), PageSettings.RightMargin()),
                            StringResources.GetString617(),
                            String.Format(StringResources.GetString618(), girinti),
                            StringResources.GetDefaultText()
                        ));
                    }

                    // Any alignment other than justified is reported, and DescribeAlignment turns
                    // it into text for the record.
                    if (baslikParagraf.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                    {
                        string hizalama = DescribeAlignment(baslikParagraf.Alignment);
                        records.Add(new Record(
                            StringResources.GetString100(),
                            ParagrafMetni.Length > 35 ? ParagrafMetni.Substring(0, 35) : ParagrafMetni,
                            StringResources.GetString619(),
                            String.Format(StringResources.GetString620(), PageSettings.LeftMargin(), PageSettings.RightMargin()),
                            StringResources.GetString621(),
                            hizalama,
                            StringResources.GetDefaultText()
                        ));
                    }
                    return;
                }

                // Items are gathered from at most 15 paragraphs after the heading, never past the
                // end of the list. With the heading at index 40 of 50 paragraphs, only indexes 41
                // to 49 are scanned.
                List<Paragraph> maddeler = new List<Paragraph>();
                for (int i = baslikIndeksi + 1; i <= Math.Min(baslikIndeksi + 15, paragraflar.Count - 1); i++)
                {
                    Paragraph paragraph = paragraflar[i];
                    string sonrakiMetin = MetniTemizle(paragraph.Range.Text).Trim();

                    // Empty paragraphs are skipped and never count as items.
                    if (!string.IsNullOrEmpty(sonrakiMetin))
                    {
                        string metinKucuk = sonrakiMetin.ToLower();
                        // Gathering stops before a paragraph whose lowercased text contains any of
                        // four resource strings, or one longer than 80 characters that starts with
                        // neither GetString398 nor GetString399.
                        if (metinKucuk.Contains(StringResources.GetString622()) ||
                            metinKucuk.Contains(StringResources.GetString623()) ||
                            metinKucuk.Contains(StringResources.GetString624()) ||
                            metinKucuk.Contains(StringResources.GetString96()) ||
                            (sonrakiMetin.Length > 80 && !sonrakiMetin.StartsWith(StringResources.GetString398()) && !sonrakiMetin.StartsWith(StringResources.GetString399())))
                        {
                            break;
                        }

                        maddeler.Add(paragraph);
                        // A paragraph ending with GetString456 is kept as an item and ends the
                        // gathering.
                        if (sonrakiMetin.EndsWith(StringResources.GetString456()))
                        {
                            break;
                        }
                    }
                }

                // With no items gathered, neither this branch nor the next one runs and no item
                // record is added.
                if (maddeler.Count == 1)
                {
                    Paragraph madde = maddeler[0];
                    string maddeMetni = MetniTemizle(madde.Range.Text).Trim();
                    // A single item that ends with GetString456 is reported with its last 35
                    // characters.
                    if (maddeMetni.EndsWith(StringResources.GetString456()))
                    {
                        records.Add(new Record(
                            StringResources.GetString100(),
                            maddeMetni.Length > 35 ? maddeMetni.Substring(maddeMetni.Length - 35) : maddeMetni,
                            StringResources.GetString611(),
                            StringResources.GetString612(),
                            StringResources.GetString613(),
                            maddeMetni.Length > 35 ? maddeMetni.Substring(maddeMetni.Length - 35) : maddeMetni,
                            StringResources.GetDefaultText()
                        ));
                    }

                    // The limits are 0.8 cm for the heading and 1.8 cm for the item, and the
                    // larger of the two indents is reported. With the heading at 0.5 cm and the
                    // item at 2.0 cm, the record shows 2.0.
                    float maddeGirinti = madde.Format.LeftIndent / 28.3465f;
                    float baslikGirinti = baslikParagraf.Format.LeftIndent / 28.3465f;
                    if (baslikGirinti > 0.8f || maddeGirinti > 1.8f)
                    {
                        float girinti = Math.Max(baslikGirinti, maddeGirinti);
                        records.Add(new Record(
                            StringResources.GetString614(),
                            ParagrafMetni.Length > 35 ? ParagrafMetni.Substring(0, 35) : ParagrafMetni,
                            StringResources.GetString615(),
                            String.Format(StringResources.GetString616(), girinti, PageSettings.LeftMargin(), PageSettings.RightMargin()),
                            StringResources.GetString617(),
                            String.Format(StringResources.GetString618(), girinti),
                            StringResources.GetDefaultText()
                        ));
                    }

                    // The record is added if either paragraph is not justified, but its alignment
                    // text always describes the heading.
                    if (baslikParagraf.Alignment != WdParagraphAlignment.wdAlignParagraphJustify ||
                        madde.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                    {
                        string hizalama = DescribeAlignment(baslikParagraf.Alignment);
                        records.Add(new Record(
                            StringResources.GetString100(),
                            ParagrafMetni.Length > 35 ? ParagrafMetni.Substring(0, 35) : ParagrafMetni,
                            StringResources.GetString619(),
                            String.Format(StringResources.GetString620(), PageSettings.LeftMargin(), PageSettings.RightMargin()),
                            StringResources.GetString621(),
                            hizalama,
                            StringResources.GetDefaultText()
                        ));
                    }
                    return;
                }

                if (maddeler.Count >= 2)
                {
                    // A single alignment record covers the whole list; the scan over items stops
                    // at the first one that is not justified.
                    bool hizalamaHatali = baslikParagraf.Alignment != WdParagraphAlignment.wdAlignParagraphJustify;
                    if (!hizalamaHatali)
                    {
                        foreach (Paragraph madde in maddeler)
                        {
                            if (madde.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                            {
                                hizalamaHatali = true;
                                break;
                            }
                        }
                    }

                    if (hizalamaHatali)
                    {
                        string hizalama = DescribeAlignment(baslikParagraf.Alignment);
                        records.Add(new Record(
                            StringResources.GetString100(),
                            ParagrafMetni.Length > 30 ? ParagrafMetni.Substring(0, 30) : ParagrafMetni,
                            StringResources.GetString619(),
                            StringResources.GetString625(),
                            StringResources.GetString626(),
                            hizalama,
                            StringResources.GetDefaultText()
                        ));
                    }

                    // Each item is checked for its leading text, indent and ending; the last item
                    // has its own ending rule.
                    for (int j = 0; j < maddeler.Count; j++)
                    {
                        Paragraph madde = maddeler[j];
                        string maddeMetni = MetniTemizle(madde.Range.Text).Trim();
                        bool sonMadde = j == maddeler.Count - 1;

                        // An item must start with GetString398 or GetString399.
                        if (!maddeMetni.StartsWith(StringResources.GetString398()) && !maddeMetni.StartsWith(StringResources.GetString399()))
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                maddeMetni.Length > 25 ? maddeMetni.Substring(0, 25) : maddeMetni,
                                StringResources.GetString627(),
                                StringResources.GetString628(),
                                StringResources.GetString629(),
                                maddeMetni,
                                StringResources.GetDefaultText()
                            ));
                        }

                        // This uses the paragraph's own LeftIndent, converted to centimetres. 36
                        // points (about 1.27 cm) is under 1.4 cm and reported, while 42.52 points
                        // (about 1.5 cm) passes.
                        float girinti = madde.LeftIndent / 28.3465f;
                        if (girinti < 1.4f)
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                maddeMetni.Length > 25 ? maddeMetni.Substring(0, 25) : maddeMetni,
                                StringResources.GetString630(),
                                StringResources.GetString631(),
                                StringResources.GetString632(),
                                String.Format(StringResources.GetString387(), girinti),
                                StringResources.GetDefaultText()
                            ));
                        }

                        // Every item except the last must end with GetString452, and the last must
                        // end with GetString456.
                        if (!sonMadde)
                        {
                            if (!maddeMetni.EndsWith(StringResources.GetString452()))
                            {
                                records.Add(new Record(
                                    StringResources.GetString100(),
                                    maddeMetni.Length > 25 ? maddeMetni.Substring(maddeMetni.Length - 25) : maddeMetni,
                                    StringResources.GetString633(),
                                    StringResources.GetString634(),
                                    StringResources.GetString635(),
                                    maddeMetni,
                                    StringResources.GetDefaultText()
                                ));
                            }
                        }
                        else if (!maddeMetni.EndsWith(StringResources.GetString456()))
                        {
                            records.Add(new Record(
                                StringResources.GetString100(),
                                maddeMetni.Length > 25 ? maddeMetni.Substring(maddeMetni.Length - 25) : maddeMetni,
                                StringResources.GetString615(),
                                StringResources.GetString636(),
                                StringResources.GetString637(),
                                maddeMetni,
                                StringResources.GetDefaultText()
                            ));
                        }
                    }
                }
            }
            catch
            {
                // Hata durumunda sessizce devam et
            }
        }

        // Yardımcı metotlar
        private static string DescribeAlignment(WdParagraphAlignment alignment)
        {
            // Four alignments map to their own resource text; any other value, such as
            // distributed, gets GetString641. Justified maps to GetString626, the same text the
            // list check uses as the expected alignment.
            switch (alignment)
            {
                case WdParagraphAlignment.wdAlignParagraphLeft:
                    return StringResources.GetString638();
                case WdParagraphAlignment.wdAlignParagraphCenter:
                    return StringResources.GetString639();
                case WdParagraphAlignment.wdAlignParagraphRight:
                    return StringResources.GetString640();
                case WdParagraphAlignment.wdAlignParagraphJustify:
                    return StringResources.GetString626();
                default:
                    return StringResources.GetString641();
            }
        }

        private static void CheckTitleParagraphs(Document doc, List<Record> records, string rawText)
        {
            // Scans every paragraph in the document, not only the first ones, and checks each one
            // whose lowercased text starts with GetString667. It looks at prefix case, centering,
            // the GetString295 text, bold, and the first non-empty paragraph that follows.
            try
            {
                // Unless rawText contains GetString665 or GetString666, ignoring case, the check
                // stops.
                if (string.IsNullOrEmpty(rawText) ||
                    (rawText.IndexOf(StringResources.GetString665(), StringComparison.OrdinalIgnoreCase) < 0 &&
                     rawText.IndexOf(StringResources.GetString666(), StringComparison.OrdinalIgnoreCase) < 0))
                {
                    return;
                }

                // All paragraphs are copied into a list so each match can look ahead by index.
                List<Paragraph> paragraflar = new List<Paragraph>();
                foreach (Paragraph paragraph in doc.Paragraphs)
                {
                    paragraflar.Add(paragraph);
                }

                for (int i = 0; i < paragraflar.Count; i++)
                {
                    Paragraph paragraph = paragraflar[i];
                    string ParagrafMetni = MetniTemizle(paragraph.Range.Text).Trim();

                    if (!string.IsNullOrEmpty(ParagrafMetni))
                    {
                        string metinKucuk = ParagrafMetni.ToLower();
                        // Matches are not limited to the first one, so every paragraph with this
                        // prefix gets its own records.
                        if (metinKucuk.StartsWith(StringResources.GetString667()))
                        {
                            // A paragraph starting with GetString666 in its original case is
                            // reported with GetString665 as the expected text.
                            if (ParagrafMetni.StartsWith(StringResources.GetString666()))
                            {
                                records.Add(new Record(
                                    StringResources.GetString100(),
                                    ParagrafMetni.Length > 20 ? ParagrafMetni.Substring(0, 20) : ParagrafMetni,
                                    StringResources.GetString668(),
                                    StringResources.GetString669(),
                                    StringResources.GetString665(),
                                    ParagrafMetni,
                                    StringResources.GetDefaultText()
                                ));
                            }

                            // Any alignment other than centered is reported.
                            if (paragraph.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                            {
                                records.Add(new Record(
                                    StringResources.GetString100(),
                                    ParagrafMetni.Length > 25 ? ParagrafMetni.Substring(0, 25) : ParagrafMetni,
                                    StringResources.GetString670(),
                                    StringResources.GetString671(),
                                    StringResources.GetString639(),
                                    StringResources.GetString652(),
                                    StringResources.GetDefaultText()
                                ));
                            }

                            // This is a substring test, so the GetString295 text anywhere in the
                            // paragraph triggers a record.
                            if (ParagrafMetni.Contains(StringResources.GetString295()))
                            {
                                records.Add(new Record(
                                    StringResources.GetString100(),
                                    ParagrafMetni.Length > 25 ? ParagrafMetni.Substring(0, 25) : ParagrafMetni,
                                    StringResources.GetString672(),
                                    StringResources.GetString673(),
                                    StringResources.GetString674(),
                                    ParagrafMetni,
                                    StringResources.GetDefaultText()
                                ));
                            }

                            // Bold is zero only when none of the text is bold, so a partly bold
                            // paragraph passes.
                            if (paragraph.Range.Font.Bold == 0)
                            {
                                records.Add(new Record(
                                    StringResources.GetString100(),
                                    ParagrafMetni.Length > 25 ? ParagrafMetni.Substring(0, 25) : ParagrafMetni,
                                    StringResources.GetString675(),
                                    StringResources.GetString676(),
                                    StringResources.GetString677(),
                                    StringResources.GetString147(),
                                    StringResources.GetDefaultText()
                                ));
                            }

                            // Up to three following paragraphs are scanned, stopping at the end of
                            // the list; empty ones are skipped.
                            for (int j = i + 1; j <= Math.Min(i + 3, paragraflar.Count - 1); j++)
                            {
                                Paragraph sonraki = paragraflar[j];
                                string sonrakiMetin = MetniTemizle(sonraki.Range.Text).Trim();

                                if (!string.IsNullOrEmpty(sonrakiMetin))
                                {
                                    // Only the first non-empty following paragraph is judged. Text
                                    // that equals its uppercased form passes, so "ABC" and text
                                    // with no letters pass while "Abc" is reported; either way the
                                    // look-ahead stops.
                                    if (sonrakiMetin == sonrakiMetin.ToUpper())
                                    {
                                        break;
                                    }

                                    records.Add(new Record(
                                        StringResources.GetString100(),
                                        sonrakiMetin.Length > 30 ? sonrakiMetin.Substring(0, 30) : sonrakiMetin,
                                        StringResources.GetString678(),
                                        StringResources.GetString679(),
                                        StringResources.GetString680(),
                                        sonrakiMetin,
                                        StringResources.GetDefaultText()
                                    ));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Hata durumunda sessizce devam et
            }
        }
    }
}
