// Stand-in for the maker's MTControls library: converts flow-document XAML to HTML.
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace MTControls.Helpers.XAMLtoHTML
{
    public static class HtmlFromXamlConverter
    {
        /// <summary>
        /// Converts a FlowDocument (or Section) in XAML to an HTML document.
        /// </summary>
        public static string ConvertXamlToHtml(string xamlString)
        {
            XElement root = XElement.Parse(xamlString);
            var html = new StringBuilder("<html><body>");
            WriteElement(root, html);
            return html.Append("</body></html>").ToString();
        }

        private static void WriteElement(XElement element, StringBuilder html)
        {
            string name = element.Name.LocalName;
            if (name.Contains("."))
            {
                if (name.EndsWith(".Blocks") || name.EndsWith(".Inlines") || name.EndsWith(".ListItems") || name.EndsWith(".RowGroups")
                    || name.EndsWith(".Rows") || name.EndsWith(".Cells"))
                    WriteContent(element, html);
                return;
            }
            string tag = GetTag(element, name);
            if (tag == null)
                return;
            if (tag == "br")
            {
                html.Append("<br />");
                return;
            }
            html.Append('<').Append(tag);
            string href = (string)element.Attribute("NavigateUri");
            if (tag == "a" && href != null)
                html.Append(" href=\"").Append(WebUtility.HtmlEncode(href)).Append('"');
            string style = GetStyle(element);
            if (style.Length > 0)
                html.Append(" style=\"").Append(WebUtility.HtmlEncode(style)).Append('"');
            html.Append('>');
            string text = (string)element.Attribute("Text");
            if (text != null)
                html.Append(WebUtility.HtmlEncode(text));
            WriteContent(element, html);
            html.Append("</").Append(tag).Append('>');
        }

        private static void WriteContent(XElement element, StringBuilder html)
        {
            foreach (XNode node in element.Nodes())
            {
                if (node is XText text)
                    html.Append(WebUtility.HtmlEncode(text.Value));
                else if (node is XElement child)
                    WriteElement(child, html);
            }
        }

        private static string GetTag(XElement element, string name)
        {
            switch (name)
            {
                case "FlowDocument":
                case "Section":
                    return "div";
                case "Paragraph":
                    return "p";
                case "Run":
                case "Span":
                    return "span";
                case "Bold":
                    return "b";
                case "Italic":
                    return "i";
                case "Underline":
                    return "u";
                case "Hyperlink":
                    return "a";
                case "LineBreak":
                    return "br";
                case "List":
                    string marker = (string)element.Attribute("MarkerStyle");
                    return marker == "Decimal" || marker == "LowerLatin" || marker == "UpperLatin"
                        || marker == "LowerRoman" || marker == "UpperRoman" ? "ol" : "ul";
                case "ListItem":
                    return "li";
                case "Table":
                    return "table";
                case "TableRowGroup":
                    return "tbody";
                case "TableRow":
                    return "tr";
                case "TableCell":
                    return "td";
                default:
                    return null;
            }
        }

        private static string GetStyle(XElement element)
        {
            var css = new StringBuilder();
            foreach (XAttribute attribute in element.Attributes())
            {
                string value = attribute.Value;
                switch (attribute.Name.LocalName)
                {
                    case "FontFamily":
                        css.Append("font-family:").Append(value).Append(';');
                        break;
                    case "FontSize":
                        css.Append("font-size:").Append(value).Append("px;");
                        break;
                    case "FontWeight":
                        css.Append("font-weight:").Append(value.ToLowerInvariant()).Append(';');
                        break;
                    case "FontStyle":
                        css.Append("font-style:").Append(value.ToLowerInvariant()).Append(';');
                        break;
                    case "Foreground":
                        css.Append("color:").Append(ToCssColor(value)).Append(';');
                        break;
                    case "Background":
                        css.Append("background-color:").Append(ToCssColor(value)).Append(';');
                        break;
                    case "TextAlignment":
                        css.Append("text-align:").Append(value.ToLowerInvariant()).Append(';');
                        break;
                    case "TextDecorations":
                        css.Append("text-decoration:").Append(value == "Strikethrough" ? "line-through" : value.ToLowerInvariant()).Append(';');
                        break;
                }
            }
            return css.ToString();
        }

        /// <summary>
        /// XAML writes colours as #AARRGGBB; HTML wants #RRGGBB.
        /// </summary>
        private static string ToCssColor(string value)
        {
            return value.Length == 9 && value[0] == '#' ? "#" + value.Substring(3) : value;
        }
    }
}
