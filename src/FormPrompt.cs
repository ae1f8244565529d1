/*
 * A fixed-size dialog with a caption label and one text box: callers set PromptCaption and
 * PromptText before showing it and read PromptText after OK. LayOutOkCancel is also used by other
 * dialogs to place the OK and Cancel buttons and set the dialog frame, so changing it changes all
 * of them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ECMCommander.UI
{
	/// <summary>
	/// Asks for one line of text.
	/// </summary>
	public class FormPrompt : DevExpress.XtraEditors.XtraForm
	{
		private Label lblPrompt;
		private TextBox txtPrompt;
		private Button cmdOK;
		private Button cmdCancel;

		public FormPrompt()
		{
			InitializeComponent();
		}

		public string PromptCaption
		{
			get { return lblPrompt.Text; }
			set { lblPrompt.Text = value; }
		}

		public string PromptText
		{
			get { return txtPrompt.Text; }
			set { txtPrompt.Text = value; }
		}

		private void InitializeComponent()
		{
			lblPrompt = new Label();
			txtPrompt = new TextBox();
			cmdOK = new Button();
			cmdCancel = new Button();
			SuspendLayout();

			lblPrompt.Location = new Point(12, 12);
			lblPrompt.Size = new Size(356, 20);
			lblPrompt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			txtPrompt.Location = new Point(12, 36);
			txtPrompt.Size = new Size(356, 20);
			txtPrompt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtPrompt.TabIndex = 0;

			LayOutOkCancel(this, cmdOK, cmdCancel, 1, new Size(380, 107), lblPrompt, txtPrompt);
			ResumeLayout(false);
		}

		/// <summary>
		/// Puts OK and Cancel at the bottom right of a fixed dialog of the given client size, after its content.
		/// </summary>
		internal static void LayOutOkCancel(Form form, Button ok, Button cancel, int tabIndex, Size clientSize, params Control[] content)
		{
			// Positions count back from the bottom right of clientSize: for 380 by 107, OK sits at
			// (212, 70) and Cancel at (293, 70), each 75 wide with 6 pixels between them.
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(clientSize.Width - 168, clientSize.Height - 37);
			ok.Size = new Size(75, 25);
			ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			ok.TabIndex = tabIndex;

			cancel.Text = "&Abbrechen";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(clientSize.Width - 87, clientSize.Height - 37);
			cancel.Size = new Size(75, 25);
			cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancel.TabIndex = tabIndex + 1;

			// Enter presses OK and Esc presses Cancel, and each closes the dialog with its
			// DialogResult.
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			form.ClientSize = clientSize;
			foreach (Control control in content)
				form.Controls.Add(control);
			form.Controls.Add(ok);
			form.Controls.Add(cancel);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
		}
	}
}
