// Stand-in for the DevExpress UI suite: bar items and their links (DevExpress.XtraBars).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemPaintStyle
    {
        Standard,
        Caption,
        CaptionGlyph
    }

    /// <summary>
    /// Only Always and Never exist here; DevExpress also has values that show an item only while
    /// customizing or only at run time.
    /// </summary>
    public enum BarItemVisibility
    {
        Always,
        Never
    }

    public enum BarLinkUserDefines
    {
        None,
        PaintStyle
    }

    public enum CheckBoxVisibility
    {
        None,
        BeforeText
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItemImageOptions
    {
        private Image m_Image;
        private Image m_LargeImage;

        internal event EventHandler Changed;

        public Image Image { get { return m_Image; } set { m_Image = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Image LargeImage { get { return m_LargeImage; } set { m_LargeImage = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>
    /// Base of the bar items. Each link of the item in a bar, sub menu or popup is shown as a ToolStripItem
    /// (a "view", its Tag is the BarItemLink); property changes update all views.
    /// </summary>
    public class BarItem : Component
    {
        private readonly List<ToolStripItem> m_Views = new List<ToolStripItem>();
        private string m_Caption;
        private bool m_Enabled = true;
        private BarItemVisibility m_Visibility;
        private int m_ImageIndex = -1;
        private BarItemPaintStyle m_PaintStyle;

        public BarItem()
        {
            ImageOptions = new BarItemImageOptions();
            ImageOptions.Changed += (s, e) => UpdateViews();
        }

        public event ItemClickEventHandler ItemClick;

        public BarManager Manager { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public BarItemImageOptions ImageOptions { get; private set; }

        public string Caption { get { return m_Caption; } set { m_Caption = value; UpdateViews(); } }
        public bool Enabled { get { return m_Enabled; } set { m_Enabled = value; UpdateViews(); } }
        public BarItemVisibility Visibility { get { return m_Visibility; } set { m_Visibility = value; UpdateViews(); } }
        public int ImageIndex { get { return m_ImageIndex; } set { m_ImageIndex = value; UpdateViews(); } }
        public BarItemPaintStyle PaintStyle { get { return m_PaintStyle; } set { m_PaintStyle = value; UpdateViews(); } }

        /// <summary>Does what a click on the item does: raises ItemClick.</summary>
        public void PerformClick()
        {
            PerformClick(null);
        }

        /// <summary>A click on the item or on one of its views (<paramref name="link"/> is null for the item itself).</summary>
        internal virtual void PerformClick(BarItemLink link)
        {
            ItemClick?.Invoke(Manager ?? (object)this, new ItemClickEventArgs(this, link));
        }

        internal ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = CreateViewCore(link, inMenu);
            view.Tag = link;
            m_Views.Add(view);
            UpdateView(view);
            return view;
        }

        internal void RemoveView(ToolStripItem view)
        {
            m_Views.Remove(view);
        }

        protected virtual ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            view.Click += (s, e) => PerformClick(link);
            return view;
        }

        protected IEnumerable<ToolStripItem> Views
        {
            get { return m_Views.ToArray(); }
        }

        protected void UpdateViews()
        {
            foreach (ToolStripItem view in m_Views.ToArray())
                UpdateView(view);
        }

        protected virtual void UpdateView(ToolStripItem view)
        {
            BarItemLink link = (BarItemLink)view.Tag;
            view.Text = Caption;
            view.Enabled = Enabled;
            view.Available = Visibility != BarItemVisibility.Never;
            Image image = ImageOptions.Image;
            if (image == null && Manager != null && Manager.Images != null && ImageIndex >= 0 && ImageIndex < Manager.Images.Images.Count)
                image = Manager.Images.Images[ImageIndex];
            view.Image = image;
            BarItemPaintStyle style = link != null && link.UserPaintStyle.HasValue ? link.UserPaintStyle.Value : PaintStyle;
            if (view is ToolStripMenuItem || image == null || style == BarItemPaintStyle.CaptionGlyph)
                view.DisplayStyle = image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            else
                view.DisplayStyle = style == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
            if (view.DisplayStyle == ToolStripItemDisplayStyle.Image)
                view.ToolTipText = Caption;
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
        {
            Caption = caption;
            if (manager != null)
                manager.Items.Add(this);
        }
    }

    public class BarStaticItem : BarItem
    {
        protected override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
        {
            return new ToolStripLabel();
        }
    }

    /// <summary>A check button; a click toggles Checked, which raises CheckedChanged.</summary>
    public class BarCheckItem : BarItem
    {
        private bool m_Checked;

        public event ItemClickEventHandler CheckedChanged;

        /// <summary>
        /// Stored only; views show Checked through the ToolStrip checked look and never draw the
        /// check box before the text that DevExpress shows for BeforeText.
        /// </summary>
        public CheckBoxVisibility CheckBoxVisibility { get; set; }

        public bool Checked
        {
            get { return m_Checked; }
            set
            {
                if (m_Checked == value)
                    return;
                m_Checked = value;
                UpdateViews();
                CheckedChanged?.Invoke(Manager ?? (object)this, new ItemClickEventArgs(this, null));
            }
        }

        public bool BindableChecked
        {
            get { return Checked; }
            set { Checked = value; }
        }

        internal override void PerformClick(BarItemLink link)
        {
            Checked = !Checked;
            base.PerformClick(link);
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            ToolStripButton button = view as ToolStripButton;
            if (button != null)
                button.Checked = Checked;
            ToolStripMenuItem menuItem = view as ToolStripMenuItem;
            if (menuItem != null)
                menuItem.Checked = Checked;
        }
    }

    /// <summary>A drop-down (menu) of its links; links added or cleared at run time show at once.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            ItemLinks = new BarItemLinkCollection();
            LinksPersistInfo = new LinksInfo(ItemLinks);
            ItemLinks.Changed += (s, e) => FillDropDowns();
        }

        public LinksInfo LinksPersistInfo { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }

        protected override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem view = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            BarManager.FillItems(view.DropDownItems, ItemLinks, true);
            return view;
        }

        private void FillDropDowns()
        {
            foreach (ToolStripItem view in Views)
                BarManager.FillItems(((ToolStripDropDownItem)view).DropDownItems, ItemLinks, true);
        }
    }

    /// <summary>Hosts the editor of its repository item (Edit.CreateEditor()); EditValue is kept in sync with it both ways.</summary>
    public class BarEditItem : BarItem
    {
        private object m_EditValue;
        private int m_EditWidth = 100;
        private bool m_Syncing;

        public event EventHandler EditValueChanged;

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get { return m_EditWidth; } set { m_EditWidth = value; UpdateViews(); } }

        public int Width
        {
            get { return EditWidth; }
            set { EditWidth = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object EditValue
        {
            get { return m_EditValue; }
            set
            {
                m_EditValue = value;
                m_Syncing = true;
                try
                {
                    foreach (ToolStripItem view in Views)
                    {
                        IEditValueControl editor = ((EditorHost)view).Editor as IEditValueControl;
                        if (editor != null)
                            editor.EditValue = value;
                    }
                }
                finally
                {
                    m_Syncing = false;
                }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
        {
            Control editor = (Edit ?? new RepositoryItemTextEdit()).CreateEditor();
            IEditValueControl valueEditor = editor as IEditValueControl;
            if (valueEditor != null)
            {
                if (m_EditValue != null)
                    valueEditor.EditValue = m_EditValue;
                valueEditor.EditValueChanged += (s, e) =>
                {
                    if (!m_Syncing)
                        EditValue = valueEditor.EditValue;
                };
            }
            EditorHost host = new EditorHost(editor);
            host.Click += (s, e) => PerformClick(link);
            return host;
        }

        protected override void UpdateView(ToolStripItem view)
        {
            EditorHost host = (EditorHost)view;
            host.EditWidth = EditWidth;
            host.Caption = Caption;
            host.Enabled = Enabled;
            host.Available = Visibility != BarItemVisibility.Never;
        }

        /// <summary>A caption label and the editor in one tool strip item.</summary>
        private sealed class EditorHost : ToolStripControlHost
        {
            private readonly Label m_Label;

            public EditorHost(Control editor)
                : base(new Panel())
            {
                Editor = editor;
                AutoSize = false;
                m_Label = new Label { AutoSize = true, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft, Visible = false };
                editor.Dock = DockStyle.Fill;
                Control.Controls.Add(editor);
                Control.Controls.Add(m_Label);
                Control.Height = editor.Height;
                editor.Click += (s, e) => OnClick(e);
            }

            public Control Editor { get; private set; }

            public string Caption
            {
                set
                {
                    m_Label.Text = value;
                    m_Label.Visible = !string.IsNullOrEmpty(value);
                    FitSize();
                }
            }

            public int EditWidth { get; set; }

            public override Size GetPreferredSize(Size constrainingSize)
            {
                return new Size(EditWidth + (m_Label.Visible ? m_Label.PreferredWidth + 4 : 0), Editor.Height);
            }

            private void FitSize()
            {
                Size = GetPreferredSize(Size.Empty);
                Control.Size = Size;
            }

            protected override void OnBoundsChanged()
            {
                Control.Size = GetPreferredSize(Size.Empty);
                base.OnBoundsChanged();
            }

            protected override void Dispose(bool disposing)
            {
                // Mono's host disposes its control also from the finalizer thread, which fails there.
                if (disposing)
                    base.Dispose(disposing);
            }
        }
    }

    public class BarItemLink
    {
        private bool m_BeginGroup;

        internal BarItemLink(BarItemLinkCollection owner, BarItem item, bool beginGroup, BarItemPaintStyle? userPaintStyle)
        {
            Owner = owner;
            Item = item;
            m_BeginGroup = beginGroup;
            UserPaintStyle = userPaintStyle;
        }

        public BarItem Item { get; private set; }

        public bool BeginGroup
        {
            get { return m_BeginGroup; }
            set
            {
                m_BeginGroup = value;
                Owner.OnChanged();
            }
        }

        internal BarItemPaintStyle? UserPaintStyle { get; private set; }
        internal BarItemLinkCollection Owner { get; private set; }
    }

    /// <summary>The links of a bar, sub item or popup; every change is reported so the shown strip follows.</summary>
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> m_Links = new List<BarItemLink>();

        internal event EventHandler Changed;

        public BarItemLink Add(BarItem item)
        {
            return Add(new BarItemLink(this, item, false, null));
        }

        internal BarItemLink Add(BarItemLink link)
        {
            m_Links.Add(link);
            OnChanged();
            return link;
        }

        public void Clear()
        {
            m_Links.Clear();
            OnChanged();
        }

        public IEnumerator<BarItemLink> GetEnumerator()
        {
            return m_Links.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle)
            : this(item, false)
        {
            UserDefine = userDefine;
            PaintStyle = paintStyle;
        }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
        public BarLinkUserDefines UserDefine { get; private set; }
        public BarItemPaintStyle PaintStyle { get; private set; }
    }

    /// <summary>The designer's list of links; each entry added becomes a link in the owner's ItemLinks.</summary>
    public class LinksInfo : List<LinkPersistInfo>
    {
        private readonly BarItemLinkCollection m_Links;

        internal LinksInfo(BarItemLinkCollection links)
        {
            m_Links = links;
        }

        public new void Add(LinkPersistInfo info)
        {
            base.Add(info);
            BarItemPaintStyle? paintStyle = info.UserDefine == BarLinkUserDefines.PaintStyle ? info.PaintStyle : (BarItemPaintStyle?)null;
            m_Links.Add(new BarItemLink(m_Links, info.Item, info.BeginGroup, paintStyle));
        }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
                Add(info);
        }
    }
}
