// Stand-in for the DevExpress UI suite: editor settings shared by editors, grids and bars (DevExpress.XtraEditors.Repository).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        private bool m_ReadOnly;

        public RepositoryItem()
        {
            AutoHeight = true;
            DisplayFormat = new DevExpress.Utils.FormatInfo();
        }

        /// <summary>Raised when a setting changes, so editors using this item can apply it.</summary>
        internal event EventHandler PropertiesChanged;

        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public DevExpress.Utils.FormatInfo DisplayFormat { get; private set; }
        public bool ReadOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; OnPropertiesChanged(); } }

        /// <summary>Gives a plain WinForms editor control for hosting in a bar or grid.</summary>
        public virtual Control CreateEditor()
        {
            // A picture edit, progress bar or radio group item gets this plain text editor in this
            // stub, while DevExpress creates an editor of the item's own kind.
            return new TextEdit();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected void OnPropertiesChanged()
        {
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private bool m_UseSystemPasswordChar;

        public bool UseSystemPasswordChar { get { return m_UseSystemPasswordChar; } set { m_UseSystemPasswordChar = value; OnPropertiesChanged(); } }

        public override Control CreateEditor()
        {
            return new TextEdit(this);
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars m_ScrollBars;

        public ScrollBars ScrollBars { get { return m_ScrollBars; } set { m_ScrollBars = value; OnPropertiesChanged(); } }

        public override Control CreateEditor()
        {
            return new MemoEdit(this);
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection();
        }

        /// <summary>
        /// Buttons are only stored here. A button, time or date edit item creates a text-based
        /// editor that shows none of them, unlike a DevExpress button edit, which draws its
        /// buttons.
        /// </summary>
        public EditorButtonCollection Buttons { get; private set; }
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemDateEdit()
        {
            CalendarTimeProperties = new RepositoryItemTimeEdit();
        }

        public RepositoryItemTimeEdit CalendarTimeProperties { get; private set; }

        public override Control CreateEditor()
        {
            return new DateEdit(this);
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private TextEditStyles m_TextEditStyle;

        public RepositoryItemComboBox()
        {
            Items = new ComboBoxItemCollection();
        }

        public ComboBoxItemCollection Items { get; private set; }
        public TextEditStyles TextEditStyle { get { return m_TextEditStyle; } set { m_TextEditStyle = value; OnPropertiesChanged(); } }

        public override Control CreateEditor()
        {
            return new ComboBoxEdit(this);
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        private ImageList m_SmallImages;

        public RepositoryItemImageComboBox()
        {
            Items = new ImageComboBoxItemCollection();
        }

        public ImageComboBoxItemCollection Items { get; private set; }
        public ImageList SmallImages { get { return m_SmallImages; } set { m_SmallImages = value; OnPropertiesChanged(); } }
        public ImageList LargeImages { get; set; }

        /// <summary>Adds one item per image of <paramref name="images"/>, its value and image index the image's index.</summary>
        public void AddImages(ImageList images)
        {
            for (int i = 0; i < images.Images.Count; i++)
                Items.Add(new ImageComboBoxItem(i.ToString(), i, i));
        }

        /// <summary>The item whose Value equals <paramref name="value"/> (also by ToString), or null.</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem item in Items)
            {
                if (Values.Match(item.Value, value))
                    return item;
            }
            return null;
        }

        /// <summary>The small image of <paramref name="item"/>, or null when there is none at its index.</summary>
        internal Image GetImage(ImageComboBoxItem item)
        {
            ImageList images = SmallImages;
            return images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count ? images.Images[item.ImageIndex] : null;
        }

        public override Control CreateEditor()
        {
            return new ImageComboBoxEdit(this);
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string m_Caption;
        private bool m_AutoWidth;

        public string Caption { get { return m_Caption; } set { m_Caption = value; OnPropertiesChanged(); } }
        public bool AutoWidth { get { return m_AutoWidth; } set { m_AutoWidth = value; OnPropertiesChanged(); } }

        public override Control CreateEditor()
        {
            return new CheckEdit(this);
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int m_Maximum = 100;

        public int Maximum { get { return m_Maximum; } set { m_Maximum = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
    }
}
