/*
 * Lists workflows from the index server and shows the focused one as a read-only diagram next to
 * the list. The toolbar filters (status check items, date range, overdue flag, search text) all
 * lead to refreshList. It builds a FindWorkflowInfo query, fetches up to 200 hits, hands them to
 * the list control, then focuses and renders the first one. When focus moves, the full diagram is
 * loaded if the list entry lacks its matrix. Built with templateEditor true, the dialog hides the
 * status and overdue filters, queries templates only, and adds edit and new buttons whose dialogs
 * trigger a refresh on close.
 */
using ECMCommander.Interfaces;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using System;
using System.Windows.Forms;

namespace ECMCommander.UI
{
    public partial class WorkflowOverviewDialog : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Set while refreshList runs, so a refreshList call arriving during a refresh returns at
        /// once instead of querying again.
        /// </summary>
        bool m_skipRefresh = false;
        /// <summary>
        /// Fixed by the constructor; selects the template query and enables the template buttons
        /// and double-click editing.
        /// </summary>
        bool m_templateEditor = false;

        /// <summary>
        /// Created only in template mode and null otherwise, which updateTemplateButtonState checks
        /// before touching them.
        /// </summary>
        DevExpress.XtraBars.BarButtonItem m_editTemplateButton = null;
        DevExpress.XtraBars.BarButtonItem m_newTemplateButton = null;
        /// <summary>
        /// InitializeComponent must run first because the visibility changes and the added buttons
        /// need the designer's bar items and bar2 to exist. The diagram view stays read-only;
        /// templates are changed only through WorkflowEditDialog.
        /// </summary>
        public WorkflowOverviewDialog(bool templateEditor = false)
        {
            InitializeComponent();
            m_templateEditor = templateEditor;

            workflowRenderControl1.ReadOnly = true;
            workflowListControl1.WorkflowDoubleClick += new EventHandler(workflowListControl1_WorkflowDoubleClick);
            if (m_templateEditor)
            {
                miInactive.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miActive.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miOnlyOverdues.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                addTemplateEditorButtons();
            }
        }

