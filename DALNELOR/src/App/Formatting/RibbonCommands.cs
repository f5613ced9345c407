/*
 * Classifies the active Word document by searching its text for keywords and shows the result in a
 * message box. A contract flag is set from marker words anywhere in the full text. A header type
 * comes from the first 30 paragraphs. A category comes from a sample made of early tables,
 * paragraphs, the first-section header and the opening characters. The sample is cut down to
 * letters, digits and a few punctuation marks, then matched against keyword chains in a fixed
 * order. The contract flag also picks imperial or metric units for PageSettings, which are saved
 * before the ribbon is invalidated.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

namespace App.Formatting
{
    /// <summary>
    /// Holds no state, so each call rescans the whole document from scratch.
    /// </summary>
    public static class RibbonCommands
    {
        /// <summary>
        /// Needs a Word application with at least one open document; ribbon may be null, and then
        /// only the ribbon refresh is skipped.
        /// </summary>
        public static void CheckDocument(Word.Application application, Office.IRibbonUI ribbon)
        {
            // Returning here keeps ActiveDocument from being read when no document is open.
            if (application == null || application.Documents.Count == 0)
            {
                MessageBox.Show("Please open a Word document before using this feature.",
                    "DocClassifiers", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Word.Document document = application.ActiveDocument;
                // The full text of the main story; contract detection searches all of it, not just
                // the smaller sample built later.
                string text = document.Content.Text;
                bool isContract = false;
                // Stays at this default unless a contract marker is found, so every non-contract
                // reports this title.
                string title = "Procurement Contracts";

                // 先判断是否为合同
                if (text.IndexOf("RECITALS", StringComparison.OrdinalIgnoreCase) >= 0
                    || text.IndexOf("WARRANTS", StringComparison.OrdinalIgnoreCase) >= 0
                    || text.IndexOf("WITNESSETH", StringComparison.OrdinalIgnoreCase) >= 0
                    || text.IndexOf("WHEREAS", StringComparison.OrdinalIgnoreCase) >= 0
                    || text.IndexOf("原告", StringComparison.OrdinalIgnoreCase) >= 0
                    || text.IndexOf("被告", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // A single hit on any marker is enough. For example, a body that mentions
                    // WHEREAS once makes every later step treat the document as a contract.
                    isContract = true;
                    title = "CONTRACT"; // 是合同
                }

                // 文档类型判断
                string docType = "General Document";
                // For each paragraph the first entry that matches wins. A match is either the
                // whole paragraph or a prefix followed by a space, so "To: Alice" matches "To:"
                // but "Tomorrow" does not.
                string[] headerWords = { "MEMO", "To:", "From:", "Date:", "Meeting Minutes", "CC:", "Email", "FAX", "PURCHASE CONTRACT", "合同", "Dear" };
                // 检查前30段落的开头
                for (int i = 1; i <= Math.Min(document.Paragraphs.Count, 30); i++)
                {
                    // Range.Text ends with the paragraph mark; Trim removes it along with spaces
                    // so Equals can match a bare header line such as "MEMO".
                    string para = document.Paragraphs[i].Range.Text.Trim();
                    bool foundHeaderWords = false;
                    foreach (string hw in headerWords)
                    {
                        if (para.Equals(hw, StringComparison.OrdinalIgnoreCase) || para.StartsWith(hw + " ", StringComparison.OrdinalIgnoreCase))
                        {
                            docType = hw;
                            foundHeaderWords = true;
                            break;
                        }
                    }
                    // Stops at the earliest matching paragraph; if none of the first 30 matches,
                    // docType stays "General Document".
                    if(foundHeaderWords)
                    {
                        break;
                    }
                }


                {
                    // The parts of the sample can overlap, since the opening 4000 characters
                    // repeat early paragraphs and tables. Overlap only affects whether a keyword
                    // is present, not the result.
                    string content = "";
                    try
                    {
                        // 前3个表格
                        for (int ti = 1, tl = Math.Min(document.Tables.Count, 3); ti <= tl; ti++)
                        {
                            // Each table or paragraph is read in its own try, so one unreadable
                            // item skips only itself.
                            try { content += document.Tables[ti].Range.Text + "\n"; }
                            catch { }
                        }
                        // 前35段落
                        for (int pi = 1, pl = Math.Min(document.Paragraphs.Count, 35); pi <= pl; pi++)
                        {
                            try { content += document.Paragraphs[pi].Range.Text + "\n"; }
                            catch { }
                        }
                        // 页眉
                        try
                        {
                            // Only the primary header of the first section is sampled; first-page
                            // and even-page headers and all footers are ignored.
                            if (document.Sections.Count > 0 && document.Sections[1].Headers != null)
                            {
                                content += document.Sections[1].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text + "\n";
                            }
                        }
                        catch { }
                        // 文档开头
                        try
                        {
                            // Caps the range at 4000 characters or the document end, whichever is
                            // smaller. For example, a 1500-character document gives Range(0,
                            // 1500).
                            int contentEnd = Math.Min(4000, document.Content.End);
                            content += document.Range(0, contentEnd).Text + "\n";
                        }
                        catch { }
                    }
                    catch { }

                    // Every character outside CJK ideographs U+4E00–U+9FA5, ASCII letters and
                    // digits, '@', space, ideographic space and fullwidth comma, colon and
                    // semicolon becomes a space. Paragraph marks, cell markers and ASCII
                    // punctuation are dropped, so "Re: FAX." becomes "Re  FAX ".
                    string cleaned = Regex.Replace(content, "[^\\u4e00-\\u9fa5a-zA-Z0-9@\\x20@\\u3000\\uFF0C\\uFF1A\\uFF1B]", " ");
                    // Collapses whitespace runs so multi-word keywords still match across line
                    // breaks. For example, "Meeting\r\nMinutes" ends up as "Meeting Minutes",
                    // which matches "MEETING MINUTES".
                    cleaned = Regex.Replace(cleaned, "\\s+", " ").Trim();

                    // Kept when no branch below matches.
                    string report = "General Document";


                    // Contracts and non-contracts use separate keyword chains; within each chain
                    // the first matching branch wins, so earlier categories take priority.
                    if (isContract)
                    {
                        // All checks are substring tests, not whole words, so "MEMO" also matches
                        // inside "MEMORANDUM" or "MEMORIAL".
                        if (cleaned.IndexOf("MEMORANDUM", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("MEMO", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("备忘录", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("纪要", StringComparison.OrdinalIgnoreCase) >= 0
                            )
                        {
                            report = "Memorandum";
                        }
                        else if (cleaned.IndexOf("MEETING MINUTES", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("MINUTES", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "MEETING MINUTES";
                        }
                        else if (cleaned.IndexOf("PROPOSAL", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("建议书", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("可研", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "Proposal";
                        }
                        else if (cleaned.IndexOf("FAX", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("传真", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "FAX";
                        }
                        else if (cleaned.IndexOf("EMAIL", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "Email";
                        }

                    }
                    // 若不是合同，判断内容含特征词
                    else
                    {
                        // A memo needs both a memorandum keyword and one of the sender/recipient
                        // cues in r2.
                        bool r1 = cleaned.IndexOf("MEMORANDUM", StringComparison.OrdinalIgnoreCase) >= 0;
                        // "TO" is a substring test, so any sample containing those two letters, as
                        // in "today", makes r2 true.
                        bool r2 = cleaned.IndexOf("FROM", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("发件人", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("文章", StringComparison.OrdinalIgnoreCase) >= 0 || (cleaned.IndexOf("TO", StringComparison.OrdinalIgnoreCase) >= 0);
                        if (r1 && r2)
                        {
                            report = "MEMO";
                        }
                        else if (cleaned.IndexOf("MEETING MINUTES", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("DISCUSSION RESULTS", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("ATTENDEE", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("会议纪要", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("会议记录", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("讨论结果", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("参会人员", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("列席人员", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "MEETING MINUTES";
                        }
                        else if (cleaned.IndexOf("INSTRUCT", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("守则", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("规范", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("制度", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("制度", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("规定", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("办法", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("标准", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("准则", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("条例", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("手册", StringComparison.OrdinalIgnoreCase) >= 0
                            )
                        {
                            // Reached only when no memo or minutes test matched; a sample
                            // containing both "MEETING MINUTES" and "规范" is reported as minutes.
                            report = "Rules and Regulations";
                        }
                        else if (cleaned.IndexOf("FAX", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("传真", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "FAX";
                        }
                        else if (cleaned.IndexOf("EMAIL", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("电子邮件", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("The following is an important notice from", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "EMAIL";
                        }
                        else if (cleaned.IndexOf("LETTER", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("信函", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("函", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("信件", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Short keywords catch a lot here: the single-character entry matches
                            // any sample containing that character, and "LETTER" matches inside
                            // "NEWSLETTER".
                            report = "LETTER";
                        }
                        else if (cleaned.IndexOf("PURCHASE CONTRACT", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("RFP", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "Procurement Contracts";
                        }
                        else if (cleaned.IndexOf("MEETING NOTICE", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "Notice";
                        }
                        else if (cleaned.IndexOf("PLAN", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("PRE-PLAN", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("计划", StringComparison.OrdinalIgnoreCase) >= 0
                            || cleaned.IndexOf("方案", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("方式", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("调研", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("报告计划", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // "PLAN" also matches "PLANT" or "PLANNING", and because this branch
                            // comes before ANNOUNCEMENT, such a word outranks any announcement
                            // keyword.
                            report = "Schedule";
                        }
                        else if (cleaned.IndexOf("ANNOUNCEMENT", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("Announcement", StringComparison.OrdinalIgnoreCase) >= 0
                        || cleaned.IndexOf("公示", StringComparison.OrdinalIgnoreCase) >= 0 ||  cleaned.IndexOf("公告", StringComparison.OrdinalIgnoreCase) >= 0
                        || cleaned.IndexOf("声明", StringComparison.OrdinalIgnoreCase) >= 0 || cleaned.IndexOf("通知", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            report = "ANNOUNCEMENT";
                        }
                    }

                    // Every check sets the unit, imperial for contracts and metric otherwise. It
                    // is set before SaveCurrentUnits and the ribbon invalidation, so both see the
                    // new unit.
                    PageSettings.Units(isContract ? MeasurementUnit.Imperial : MeasurementUnit.Metric);
                    PageSettings.SaveCurrentUnits();
                    if (ribbon != null)
                    {
                        // Invalidate makes Office re-query every control callback, so ribbon
                        // controls that reflect the unit are refreshed.
                        ribbon.Invalidate();
                    }
                    // Title, header type and category are worked out independently. For example, a
                    // contract whose first paragraph is "MEMO" puts MEMO into the sample and
                    // reports CONTRACT, MEMO and Memorandum.
                    string message = string.Format("Document title is [{0}];\nDocument type is [{1}];\nDocument category is [{2}].", title, docType, report);
                    MessageBox.Show(message, "DocClassifiers-"
                        , MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch (Exception ex)
            {
                // Only exceptions not swallowed by the inner catches reach here, such as failures
                // reading ActiveDocument, Content.Text or a paragraph in the header scan.
                MessageBox.Show("Error: " + ex.Message, "DocClassifiers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
