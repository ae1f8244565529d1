/*
 * Edits an access control list in a grid whose rows can expand into a detail level listing their
 * AND groups. DataSource passes straight through to the grid. Adding users casts it to
 * ELOACLItemCollection, and deleting only removes rows when it is an IList. A right click on the
 * view opens a popup whose single entry runs UserDialog and appends the picked users or groups.
 * Pressing Delete removes the selected rows after a confirmation. Callers can use CloseEditor to
 * end a pending cell edit before they read the list.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using ECMCommander.Interfaces;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace ECMCommander.UI
{
    /// <summary>
    /// Dialog zur Rechteverwaltung.
    /// </summary>
    public class RightsControl : XtraUserControl
    {
        private GridControl gcRights;
        private GridView gvRights;
        private GridColumn gcolTokenName;
        private GridColumn gcolReadRight;
        private GridColumn gcolWriteRight;
        private GridColumn gcolDeleteRight;
        private GridColumn gcolEditRight;
        private GridColumn gcolListRight;
        private GridView gcAndGroups;
        private GridColumn gridColumn1;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PopupMenu popupMenu1;
        private BarButtonItem btnAddUserGroup;
        private IContainer components = null;

        /// <summary>
        /// Erstellt eine neue Instanz der rechteverwaltung.
        /// </summary>
        public RightsControl()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
        }

        /// <summary>
        /// ruft die verknüpfte Datenquelle ab oder legt sie fest.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get
            {
                return gcRights.DataSource;
            }
            set
            {
                gcRights.DataSource = value;
            }
        }

        /// <summary>
        /// Löscht alle markierten Zeilen.
        /// </summary>
        /// <param name="gridControl">Das Grid, dessen markierte Zeilen gelöscht werden.</param>
        public static void DeleteRows(DevExpress.XtraGrid.GridControl gridControl)
        {
            // Works on whichever view has focus, cast to GridView.
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl.FocusedView;
            // With no selection it returns before asking and skips the refresh below.
            if (view.SelectedRowsCount == 0) return;
            if (MessageBox.Show("Wollen Sie die gewählten Zeilen wirklich löschen?", "FRAGE", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Row objects are collected before anything is removed, because each removal
                // shifts the row handles of the remaining rows.
                int[] handles = view.GetSelectedRows();
                object[] rows = new object[handles.Length];
                for (int i = 0; i < handles.Length; i++)
                {
                    rows[i] = view.GetRow(handles[i]);
                }
                foreach (object r in rows)
                {
                    // If the source is not an IList, nothing is removed, yet the view is still
                    // refreshed.
                    if (gridControl.DataSource is System.Collections.IList) ((System.Collections.IList)gridControl.DataSource).Remove(r);
                }
            }
            // This also runs when the user answers No.
            view.RefreshData();
        }

        /// <summary>
        /// Schließt die Eingabesteuerung.
        /// </summary>
        public void CloseEditor()
        {
            // Ends any active cell edit in the rights view, for example a right checkbox that is
            // still being toggled.
            gvRights.CloseEditor();
        }

        /// <summary>
        /// The Delete key goes through the same confirm-and-remove path as DeleteRows.
        /// </summary>
        private void gcRights_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteRows(gcRights);
            }
        }

        /// <summary>
        /// A picked user or group is added only if its ID matches neither an entry's UserID nor any
        /// id in an entry's AndGroups. For example, picking ID 7 when an entry has AND group 7 adds
        /// nothing.
        /// </summary>
        private void btnAddUserGroup_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (UserDialog dlg = new UserDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // DataSource must be an ELOACLItemCollection. Any other type makes the cast
                    // throw, and null fails in the loop below.
                    ELOACLItemCollection acList = (ELOACLItemCollection)DataSource;
                    foreach (ELOUserInfo i in dlg.UserInfoList)
                    {
                        bool exists = false;
                        // The scan stops at the first entry that matches, either directly or
                        // through its AND groups.
                        foreach (ELOACLItem it in acList)
                        {
                            if (it.UserID == i.ID)
                            {
                                exists = true;
                            }
                            if (it.AndGroups != null)
                            {
                                foreach (IdName idn in it.AndGroups)
                                {
                                    if (idn.id == i.ID)
                                    {
                                        exists = true;
                                        break;
                                    }
                                }
                            }
                            if (exists)
                            {
                                break;
                            }
                        }
                        if (!exists)
                        {
                            // The new entry wraps a fresh AclItem, so its right flags start at
                            // that object's defaults.
                            ELOACLItem item = new ELOACLItem(new AclItem());
                            item.UserID = i.ID;
                            item.UserName = i.UserName;
                            if (i.IsGroup) item.Type = AclItemType.Group; else item.Type = AclItemType.User;
                            acList.Add(item);
                        }
                    }
                    // Refreshes once after all additions so that the new entries appear in the
                    // grid.
                    gvRights.RefreshData();
                }
            }
        }

        private void gvRights_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The mouse point is relative to the grid but is converted by the user control.
                // The two coincide because gcRights fills the control from (0,0) and the bar dock
                // controls have zero size.
                popupMenu1.ShowPopup(PointToScreen(new Point(e.X, e.Y)));
            }
        }

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            GridLevelNode gridLevelNode1 = new GridLevelNode();
            this.gcAndGroups = new GridView();
            this.gridColumn1 = new GridColumn();
            this.gcRights = new GridControl();
            this.gvRights = new GridView();
            this.gcolTokenName = new GridColumn();
            this.gcolReadRight = new GridColumn();
            this.gcolWriteRight = new GridColumn();
            this.gcolDeleteRight = new GridColumn();
            this.gcolEditRight = new GridColumn();
            this.gcolListRight = new GridColumn();
            this.barManager1 = new BarManager(this.components);
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.btnAddUserGroup = new BarButtonItem();
            this.popupMenu1 = new PopupMenu(this.components);
            ((ISupportInitialize)(this.gcAndGroups)).BeginInit();
            ((ISupportInitialize)(this.gcRights)).BeginInit();
            ((ISupportInitialize)(this.gvRights)).BeginInit();
            ((ISupportInitialize)(this.barManager1)).BeginInit();
            ((ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // gcAndGroups
            // 
            this.gcAndGroups.Columns.AddRange(new GridColumn[] {
            this.gridColumn1});
            this.gcAndGroups.GridControl = this.gcRights;
            this.gcAndGroups.Name = "gcAndGroups";
            this.gcAndGroups.OptionsBehavior.Editable = false;
            this.gcAndGroups.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Gruppenname";
            this.gridColumn1.FieldName = "name";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            // 
            // gcRights
            // 
            this.gcRights.Dock = DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.gcAndGroups;
            gridLevelNode1.RelationName = "AndGroups";
            this.gcRights.LevelTree.Nodes.AddRange(new GridLevelNode[] {
            gridLevelNode1});
            this.gcRights.Location = new Point(0, 0);
            this.gcRights.MainView = this.gvRights;
            this.gcRights.Name = "gcRights";
            this.gcRights.Size = new Size(395, 370);
            this.gcRights.TabIndex = 0;
            this.gcRights.ViewCollection.AddRange(new BaseView[] {
            this.gvRights,
            this.gcAndGroups});
            this.gcRights.KeyUp += new KeyEventHandler(this.gcRights_KeyUp);
            // 
            // gvRights
            // 
            this.gvRights.Columns.AddRange(new GridColumn[] {
            this.gcolTokenName,
            this.gcolReadRight,
            this.gcolWriteRight,
            this.gcolDeleteRight,
            this.gcolEditRight,
            this.gcolListRight});
            this.gvRights.GridControl = this.gcRights;
            this.gvRights.Name = "gvRights";
            this.gvRights.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvRights.OptionsSelection.MultiSelect = true;
            this.gvRights.OptionsView.ColumnAutoWidth = false;
            this.gvRights.OptionsView.ShowGroupPanel = false;
            this.gvRights.MouseUp += new MouseEventHandler(this.gvRights_MouseUp);
            // 
            // gcolTokenName
            // 
            this.gcolTokenName.Caption = "Benutzer/Gruppe";
            this.gcolTokenName.FieldName = "UserName";
            this.gcolTokenName.Name = "gcolTokenName";
            this.gcolTokenName.OptionsColumn.AllowEdit = false;
            this.gcolTokenName.Visible = true;
            this.gcolTokenName.VisibleIndex = 0;
            this.gcolTokenName.Width = 151;
            // 
            // gcolReadRight
            // 
            this.gcolReadRight.Caption = "R";
            this.gcolReadRight.FieldName = "AllowRead";
            this.gcolReadRight.Name = "gcolReadRight";
            this.gcolReadRight.ToolTip = "Leserecht";
            this.gcolReadRight.Visible = true;
            this.gcolReadRight.VisibleIndex = 1;
            this.gcolReadRight.Width = 40;
            // 
            // gcolWriteRight
            // 
            this.gcolWriteRight.Caption = "W";
            this.gcolWriteRight.FieldName = "AllowWrite";
            this.gcolWriteRight.Name = "gcolWriteRight";
            this.gcolWriteRight.ToolTip = "Schreibrecht";
            this.gcolWriteRight.Visible = true;
            this.gcolWriteRight.VisibleIndex = 2;
            this.gcolWriteRight.Width = 40;
            // 
            // gcolDeleteRight
            // 
            this.gcolDeleteRight.Caption = "D";
            this.gcolDeleteRight.FieldName = "AllowDelete";
            this.gcolDeleteRight.Name = "gcolDeleteRight";
            this.gcolDeleteRight.ToolTip = "Löschrecht";
            this.gcolDeleteRight.Visible = true;
            this.gcolDeleteRight.VisibleIndex = 3;
            this.gcolDeleteRight.Width = 40;
            // 
            // gcolEditRight
            // 
            this.gcolEditRight.Caption = "E";
            this.gcolEditRight.FieldName = "AllowEdit";
            this.gcolEditRight.Name = "gcolEditRight";
            this.gcolEditRight.ToolTip = "Dokument bearbeiten";
            this.gcolEditRight.Visible = true;
            this.gcolEditRight.VisibleIndex = 4;
            this.gcolEditRight.Width = 40;
            // 
            // gcolListRight
            // 
            this.gcolListRight.Caption = "L";
            this.gcolListRight.FieldName = "AllowList";
            this.gcolListRight.Name = "gcolListRight";
            this.gcolListRight.ToolTip = "Listenrecht";
            this.gcolListRight.Visible = true;
            this.gcolListRight.VisibleIndex = 5;
            this.gcolListRight.Width = 40;
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] {
            this.btnAddUserGroup});
            this.barManager1.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Size = new Size(395, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 370);
            this.barDockControlBottom.Size = new Size(395, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 0);
            this.barDockControlLeft.Size = new Size(0, 370);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(395, 0);
            this.barDockControlRight.Size = new Size(0, 370);
            // 
            // btnAddUserGroup
            // 
            this.btnAddUserGroup.Caption = "Benutzer/Gruppe hinzufügen...";
            this.btnAddUserGroup.Id = 0;
            this.btnAddUserGroup.Name = "btnAddUserGroup";
            this.btnAddUserGroup.ItemClick += new ItemClickEventHandler(this.btnAddUserGroup_ItemClick);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.btnAddUserGroup)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // RightsControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gcRights);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "RightsControl";
            this.Size = new Size(395, 370);
            ((ISupportInitialize)(this.gcAndGroups)).EndInit();
            ((ISupportInitialize)(this.gcRights)).EndInit();
            ((ISupportInitialize)(this.gvRights)).EndInit();
            ((ISupportInitialize)(this.barManager1)).EndInit();
            ((ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
