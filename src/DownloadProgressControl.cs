/*
 * Shows a full-size overlay while a document is fetched into a local cache, then hides it again.
 * VisualizedDownloadDocument drives the fetch and passes RefreshStatus as the transfer status
 * callback. Each progress report updates the panel text and returns the shared cancel flag. The
 * Cancel button sets that flag, and DoEvents calls let the click be handled while the fetch is
 * still running.
 */
using System;
using System.Windows.Forms;
using ECMCommander.Interfaces;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;

namespace ECMCommander.UI
{
	public partial class DownloadProgressControl : DevExpress.XtraEditors.XtraUserControl
	{
		private bool m_cancel	= false;
		#region Methods

		/// <summary>
		/// Only the directory part of cacheFileName is used. On return it holds either the existing
		/// cache file with extension, or whatever path DownloadDocument leaves in the reference.
		/// </summary>
		public void VisualizedDownloadDocument(string docId, ref string cacheFileName)
		{
			Dock = System.Windows.Forms.DockStyle.Fill;
			Visible = true;
			// Clears any earlier cancel so the new fetch is not stopped at its first progress
			// report, and shows the progress panel again.
			Cancel = false;
			BringToFront();


			ELOTransferStatus status = new ELOTransferStatus();
			status.TransferStatus += new TransferStatusDelegate(RefreshStatus);
			try
			{
				Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELODocVersion[] docVersions = null;
				// A leading "!" looks up the version list with the prefix stripped, and the first
				// version is used. Any other id wraps the work version in a one-element array.
				if (docId.StartsWith("!"))
					docVersions = AppEngine.IXWrapperInterface.GetDocumentVersions(null, docId.Substring(1));
				else
					docVersions = new Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELODocVersion[] {AppEngine.IXWrapperInterface.GetDocumentWorkVersion(docId)};

				if (docVersions != null && docVersions.Length > 0 && docVersions[0] != null)
				{
					Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELODocVersion docVersion = docVersions[0];

					// add leading dot
					string ext = docVersion.Extension;
					if (!ext.StartsWith("."))
						ext = "." + ext;
					// build local file name
					cacheFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(cacheFileName), docVersion.DocumentID.ToString() + "_" + docVersion.DocumentMD5 + ext);
					if (!System.IO.File.Exists(cacheFileName))
					{
						// build file name for cache
						cacheFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(cacheFileName), System.IO.Path.GetFileNameWithoutExtension(cacheFileName));
						// request download
						AppEngine.IXWrapperInterface.DownloadDocument(docId, ref cacheFileName, status);
					}
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
			finally
			{
				// Hides the overlay after success, failure or cancel alike.
				Visible = false;
			}
		}
		public bool RefreshStatus(long bytesTransferred, long bytesTotal)
		{
			// The flag is returned to the caller of the callback, so true reports a cancel
			// request.
			bool paramRes = m_cancel;
			if (m_cancel)
				progressPanel1.Description = "Download wurde abgebrochen";
			else if (bytesTotal > 0)
			{
				// For example, 5 MB of 20 MB gives 25, and the total shows as "20.00 MB". A total
				// of zero or less skips the division.
				int p = System.Convert.ToInt32(((double) bytesTransferred / (double) bytesTotal) * 100);
				string s = (bytesTotal / 1024d / 1024d).ToString("0.00") + " MB";
				progressPanel1.Description = string.Format("{0}% von {1}", p, s );
			}
			else
				progressPanel1.Description = "Initialisiere Download...";
			Application.DoEvents();

			return paramRes;
		}
		public bool Cancel
		{
			set
			{
				m_cancel = value;
				if (value)
				{
					progressPanel1.Description = "Download wurde abgebrochen";
					progressPanel1.Enabled = false;
					progressPanel1.Visible = false;
					lblDownloadFail.Visible = true;
				}
				else
				{
					progressPanel1.Description = "Initialisiere Download...";
					progressPanel1.Enabled = true;
					progressPanel1.Visible = true;
					lblDownloadFail.Visible = false;
				}
				Application.DoEvents();
			}
			get{return m_cancel;}
		}
		#endregion


		#region Construction/Destruction
		public DownloadProgressControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		private void progressPanel1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Cancel = true;
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
			// Centers the panel: a 750x428 client with a 307x127 panel gives top 150 and left 221.
			panelMain.Top = (ClientRectangle.Height - panelMain.Height)/2;
			panelMain.Left = (ClientRectangle.Width - panelMain.Width)/2;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
