// Stand-in for the DevExpress UI suite: the rich edit document API (DevExpress.XtraRichEdit.API.Native).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// Only None and Single are defined here, whereas the DevExpress UnderlineType enum also has
    /// other underline styles such as Double and Dotted.
    /// </summary>
    public enum UnderlineType
    {
        None,
        Single
    }

    /// <summary>A character offset in the text; positions compare by offset.</summary>
    public class DocumentPosition
    {
        internal DocumentPosition(int offset)
        {
            Offset = offset;
        }

        internal int Offset { get; private set; }

        public static bool operator ==(DocumentPosition a, DocumentPosition b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.Offset == b.Offset);
        }

        public static bool operator !=(DocumentPosition a, DocumentPosition b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as DocumentPosition;
        }

        public override int GetHashCode()
        {
            return Offset;
        }

        public override string ToString()
        {
            return Offset.ToString();
        }
    }

    public class DocumentRange
    {
        internal DocumentRange(int start, int end)
        {
            Start = new DocumentPosition(start);
            End = new DocumentPosition(end);
        }

        public DocumentPosition Start { get; private set; }
        public DocumentPosition End { get; private set; }
    }

    /// <summary>Character formatting of a range; a null value means the range is mixed. Values set are applied by EndUpdateCharacters.</summary>
    public class CharacterProperties
    {
        /// <summary>
        /// Only bold, italic and underline are modelled in this stub, whereas the DevExpress
        /// CharacterProperties also carries font name, size, colors and other character settings.
        /// </summary>
        private bool? m_bold;
        private bool? m_italic;
        private UnderlineType? m_underline;

        internal CharacterProperties(DocumentRange range, bool? bold, bool? italic, UnderlineType? underline)
        {
            Range = range;
            m_bold = bold;
            m_italic = italic;
            m_underline = underline;
        }

        public bool? Bold
        {
            get { return m_bold; }
            set { m_bold = value; BoldSet = true; }
        }

        public bool? Italic
        {
            get { return m_italic; }
            set { m_italic = value; ItalicSet = true; }
        }

        public UnderlineType? Underline
        {
            get { return m_underline; }
            set { m_underline = value; UnderlineSet = true; }
        }

        internal DocumentRange Range { get; private set; }
        internal bool BoldSet { get; private set; }
        internal bool ItalicSet { get; private set; }
        internal bool UnderlineSet { get; private set; }
    }

    /// <summary>The text of a RichTextBox with its bold, italic and underline formatting.</summary>
    public class Document
    {
        /// <summary>
        /// This stub keeps no document model of its own: every read and write goes through a
        /// WinForms RichTextBox and its RTF text, unlike the DevExpress Document.
        /// </summary>
        private readonly RichTextBox m_box;

        internal Document(RichTextBox box)
        {
            m_box = box;
        }

        /// <summary>
        /// Read-only in this stub, while the DevExpress Selection property can also be set.
        /// </summary>
        public DocumentRange Selection
        {
            get { return new DocumentRange(m_box.SelectionStart, m_box.SelectionStart + m_box.SelectionLength); }
        }

        public CharacterProperties BeginUpdateCharacters(DocumentRange range)
        {
            List<Run> runs = Runs(range.Start.Offset, range.End.Offset);
            bool? bold = null, italic = null, underline = null;
            for (int i = 0; i < runs.Count; i++)
            {
                bold = Merge(bold, (runs[i].Style & FontStyle.Bold) != 0, i);
                italic = Merge(italic, (runs[i].Style & FontStyle.Italic) != 0, i);
                underline = Merge(underline, (runs[i].Style & FontStyle.Underline) != 0, i);
            }
            UnderlineType? underlineType = underline == null ? (UnderlineType?)null : underline.Value ? UnderlineType.Single : UnderlineType.None;
            return new CharacterProperties(range, bold, italic, underlineType);
        }

        public void EndUpdateCharacters(CharacterProperties cp)
        {
            int selectionStart = m_box.SelectionStart;
            int selectionLength = m_box.SelectionLength;
            foreach (Run run in Runs(cp.Range.Start.Offset, cp.Range.End.Offset))
            {
                FontStyle style = run.Style;
                if (cp.BoldSet && cp.Bold != null)
                    style = cp.Bold.Value ? style | FontStyle.Bold : style & ~FontStyle.Bold;
                if (cp.ItalicSet && cp.Italic != null)
                    style = cp.Italic.Value ? style | FontStyle.Italic : style & ~FontStyle.Italic;
                if (cp.UnderlineSet && cp.Underline != null)
                    style = cp.Underline.Value != UnderlineType.None ? style | FontStyle.Underline : style & ~FontStyle.Underline;
                if (style != run.Style)
                    SetStyle(run.Start, run.Length, style);
            }
            m_box.Select(selectionStart, selectionLength);
        }

        /// <summary>
        /// Returns nothing in this stub, while DevExpress InsertText returns the DocumentRange of
        /// the inserted text.
        /// </summary>
        public void InsertText(DocumentPosition pos, string text)
        {
            m_box.Select(pos.Offset, 0);
            m_box.SelectedText = text;
        }

        /// <summary>Runs of equal style in [start, end); an empty range gives the style at the caret (of the character before it) as one empty run.</summary>
        internal List<Run> Runs(int start, int end)
        {
            FontStyle[] styles = ReadStyles(m_box.Rtf, m_box.Text);
            var runs = new List<Run>();
            if (end <= start)
            {
                int at = start > 0 ? start - 1 : start;
                runs.Add(new Run(start, 0, at < styles.Length ? styles[at] : FontStyle.Regular));
                return runs;
            }
            for (int i = start; i < end && i < styles.Length; i++)
            {
                if (runs.Count > 0 && runs[runs.Count - 1].Style == styles[i])
                    runs[runs.Count - 1].Length++;
                else
                    runs.Add(new Run(i, 1, styles[i]));
            }
            return runs;
        }

        internal void SetStyle(int start, int length, FontStyle style)
        {
            m_box.Select(start, length);
            m_box.SelectionFont = new Font(m_box.Font, style);
        }

        /// <summary>
        /// The bold, italic and underline state of each text character, read from the RTF (the box's
        /// SelectionFont is not reliable per character on Mono). Each \par, \line, \tab, \uN, \'hh,
        /// escaped or plain character is one text character; ignorable groups and tables are skipped.
        /// </summary>
        private static FontStyle[] ReadStyles(string rtf, string text)
        {
            int length = text.Length;
            var styles = new List<FontStyle>(length);
            var saved = new Stack<Tuple<FontStyle, bool, int>>();
            FontStyle style = FontStyle.Regular;
            bool skip = false;
            int unicodeSkip = 1;
            int pendingSkip = 0;
            int i = 0;
            System.Action emit = () =>
            {
                if (skip)
                    return;
                if (pendingSkip > 0)
                    pendingSkip--;
                else
                    styles.Add(style);
            };
            while (i < rtf.Length && styles.Count < length)
            {
                char c = rtf[i++];
                if (c == '{')
                {
                    saved.Push(Tuple.Create(style, skip, unicodeSkip));
                }
                else if (c == '}')
                {
                    if (saved.Count > 0)
                    {
                        Tuple<FontStyle, bool, int> state = saved.Pop();
                        style = state.Item1;
                        skip = state.Item2;
                        unicodeSkip = state.Item3;
                    }
                }
                else if (c == '\\' && i < rtf.Length && char.IsLetter(rtf[i]))
                {
                    int wordStart = i;
                    while (i < rtf.Length && char.IsLetter(rtf[i]))
                        i++;
                    string word = rtf.Substring(wordStart, i - wordStart);
                    int paramStart = i;
                    if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i])))
                        i++;
                    while (i < rtf.Length && char.IsDigit(rtf[i]))
                        i++;
                    int? param = i > paramStart ? int.Parse(rtf.Substring(paramStart, i - paramStart)) : (int?)null;
                    if (i < rtf.Length && rtf[i] == ' ')
                        i++;
                    bool on = param != 0;
                    switch (word)
                    {
                        case "fonttbl":
                        case "colortbl":
                        case "stylesheet":
                        case "info":
                        case "pict":
                            skip = true;
                            break;
                        case "b":
                            style = on ? style | FontStyle.Bold : style & ~FontStyle.Bold;
                            break;
                        case "i":
                            style = on ? style | FontStyle.Italic : style & ~FontStyle.Italic;
                            break;
                        case "ul":
                            style = on ? style | FontStyle.Underline : style & ~FontStyle.Underline;
                            break;
                        case "ulnone":
                            style &= ~FontStyle.Underline;
                            break;
                        case "plain":
                            style = FontStyle.Regular;
                            break;
                        case "uc":
                            unicodeSkip = param ?? 1;
                            break;
                        case "u":
                            emit();
                            if (!skip)
                                pendingSkip = unicodeSkip;
                            break;
                        case "par":
                        case "line":
                        case "tab":
                        case "emdash":
                        case "endash":
                        case "bullet":
                        case "lquote":
                        case "rquote":
                        case "ldblquote":
                        case "rdblquote":
                            emit();
                            break;
                    }
                }
                else if (c == '\\' && i < rtf.Length)
                {
                    char symbol = rtf[i++];
                    if (symbol == '*')
                        skip = true;
                    else if (symbol == '\'')
                    {
                        // Mono writes a character above 0xFF as \'XXXX: take as many hex digits as the text's character needs.
                        int at = styles.Count;
                        bool wide = !skip && pendingSkip == 0 && at < text.Length && text[at] > 0xFF;
                        i += wide ? ((int)text[at]).ToString("X").Length : 2;
                        emit();
                    }
                    else if (symbol != '-')
                        emit();
                }
                else if (c != '\r' && c != '\n')
                {
                    emit();
                }
            }
            while (styles.Count < length)
                styles.Add(FontStyle.Regular);
            return styles.ToArray();
        }

        private static bool? Merge(bool? soFar, bool value, int index)
        {
            return index == 0 ? value : soFar == value ? soFar : null;
        }

        internal class Run
        {
            public Run(int start, int length, FontStyle style)
            {
                Start = start;
                Length = length;
                Style = style;
            }

            public int Start;
            public int Length;
            public FontStyle Style;
        }
    }
}
