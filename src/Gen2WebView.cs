/*
 * Shows the web page of one flow in an embedded browser window. GetWindow builds the address by
 * resolving "flows/" plus the flow id against the configured index server URL, and navigation
 * starts only when the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ECMCommander.Interfaces;

namespace ECMCommander.UI.WebView.Gen2
{
	/// <summary>
	/// A window that shows the start page of a flow from the index server.
	/// </summary>
	public class Gen2WebView : DevExpress.XtraEditors.XtraForm
	{
		private WebView2CompatBrowser m_browser;
		private string m_url;

		private Gen2WebView(string url, string title)
		{
			m_url = url;
			m_browser = new WebView2CompatBrowser();
			m_browser.Dock = DockStyle.Fill;
			Controls.Add(m_browser);
			ClientSize = new Size(900, 650);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			Text = title;
		}

		public static Gen2WebView GetWindow(IWin32Window owner, string flowId, string title)
		{
			Uri baseUri = new Uri(AppEngine.IXWrapperInterface.Config.IndexServerURL);
			// Relative resolution replaces the last path segment unless the base ends in "/": a
			// base path ending in "ix/" gives ".../ix/flows/7", but one ending in "ix" gives
			// ".../flows/7".
			Gen2WebView window = new Gen2WebView(new Uri(baseUri, "flows/" + flowId).ToString(), title);
			// An owner that is not a Form is ignored, and the window then has no owner.
			if (owner is Form)
			{
				window.Owner = (Form)owner;
			}
			return window;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			m_browser.Navigate(m_url);
		}
	}
}
