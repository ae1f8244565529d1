/*
 * Shows the users and groups returned by an IndexServer wrapper in a read-only window. A
 * navigation tree picks a category, a grid lists the matching entries sorted by name, and a memo
 * shows every field of the focused entry. The entity list is fetched into m_entities on load and
 * on Refresh. Switching categories only re-filters that cached list. The category filters, the
 * grid's Type column and the detail text all share IsSpecial and IsOptionGroup, so changing either
 * test changes all three. Load failures are shown in the memo and status label instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList.Nodes;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace ECMCommander.UI
{
    /// <summary>
    /// Read-only management view for users and groups returned by ELO IndexServer.
    /// </summary>
    public class UserManagerDialog : XtraForm
    {
        /// <summary>
        /// Chains to the wrapper constructor using the application-wide wrapper from AppEngine.
        /// </summary>
        public UserManagerDialog() : this(ECMCommander.Interfaces.AppEngine.IXWrapperInterface)
        {
        }

        /// <summary>
        /// The unchecked cast is needed because 0x80000000 exceeds int.MaxValue, so the constant is
        /// the high bit as int.MinValue, tested against Flags in IsOptionGroup.
        /// </summary>
        private const int OptionGroupFlag = unchecked((int)0x80000000);
        /// <summary>
        /// Stored in each navigation node's Tag and switched on in ApplySelectedView.
        /// </summary>
        private enum ViewKind { Users, Groups, SpecialEntities, Administrators, OptionGroups }

        private IELOIXWrapper m_wrapper;
        /// <summary>
        /// Holds the last successful load with null items removed, so the filters can dereference
        /// every element. It is never null.
        /// </summary>
        private List<ELOUserInfo> m_entities = new List<ELOUserInfo>();

        private IContainer components = null;
        private PanelControl navigationPanel;
        private DevExpress.XtraTreeList.TreeList navigationTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn navigationColumn;
        private SplitterControl navigationSplitter;
        private PanelControl contentPanel;
        private SplitContainerControl contentSplit;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private GroupControl detailGroup;
        private MemoEdit detailMemo;
        private PanelControl commandPanel;
        private SimpleButton refreshButton;
        private SimpleButton closeButton;
        private LabelControl statusLabel;

        /// <summary>
        /// A null wrapper is allowed: LoadEntities then reports it in the memo instead of throwing.
        /// </summary>
        public UserManagerDialog(IELOIXWrapper wrapper)
        {
            InitializeComponent();
            m_wrapper = wrapper;
        }

        /// <summary>
        /// Replacing the wrapper does not reload anything until LoadEntities runs again, through
        /// Refresh.
        /// </summary>
        public IELOIXWrapper IXWrapper
        {
            get { return m_wrapper; }
            set { m_wrapper = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The tree must exist first, because LoadEntities ends in ApplySelectedView, which
            // needs a focused node carrying a ViewKind tag.
            BuildNavigation();
            LoadEntities();
        }

        private void BuildNavigation()
        {
            navigationTree.Nodes.Clear();
            var root = navigationTree.AppendNode(new object[] { "User management" }, null);
            AddNavigationNode(root, "Users", ViewKind.Users);
            AddNavigationNode(root, "Groups", ViewKind.Groups);
            AddNavigationNode(root, "Special entities", ViewKind.SpecialEntities);
            AddNavigationNode(root, "Admins", ViewKind.Administrators);
            AddNavigationNode(root, "Option groups", ViewKind.OptionGroups);
            root.Expand(false);
            // Focusing the first child (Users) makes the initial load display users.
            navigationTree.FocusedNode = root.Nodes[0];
        }

        private void AddNavigationNode(TreeListNode parent, string caption, ViewKind kind)
        {
            var node = navigationTree.AppendNode(new object[] { caption }, parent);
            node.Tag = kind;
        }

        private void LoadEntities()
        {
            if (m_wrapper == null)
            {
                ShowLoadError("No IndexServer connection is available.");
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                // A null result becomes an empty list, and null items are dropped before caching.
                var items = m_wrapper.GetUserInfos(null, true);
                m_entities = items == null ? new List<ELOUserInfo>() : items.Where(item => item != null).ToList();
                ApplySelectedView();
                statusLabel.Text = m_entities.Count + " entities loaded";
            }
            catch (Exception ex)
            {
                // m_entities keeps its previous contents here, so choosing another category
                // afterwards shows the older cached data again.
                ShowLoadError(ex.Message);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void ShowLoadError(string message)
        {
            gridControl.DataSource = null;
            detailMemo.Text = "Users and groups could not be loaded." + Environment.NewLine + Environment.NewLine + message;
            statusLabel.Text = "Loading failed";
        }

        private void navigationTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            ApplySelectedView();
        }

        private void ApplySelectedView()
        {
            var node = navigationTree.FocusedNode;
            // The root node has no ViewKind tag, so focusing it leaves the grid unchanged.
            if (node == null || !(node.Tag is ViewKind)) return;
            var selectedView = (ViewKind)node.Tag;
            IEnumerable<ELOUserInfo> filtered = m_entities;
            switch (selectedView)
            {
                // The categories overlap. Administrators includes any entity with IsAdmin, special
                // ones and groups too. A special option group shows only under Special entities,
                // because the Option groups filter checks only IsOptionGroup.
                case ViewKind.Users: filtered = filtered.Where(item => !item.IsGroup && !IsSpecial(item)); break;
                case ViewKind.Groups: filtered = filtered.Where(item => item.IsGroup && !IsSpecial(item) && !IsOptionGroup(item)); break;
                case ViewKind.SpecialEntities: filtered = filtered.Where(IsSpecial); break;
                case ViewKind.Administrators: filtered = filtered.Where(item => item.IsAdmin); break;
                case ViewKind.OptionGroups: filtered = filtered.Where(IsOptionGroup); break;
            }

            // Sorting ignores case under the current culture, so "admin" and "Admin" sort
            // together.
            var rows = filtered.OrderBy(item => item.UserName, StringComparer.CurrentCultureIgnoreCase)
                .Select(ToGridRow).ToList();
            gridControl.DataSource = rows;
            gridView.BestFitColumns();
            detailGroup.Text = node.GetDisplayText(0) + " details";
            statusLabel.Text = rows.Count + " entries";

            // The data source was replaced, so the focused row may have changed and the memo is
            // rebuilt.
            ShowFocusedDetails();
        }

        private static bool IsOptionGroup(ELOUserInfo item)
        {
            // Example: Flags 0x80000010 masked with 0x80000000 gives the mask, so a group with it
            // counts. A user with the same bit never counts.
            return item.IsGroup && (item.Flags & OptionGroupFlag) == OptionGroupFlag;
        }

        private static bool IsSpecial(ELOUserInfo item)
        {
            // IDs of 0 or below, or 9990 and above, are special regardless of name; for example,
            // ID 9995 is special. A null name is compared as empty.
            if (item.ID <= 0 || item.ID >= 9990) return true;
            string name = item.UserName ?? string.Empty;
            return name.Equals("Administrator", StringComparison.OrdinalIgnoreCase)
                || name.Equals("Everyone", StringComparison.OrdinalIgnoreCase)
                || name.Equals("Jeder", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Entity keeps the source object so the detail pane can show fields the grid omits.
        /// </summary>
        private static UserGridRow ToGridRow(ELOUserInfo item)
        {
            return new UserGridRow
            {
                ID = item.ID,
                Name = item.UserName,
                Type = item.IsGroup ? (IsOptionGroup(item) ? "Option group" : "Group") : "User",
                GivenName = item.GivenName,
                Surname = item.SurName,
                Email = item.Email,
                Administrator = item.IsAdmin,
                Locked = item.IsLocked,
                Interactive = item.IsInteractive,
                Entity = item
            };
        }

        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            ShowFocusedDetails();
        }

        private void ShowFocusedDetails()
        {
            // There is no focused row when the filtered list is empty, which leads to the
            // placeholder text.
            var row = gridView.GetFocusedRow() as UserGridRow;
            var item = row == null ? null : row.Entity;
            if (item == null)
            {
                detailMemo.Text = "No user or group selected.";
                return;
            }

            var text = new StringBuilder();
            AppendDetail(text, "Name", item.UserName);
            AppendDetail(text, "ID", item.ID.ToString());
            AppendDetail(text, "GUID", item.Guid);
            AppendDetail(text, "Type", row.Type);
            AppendDetail(text, "Description", item.Annotation);
            AppendDetail(text, "Given name", item.GivenName);
            AppendDetail(text, "Surname", item.SurName);
            AppendDetail(text, "E-mail", item.Email);
            AppendDetail(text, "Windows name", item.NTName);
            AppendDetail(text, "Postbox", item.Postbox);
            AppendDetail(text, "Parent ID", item.Parent.ToString());
            AppendDetail(text, "Superior ID", item.SuperiorId.HasValue ? item.SuperiorId.Value.ToString() : string.Empty);
            AppendDetail(text, "Administrator", item.IsAdmin ? "Yes" : "No");
            AppendDetail(text, "Option group", IsOptionGroup(item) ? "Yes" : "No");
            AppendDetail(text, "Interactive login", item.IsInteractive ? "Yes" : "No");
            AppendDetail(text, "Locked", item.IsLocked ? "Yes" : "No");
            // X8 pads to eight hex digits, so Flags of int.MinValue prints as 0x80000000.
            AppendDetail(text, "Flags", "0x" + item.Flags.ToString("X8"));
            AppendDetail(text, "Flags 2", "0x" + item.Flags2.ToString("X8"));
            AppendDetail(text, "Group IDs", item.GroupList == null ? string.Empty : string.Join(", ", item.GroupList));
            detailMemo.Text = text.ToString();
        }

        private static void AppendDetail(StringBuilder text, string name, string value)
        {
            // Null becomes empty, so every label line appears even when the value is missing.
            text.Append(name).Append(": ").Append(value ?? string.Empty).AppendLine();
        }

        /// <summary>
        /// Reloading keeps the focused category, because ApplySelectedView reads the current tree
        /// focus.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e) { LoadEntities(); }
        private void closeButton_Click(object sender, EventArgs e) { Close(); }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container; the child controls are disposed through the form's own
            // Dispose.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the tree, grid and button events.
        /// contentPanel (Fill) is added before the left-docked splitter and panel, so it takes only
        /// the space they leave.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            navigationPanel = new PanelControl();
            navigationTree = new DevExpress.XtraTreeList.TreeList();
            navigationColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            navigationSplitter = new SplitterControl();
            contentPanel = new PanelControl();
            contentSplit = new SplitContainerControl();
            gridControl = new DevExpress.XtraGrid.GridControl();
            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            detailGroup = new GroupControl();
            detailMemo = new MemoEdit();
            commandPanel = new PanelControl();
            statusLabel = new LabelControl();
            refreshButton = new SimpleButton();
            closeButton = new SimpleButton();
            ((ISupportInitialize)navigationPanel).BeginInit();
            navigationPanel.SuspendLayout();
            ((ISupportInitialize)navigationTree).BeginInit();
            ((ISupportInitialize)contentPanel).BeginInit();
            contentPanel.SuspendLayout();
            ((ISupportInitialize)contentSplit).BeginInit();
            ((ISupportInitialize)contentSplit.Panel1).BeginInit();
            contentSplit.Panel1.SuspendLayout();
            ((ISupportInitialize)contentSplit.Panel2).BeginInit();
            contentSplit.Panel2.SuspendLayout();
            contentSplit.SuspendLayout();
            ((ISupportInitialize)gridControl).BeginInit();
            ((ISupportInitialize)gridView).BeginInit();
            ((ISupportInitialize)detailGroup).BeginInit();
            detailGroup.SuspendLayout();
            ((ISupportInitialize)detailMemo.Properties).BeginInit();
            ((ISupportInitialize)commandPanel).BeginInit();
            commandPanel.SuspendLayout();
            SuspendLayout();

            // navigationPanel
            navigationPanel.Controls.Add(navigationTree);
            navigationPanel.Dock = DockStyle.Left;
            navigationPanel.Location = new System.Drawing.Point(0, 0);
            navigationPanel.Name = "navigationPanel";
            navigationPanel.Size = new System.Drawing.Size(250, 720);

            // navigationTree
            navigationTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { navigationColumn });
            navigationTree.Dock = DockStyle.Fill;
            navigationTree.Location = new System.Drawing.Point(2, 2);
            navigationTree.Name = "navigationTree";
            navigationTree.OptionsBehavior.Editable = false;
            navigationTree.OptionsSelection.EnableAppearanceFocusedCell = false;
            navigationTree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFullFocus;
            navigationTree.OptionsView.ShowColumns = false;
            navigationTree.OptionsView.ShowIndicator = false;
            navigationTree.Size = new System.Drawing.Size(246, 716);
            navigationTree.FocusedNodeChanged += navigationTree_FocusedNodeChanged;

            // navigationColumn
            navigationColumn.Caption = "User management";
            navigationColumn.FieldName = "Caption";
            navigationColumn.Name = "navigationColumn";
            navigationColumn.Visible = true;
            navigationColumn.VisibleIndex = 0;

            // navigationSplitter
            navigationSplitter.Dock = DockStyle.Left;
            navigationSplitter.Location = new System.Drawing.Point(250, 0);
            navigationSplitter.Name = "navigationSplitter";
            navigationSplitter.Size = new System.Drawing.Size(6, 720);

            // contentPanel
            contentPanel.Controls.Add(contentSplit);
            contentPanel.Controls.Add(commandPanel);
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.Location = new System.Drawing.Point(256, 0);
            contentPanel.Name = "contentPanel";
            contentPanel.Size = new System.Drawing.Size(944, 720);

            // contentSplit
            contentSplit.Dock = DockStyle.Fill;
            contentSplit.Horizontal = false;
            contentSplit.Location = new System.Drawing.Point(2, 2);
            contentSplit.Name = "contentSplit";
            contentSplit.Panel1.Controls.Add(gridControl);
            contentSplit.Panel2.Controls.Add(detailGroup);
            contentSplit.Size = new System.Drawing.Size(940, 670);
            contentSplit.SplitterPosition = 410;

            // gridControl
            gridControl.Dock = DockStyle.Fill;
            gridControl.Location = new System.Drawing.Point(0, 0);
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.Size = new System.Drawing.Size(940, 410);
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });

            // gridView
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView.OptionsView.ShowAutoFilterRow = true;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.FocusedRowChanged += gridView_FocusedRowChanged;

            // detailGroup
            detailGroup.Controls.Add(detailMemo);
            detailGroup.Dock = DockStyle.Fill;
            detailGroup.Location = new System.Drawing.Point(0, 0);
            detailGroup.Name = "detailGroup";
            detailGroup.Size = new System.Drawing.Size(940, 250);
            detailGroup.Text = "Details";

            // detailMemo
            detailMemo.Dock = DockStyle.Fill;
            detailMemo.Location = new System.Drawing.Point(2, 28);
            detailMemo.Name = "detailMemo";
            detailMemo.Properties.ReadOnly = true;
            detailMemo.Properties.ScrollBars = ScrollBars.Vertical;
            detailMemo.Size = new System.Drawing.Size(936, 220);

            // commandPanel
            commandPanel.Controls.Add(statusLabel);
            commandPanel.Controls.Add(refreshButton);
            commandPanel.Controls.Add(closeButton);
            commandPanel.Dock = DockStyle.Bottom;
            commandPanel.Location = new System.Drawing.Point(2, 672);
            commandPanel.Name = "commandPanel";
            commandPanel.Size = new System.Drawing.Size(940, 46);

            // statusLabel
            statusLabel.Location = new System.Drawing.Point(12, 15);
            statusLabel.Name = "statusLabel";
            statusLabel.Text = "Ready";

            // refreshButton
            refreshButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            refreshButton.Location = new System.Drawing.Point(738, 9);
            refreshButton.Name = "refreshButton";
            refreshButton.Size = new System.Drawing.Size(92, 28);
            refreshButton.Text = "Refresh";
            refreshButton.Click += refreshButton_Click;

            // closeButton
            closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            closeButton.DialogResult = DialogResult.Cancel;
            closeButton.Location = new System.Drawing.Point(836, 9);
            closeButton.Name = "closeButton";
            closeButton.Size = new System.Drawing.Size(92, 28);
            closeButton.Text = "Close";
            closeButton.Click += closeButton_Click;

            // UserManagerDialog
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = closeButton;
            ClientSize = new System.Drawing.Size(1200, 720);
            Controls.Add(contentPanel);
            Controls.Add(navigationSplitter);
            Controls.Add(navigationPanel);
            MinimumSize = new System.Drawing.Size(900, 600);
            Name = "UserManagerDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "User management";

            ((ISupportInitialize)navigationPanel).EndInit();
            navigationPanel.ResumeLayout(false);
            ((ISupportInitialize)navigationTree).EndInit();
            ((ISupportInitialize)contentPanel).EndInit();
            contentPanel.ResumeLayout(false);
            ((ISupportInitialize)contentSplit.Panel1).EndInit();
            contentSplit.Panel1.ResumeLayout(false);
            ((ISupportInitialize)contentSplit.Panel2).EndInit();
            contentSplit.Panel2.ResumeLayout(false);
            ((ISupportInitialize)contentSplit).EndInit();
            contentSplit.ResumeLayout(false);
            ((ISupportInitialize)gridControl).EndInit();
            ((ISupportInitialize)gridView).EndInit();
            ((ISupportInitialize)detailGroup).EndInit();
            detailGroup.ResumeLayout(false);
            ((ISupportInitialize)detailMemo.Properties).EndInit();
            ((ISupportInitialize)commandPanel).EndInit();
            commandPanel.ResumeLayout(false);
            commandPanel.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Grid binding shape: each public property becomes a grid column.
        /// </summary>
        private sealed class UserGridRow
        {
            public int ID { get; set; }
            public string Name { get; set; }
            public string Type { get; set; }
            public string GivenName { get; set; }
            public string Surname { get; set; }
            public string Email { get; set; }
            public bool Administrator { get; set; }
            public bool Locked { get; set; }
            public bool Interactive { get; set; }
            /// <summary>
            /// Hidden from the grid by Browsable(false), but kept so ShowFocusedDetails can reach
            /// the full entity.
            /// </summary>
            [Browsable(false)] public ELOUserInfo Entity { get; set; }
        }
    }
}
