// The WebView2 renderer is not rebuilt: System.Windows.Forms.WebBrowser renders instead, and its Navigate and DocumentText are what MailSendDialog calls.
using System.Windows.Forms;

namespace ECMCommander.Interfaces
{
    public class WebView2CompatBrowser : WebBrowser
    {
    }
}
