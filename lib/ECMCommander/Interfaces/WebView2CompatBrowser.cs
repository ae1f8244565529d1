// The WebView2 renderer can't be had here: System.Windows.Forms.WebBrowser renders instead, and its Navigate and DocumentText are what MailSendDialog calls.
using System;
using System.Windows.Forms;
using DevExpress.XtraRichEdit;

namespace ECMCommander.Interfaces
{
    public class WebView2CompatBrowser : WebBrowser
    {
        // Mono's WebBrowser has no engine: it neither shows nor keeps a page, so there the page is shown as rich text.
        private static readonly bool s_noEngine = Type.GetType("Mono.Runtime") != null;
        private RichEditControl m_textView;
        private string m_documentText;

        public new string DocumentText
        {
            get { return s_noEngine ? m_documentText : base.DocumentText; }
            set
            {
                if (!s_noEngine)
                {
                    base.DocumentText = value;
                    return;
                }
                m_documentText = value;
                if (m_textView == null)
                {
                    m_textView = new RichEditControl { Dock = DockStyle.Fill };
                    Controls.Add(m_textView);
                }
                m_textView.HtmlText = value;
            }
        }
    }
}
