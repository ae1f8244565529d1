/*
 * Extends TreeView with optional multi-selection: Ctrl-click toggles a node, Shift-click adds the
 * visible range from the last anchor, and a plain click selects a single node. TreeView itself
 * knows only one SelectedNode, so the extra selection lives in m_selectedNodes. Selected nodes are
 * painted with the system highlight colours, and their own colours are kept in m_savedColors so
 * they can be restored. OnMouseDown handles a Ctrl-click on the node that is already selected,
 * while OnAfterSelect handles every other click. RemoveNode drops a node from all of this state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ECMCommander.Controls
{
    public class TreeViewMS : TreeView
    {
        /// <summary>
        /// Nodes in the order they were picked; they are painted as selected only while
        /// multi-select is on.
        /// </summary>
        private readonly List<TreeNode> m_selectedNodes = new List<TreeNode>();
        /// <summary>
        /// Each node's back colour and then fore colour from before its first highlight.
        /// </summary>
        private readonly Dictionary<TreeNode, Color[]> m_savedColors = new Dictionary<TreeNode, Color[]>();
        /// <summary>
        /// Anchor for Shift ranges; it moves on plain clicks and Ctrl-clicks but not on
        /// Shift-clicks.
        /// </summary>
        private TreeNode m_lastNode;
        private bool m_enableMultiSelect;

        public bool EnableMultiSelect
        {
            get { return m_enableMultiSelect; }
            set
            {
                m_enableMultiSelect = value;
                // Switching modes resets the selection to SelectedNode alone. Turning multi-select
                // off also restores the colours of every highlighted node, because setSelection
                // paints only in multi-select mode.
                setSelection(SelectedNode == null ? new TreeNode[0] : new TreeNode[] { SelectedNode });
            }
        }

        public TreeNode[] SelectedNodes
        {
            get
            {
                if (!m_enableMultiSelect)
                    return SelectedNode == null ? new TreeNode[0] : new TreeNode[] { SelectedNode };
                // Nodes taken out of the tree without RemoveNode are purged here by checking their
                // TreeView, so the getter returns only nodes still in this tree.
                m_selectedNodes.RemoveAll(n => n.TreeView != this);
                return m_selectedNodes.ToArray();
            }
            set
            {
                // Null clears the selection. In single mode the first node also becomes
                // SelectedNode; in multi-select mode SelectedNode is left unchanged.
                setSelection(value ?? new TreeNode[0]);
                if (value != null && value.Length > 0 && !m_enableMultiSelect)
                    SelectedNode = value[0];
            }
        }

        public void RemoveNode(TreeNode node)
        {
            // Restoring the colours also removes the node's saved entry, so neither collection
            // keeps the removed node.
            unhighlight(node);
            m_selectedNodes.Remove(node);
            if (m_lastNode == node)
                m_lastNode = null;
            node.Remove();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // a Ctrl-click on the node that is already selected raises no AfterSelect
            TreeNode node = GetNodeAt(e.Location);
            // This applies only with a left click, Ctrl held and multi-select on, when the node
            // under the mouse is already SelectedNode.
            if (m_enableMultiSelect && node != null && node == SelectedNode && e.Button == MouseButtons.Left
                && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                toggle(node);
                m_lastNode = node;
            }
            // a right-click acts on the node under the mouse, so it is selected first
            if (e.Button == MouseButtons.Right && node != null)
                SelectedNode = node;
            base.OnMouseDown(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            // Ctrl toggles the clicked node and makes it the anchor. Shift, with an anchor still
            // in this tree, merges the range into the selection and keeps the anchor. Any other
            // click selects the clicked node alone and makes it the anchor.
            if (m_enableMultiSelect && e.Node != null)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    toggle(e.Node);
                    m_lastNode = e.Node;
                }
                else if ((ModifierKeys & Keys.Shift) == Keys.Shift && m_lastNode != null && m_lastNode.TreeView == this)
                {
                    // Example: anchor at visible row 2, click on row 5; rows 2 to 5 are added to
                    // the existing selection, and rows already selected are not duplicated.
                    List<TreeNode> nodes = new List<TreeNode>(m_selectedNodes);
                    foreach (TreeNode n in getRange(m_lastNode, e.Node))
                    {
                        if (!nodes.Contains(n))
                            nodes.Add(n);
                    }
                    setSelection(nodes.ToArray());
                }
                else
                {
                    setSelection(new TreeNode[] { e.Node });
                    m_lastNode = e.Node;
                }
            }
            base.OnAfterSelect(e);
        }

        private void toggle(TreeNode node)
        {
            // Remove returns true only when the node was selected, so one call both tests and
            // deselects.
            if (m_selectedNodes.Remove(node))
                unhighlight(node);
            else
            {
                m_selectedNodes.Add(node);
                highlight(node);
            }
        }

        private void setSelection(TreeNode[] nodes)
        {
            // The old selection is unpainted before the list is replaced, so nodes that drop out
            // get their own colours back.
            foreach (TreeNode n in m_selectedNodes)
                unhighlight(n);
            m_selectedNodes.Clear();
            m_selectedNodes.AddRange(nodes);
            if (m_enableMultiSelect)
            {
                foreach (TreeNode n in m_selectedNodes)
                    highlight(n);
            }
        }

        private List<TreeNode> getRange(TreeNode from, TreeNode to)
        {
            List<TreeNode> visible = new List<TreeNode>();
            // Rows are collected top to bottom through NextVisibleNode, so children of collapsed
            // nodes are not part of any range.
            for (TreeNode n = Nodes.Count > 0 ? Nodes[0] : null; n != null; n = n.NextVisibleNode)
                visible.Add(n);

            int a = visible.IndexOf(from);
            int b = visible.IndexOf(to);
            // If either end is not a visible row, the range shrinks to the clicked node alone.
            if (a < 0 || b < 0)
                return new List<TreeNode> { to };
            // Example: anchor at row 5 and click on row 2 give a=5, b=2, so GetRange(2, 4) returns
            // rows 2 to 5; the click direction does not matter.
            return visible.GetRange(Math.Min(a, b), Math.Abs(a - b) + 1);
        }

        private void highlight(TreeNode node)
        {
            // Colours are saved only on the first highlight. A second highlight therefore never
            // stores the highlight colours as the node's own.
            if (!m_savedColors.ContainsKey(node))
                m_savedColors[node] = new Color[] { node.BackColor, node.ForeColor };
            node.BackColor = SystemColors.Highlight;
            node.ForeColor = SystemColors.HighlightText;
        }

        private void unhighlight(TreeNode node)
        {
            Color[] colors;
            // A node that was never highlighted has no entry and keeps its current colours.
            if (m_savedColors.TryGetValue(node, out colors))
            {
                node.BackColor = colors[0];
                node.ForeColor = colors[1];
                m_savedColors.Remove(node);
            }
        }
    }
}
