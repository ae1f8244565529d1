// Stand-in for the DevExpress UI suite: a tile control of clickable tiles (DevExpress.XtraEditors).
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum TileControlLayoutMode
    {
        Default,
        List
    }

    public enum TileControlScrollMode
    {
        Default,
        Touch
    }

    public enum TileItemSize
    {
        Default,
        Small,
        Wide,
        Large
    }

    public enum TileItemContentAlignment
    {
        Default,
        TopLeft,
        MiddleLeft = 4
    }

    public class TileItemEventArgs : EventArgs
    {
        public TileItemEventArgs(TileItem item)
        {
            Item = item;
        }

        public TileItem Item { get; private set; }
    }

    public delegate void TileItemClickEventHandler(object sender, TileItemEventArgs e);

    public class TileItemImageOptions
    {
        public SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
    }

    public class TileItem
    {
        public TileItem()
        {
            ImageOptions = new TileItemImageOptions();
        }

        public string Text { get; set; }
        public object Tag { get; set; }
        public TileItemImageOptions ImageOptions { get; private set; }
        public TileItemSize ItemSize { get; set; }
        public TileItemContentAlignment ImageAlignment { get; set; }
        public TileItemContentAlignment TextAlignment { get; set; }
        public DefaultBoolean AllowHtmlText { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class TileGroup
    {
        public TileGroup()
        {
            Items = new NotifyingCollection<TileItem>();
            Visible = true;
        }

        public string Text { get; set; }
        public bool Visible { get; set; }
        public NotifyingCollection<TileItem> Items { get; private set; }
    }

    public class TileGroupCollection : Collection<TileGroup>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, TileGroup item)
        {
            base.InsertItem(index, item);
            item.Items.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Shows the items of the visible groups as buttons (one per row in List layout); a click raises ItemClick.</summary>
    public class TileControl : FlowLayoutPanel
    {
        private TileControlLayoutMode m_LayoutMode;

        public TileControl()
        {
            AutoScroll = true;
            Groups = new TileGroupCollection();
            Groups.Changed += (s, e) => RebuildTiles();
        }

        public event TileItemClickEventHandler ItemClick;

        public TileGroupCollection Groups { get; private set; }
        public TileControlScrollMode ScrollMode { get; set; }

        public TileControlLayoutMode LayoutMode
        {
            get { return m_LayoutMode; }
            set
            {
                m_LayoutMode = value;
                FlowDirection = value == TileControlLayoutMode.List ? FlowDirection.TopDown : FlowDirection.LeftToRight;
                WrapContents = value != TileControlLayoutMode.List;
                RebuildTiles();
            }
        }

        private void RebuildTiles()
        {
            // Tiles are rebuilt only when groups or their item lists change, so later edits to an
            // item's Text or ItemSize, or to a group's Visible, are not shown, and group captions
            // are never drawn. DevExpress updates the control for such changes.
            SuspendLayout();
            while (Controls.Count > 0)
                Controls[0].Dispose();
            foreach (TileGroup group in Groups)
            {
                if (!group.Visible)
                    continue;
                foreach (TileItem item in group.Items)
                    Controls.Add(CreateTile(item));
            }
            ResumeLayout();
        }

        private Control CreateTile(TileItem item)
        {
            // Each tile shows only its text. ImageOptions, ImageAlignment and AllowHtmlText are
            // not used, while DevExpress tiles draw their image and can format HTML text.
            Button tile = new Button
            {
                Text = item.Text,
                Tag = item,
                Size = GetTileSize(item.ItemSize),
                FlatStyle = FlatStyle.Flat,
                TextAlign = ToContentAlignment(item.TextAlignment),
                Margin = new Padding(4)
            };
            tile.Click += (s, e) => ItemClick?.Invoke(this, new TileItemEventArgs(item));
            return tile;
        }

        private static Size GetTileSize(TileItemSize size)
        {
            switch (size)
            {
                case TileItemSize.Small:
                    return new Size(70, 70);
                case TileItemSize.Wide:
                    return new Size(310, 70);
                case TileItemSize.Large:
                    return new Size(310, 150);
                default:
                    return new Size(150, 70);
            }
        }

        private static ContentAlignment ToContentAlignment(TileItemContentAlignment alignment)
        {
            return alignment == TileItemContentAlignment.Default ? ContentAlignment.MiddleCenter : (ContentAlignment)(1 << ((int)alignment - 1) / 3 * 4 + ((int)alignment - 1) % 3);
        }
    }
}
