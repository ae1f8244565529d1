// Stand-in for the DevExpress UI suite: a wait panel with caption and description (DevExpress.XtraWaitForm).
using System;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraWaitForm
{
    /// <summary>
    /// Shows only the caption and description labels, with no animated wait indicator, while the
    /// DevExpress progress panel also draws one beside the text.
    /// </summary>
    public class ProgressPanel : Panel
    {
        private readonly Label m_Caption;
        private readonly Label m_Description;

        public ProgressPanel()
        {
            m_Description = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
            m_Caption = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 26 };
            Controls.Add(m_Description);
            Controls.Add(m_Caption);
            m_Caption.Click += (s, e) => OnClick(e);
            m_Description.Click += (s, e) => OnClick(e);

            Appearance = new AppearanceObject();
            AppearanceCaption = new AppearanceObject();
            AppearanceDescription = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            AppearanceCaption.Changed += (s, e) => ApplyLabelAppearance(m_Caption, AppearanceCaption);
            AppearanceDescription.Changed += (s, e) => ApplyLabelAppearance(m_Description, AppearanceDescription);
        }

        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearanceCaption { get; private set; }
        public AppearanceObject AppearanceDescription { get; private set; }

        public string Caption
        {
            get { return m_Caption.Text; }
            set { m_Caption.Text = value; }
        }

        public string Description
        {
            get { return m_Description.Text; }
            set { m_Description.Text = value; }
        }

        private static void ApplyLabelAppearance(Label label, AppearanceObject appearance)
        {
            appearance.ApplyTo(label);
            label.Height = label.PreferredHeight + 4;
        }
    }
}
