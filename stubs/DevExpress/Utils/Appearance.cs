// Stand-in for the DevExpress UI suite: appearance settings and shared enums (DevExpress.Utils).
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// DevExpress also defines HorzAlignment.Near, VertAlignment.Top and DefaultBoolean.False and
    /// Default, but these enums hold only the members listed.
    /// </summary>
    public enum HorzAlignment
    {
        Default,
        Center,
        Far
    }

    public enum VertAlignment
    {
        Default,
        Center,
        Bottom
    }

    public enum DefaultBoolean
    {
        True
    }

    public class AppearanceOptions
    {
        private bool m_UseBackColor;
        private bool m_UseFont;
        private bool m_UseTextOptions;

        internal event EventHandler Changed;

        public bool UseBackColor { get { return m_UseBackColor; } set { m_UseBackColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool UseFont { get { return m_UseFont; } set { m_UseFont = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool UseTextOptions { get { return m_UseTextOptions; } set { m_UseTextOptions = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class TextOptions
    {
        private HorzAlignment m_HAlignment;
        private VertAlignment m_VAlignment;

        internal event EventHandler Changed;

        public HorzAlignment HAlignment { get { return m_HAlignment; } set { m_HAlignment = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public VertAlignment VAlignment { get { return m_VAlignment; } set { m_VAlignment = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class AppearanceObject
    {
        private Color m_BackColor = Color.Empty;
        private Color m_BackColor2 = Color.Empty;
        private Font m_Font;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions();
            Options.Changed += (s, e) => OnChanged();
            TextOptions.Changed += (s, e) => OnChanged();
        }

        /// <summary>Raised whenever a value changes, so an owning control can apply it.</summary>
        public event EventHandler Changed;

        public Color BackColor { get { return m_BackColor; } set { m_BackColor = value; OnChanged(); } }
        public Color BackColor2 { get { return m_BackColor2; } set { m_BackColor2 = value; OnChanged(); } }
        public Font Font { get { return m_Font; } set { m_Font = value; OnChanged(); } }
        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Applies the values whose Use* option is set to a WinForms control.</summary>
        internal void ApplyTo(System.Windows.Forms.Control control)
        {
            // BackColor2 and the text options are never applied to the control, so gradients and
            // alignment set through this object have no visible effect in this stub.
            if (Options.UseBackColor && !m_BackColor.IsEmpty)
                control.BackColor = m_BackColor;
            if (Options.UseFont && m_Font != null)
                control.Font = m_Font;
        }

        internal static ContentAlignment ToContentAlignment(HorzAlignment h, VertAlignment v)
        {
            int col = h == HorzAlignment.Center ? 1 : h == HorzAlignment.Far ? 2 : 0;
            int row = v == VertAlignment.Center ? 1 : v == VertAlignment.Bottom ? 2 : 0;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }
}
