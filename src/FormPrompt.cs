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

			cmdOK.Text = "OK";
			cmdOK.DialogResult = DialogResult.OK;
			cmdOK.Location = new Point(212, 70);
			cmdOK.Size = new Size(75, 25);
			cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cmdOK.TabIndex = 1;

			cmdCancel.Text = "&Abbrechen";
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Location = new Point(293, 70);
			cmdCancel.Size = new Size(75, 25);
			cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cmdCancel.TabIndex = 2;

			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			ClientSize = new Size(380, 107);
			Controls.Add(lblPrompt);
			Controls.Add(txtPrompt);
			Controls.Add(cmdOK);
			Controls.Add(cmdCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}
