// Stand-in for the DevExpress UI suite: forms, user controls, labels, buttons, panels and splitters (DevExpress.XtraEditors).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode
    {
        Default,
        None,
        Horizontal,
        Vertical
    }

    public class XtraForm : Form
    {
        public XtraForm()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; private set; }
    }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>
    /// Both overloads open the standard WinForms MessageBox, so the dialog is not skinned the way
    /// the DevExpress XtraMessageBox is.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode m_AutoSizeMode;
        private string m_ToolTip;
        private ToolTip m_ToolTipComponent;

        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        public AppearanceObject Appearance { get; private set; }

        /// <summary>Default/Horizontal: sized to the text; Vertical: fixed width, height fits the wrapped text; None: fixed size.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return m_AutoSizeMode; }
            set
            {
                m_AutoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
                FitHeight();
            }
        }

        /// <summary>
        /// The hint is shown by a plain WinForms ToolTip, created on the first set and disposed
        /// with the label, rather than by the DevExpress tooltip controller.
        /// </summary>
        public string ToolTip
        {
            get { return m_ToolTip; }
            set
            {
                m_ToolTip = value;
                if (m_ToolTipComponent == null)
                    m_ToolTipComponent = new ToolTip();
                m_ToolTipComponent.SetToolTip(this, value);
            }
        }

        private void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            if (Appearance.Options.UseTextOptions)
                TextAlign = AppearanceObject.ToContentAlignment(Appearance.TextOptions.HAlignment, Appearance.TextOptions.VAlignment);
            FitHeight();
        }

        private void FitHeight()
        {
            if (m_AutoSizeMode != LabelAutoSizeMode.Vertical || Width <= 0)
                return;
            Size size = TextRenderer.MeasureText(Text, Font, new Size(Width - Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak);
            int height = size.Height + Padding.Vertical;
            if (Height != height)
                Height = height;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitHeight();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitHeight();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            FitHeight();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_ToolTipComponent != null)
                m_ToolTipComponent.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SimpleButtonImageOptions
    {
        private readonly Button m_Owner;

        internal SimpleButtonImageOptions(Button owner)
        {
            m_Owner = owner;
        }

        public Image Image
        {
            get { return m_Owner.Image; }
            set
            {
                m_Owner.Image = value;
                m_Owner.TextImageRelation = value == null ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText;
            }
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageOptions = new SimpleButtonImageOptions(this);
        }

        public SimpleButtonImageOptions ImageOptions { get; private set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles m_BorderStyle;

        public PanelControl()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; private set; }

        public new BorderStyles BorderStyle
        {
            get { return m_BorderStyle; }
            set
            {
                m_BorderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>One side of a SplitContainerControl: a panel filling the split container's panel.</summary>
    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Horizontal (default true) puts the panels side by side; SplitterPosition is the first panel's size.</summary>
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private bool m_Horizontal = true;
        private int m_SplitterPosition = -1;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel { Dock = DockStyle.Fill };
            Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
            SplitterMoved += (s, e) => m_SplitterPosition = SplitterDistance;
        }

        public new SplitGroupPanel Panel1 { get; private set; }
        public new SplitGroupPanel Panel2 { get; private set; }

        public bool Horizontal
        {
            get { return m_Horizontal; }
            set
            {
                m_Horizontal = value;
                Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
                ApplySplitterPosition();
            }
        }

        public int SplitterPosition
        {
            get { return m_SplitterPosition < 0 ? SplitterDistance : m_SplitterPosition; }
            set
            {
                m_SplitterPosition = value;
                ApplySplitterPosition();
            }
        }

        private void ApplySplitterPosition()
        {
            int length = Orientation == Orientation.Vertical ? Width : Height;
            if (m_SplitterPosition >= Panel1MinSize && m_SplitterPosition <= length - Panel2MinSize - SplitterWidth && SplitterDistance != m_SplitterPosition)
                SplitterDistance = m_SplitterPosition;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplySplitterPosition();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            ApplySplitterPosition();
        }
    }

    public class SplitterControl : Splitter
    {
    }
}
