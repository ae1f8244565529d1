// Stand-in for the DevExpress UI suite: the tree list, shown as a TreeView (DevExpress.XtraTreeList).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum DrawFocusRectStyle
    {
        CellFocus,
        RowFullFocus
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
        {
            OldNode = oldNode;
            Node = node;
        }

        public TreeListNode OldNode { get; private set; }
        public TreeListNode Node { get; private set; }
    }

    /// <summary>Nodes with a value per column; the TreeView shows each node's first value.</summary>
    public class TreeList : UserControl, ISupportInitialize
    {
        private readonly TreeView m_tree;
        private TreeListNode m_focused;

        public TreeList()
        {
            m_tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true };
            m_tree.AfterSelect += (s, e) => SetFocused(e.Node == null ? null : (TreeListNode)e.Node.Tag);
            Controls.Add(m_tree);
            Nodes = new TreeListNodes(this, m_tree.Nodes);
            // Columns are only stored here, and the TreeView draws no column headers or cells,
            // whereas DevExpress shows its visible columns as grid columns under a header panel.
            Columns = new List<TreeListColumn>();
            // These options are kept but never read, so Editable, ShowColumns, ShowIndicator and
            // the focus settings change nothing in this stub, while DevExpress applies them to
            // editing, the header panel, the row indicator and the drawing of focus.
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsSelection = new TreeListOptionsSelection();
            OptionsView = new TreeListOptionsView();
        }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public TreeListNodes Nodes { get; private set; }
        public List<TreeListColumn> Columns { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }

        public TreeListNode FocusedNode
        {
            get { return m_focused; }
            set
            {
                SetFocused(value);
                m_tree.SelectedNode = value == null ? null : value.TreeNode;
            }
        }

        /// <summary>Adds a node below <paramref name="parentNode"/> (null: at the top).</summary>
        public TreeListNode AppendNode(object[] nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode(this, nodeData);
            (parentNode == null ? m_tree.Nodes : parentNode.TreeNode.Nodes).Add(node.TreeNode);
            return node;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void OnNodesCleared()
        {
            if (m_focused != null && m_focused.TreeNode.TreeView == null)
                SetFocused(null);
        }

        private void SetFocused(TreeListNode node)
        {
            if (node == m_focused)
                return;
            TreeListNode old = m_focused;
            m_focused = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly object[] m_values;

        internal TreeListNode(TreeList treeList, object[] values)
        {
            m_values = values ?? new object[0];
            TreeNode = new TreeNode(GetDisplayText(0)) { Tag = this };
            Nodes = new TreeListNodes(treeList, TreeNode.Nodes);
        }

        public object Tag { get; set; }
        public TreeListNodes Nodes { get; private set; }

        internal TreeNode TreeNode { get; private set; }

        public void Expand(bool recursive)
        {
            if (recursive)
                TreeNode.ExpandAll();
            else
                TreeNode.Expand();
        }

        /// <summary>The text of the value at the column index.</summary>
        public string GetDisplayText(int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < m_values.Length ? Convert.ToString(m_values[columnIndex]) : string.Empty;
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList m_treeList;
        private readonly TreeNodeCollection m_nodes;

        internal TreeListNodes(TreeList treeList, TreeNodeCollection nodes)
        {
            m_treeList = treeList;
            m_nodes = nodes;
        }

        public TreeListNode this[int index]
        {
            get { return (TreeListNode)m_nodes[index].Tag; }
        }

        public void Clear()
        {
            m_nodes.Clear();
            m_treeList.OnNodesCleared();
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            foreach (TreeNode node in m_nodes)
                yield return (TreeListNode)node.Tag;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
    }
}
