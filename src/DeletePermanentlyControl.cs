/*
 * Shows the body of a dialog that permanently removes entries marked as deleted, and on OK starts
 * a server-side cleanup up to a chosen date. The two check boxes set OkEnabled, and each change
 * raises OkEnabledChanged so the host can read it again. OnDialogClose turns the boxes and date
 * into DeleteOptions and calls cleanupStart. If that succeeds, it registers the cleanup state as a
 * job with ELOJobManager. CreateModalDialog wraps a new instance in a ModalDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sysworx.Forms;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using ECMCommander.Interfaces;

namespace ECMCommander.UI
{
	public partial class DeletePermanentlyControl : XtraUserControl, IModalDialogControl
	{
        public event EventHandler OkEnabledChanged;

        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private DevExpress.XtraEditors.LabelControl lblDisplayHeader;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit chkDeleteEntries;
        private DevExpress.XtraEditors.CheckEdit chkDeleteDocumentsAttachments;
        private DevExpress.XtraEditors.DateEdit dtDeleteUntilDate;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl lblInformation;

		public DeletePermanentlyControl()
		{
            InitializeComponent();

            // Uses the designer size (628 by 374) as the smallest allowed size, so the dialog
            // cannot shrink below its laid-out controls.
            this.MinimumSize = this.Size;

            // The default cutoff is fourteen days before today, at midnight, because
            // DateTime.Today carries no time part.
            dtDeleteUntilDate.EditValue = DateTime.Today.AddDays(-14);
		}

        #region IModalDialogControl Members

        public bool OkEnabled
        {
            get
            {
                return (chkDeleteDocumentsAttachments.Checked || chkDeleteEntries.Checked);
            }
        }
        #endregion

        #region IModalControl Members

        public bool OnDialogClose(ref DialogResult result)
        {
            bool allowClose = true;
            if (result == DialogResult.OK)
            {
                // An empty date starts nothing and keeps the dialog open until one is chosen.
                if (dtDeleteUntilDate.EditValue == null)
                    return false;
                EloixClient.IndexServer.DeleteOptions o = new EloixClient.IndexServer.DeleteOptions();
                // The stamp keeps only year, month and day as eight digits, so any time of day in
                // the editor is dropped.
                o.maxTStamp = ((DateTime)dtDeleteUntilDate.EditValue).ToString("yyyyMMdd");
                o.deleteFinally = true;
                // Only the versions-and-attachments box ticked on its own limits the cleanup to
                // document versions. With the entries box ticked, alone or together with it, the
                // flag keeps its default.
                if(!chkDeleteEntries.Checked && chkDeleteDocumentsAttachments.Checked)
                    o.deleteDocumentVersionsOnly = true;

                if (((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer.cleanupStart(o))
                {
                    ELOJobStateHolder stateholder = new ELOJobStateHolder();
                    stateholder.State = ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer.cleanupState();
                    stateholder.IsCleanup = true;
                    ELOJobManager.AddJob(stateholder);
                }
            }
            // True once a date is set, so the dialog closes even when the server did not start
            // the cleanup.
            return allowClose;
        }

        #endregion

        /// <summary>
        /// Both handlers raise the same event, so the host reads OkEnabled again after either box
        /// changes.
        /// </summary>
        private void chkDeleteEntries_CheckedChanged(object sender, EventArgs e)
        {
            if (this.OkEnabledChanged != null) this.OkEnabledChanged(this, new EventArgs());
        }

        private void chkDeleteDocumentsAttachments_CheckedChanged(object sender, EventArgs e)
        {
            if (this.OkEnabledChanged != null) this.OkEnabledChanged(this, new EventArgs());
        }

        /// <summary>
        /// Builds the dialog around a new control and uses the title both as window text and as the
        /// group caption.
        /// </summary>
        public static ModalDialog CreateModalDialog()
        {
            ModalDialog dialog = new ModalDialog();
            dialog.MainControl = new DeletePermanentlyControl();
            dialog.Text = "Dauerhaft entfernen";
            dialog.TextGroupControl = dialog.Text;
            return dialog;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
	}
}
