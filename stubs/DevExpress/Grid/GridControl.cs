// Stand-in for the DevExpress UI suite: the grid control, its level tree and style conditions (DevExpress.XtraGrid).
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum FormatConditionEnum
    {
        None,
        Equal
    }

    public class StyleFormatCondition
    {
        public StyleFormatCondition()
        {
            Appearance = new AppearanceObject();
        }

        public AppearanceObject Appearance { get; private set; }
        public bool ApplyToRow { get; set; }
        public GridColumn Column { get; set; }
        public FormatConditionEnum Condition { get; set; }
        public object Value1 { get; set; }
    }

    /// <summary>A detail level (kept, not rendered).</summary>
    public class GridLevelNode
    {
        public GridLevelNode()
        {
            Nodes = new List<GridLevelNode>();
        }

        public BaseView LevelTemplate { get; set; }
        public string RelationName { get; set; }
        public List<GridLevelNode> Nodes { get; private set; }
    }

    /// <summary>Shows its MainView's rows in a DataGridView.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;

        private readonly HostGrid m_grid;
        private object m_dataSource;
        private BaseView m_mainView;
        private int m_initCount;

        public GridControl()
        {
            ViewCollection = new List<BaseView>();
            RepositoryItems = new RepositoryItemCollection();
            LevelTree = new GridLevelNode();
            m_grid = new HostGrid
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = System.Drawing.SystemColors.Window,
                MultiSelect = false
            };
            m_grid.CurrentCellChanged += (s, e) =>
            {
                if (!m_grid.Resetting)
                    View?.OnCurrentCellChanged();
            };
            m_grid.Reset += (s, e) => View?.ShowFocus();
            m_grid.CurrentCellDirtyStateChanged += (s, e) => View?.OnCurrentCellDirty();
            m_grid.CellValueChanged += (s, e) => View?.OnCellValueChanged(e);
            m_grid.CellPainting += (s, e) => View?.OnCellPainting(e);
            m_grid.DataError += (s, e) => e.ThrowException = false;
            m_grid.DoubleClick += (s, e) => View?.RaiseDoubleClick(e);
            m_grid.MouseUp += (s, e) => View?.RaiseMouseUp(e);
            m_grid.KeyUp += (s, e) =>
            {
                View?.RaiseKeyUp(e);
                OnKeyUp(e);
            };
            Controls.Add(m_grid);
        }

        [DefaultValue(null)]
        public object DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                View?.Reload(false);
            }
        }

        public BaseView MainView
        {
            get { return m_mainView; }
            set
            {
                m_mainView = value;
                if (value != null && value.GridControl == null)
                    value.GridControl = this;
                View?.Reload(false);
            }
        }

        /// <summary>The main view (detail views are not shown).</summary>
        public BaseView FocusedView
        {
            get { return m_mainView; }
        }

        public List<BaseView> ViewCollection { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public GridLevelNode LevelTree { get; private set; }

        internal DataGridView Grid
        {
            get { return m_grid; }
        }

        internal bool IsInitializing
        {
            get { return m_initCount > 0; }
        }

        /// <summary>
        /// Only a GridView main view is shown or sent grid events, so any other view leaves the
        /// grid empty here, while DevExpress also displays card, layout and other views.
        /// </summary>
        private GridView View
        {
            get { return m_mainView as GridView; }
        }

        public void BeginInit()
        {
            m_initCount++;
        }

        public void EndInit()
        {
            if (m_initCount > 0 && --m_initCount == 0)
                View?.Reload(false);
        }

        /// <summary>A DataGridView whose own current-cell moves while it creates its handle or rebinds are not taken as focus changes.</summary>
        private sealed class HostGrid : DataGridView
        {
            internal event System.EventHandler Reset;

            internal bool Resetting { get; private set; }

            protected override void OnHandleCreated(System.EventArgs e)
            {
                WhileResetting(() => base.OnHandleCreated(e), e);
            }

            protected override void OnBindingContextChanged(System.EventArgs e)
            {
                WhileResetting(() => base.OnBindingContextChanged(e), e);
            }

            private void WhileResetting(System.Action baseCall, System.EventArgs e)
            {
                Resetting = true;
                try
                {
                    baseCall();
                }
                finally
                {
                    Resetting = false;
                }
                Reset?.Invoke(this, e);
            }
        }
    }
}
