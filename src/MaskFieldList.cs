/*
 * A user control, hosted in a ModalDialog, that lists every field of every mask as a checkable
 * entry and hands back the checked fields. On construction it reads the mask names from the
 * server, sorts them by name and takes each mask's lines from MaskCache, so the server is queried
 * as soon as the control is created. It keeps its own count of checked entries to answer
 * OkEnabled, and raises OkEnabledChanged on every check change so a host can update its OK button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sysworx.Forms;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using ECMCommander.Interfaces;

namespace ECMCommander.UI
{
    public class MaskFieldList : XtraUserControl, IModalDialogControl
    {
        public event EventHandler OkEnabledChanged;

        private CheckedListBox m_lines;
        /// <summary>
        /// Kept up to date by m_lines_ItemCheck; CheckedItems cannot be used there because during
        /// ItemCheck it still holds the old state.
        /// </summary>
        private int m_checkedCount = 0;

        public MaskFieldList()
        {
            m_lines = new CheckedListBox();
            m_lines.Dock = DockStyle.Fill;
            // A single click toggles an entry's check instead of first selecting it.
            m_lines.CheckOnClick = true;
            m_lines.IntegralHeight = false;
            m_lines.ItemCheck += new ItemCheckEventHandler(m_lines_ItemCheck);
            Controls.Add(m_lines);

            Size = new Size(400, 360);
            MinimumSize = new Size(250, 200);

            fillLines();
        }

        private void fillLines()
        {
            // Sorted by name ignoring case in the current culture, so entries come grouped mask by
            // mask in alphabetical order.
            List<ELODocMaskName> maskNames = new List<ELODocMaskName>(AppEngine.IXWrapperInterface.GetKeywordingFormNames2());
            maskNames.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));

            foreach (ELODocMaskName mn in maskNames)
            {
                // Looked up by id text rather than name, so masks with numeric or duplicate names
                // still resolve to the right mask; a name with no cached mask is skipped.
                ELODocMask mask = AppEngine.IXWrapperInterface.MaskCache[mn.IDString];
                if (mask == null) continue;

                foreach (ELODocMaskLine line in mask.Lines)
                {
                    m_lines.Items.Add(new MaskLineItem(mask.Name, line));
                }
            }
        }

        public IEnumerable<ELODocMaskLine> SelectedLines
        {
            get
            {
                List<ELODocMaskLine> lines = new List<ELODocMaskLine>();
                // Every checked item is a MaskLineItem, since fillLines adds nothing else.
                foreach (MaskLineItem item in m_lines.CheckedItems)
                {
                    lines.Add(item.Line);
                }
                return lines;
            }
        }

        #region IModalDialogControl Members

        public bool OkEnabled
        {
            get { return m_checkedCount > 0; }
        }

        public bool OnDialogClose(ref DialogResult result)
        {
            // Closing is never refused.
            return true;
        }

        #endregion

        private void m_lines_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck comes before the change, so the count follows the new value.
            if (e.NewValue == CheckState.Checked && e.CurrentValue != CheckState.Checked) m_checkedCount++;
            else if (e.NewValue != CheckState.Checked && e.CurrentValue == CheckState.Checked) m_checkedCount--;

            // Raised on every check change, even one that leaves the count unchanged, such as a
            // move to or from the indeterminate state.
            if (OkEnabledChanged != null) OkEnabledChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the hosting dialog with a new control, so the masks are read again each time it
        /// is called.
        /// </summary>
        public static ModalDialog CreateModalDialog()
        {
            ModalDialog dialog = new ModalDialog();
            dialog.MainControl = new MaskFieldList();
            dialog.Text = "Indexfelder wählen";
            dialog.TextGroupControl = "Felder der Masken";
            return dialog;
        }

        private class MaskLineItem
        {
            public MaskLineItem(string maskName, ELODocMaskLine line)
            {
                MaskName = maskName;
                Line = line;
            }

            public string MaskName { get; private set; }
            public ELODocMaskLine Line { get; private set; }

            public override string ToString()
            {
                // Shows "Mask: Caption", falling back to the line's Name when it has no caption.
                return MaskName + ": " + (string.IsNullOrEmpty(Line.Caption) ? Line.Name : Line.Caption);
            }
        }
    }
}
