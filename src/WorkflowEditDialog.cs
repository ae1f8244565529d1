/*
 * Edits the name of a workflow diagram and the name and user of each of its nodes in a grid, then
 * checks the diagram in through the index server wrapper. Setting WFDiagram fills the text box and
 * adds one grid row per node, with each row's Tag holding that WFNode. The save handler writes the
 * edited cells back into those same node objects before the check-in, so the grid and the diagram
 * share the node instances. TemplateMode changes only the name caption, while ReadOnly locks the
 * editors, hides Save and turns Cancel into a close button. The form ends with OK only after a
 * check-in that does not throw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using ECMCommander.Interfaces;

namespace ECMCommander.UI
{
    /// <summary>
    /// A dialog whose layout is built in code: the grid and the name box are anchored so they grow
    /// with the window, and the buttons stay at the bottom right.
    /// </summary>
    public class WorkflowEditDialog : XtraForm
    {
        private Label m_lblName;
        private TextBox m_txtName;
        private DataGridView m_gridNodes;
        private Button m_cmdSave;
        private Button m_cmdCancel;

        /// <summary>
        /// The diagram being edited; it is null until WFDiagram is set, and Save does nothing while
        /// it is null.
        /// </summary>
        private ELOWorkflowDiagram m_diagram = null;
        private bool m_templateMode = false;
        private bool m_readOnly = false;

        public WorkflowEditDialog()
        {
            // The name caption and the cancel text follow TemplateMode and ReadOnly: updateMode sets them.
            m_lblName = new Label();
            m_lblName.Location = new Point(12, 15);
            m_lblName.AutoSize = true;

            m_txtName = new TextBox();
            m_txtName.Location = new Point(110, 12);
            m_txtName.Width = 462;
            m_txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_gridNodes = new DataGridView();
            m_gridNodes.Location = new Point(12, 44);
            m_gridNodes.Size = new Size(560, 270);
            m_gridNodes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Rows come only from WFDiagram, because every row must carry a WFNode in its Tag,
            // which the save loop casts without a check.
            m_gridNodes.AllowUserToAddRows = false;
            m_gridNodes.AllowUserToDeleteRows = false;
            m_gridNodes.RowHeadersVisible = false;
            m_gridNodes.BackgroundColor = SystemColors.Window;
            m_gridNodes.Columns.Add("colNodeName", "Knoten");
            m_gridNodes.Columns.Add("colUserName", "Benutzer");
            m_gridNodes.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_gridNodes.Columns[1].Width = 180;

            m_cmdSave = new Button();
            m_cmdSave.Text = "Speichern";
            m_cmdSave.Location = new Point(416, 326);
            m_cmdSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_cmdSave.Click += new EventHandler(m_cmdSave_Click);

            m_cmdCancel = new Button();
            m_cmdCancel.Location = new Point(497, 326);
            m_cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // With this DialogResult a click closes the modal form with no handler; Save has none
            // and closes only by setting DialogResult after a successful check-in.
            m_cmdCancel.DialogResult = DialogResult.Cancel;

            ClientSize = new Size(584, 361);
            Controls.Add(m_lblName);
            Controls.Add(m_txtName);
            Controls.Add(m_gridNodes);
            Controls.Add(m_cmdSave);
            Controls.Add(m_cmdCancel);

            // Enter runs the Save handler and Escape acts as Cancel.
            AcceptButton = m_cmdSave;
            CancelButton = m_cmdCancel;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            MinimumSize = new Size(400, 250);
            Text = "Workflow";

            // Both flags start false, so this gives the workflow caption and the Abbrechen text
            // until a property changes them.
            updateMode();
        }

        /// <summary>
        /// True when the diagram is a workflow template.
        /// </summary>
        public bool TemplateMode
        {
            get { return m_templateMode; }
            // updateMode touches only captions and read-only states, so the flags may be set
            // before or after WFDiagram.
            set { m_templateMode = value; updateMode(); }
        }

        public bool ReadOnly
        {
            get { return m_readOnly; }
            set { m_readOnly = value; updateMode(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ELOWorkflowDiagram WFDiagram
        {
            get { return m_diagram; }
            // Clears the old rows and name first, so assigning null leaves an empty dialog; a
            // diagram whose nodes are null shows only its name.
            set
            {
                m_diagram = value;
                m_gridNodes.Rows.Clear();
                m_txtName.Text = "";
                if (value == null) return;

                m_txtName.Text = value.name;
                if (value.nodes != null)
                {
                    foreach (WFNode node in value.nodes)
                    {
                        int i = m_gridNodes.Rows.Add(node.name, node.userName);
                        // The tag keeps the node object itself, which Save then updates in place.
                        m_gridNodes.Rows[i].Tag = node;
                    }
                }
            }
        }

        private void updateMode()
        {
            m_lblName.Text = m_templateMode ? "Template-Name:" : "Workflow-Name:";
            m_txtName.ReadOnly = m_readOnly;
            m_gridNodes.ReadOnly = m_readOnly;
            m_cmdSave.Visible = !m_readOnly;
            m_cmdCancel.Text = m_readOnly ? "Schließen" : "Abbrechen";
        }

        private void m_cmdSave_Click(object sender, EventArgs e)
        {
            // Guards against a save while read-only or before a diagram has been set.
            if (m_readOnly || m_diagram == null) return;

            string name = m_txtName.Text.Trim();
            // A blank or whitespace-only name is rejected and the dialog stays open.
            if (name.Length == 0)
            {
                XtraMessageBox.Show("Bitte einen Namen eingeben.", "HINWEIS", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Commits a cell that is still being edited, so its typed text is in Cells.Value
            // before the loop reads it.
            m_gridNodes.EndEdit();
            m_diagram.name = name;
            // The nodes are changed before the check-in, so if the check-in throws they still hold
            // the edited values.
            foreach (DataGridViewRow row in m_gridNodes.Rows)
            {
                WFNode node = (WFNode)row.Tag;
                // Convert.ToString turns an empty cell, whose Value is null, into an empty string
                // rather than null.
                node.name = Convert.ToString(row.Cells[0].Value);
                node.userName = Convert.ToString(row.Cells[1].Value);
            }

            try
            {
                ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer.checkinWorkFlow(m_diagram);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open with the edits, so the user can try again or
                // cancel.
                XtraMessageBox.Show(string.Format("Fehler beim Speichern des Workflows: {0}", ex.Message),
                    "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
