// Stand-in for Microsoft Word: content controls and custom XML parts. A control mapped to a node shows
// the node's text; writing through the control, or to the node, shows in every control mapped to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    public class ContentControls : IEnumerable
    {
        private readonly Document doc; private readonly Story story; private readonly int s, e;
        internal ContentControls(Document doc, Story story, int s, int e) { this.doc = doc; this.story = story; this.s = s; this.e = e; }
        private List<ContentControl> List { get { return doc.controls.Where(c => c.story == story && c.range.Start >= s && c.range.End <= e).OrderBy(c => c.range.Start).ToList(); } }
        public int Count { get { return List.Count; } }
        public ContentControl this[object index] { get { return List[Convert.ToInt32(index) - 1]; } }
        public ContentControl Add(WdContentControlType Type = WdContentControlType.wdContentControlRichText, object Range = null)
        {
            var r = Range as Range ?? doc.Application.Selection.Range;
            var c = new ContentControl(r.story, r.Start, r.End) { Type = Type };
            doc.controls.Add(c);
            return c;
        }
        public ContentControl Add(WdContentControlType Type, ref object Range) { return Add(Type, Range); }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class ContentControl
    {
        internal readonly Story story;
        internal readonly Range range;
        internal bool updating;
        internal ContentControl(Story story, int s, int e)
        {
            this.story = story;
            range = new Range(story, s, e) { StickyStart = true, StickyEnd = true };
            ID = Guid.NewGuid().ToString("N").Substring(0, 8);
            XMLMapping = new XMLMapping(this);
        }
        public string ID { get; private set; }
        public WdContentControlType Type { get; set; }
        public string Title { get; set; }
        public string Tag { get; set; }
        public bool LockContentControl { get; set; }
        public bool LockContents { get; set; }
        public bool Temporary { get; set; }
        public string PlaceholderText { get { return ""; } }
        public WdColor Color { get; set; }
        public int Appearance { get; set; }
        public XMLMapping XMLMapping { get; private set; }
        public Range Range { get { return range.Duplicate; } }
        public ContentControl ParentContentControl { get { return story.Doc.controls.Where(c => c != this && c.story == story && c.range.Start <= range.Start && c.range.End >= range.End).OrderBy(c => c.range.End - c.range.Start).FirstOrDefault(); } }
        public void Delete(bool DeleteContents = false)
        {
            story.Doc.controls.Remove(this);
            if (DeleteContents) story.Delete(range.Start, range.End);
        }
        public void SetPlaceholderText(object BuildingBlock = null, object Range = null, object Text = null) { }

        /// <summary>Shows a node's text in the control, without writing it back to the node.</summary>
        internal void ShowText(string text)
        {
            if (range.Text == text) return;
            updating = true;
            try { story.Replace(range.Start, range.End, text, null); }
            finally { updating = false; }
        }
    }

    public class XMLMapping
    {
        private readonly ContentControl owner;
        internal XMLMapping(ContentControl owner) { this.owner = owner; }
        public bool IsMapped { get { return CustomXMLPart != null && XPath != null; } }
        public string XPath { get; private set; }
        public string PrefixMappings { get; private set; }
        public CustomXMLPart CustomXMLPart { get; private set; }
        public CustomXMLNode CustomXMLNode { get { return IsMapped ? CustomXMLPart.SelectSingleNode(XPath, PrefixMappings) : null; } }

        public bool SetMapping(string XPath, object PrefixMapping = null, CustomXMLPart Source = null)
        {
            var part = Source ?? owner.story.Doc.CustomXMLParts.Cast<CustomXMLPart>().FirstOrDefault();
            if (part == null) return false;
            string prefixes = PrefixMapping as string ?? "";
            var node = part.SelectSingleNode(XPath, prefixes);
            if (node == null) return false;
            this.XPath = XPath; PrefixMappings = prefixes; CustomXMLPart = part;
            owner.ShowText(node.Text);
            return true;
        }
        public bool SetMappingByNode(CustomXMLNode Node)
        {
            if (Node == null) return false;
            XPath = Node.XPath; PrefixMappings = Node.part.PrefixString(); CustomXMLPart = Node.part;
            owner.ShowText(Node.Text);
            return true;
        }
        public void Delete() { XPath = null; CustomXMLPart = null; }
        internal void PushToNode(string text)
        {
            var node = CustomXMLNode;
            if (node != null) node.Text = text;
        }
    }

    public class CustomXMLParts : IEnumerable
    {
        private readonly Document doc;
        internal readonly List<CustomXMLPart> list = new List<CustomXMLPart>();
        internal CustomXMLParts(Document doc) { this.doc = doc; }
        internal CustomXMLParts(Document doc, List<CustomXMLPart> parts) { this.doc = doc; list = parts; }
        public int Count { get { return list.Count; } }
        public CustomXMLPart this[object index] { get { return index is string ? list.FirstOrDefault(p => p.Id == (string)index) : list[Convert.ToInt32(index) - 1]; } }
        public CustomXMLPart Add(string XML = "", object SchemaCollection = null)
        {
            var p = new CustomXMLPart(doc);
            if (!string.IsNullOrEmpty(XML)) p.LoadXML(XML);
            list.Add(p);
            return p;
        }
        public CustomXMLPart SelectByID(string Id) { return list.FirstOrDefault(p => p.Id == Id); }
        public CustomXMLParts SelectByNamespace(string NamespaceURI) { return new CustomXMLParts(doc, list.Where(p => p.NamespaceURI == NamespaceURI).ToList()); }
        internal void Remove(CustomXMLPart p) { list.Remove(p); }
        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }
    }

    public class CustomXMLPart
    {
        private readonly Document doc;
        internal readonly XmlDocument Xml = new XmlDocument();
        internal CustomXMLPart(Document doc) { this.doc = doc; Id = "{" + Guid.NewGuid().ToString().ToUpper() + "}"; }
        public string Id { get; private set; }
        public bool BuiltIn { get { return false; } }
        public string NamespaceURI { get { return Xml.DocumentElement != null ? Xml.DocumentElement.NamespaceURI : ""; } }
        public string XML { get { return Xml.OuterXml; } }
        public CustomXMLNode DocumentElement { get { return Xml.DocumentElement != null ? new CustomXMLNode(this, Xml.DocumentElement) : null; } }
        public bool LoadXML(string XML) { Xml.LoadXml(XML); return true; }
        public void Delete() { doc.CustomXMLParts.Remove(this); }

        internal XmlNamespaceManager Namespaces(string prefixMappings)
        {
            var ns = new XmlNamespaceManager(Xml.NameTable);
            foreach (Match m in Regex.Matches(prefixMappings ?? "", @"xmlns:(\w+)\s*=\s*['""]([^'""]*)['""]")) ns.AddNamespace(m.Groups[1].Value, m.Groups[2].Value);
            return ns;
        }
        internal string PrefixString() { return "xmlns:ns0='" + NamespaceURI + "'"; }

        public CustomXMLNode SelectSingleNode(string XPath, string PrefixMapping = "")
        {
            var n = Xml.SelectSingleNode(XPath, Namespaces(PrefixMapping));
            return n != null ? new CustomXMLNode(this, n) : null;
        }
        public CustomXMLNodes SelectNodes(string XPath, string PrefixMapping = "")
        {
            return new CustomXMLNodes(Xml.SelectNodes(XPath, Namespaces(PrefixMapping)).Cast<XmlNode>().Select(n => new CustomXMLNode(this, n)).ToList());
        }

        /// <summary>After a node's text changes, every control mapped into this part shows its node again.</summary>
        internal void Refresh()
        {
            foreach (var c in doc.controls.ToList())
            {
                if (c.XMLMapping.CustomXMLPart != this) continue;
                var node = c.XMLMapping.CustomXMLNode;
                if (node != null) c.ShowText(node.Text);
            }
        }
    }

    public class CustomXMLNode
    {
        internal readonly CustomXMLPart part;
        internal readonly XmlNode node;
        internal CustomXMLNode(CustomXMLPart part, XmlNode node) { this.part = part; this.node = node; }
        public string BaseName { get { return node.LocalName; } }
        public string NamespaceURI { get { return node.NamespaceURI; } }
        public string XML { get { return node.OuterXml; } }
        public string NodeValue { get { return node.Value ?? node.InnerText; } set { Text = value; } }
        public string Text
        {
            get { return node.InnerText; }
            set { if (node.InnerText == value) return; node.InnerText = value ?? ""; part.Refresh(); }
        }
        public CustomXMLNode ParentNode { get { return node.ParentNode is XmlElement ? new CustomXMLNode(part, node.ParentNode) : null; } }
        public CustomXMLNodes ChildNodes { get { return new CustomXMLNodes(node.ChildNodes.Cast<XmlNode>().Where(n => n is XmlElement).Select(n => new CustomXMLNode(part, n)).ToList()); } }
        public CustomXMLNodes Attributes { get { return new CustomXMLNodes(node.Attributes == null ? new List<CustomXMLNode>() : node.Attributes.Cast<XmlNode>().Select(n => new CustomXMLNode(part, n)).ToList()); } }
        public string XPath
        {
            get
            {
                var el = node as XmlElement;
                string id = el != null ? el.GetAttribute("id") : "";
                if (el != null && el.ParentNode is XmlElement && id != "") return "/ns0:" + el.ParentNode.LocalName + "/ns0:" + el.LocalName + "[@id='" + id + "']";
                return "/ns0:" + node.LocalName;
            }
        }
        public CustomXMLNode SelectSingleNode(string XPath)
        {
            var n = node.SelectSingleNode(XPath, part.Namespaces(part.PrefixString()));
            return n != null ? new CustomXMLNode(part, n) : null;
        }
        public CustomXMLNodes SelectNodes(string XPath)
        {
            return new CustomXMLNodes(node.SelectNodes(XPath, part.Namespaces(part.PrefixString())).Cast<XmlNode>().Select(n => new CustomXMLNode(part, n)).ToList());
        }
        public void AppendChildSubtree(string XML)
        {
            var frag = part.Xml.CreateDocumentFragment();
            // A fragment without its own namespace takes the parent's, as Word's parts do.
            var tmp = new XmlDocument();
            tmp.LoadXml(XML);
            if (tmp.DocumentElement.NamespaceURI == "" && node.NamespaceURI != "")
                tmp.LoadXml(Regex.Replace(XML, @"^<(\w+)", "<$1 xmlns=\"" + node.NamespaceURI + "\""));
            node.AppendChild(part.Xml.ImportNode(tmp.DocumentElement, true));
        }
        public void AppendChildNode(string Name = "", string NamespaceURI = "", object NodeType = null, string NodeValue = "")
        {
            var el = part.Xml.CreateElement(Name, string.IsNullOrEmpty(NamespaceURI) ? node.NamespaceURI : NamespaceURI);
            el.InnerText = NodeValue ?? "";
            node.AppendChild(el);
        }
        public void Delete() { node.ParentNode.RemoveChild(node); part.Refresh(); }
    }

    public class CustomXMLNodes : IEnumerable
    {
        private readonly List<CustomXMLNode> list;
        internal CustomXMLNodes(List<CustomXMLNode> list) { this.list = list; }
        public int Count { get { return list.Count; } }
        public CustomXMLNode this[int index] { get { return list[index - 1]; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }
}
