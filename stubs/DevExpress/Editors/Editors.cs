// Stand-in for the DevExpress UI suite: data editors on WinForms controls (DevExpress.XtraEditors).
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>An editor whose value can be read and written as an object (hosted in bars and grids).</summary>
    internal interface IEditValueControl
    {
        object EditValue { get; set; }
        event EventHandler EditValueChanged;
    }

    public class TextEdit : TextBox, IEditValueControl
    {
        private readonly RepositoryItemTextEdit m_Properties;

        public TextEdit()
            : this(new RepositoryItemTextEdit())
        {
        }

        internal TextEdit(RepositoryItemTextEdit properties)
        {
            m_Properties = properties;
            m_Properties.PropertiesChanged += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemTextEdit Properties { get { return m_Properties; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditValue
        {
            // EditValue is always the text string here, so an assigned number comes back as a
            // string, while the DevExpress TextEdit keeps the object that was assigned.
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        protected virtual void ApplyProperties()
        {
            UseSystemPasswordChar = m_Properties.UseSystemPasswordChar;
            ReadOnly = m_Properties.ReadOnly;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
            : this(new RepositoryItemMemoEdit())
        {
        }

        internal MemoEdit(RepositoryItemMemoEdit properties)
            : base(properties)
        {
            Multiline = true;
        }

        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            ScrollBars = Properties.ScrollBars;
        }
    }

    public class CheckEdit : CheckBox, IEditValueControl
    {
        private readonly RepositoryItemCheckEdit m_Properties;

        public CheckEdit()
            : this(new RepositoryItemCheckEdit())
        {
        }

        internal CheckEdit(RepositoryItemCheckEdit properties)
        {
            m_Properties = properties;
            m_Properties.PropertiesChanged += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemCheckEdit Properties { get { return m_Properties; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditValue
        {
            get { return Checked; }
            // In this stub, anything but a boolean, null included, leaves the box unchecked and
            // the getter only ever returns a bool, while the DevExpress CheckEdit compares against
            // ValueChecked, ValueUnchecked and ValueGrayed and can show null as the grayed state.
            set { Checked = value is bool && (bool)value; }
        }

        private void ApplyProperties()
        {
            if (m_Properties.Caption != null)
                Text = m_Properties.Caption;
            if (m_Properties.AutoWidth)
                AutoSize = true;
            AutoCheck = !m_Properties.ReadOnly;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A date editor; EditValue is a DateTime or null (shown empty).</summary>
    public class DateEdit : DateTimePicker, IEditValueControl
    {
        private readonly RepositoryItemDateEdit m_Properties;
        private bool m_HasValue;
        private bool m_Setting;

        public DateEdit()
            : this(new RepositoryItemDateEdit())
        {
        }

        internal DateEdit(RepositoryItemDateEdit properties)
        {
            m_Properties = properties;
            // Unlike the other editors here, it never subscribes to PropertiesChanged, so later
            // changes to Properties have no effect on this control, while DevExpress editors pick
            // up changes to their repository item.
            ShowValue(false);
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemDateEdit Properties { get { return m_Properties; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditValue
        {
            get { return m_HasValue ? (object)Value : null; }
            set
            {
                m_Setting = true;
                try
                {
                    ShowValue(value is DateTime);
                    if (value is DateTime)
                        Value = (DateTime)value;
                }
                finally
                {
                    m_Setting = false;
                }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (m_Setting)
                return;
            if (!m_HasValue)
                ShowValue(true);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the date as a short date, or (no value) an empty field.</summary>
        private void ShowValue(bool hasValue)
        {
            m_HasValue = hasValue;
            if (hasValue)
            {
                Format = DateTimePickerFormat.Short;
            }
            else
            {
                CustomFormat = " ";
                Format = DateTimePickerFormat.Custom;
            }
        }
    }

    /// <summary>
    /// Unlike the other editors here, it has no EditValueChanged event and does not implement
    /// IEditValueControl, while the library's PictureEdit raises EditValueChanged like every
    /// DevExpress editor.
    /// </summary>
    public class PictureEdit : PictureBox
    {
        private object m_EditValue;

        public PictureEdit()
        {
            Properties = new RepositoryItemPictureEdit();
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public RepositoryItemPictureEdit Properties { get; private set; }

        /// <summary>An Image, or image file bytes.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditValue
        {
            get { return m_EditValue; }
            set
            {
                m_EditValue = value;
                byte[] bytes = value as byte[];
                Image = bytes != null ? Image.FromStream(new MemoryStream(bytes)) : value as Image;
            }
        }
    }

    /// <summary>A combo box whose items are Properties.Items; EditValue is the selected item or the typed text.</summary>
    public class ComboBoxEdit : ComboBox, IEditValueControl
    {
        private readonly RepositoryItemComboBox m_Properties;

        public ComboBoxEdit()
            : this(new RepositoryItemComboBox())
        {
        }

        internal ComboBoxEdit(RepositoryItemComboBox properties)
        {
            m_Properties = properties;
            m_Properties.PropertiesChanged += (s, e) => ApplyProperties();
            m_Properties.Items.Changed += (s, e) => FillItems();
            ApplyProperties();
            FillItems();
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemComboBox Properties { get { return m_Properties; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditValue
        {
            get
            {
                if (SelectedItem != null)
                    return SelectedItem;
                return string.IsNullOrEmpty(Text) ? null : Text;
            }
            set
            {
                if (value != null && Items.Contains(value))
                {
                    SelectedItem = value;
                }
                else
                {
                    SelectedIndex = -1;
                    Text = value == null ? string.Empty : value.ToString();
                }
            }
        }

        private void ApplyProperties()
        {
            DropDownStyle = m_Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        }

        private void FillItems()
        {
            object selected = SelectedItem;
            BeginUpdate();
            Items.Clear();
            foreach (object item in m_Properties.Items)
                Items.Add(item);
            EndUpdate();
            if (selected != null && Items.Contains(selected))
                SelectedItem = selected;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (SelectedIndex < 0)
                EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A drop-down list of ImageComboBoxItems shown by Description with their SmallImages image; EditValue is the item's Value.</summary>
    public class ImageComboBoxEdit : ComboBox, IEditValueControl
    {
        private readonly RepositoryItemImageComboBox m_Properties;

        public ImageComboBoxEdit()
            : this(new RepositoryItemImageComboBox())
        {
        }

        internal ImageComboBoxEdit(RepositoryItemImageComboBox properties)
        {
            m_Properties = properties;
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            m_Properties.Items.Changed += (s, e) => FillItems();
            m_Properties.PropertiesChanged += (s, e) => Invalidate();
            FillItems();
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemImageComboBox Properties { get { return m_Properties; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditValue
        {
            get
            {
                ImageComboBoxItem item = SelectedItem as ImageComboBoxItem;
                return item == null ? null : item.Value;
            }
            set
            {
                ImageComboBoxItem item = m_Properties.GetItem(value);
                if (item == null)
                    SelectedIndex = -1;
                else
                    SelectedItem = item;
            }
        }

        private void FillItems()
        {
            object value = EditValue;
            BeginUpdate();
            Items.Clear();
            foreach (ImageComboBoxItem item in m_Properties.Items)
                Items.Add(item);
            EndUpdate();
            if (value != null)
                EditValue = value;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                ImageComboBoxItem item = (ImageComboBoxItem)Items[e.Index];
                int x = e.Bounds.Left + 2;
                Image image = m_Properties.GetImage(item);
                if (image != null)
                {
                    int size = Math.Min(e.Bounds.Height, m_Properties.SmallImages.ImageSize.Height);
                    e.Graphics.DrawImage(image, new Rectangle(x, e.Bounds.Top + (e.Bounds.Height - size) / 2, size, size));
                    x += size + 3;
                }
                TextRenderer.DrawText(e.Graphics, item.ToString(), e.Font, new Rectangle(x, e.Bounds.Top, e.Bounds.Right - x, e.Bounds.Height),
                    e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties = new RepositoryItemProgressBar();
            Properties.PropertiesChanged += (s, e) => Maximum = Properties.Maximum;
        }

        public RepositoryItemProgressBar Properties { get; private set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }
}
