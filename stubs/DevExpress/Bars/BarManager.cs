// Stand-in for the DevExpress UI suite: bar manager, bars, dock controls and popup menus as ToolStrips (DevExpress.XtraBars).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// DevExpress also has Left and Right; BuildBar docks every bar that is not Bottom or
    /// Standalone at the top, including None, which DevExpress shows as a floating bar at
    /// FloatLocation.
    /// </summary>
    public enum BarDockStyle
    {
        None,
        Top,
        Bottom,
        Standalone
    }

    [Flags]
    public enum BarCanDockStyle
    {
        /// <summary>
        /// Only two of the DevExpress values are defined here, and CanDockStyle is never read, so
        /// it restricts nothing.
        /// </summary>
        Bottom = 16,
        All = 63
    }

    /// <summary>
    /// These options are stored only and never change the strips, unlike DevExpress, where for
    /// example MultiLine wraps a bar's items and UseWholeRow stretches the bar across its row.
    /// </summary>
    public class OptionsBar
    {
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
    }

    /// <summary>A tool bar; shown as a ToolStrip (MenuStrip for the main menu, StatusStrip for the status bar) once its manager builds.</summary>
    public class Bar
    {
        public Bar()
        {
            ItemLinks = new BarItemLinkCollection();
            LinksPersistInfo = new LinksInfo(ItemLinks);
            OptionsBar = new OptionsBar();
            DockStyle = BarDockStyle.Top;
            CanDockStyle = BarCanDockStyle.All;
            ItemLinks.Changed += (s, e) =>
            {
                if (Strip != null)
                    BarManager.FillItems(Strip.Items, ItemLinks, Strip is MenuStrip);
            };
        }

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public Point FloatLocation { get; set; }
        public OptionsBar OptionsBar { get; private set; }
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public LinksInfo LinksPersistInfo { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }

        /// <summary>The strip showing this bar, once built.</summary>
        internal ToolStrip Strip { get; set; }
    }

    /// <summary>A docking area for bars; their strips are placed inside it and its height follows them.</summary>
    public class BarDockControl : Panel
    {
        public BarManager Manager { get; set; }

        internal void AddStrip(ToolStrip strip)
        {
            Controls.Add(strip);
            strip.SizeChanged += (s, e) => FitToStrips();
            FitToStrips();
        }

        private void FitToStrips()
        {
            if (Dock == DockStyle.Left || Dock == DockStyle.Right || Dock == DockStyle.Fill)
                return;
            int height = 0;
            foreach (Control control in Controls)
            {
                if (control is ToolStrip)
                    height += control.Height;
            }
            Height = height;
        }
    }

    public class StandaloneBarDockControl : BarDockControl
    {
    }

    public class BarCollection : Collection<Bar>
    {
        private readonly BarManager m_Manager;

        internal BarCollection(BarManager manager)
        {
            m_Manager = manager;
        }

        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars)
                Add(bar);
        }

        protected override void InsertItem(int index, Bar item)
        {
            base.InsertItem(index, item);
            item.Manager = m_Manager;
            m_Manager.BuildIfReady();
        }
    }

    public class BarItems : Collection<BarItem>
    {
        private readonly BarManager m_Manager;

        internal BarItems(BarManager manager)
        {
            m_Manager = manager;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            item.Manager = m_Manager;
            if (!Contains(item))
                base.InsertItem(index, item);
        }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
        private readonly BarManager m_Manager;

        internal BarDockControls(BarManager manager)
        {
            m_Manager = manager;
        }

        protected override void InsertItem(int index, BarDockControl item)
        {
            base.InsertItem(index, item);
            item.Manager = m_Manager;
        }
    }

    /// <summary>
    /// Holds the bars and items of a form. When Form is set and initialization ends (EndInit or ForceInitialize),
    /// every bar becomes a strip: top and bottom bars inside the form's BarDockControl of that side (one is
    /// created when the form has none), standalone bars inside their StandaloneBarDockControl.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        private Control m_Form;
        private bool m_Initializing;

        public BarManager()
        {
            Bars = new BarCollection(this);
            Items = new BarItems(this);
            DockControls = new BarDockControls(this);
            RepositoryItems = new RepositoryItemCollection();
        }

        public BarManager(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public BarCollection Bars { get; private set; }
        public BarItems Items { get; private set; }
        public BarDockControls DockControls { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public ImageList Images { get; set; }
        public int MaxItemId { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }

        public Control Form
        {
            get { return m_Form; }
            set
            {
                m_Form = value;
                BuildIfReady();
            }
        }

        public void BeginInit()
        {
            m_Initializing = true;
        }

        public void EndInit()
        {
            m_Initializing = false;
            BuildIfReady();
        }

        /// <summary>Builds the strips of bars not shown yet.</summary>
        public void ForceInitialize()
        {
            m_Initializing = false;
            BuildIfReady();
        }

        internal void BuildIfReady()
        {
            if (m_Initializing || m_Form == null)
                return;
            // Bars are built row by row; a later top strip is brought to the front, so it docks below the earlier ones.
            foreach (Bar bar in Bars.Where(b => b.Strip == null).OrderBy(b => b.DockRow).ThenBy(b => b.DockCol))
                BuildBar(bar);
        }

        private void BuildBar(Bar bar)
        {
            ToolStrip strip;
            if (bar == MainMenu)
                strip = new MenuStrip();
            else if (bar == StatusBar)
                strip = new StatusStrip();
            else
                strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            strip.Text = bar.Text;
            strip.Name = bar.BarName;
            bar.Strip = strip;
            FillItems(strip.Items, bar.ItemLinks, strip is MenuStrip);

            BarDockControl host;
            if (bar.DockStyle == BarDockStyle.Standalone && bar.StandaloneBarDockControl != null)
            {
                host = bar.StandaloneBarDockControl;
                strip.Dock = DockStyle.Top;
            }
            else
            {
                DockStyle side = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                strip.Dock = side;
                host = DockControls.FirstOrDefault(c => !(c is StandaloneBarDockControl) && c.Dock == side);
                if (host == null)
                {
                    host = new BarDockControl { Dock = side, Manager = this };
                    DockControls.Add(host);
                    m_Form.Controls.Add(host);
                }
            }
            host.AddStrip(strip);
            if (strip.Dock == DockStyle.Top)
                strip.BringToFront();
            Form form = m_Form as Form;
            if (bar == MainMenu && form != null)
                form.MainMenuStrip = (MenuStrip)strip;
        }

        /// <summary>Replaces <paramref name="target"/> with a view per visible link (a separator before a group).</summary>
        internal static void FillItems(ToolStripItemCollection target, BarItemLinkCollection links, bool inMenu)
        {
            ToolStripItem[] oldViews = target.Cast<ToolStripItem>().ToArray();
            target.Clear();
            foreach (ToolStripItem old in oldViews)
            {
                ReleaseView(old);
                old.Dispose();
            }
            foreach (BarItemLink link in links)
            {
                if (link.BeginGroup && target.Count > 0)
                    target.Add(new ToolStripSeparator());
                target.Add(link.Item.CreateView(link, inMenu));
            }
        }

        private static void ReleaseView(ToolStripItem view)
        {
            BarItemLink link = view.Tag as BarItemLink;
            if (link != null)
                link.Item.RemoveView(view);
            ToolStripDropDownItem dropDown = view as ToolStripDropDownItem;
            if (dropDown != null)
            {
                foreach (ToolStripItem child in dropDown.DropDownItems.Cast<ToolStripItem>().ToArray())
                    ReleaseView(child);
            }
        }
    }

    /// <summary>A context menu of its links, shown by ShowPopup.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly ContextMenuStrip m_Menu = new ContextMenuStrip();

        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection();
            LinksPersistInfo = new LinksInfo(ItemLinks);
            ItemLinks.Changed += (s, e) => BarManager.FillItems(m_Menu.Items, ItemLinks, true);
        }

        public PopupMenu(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public string Name { get; set; }
        public BarManager Manager { get; set; }
        public LinksInfo LinksPersistInfo { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }

        /// <summary>Shows the menu at <paramref name="point"/> (screen coordinates).</summary>
        public void ShowPopup(Point point)
        {
            m_Menu.Show(point);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Menu.Dispose();
            base.Dispose(disposing);
        }
    }
}
