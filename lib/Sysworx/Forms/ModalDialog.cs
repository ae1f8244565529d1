/*
 * Wraps any control in a resizable modal dialog with a group box frame and a bottom bar holding OK
 * and Cancel. Setting MainControl docks the control into the group box and sizes the window so the
 * control keeps its own size and minimum size. If the control implements IModalDialogControl, its
 * OkEnabled value drives the OK button. On closing, a control implementing IModalControl may veto
 * the close or change the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sysworx.Forms
{
    public class ModalDialog : Form
    {
        private readonly GroupBox m_group;
        private readonly Panel m_buttonPanel;
        private readonly Button m_okButton;
        private readonly Button m_cancelButton;
        private Control m_mainControl;

        public ModalDialog()
        {
            m_group = new GroupBox();
            m_group.Dock = DockStyle.Fill;
            m_group.Padding = new Padding(6);

            m_okButton = new Button();
            m_okButton.Text = "OK";
            m_okButton.DialogResult = DialogResult.OK;
            m_okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // OK stays disabled until a main control is set that allows it.
            m_okButton.Enabled = false;

            m_cancelButton = new Button();
            m_cancelButton.Text = "Abbrechen";
            m_cancelButton.DialogResult = DialogResult.Cancel;
            m_cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            m_buttonPanel = new Panel();
            m_buttonPanel.Dock = DockStyle.Bottom;
            m_buttonPanel.Height = 40;
            m_buttonPanel.Controls.Add(m_okButton);
            m_buttonPanel.Controls.Add(m_cancelButton);

            // There is no bottom padding because the button panel sits flush against the bottom
            // edge.
            Padding = new Padding(8, 8, 8, 0);
            Controls.Add(m_group);
            Controls.Add(m_buttonPanel);

            // Enter and Escape trigger these buttons, and each button's DialogResult closes the
            // modal form with that result.
            AcceptButton = m_okButton;
            CancelButton = m_cancelButton;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 300);
            layoutButtons();
            // The buttons are placed by hand and placed again on every panel resize, so they stay
            // right-aligned and vertically centred.
            m_buttonPanel.Resize += delegate { layoutButtons(); };
        }

        public Control MainControl
        {
            get { return m_mainControl; }
            set
            {
                // The old control's handler is detached and the control removed before the new one
                // goes in, so a replaced control no longer drives the OK button.
                IModalDialogControl old = m_mainControl as IModalDialogControl;
                if (old != null)
                    old.OkEnabledChanged -= mainControl_OkEnabledChanged;
                if (m_mainControl != null)
                    m_group.Controls.Remove(m_mainControl);

                m_mainControl = value;
                if (m_mainControl == null)
                {
                    m_okButton.Enabled = false;
                    return;
                }

                // Size and minimum size are read before docking, because Fill docking changes the
                // control's size.
                Size controlSize = m_mainControl.Size;
                Size minSize = m_mainControl.MinimumSize;
                m_mainControl.Dock = DockStyle.Fill;
                m_group.Controls.Add(m_mainControl);

                IModalDialogControl ctrl = m_mainControl as IModalDialogControl;
                if (ctrl != null)
                    ctrl.OkEnabledChanged += mainControl_OkEnabledChanged;
                // A control without IModalDialogControl leaves OK always enabled.
                m_okButton.Enabled = ctrl == null || ctrl.OkEnabled;

                ClientSize = frameSize(controlSize);
                // The minimum is converted from client size to window size so it includes the
                // border; an empty control minimum clears the form's minimum.
                MinimumSize = minSize.IsEmpty ? Size.Empty : SizeFromClientSize(frameSize(minSize));
            }
        }

        public string TextGroupControl
        {
            get { return m_group.Text; }
            set { m_group.Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The global flag is read at load time, so the value in effect when the dialog opens
            // applies.
            TopMost = DialogTools.TopMostFlag;
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            IModalControl ctrl = m_mainControl as IModalControl;
            if (ctrl != null && !e.Cancel)
            {
                // A close without a result, such as the title bar close button, is passed to the
                // control as Cancel. The control is not asked when the close is already cancelled.
                DialogResult result = DialogResult == DialogResult.None ? DialogResult.Cancel : DialogResult;
                if (ctrl.OnDialogClose(ref result))
                    DialogResult = result;
                else
                    e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private Size frameSize(Size controlSize)
        {
            Rectangle display = m_group.DisplayRectangle;
            // Extra width is the group box's own frame plus the form padding. Example: group 200
            // wide with a display width of 188 gives 12, plus 16 padding makes 28, so a 300-wide
            // control needs a client width of 328.
            int extraWidth = m_group.Width - display.Width + Padding.Horizontal;
            // Extra height adds the button panel. Example: group 260 high with a display height of
            // 242 gives 18, plus 8 padding and 40 for the panel makes 66.
            int extraHeight = m_group.Height - display.Height + Padding.Vertical + m_buttonPanel.Height;
            return new Size(controlSize.Width + extraWidth, controlSize.Height + extraHeight);
        }

        private void layoutButtons()
        {
            // Both buttons get this top offset, which centres the OK button's height in the panel.
            // Cancel sits flush right and OK 6 pixels to its left.
            int top = (m_buttonPanel.Height - m_okButton.Height) / 2;
            m_cancelButton.Location = new Point(m_buttonPanel.Width - m_cancelButton.Width, top);
            m_okButton.Location = new Point(m_cancelButton.Left - m_okButton.Width - 6, top);
        }

        private void mainControl_OkEnabledChanged(object sender, EventArgs e)
        {
            // The cast holds because this handler is attached only to controls that implement
            // IModalDialogControl.
            m_okButton.Enabled = ((IModalDialogControl)m_mainControl).OkEnabled;
        }
    }
}
