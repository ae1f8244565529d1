// Stand-in for the DevExpress UI suite: the rich text editor, on a RichTextBox (DevExpress.XtraRichEdit).
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public class RichEditControl : UserControl
    {
        private readonly RichTextBox m_box;

        public RichEditControl()
        {
            m_box = new RichTextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, AcceptsTab = true };
            Controls.Add(m_box);
            Document = new Document(m_box);
        }

        public Document Document { get; private set; }

        /// <summary>Kept only (the stand-in has no context menus).</summary>
        public object MenuManager { get; set; }

        /// <summary>
        /// The text as simple HTML: bold, italic and underline runs as &lt;b&gt;, &lt;i&gt;, &lt;u&gt;, line breaks as &lt;br&gt;.
        /// Setting it reads such HTML (also strong, em, p, div and entities; other tags are ignored).
        /// </summary>
        public string HtmlText
        {
            // Unlike DevExpress, which also writes and reads fonts, colours, sizes, paragraph
            // formatting, tables and images, this round trip keeps only text, line breaks and
            // bold, italic and underline, so any other formatting is lost when HTML passes through
            // this control.
            get { return ToHtml(); }
            set { FromHtml(value); }
        }

        private string ToHtml()
        {
            string text = m_box.Text;
            var html = new StringBuilder("<html><body>");
            FontStyle open = FontStyle.Regular;
            foreach (Document.Run run in Document.Runs(0, text.Length))
            {
                for (int pos = run.Start; pos < run.Start + run.Length; pos++)
                {
                    char c = text[pos];
                    FontStyle style = c == '\n' ? FontStyle.Regular : run.Style;
                    if (style != open)
                    {
                        CloseTags(html, open);
                        OpenTags(html, style);
                        open = style;
                    }
                    if (c == '\n')
                        html.Append("<br>");
                    else if (c == ' ' && (pos == 0 || text[pos - 1] == ' ' || text[pos - 1] == '\n'))
                        html.Append("&nbsp;");
                    else if (c == '&')
                        html.Append("&amp;");
                    else if (c == '<')
                        html.Append("&lt;");
                    else if (c == '>')
                        html.Append("&gt;");
                    else if (c == '"')
                        html.Append("&quot;");
                    else if (c != '\r')
                        html.Append(c);
                }
            }
            CloseTags(html, open);
            return html.Append("</body></html>").ToString();
        }

        private static void OpenTags(StringBuilder html, FontStyle style)
        {
            if ((style & FontStyle.Bold) != 0) html.Append("<b>");
            if ((style & FontStyle.Italic) != 0) html.Append("<i>");
            if ((style & FontStyle.Underline) != 0) html.Append("<u>");
        }

        private static void CloseTags(StringBuilder html, FontStyle style)
        {
            if ((style & FontStyle.Underline) != 0) html.Append("</u>");
            if ((style & FontStyle.Italic) != 0) html.Append("</i>");
            if ((style & FontStyle.Bold) != 0) html.Append("</b>");
        }

        private void FromHtml(string html)
        {
            var text = new StringBuilder();
            var styles = new List<FontStyle>();
            int bold = 0, italic = 0, underline = 0, hidden = 0;
            bool pendingBreak = false;
            foreach (Match token in Regex.Matches(html ?? string.Empty, @"<!--.*?-->|<(/?)([a-zA-Z][a-zA-Z0-9]*)[^>]*>|<|[^<]+", RegexOptions.Singleline))
            {
                if (token.Value.StartsWith("<!--"))
                    continue;
                if (!token.Groups[2].Success)
                {
                    if (hidden > 0)
                        continue;
                    string chunk = Regex.Replace(token.Value, @"[ \t\r\n\f]+", " ");
                    if (chunk == " " && (pendingBreak || text.Length == 0 || text[text.Length - 1] == '\n'))
                        continue;
                    if (pendingBreak)
                    {
                        NewLine(text, styles, false);
                        pendingBreak = false;
                    }
                    if (chunk.StartsWith(" ") && (text.Length == 0 || text[text.Length - 1] == '\n' || text[text.Length - 1] == ' '))
                        chunk = chunk.Substring(1);
                    chunk = WebUtility.HtmlDecode(chunk).Replace('\u00A0', ' ');
                    FontStyle style = (bold > 0 ? FontStyle.Bold : 0) | (italic > 0 ? FontStyle.Italic : 0) | (underline > 0 ? FontStyle.Underline : 0);
                    text.Append(chunk);
                    for (int i = 0; i < chunk.Length; i++)
                        styles.Add(style);
                    continue;
                }
                int step = token.Groups[1].Value == "/" ? -1 : 1;
                switch (token.Groups[2].Value.ToLowerInvariant())
                {
                    case "b":
                    case "strong":
                        bold = System.Math.Max(0, bold + step);
                        break;
                    case "i":
                    case "em":
                        italic = System.Math.Max(0, italic + step);
                        break;
                    case "u":
                        underline = System.Math.Max(0, underline + step);
                        break;
                    case "head":
                    case "style":
                    case "script":
                    case "title":
                        hidden = System.Math.Max(0, hidden + step);
                        break;
                    case "br":
                        if (hidden == 0)
                        {
                            if (pendingBreak)
                                NewLine(text, styles, false);
                            pendingBreak = false;
                            NewLine(text, styles, true);
                        }
                        break;
                    case "p":
                    case "div":
                        if (step > 0)
                        {
                            NewLine(text, styles, false);
                            pendingBreak = false;
                        }
                        else
                        {
                            pendingBreak = true;
                        }
                        break;
                }
            }

            m_box.Clear();
            m_box.Text = text.ToString();
            for (int start = 0; start < styles.Count;)
            {
                int end = start;
                while (end < styles.Count && styles[end] == styles[start])
                    end++;
                if (styles[start] != FontStyle.Regular)
                    Document.SetStyle(start, end - start, styles[start]);
                start = end;
            }
            m_box.Select(0, 0);
        }

        /// <summary>Adds a line break; unless <paramref name="always"/>, only when the text is not at a line start.</summary>
        private static void NewLine(StringBuilder text, List<FontStyle> styles, bool always)
        {
            if (!always && (text.Length == 0 || text[text.Length - 1] == '\n'))
                return;
            text.Append('\n');
            styles.Add(FontStyle.Regular);
        }
    }
}
