/*
 * Lists the workflows of a find result in a read-only grid with single-row selection, showing
 * name, owner and start date, and reports which workflow is focused. Each row's Tag holds an
 * ELOWorkflowDiagram that wraps the WFDiagram it shows, and FocusedWorkflow returns that same
 * object. The FindResult setter and FocusFirstWorkflow share the m_updating flag: while either of
 * them changes rows or selection, the SelectionChanged handler ignores the grid. As a result,
 * FocusedWorkflowChanged fires only for selections the user makes. A double-click on a data row
 * raises WorkflowDoubleClick without naming the row, so a listener reads FocusedWorkflow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace ECMCommander.UI
{
    public class WorkflowListControl : XtraUserControl
    {
        public event EventHandler FocusedWorkflowChanged;
        public event EventHandler WorkflowDoubleClick;

        private Label m_lblCaption;
        private DataGridView m_grid;
        private FindResult m_findResult = null;
        private ELOWorkflowDiagram m_focusedWorkflow = null;
        /// <summary>
        /// True while code changes rows or selection; it is cleared in finally blocks, so an
        /// exception cannot leave the selection events muted.
        /// </summary>
        private bool m_updating = false;

        public WorkflowListControl()
        {
            m_lblCaption = new Label();
            m_lblCaption.Dock = DockStyle.Top;
            m_lblCaption.Height = 22;
            m_lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            m_lblCaption.Font = new Font(Font, FontStyle.Bold);

            m_grid = new DataGridView();
            m_grid.Dock = DockStyle.Fill;
            m_grid.ReadOnly = true;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            m_grid.AllowUserToResizeRows = false;
            m_grid.RowHeadersVisible = false;
            m_grid.MultiSelect = false;
            m_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_grid.BackgroundColor = SystemColors.Window;
            m_grid.Columns.Add("colName", "Name");
            m_grid.Columns.Add("colOwner", "Besitzer");
            m_grid.Columns.Add("colStartDate", "Startdatum");
            m_grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_grid.Columns[1].Width = 120;
            m_grid.Columns[2].Width = 110;
            m_grid.SelectionChanged += new EventHandler(m_grid_SelectionChanged);
            m_grid.CellDoubleClick += new DataGridViewCellEventHandler(m_grid_CellDoubleClick);

            // Docking handles the later-added control first, so the caption takes the top strip
            // and the grid fills the rest.
            Controls.Add(m_grid);
            Controls.Add(m_lblCaption);
        }

        public string Caption
        {
            get { return m_lblCaption.Text; }
            set { m_lblCaption.Text = value; }
        }

        [DefaultValue(true)]
        public bool ShowCaption
        {
            get { return m_lblCaption.Visible; }
            set { m_lblCaption.Visible = value; }
        }

        /// <summary>
        /// The result of findFirstWorkflows; its workflows fill the list.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FindResult FindResult
        {
            get { return m_findResult; }
            set
            {
                m_findResult = value;
                m_updating = true;
                try
                {
                    // Clearing raises SelectionChanged, which the flag set above makes the handler
                    // ignore.
                    m_grid.Rows.Clear();
                    if (value != null && value.workflows != null)
                    {
                        foreach (WFDiagram wf in value.workflows)
                        {
                            // A date that ConvertISODate returns no value for leaves the cell
                            // empty; any other date uses the current culture's short date and time
                            // pattern "g".
                            DateTime? startDate = ELOTools.ConvertISODate(wf.startDateIso);
                            int i = m_grid.Rows.Add(wf.name, wf.ownerName, startDate.HasValue ? startDate.Value.ToString("g") : "");
                            // A new wrapper is made for each row every time a result is set, so
                            // the diagrams from an earlier result are never the same references as
                            // these.
                            m_grid.Rows[i].Tag = new ELOWorkflowDiagram(wf);
                        }
                    }
                    // The list starts with no selection and no focused workflow; m_updating is
                    // still set, so listeners get no FocusedWorkflowChanged for this reset.
                    m_grid.ClearSelection();
                    m_focusedWorkflow = null;
                }
                finally
                {
                    m_updating = false;
                }
            }
        }

        /// <summary>
        /// The selected workflow, or null.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ELOWorkflowDiagram FocusedWorkflow
        {
            get { return m_focusedWorkflow; }
        }

        /// <summary>
        /// Selects the first workflow without raising FocusedWorkflowChanged; the caller updates
        /// its views itself.
        /// </summary>
        public void FocusFirstWorkflow()
        {
            // An empty list leaves the focus unchanged, which is null right after FindResult is
            // set.
            if (m_grid.Rows.Count == 0) return;

            m_updating = true;
            try
            {
                // CurrentCell moves the grid's current row, and selecting the row as well makes it
                // the one that SelectedRows returns.
                m_grid.CurrentCell = m_grid.Rows[0].Cells[0];
                m_grid.Rows[0].Selected = true;
                m_focusedWorkflow = (ELOWorkflowDiagram)m_grid.Rows[0].Tag;
            }
            finally
            {
                m_updating = false;
            }
        }

        private void m_grid_SelectionChanged(object sender, EventArgs e)
        {
            if (m_updating) return;

            // With MultiSelect off, SelectedRows holds at most one row; when none is selected the
            // focus becomes null.
            ELOWorkflowDiagram wf = m_grid.SelectedRows.Count > 0 ? (ELOWorkflowDiagram)m_grid.SelectedRows[0].Tag : null;
            // The comparison is by reference, so selecting the already focused row again raises
            // nothing.
            if (wf == m_focusedWorkflow) return;

            m_focusedWorkflow = wf;
            if (FocusedWorkflowChanged != null) FocusedWorkflowChanged(this, EventArgs.Empty);
        }

        private void m_grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a double-click on the column header, which is ignored.
            if (e.RowIndex < 0) return;

            if (WorkflowDoubleClick != null) WorkflowDoubleClick(this, EventArgs.Empty);
        }
    }
}