        /// <summary>
        /// The first query runs once the form is shown, not in the constructor.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            refreshList();
        }

        /// <summary>
        /// Keeps miActive and miInactive opposite: clicking miActive sets miInactive to its
        /// inverse, and any other item, miAll included, sets miActive to the inverse of miInactive.
        /// </summary>
        void checkStatusFilter(DevExpress.XtraBars.BarCheckItem miSelected)
        {
            if (miSelected.Equals(miActive))
            {
                miInactive.Checked = !miActive.Checked;
            }
            else
            {
                miActive.Checked = !miInactive.Checked;
            }
            refreshList();
        }

        void refreshList()
        {
            if (m_skipRefresh) return;

            m_skipRefresh = true;

            FindWorkflowInfo findWorkflowInfo = new FindWorkflowInfo();
            // With start day S and end day E (yyyyMMdd), the range is S000000...E235959. A start
            // alone gives S000000..., an end alone gives ...E235959, and neither leaves it empty.
            string startDateIso = "";
            if (dtStartDate.EditValue != null)
            {
                startDateIso = ((DateTime)(dtStartDate.EditValue)).ToString("yyyyMMdd") + "000000...";
            }
            if (dtEndDate.EditValue != null)
            {
                // Adds the leading separator only when no start date already ended the string with
                // one.
                if (!startDateIso.EndsWith("...")) startDateIso += "...";
                startDateIso += ((DateTime)(dtEndDate.EditValue)).ToString("yyyyMMdd") + "235959";
            }
            findWorkflowInfo.startDateIso = startDateIso;
            if (miOnlyOverdues.Checked)
            {
                findWorkflowInfo.overTimeLimit = true;
            }
            // The type test also skips a null EditValue, leaving the name filter unset.
            if (txtSearchText.EditValue is string)
            {
                findWorkflowInfo.name = (string)(txtSearchText.EditValue);
            }

            // Template mode ignores the status items; otherwise an unchecked miActive means
            // finished workflows are listed.
            if (m_templateEditor)
            {
                findWorkflowInfo.type = WFTypeC.TEMPLATE;
            }
            else
            {
                if (miActive.Checked)
                {
                    findWorkflowInfo.type = WFTypeC.ACTIVE;
                }
                else
                {
                    findWorkflowInfo.type = WFTypeC.FINISHED;
                }
            }

            try
            {
                // Asks for at most 200 hits with WFDiagramC.mbLean, so list entries may lack the
                // matrix that the focus handler then loads.
                FindResult res = ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer.findFirstWorkflows(findWorkflowInfo, 200, WFDiagramC.mbLean);

                workflowListControl1.FindResult = res;
                workflowListControl1.FocusFirstWorkflow();
                // Called directly so the new result's first workflow is rendered even if focusing
                // it raises no FocusedWorkflowChanged.
                workflowListControl1_FocusedWorkflowChanged(workflowListControl1, EventArgs.Empty);
                updateTemplateButtonState();
            }
            finally
            {
                // In a finally block, so a failed server call does not skip every later refresh.
                m_skipRefresh = false;
            }
        }



        private void miRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            refreshList();
        }

        private void miAll_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            checkStatusFilter(miAll);
        }

        private void miActive_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            checkStatusFilter(miActive);
        }

        private void miInactive_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            checkStatusFilter(miInactive);
        }

        private void dtStartDate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            refreshList();
        }

        private void dtEndDate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            refreshList();
        }

        private void miOnlyOverdues_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            refreshList();
        }

        /// <summary>
        /// A null focus passes straight to SetWorkflowDiagram. An entry without a matrix or assocs
        /// is replaced by a full diagram fetched by guid. Any error is shown as the full exception
        /// text, and the button state is updated either way.
        /// </summary>
        private void workflowListControl1_FocusedWorkflowChanged(object sender, EventArgs e)
        {
            ELOWorkflowDiagram wf = workflowListControl1.FocusedWorkflow;
            ELOIXWrapper ixWrapper = (ELOIXWrapper)AppEngine.IXWrapperInterface;
            try
            {
                if (wf != null)
                {
                    if (wf.matrix == null || wf.matrix.assocs == null)
                    {
                        WorkflowType type = wf.Type;
                        if (m_templateEditor)
                        {
                            // Template mode forces the Template type regardless of the entry's own
                            // Type.
                            type = WorkflowType.Template;
                        }
                        wf = ixWrapper.GetWorkflowDiagram(wf.guid, type);
                    }
                }
                workflowRenderControl1.SetWorkflowDiagram(wf);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.ToString());
            }
            updateTemplateButtonState();
        }


        #region template-editor

        /// <summary>
        /// Double-click edits only in template mode; otherwise it does nothing.
        /// </summary>
        void workflowListControl1_WorkflowDoubleClick(object sender, EventArgs e)
        {
            if (!m_templateEditor) return;

            editFocusedTemplate();
        }

        /// <summary>
        /// Both buttons are registered with barManager1 and linked into bar2 after the refresh
        /// button.
        /// </summary>
        void addTemplateEditorButtons()
        {
            m_editTemplateButton = new DevExpress.XtraBars.BarButtonItem(barManager1, "Bearbeiten");
            m_editTemplateButton.ItemClick += (sender, e) => editFocusedTemplate();
            barManager1.Items.Add(m_editTemplateButton);
            bar2.ItemLinks.Add(m_editTemplateButton);

            m_newTemplateButton = new DevExpress.XtraBars.BarButtonItem(barManager1, "Neu");
            m_newTemplateButton.ItemClick += (sender, e) => createNewTemplate();
            barManager1.Items.Add(m_newTemplateButton);
            bar2.ItemLinks.Add(m_newTemplateButton);
        }

        /// <summary>
        /// Edit is enabled only while a workflow is focused; the new button stays enabled.
        /// </summary>
        void updateTemplateButtonState()
        {
            if (!m_templateEditor) return;

            if (m_editTemplateButton != null)
            {
                m_editTemplateButton.Enabled = workflowListControl1.FocusedWorkflow != null;
            }
        }

        /// <summary>
        /// Reloads the template by guid as Template type rather than editing the list entry, and
        /// refreshes after the dialog closes whatever its result. A failure while loading or
        /// editing shows a warning and skips the refresh.
        /// </summary>
        void editFocusedTemplate()
        {
            ELOWorkflowDiagram focusedWorkflow = workflowListControl1.FocusedWorkflow;
            if (focusedWorkflow == null) return;

            try
            {
                using (WorkflowEditDialog dialog = new WorkflowEditDialog())
                {
                    dialog.Text = "Workflow-Template bearbeiten";
                    dialog.TemplateMode = true;
                    dialog.ReadOnly = false;
                    dialog.WFDiagram = AppEngine.IXWrapperInterface.GetWorkflowDiagram(focusedWorkflow.Guid, WorkflowType.Template);
                    dialog.ShowDialog(this);
                }
                refreshList();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format("Fehler beim Laden des Workflow-Templates: {0}", ex.Message),
                    "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// A cancelled or blank prompt aborts before any server call. The trimmed name is passed to
        /// createWorkFlow and set again on the returned diagram. That diagram is wrapped in an
        /// ELOWorkflowDiagram for the edit dialog, and the list refreshes once the dialog closes.
        /// </summary>
        void createNewTemplate()
        {
            string name = Utils.PromptText("Name des neuen Workflow-Templates", "Workflow-Template", "Neues Workflow-Template");
            if (string.IsNullOrWhiteSpace(name)) return;

            try
            {
                WFDiagram templateDiagram = ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer.createWorkFlow(name.Trim(), WFTypeC.TEMPLATE);
                templateDiagram.name = name.Trim();
                using (WorkflowEditDialog dialog = new WorkflowEditDialog())
                {
                    dialog.Text = "Neues Workflow-Template";
                    dialog.TemplateMode = true;
                    dialog.ReadOnly = false;
                    dialog.WFDiagram = new ELOWorkflowDiagram(templateDiagram);
                    dialog.ShowDialog(this);
                }
                refreshList();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format("Fehler beim Erstellen des Workflow-Templates: {0}", ex.Message),
                    "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

    }
}
