using System;
using System.Collections.Generic;
using System.Security;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public static partial class FormSyncHelper
    {
        /// <summary>
        /// Re-binds every sync control (Tag "f_...") that is not mapped to its field node in the
        /// document's sync part, appending the node from the control's title and text when the part
        /// lacks it (as for controls copied from another file). Controls already mapped are left
        /// alone, so the count is only of the controls re-bound here.
        /// </summary>
        public static int KhoiPhucLienKetCacForm(Document doc)
        {
            if (doc == null) return 0;

            List<ContentControl> syncControls = new List<ContentControl>();
            foreach (ContentControl c in doc.ContentControls)
            {
                try
                {
                    if (c.Tag != null && c.Tag.StartsWith("f_", StringComparison.Ordinal)) syncControls.Add(c);
                }
                catch { }
            }

            // A document without sync controls gets no part.
            if (syncControls.Count == 0) return 0;

            CustomXMLPart part = GetOrCreateSyncPart(doc);
            if (part == null) return 0;

            string nsPart = string.Format("xmlns:ns0='{0}'", SYNC_NAMESPACE);
            int restored = 0;

            foreach (ContentControl c in syncControls)
            {
                try
                {
                    string fieldGuid = c.Tag;
                    string xpathSel = string.Format("/ns0:syncForm/ns0:field[@id='{0}']", fieldGuid);

                    XMLMapping map = c.XMLMapping;
                    if (map.IsMapped && map.CustomXMLPart != null && map.CustomXMLPart.Id == part.Id && map.XPath == xpathSel && map.CustomXMLNode != null)
                        continue;

                    if (part.SelectSingleNode(xpathSel, nsPart) == null)
                    {
                        // The node takes the text the control shows now, with the same defaults as
                        // a newly created field.
                        string title = !string.IsNullOrEmpty(c.Title) ? c.Title.Trim() : "";
                        string value = c.Range.Text != null ? c.Range.Text.Trim().TrimEnd('\r', '\n', '\a') : "";
                        if (string.IsNullOrEmpty(title)) title = "Trường đồng bộ";
                        if (string.IsNullOrEmpty(value)) value = "...";

                        string escapedValue = SecurityElement.Escape(value);
                        string escapedTitle = SecurityElement.Escape(title);
                        try
                        {
                            part.DocumentElement.AppendChildSubtree(string.Format("<field xmlns=\"{0}\" id=\"{1}\" title=\"{2}\">{3}</field>",
                                SYNC_NAMESPACE, fieldGuid, escapedTitle, escapedValue));
                        }
                        catch
                        {
                            part.DocumentElement.AppendChildSubtree(string.Format("<field id=\"{0}\" title=\"{1}\">{2}</field>", fieldGuid, escapedTitle, escapedValue));
                        }
                    }

                    if (map.SetMapping(xpathSel, nsPart, part)) restored++;
                }
                catch (Exception ex)
                {
                    LogSync("Khôi phục liên kết thất bại: " + ex.Message);
                }
            }

            return restored;
        }

        /// <summary>
        /// Lists the field nodes of the document's sync part, in the order they were added. A
        /// document without the part gives an empty list, and no part is created.
        /// </summary>
        public static List<SyncFieldInfo> LayDanhSachTruongDongBo(Document doc)
        {
            List<SyncFieldInfo> list = new List<SyncFieldInfo>();
            if (doc == null) return list;

            CustomXMLPart part = null;
            foreach (CustomXMLPart p in doc.CustomXMLParts)
            {
                try
                {
                    if (p.NamespaceURI == SYNC_NAMESPACE)
                    {
                        part = p;
                        break;
                    }
                }
                catch { }
            }
            if (part == null) return list;

            string nsPart = string.Format("xmlns:ns0='{0}'", SYNC_NAMESPACE);
            foreach (CustomXMLNode node in part.SelectNodes("/ns0:syncForm/ns0:field", nsPart))
            {
                CustomXMLNode idNode = node.SelectSingleNode("@id");
                CustomXMLNode titleNode = node.SelectSingleNode("@title");
                string id = idNode != null ? idNode.Text : "";
                // A node without an id cannot be mapped, so it is not offered.
                if (string.IsNullOrEmpty(id)) continue;

                list.Add(new SyncFieldInfo
                {
                    Id = id,
                    Title = titleNode != null && !string.IsNullOrEmpty(titleNode.Text) ? titleNode.Text : "Trường đồng bộ",
                    Value = node.Text
                });
            }
            return list;
        }

        /// <summary>
        /// Wraps every other whole-word occurrence of searchStr (case-sensitive) in a control mapped
        /// to the same field as cc. Occurrences inside a content control are skipped. Returns the
        /// number of linked places, cc included.
        /// </summary>
        public static int DongBoTatCaViTriTrungKhop(Document doc, string searchStr, string title, string fieldGuid, CustomXMLPart part, ContentControl cc)
        {
            int count = 1;
            if (doc == null || part == null || string.IsNullOrEmpty(searchStr)) return count;

            string xpathSel = string.Format("/ns0:syncForm/ns0:field[@id='{0}']", fieldGuid);
            string nsPart = string.Format("xmlns:ns0='{0}'", SYNC_NAMESPACE);

            // All matches are found first, on the untouched text, then wrapped from the last one
            // back, so that the new controls showing the field value never shift a match still to do.
            List<int[]> matches = new List<int[]>();
            try
            {
                Range r = doc.Content;
                r.Find.ClearFormatting();
                r.Find.Text = searchStr;
                r.Find.MatchCase = true;
                r.Find.MatchWholeWord = false;
                r.Find.MatchWildcards = false;
                r.Find.Forward = true;
                r.Find.Wrap = WdFindWrap.wdFindStop;

                int lastEnd = -1;
                while (r.Find.Execute())
                {
                    int start = r.Start, end = r.End;
                    if (end <= lastEnd) break;
                    lastEnd = end;

                    if (cc != null && start < cc.Range.End && end > cc.Range.Start) continue;
                    if (doc.Range(start, end).ParentContentControl != null) continue;
                    if (!KiemTraRanhGioiTu(doc, start, end)) continue;

                    matches.Add(new[] { start, end });
                }
            }
            catch (Exception ex)
            {
                LogSync("Tìm vị trí trùng khớp thất bại: " + ex.Message);
            }

            for (int i = matches.Count - 1; i >= 0; i--)
            {
                try
                {
                    object rangeObj = doc.Range(matches[i][0], matches[i][1]);
                    ContentControl c = doc.ContentControls.Add(WdContentControlType.wdContentControlRichText, ref rangeObj);
                    c.Title = title;
                    c.Tag = fieldGuid;
                    c.XMLMapping.SetMapping(xpathSel, nsPart, part);
                    count++;
                }
                catch (Exception ex)
                {
                    LogSync("Đồng bộ vị trí " + matches[i][0] + " thất bại: " + ex.Message);
                }
            }

            return count;
        }
    }
}
