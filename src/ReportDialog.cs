/*
 * Shows the report entries that the index server returns for an object ID, in a read-only grid.
 * RefreshReport builds a FindReportInfo request from the toolbar text box, runs
 * findFirstReportInfos with the argument 100, binds the returned reportInfos as the grid's data
 * source and then closes the search by its searchId. It runs once when the form is first shown and
 * again on each click of the refresh button. Setting ObjectID before showing the form therefore
 * decides the first query. The date column has no backing field and is computed per row from the
 * entry's ISO timestamp.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ECMCommander.UI
{
    /// <summary>
    /// Zeigt hat zu einem Eintrag den ELO-Report an.
    /// </summary>
    public class ReportDialog : XtraForm
    {
        private GridControl gridControl1;
        private GridView gridView1;
        private GridColumn gcolDate;
        private GridColumn gcolUserName;
        private GridColumn gcolAction;
        private GridColumn gcolObjectNr;
        private GridColumn gcolComment;
        private BarManager barManager1;
        private Bar bar1;
        private BarEditItem txtObjectID;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private Bar bar3;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private BarButtonItem btnRefresh;
        private IContainer components = null;

        /// <summary>
        /// Erstellt einee neue Instanz der <see cref="ReportDialog"/> Klasse.
        /// </summary>
        public ReportDialog()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
        }

        /// <summary>
        /// Supplies values for the unbound date column. gcolDate has UnboundType DateTime and a
        /// FieldName that is not a row property, so the grid asks here for each row. Only get
        /// requests are answered, and the view is not editable anyway.
        /// </summary>
        private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                // The data source must hold ReportInfo items; any other row type makes this cast
                // throw.
                ReportInfo info = (ReportInfo)e.Row;
                e.Value = ELOTools.ConvertISODate(info.actTimeISO);
            }
        }

        /// <summary>
        /// ruft die Objekt-ID ab oder legt diese fest.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ObjectID
        {
            get
            {
                // Gives null while the box is empty, and throws if the editor ever holds a
                // non-string value.
                return (string)txtObjectID.EditValue;
            }
            set
            {
                txtObjectID.EditValue = value;
            }
        }

        /// <summary>
        /// Löst das <seealso cref="OnShown"/> Event aus.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after the base call, so handlers of the Shown event have already run when the
            // first query starts.
            RefreshReport();
        }

        /// <summary>
        /// aktualisiert den Bericht.
        /// </summary>
        protected void RefreshReport()
        {
            FindReportInfo frrequest = new FindReportInfo();
            // When the box is empty or holds no string, objId keeps the default of a fresh
            // FindReportInfo.
            if (txtObjectID.EditValue is string)
            {
                frrequest.objId = (string)txtObjectID.EditValue;
            }
            // The cast throws unless the app engine's wrapper is an ELOIXWrapper.
            FindResult fresult = ((ELOIXWrapper)ECMCommander.Interfaces.AppEngine.IXWrapperInterface).IndexServer.findFirstReportInfos(frrequest, 100);
            // The grid keeps the returned array, so closing the server-side search afterwards does
            // not empty it.
            gridControl1.DataSource = fresult.reportInfos;
            ((ELOIXWrapper)ECMCommander.Interfaces.AppEngine.IXWrapperInterface).IndexServer.findClose(fresult.searchId);
        }

        private void btnRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RefreshReport();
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
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            this.gcolDate = new GridColumn();
            this.gcolUserName = new GridColumn();
            this.gcolAction = new GridColumn();
            this.gcolObjectNr = new GridColumn();
            this.gcolComment = new GridColumn();
            this.components = new Container();
            this.barManager1 = new BarManager(this.components);
            this.bar1 = new Bar();
            this.txtObjectID = new BarEditItem();
            this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            this.btnRefresh = new BarButtonItem();
            this.bar3 = new Bar();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            ((ISupportInitialize)(this.gridControl1)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            ((ISupportInitialize)(this.barManager1)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = DockStyle.Fill;
            this.gridControl1.Location = new Point(0, 29);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new Size(800, 379);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new GridColumn[] {
            this.gcolDate,
            this.gcolUserName,
            this.gcolAction,
            this.gcolObjectNr,
            this.gcolComment});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomUnboundColumnData += new CustomColumnDataEventHandler(this.gridView1_CustomUnboundColumnData);
            // 
            // gcolDate
            // 
            this.gcolDate.Caption = "Datum";
            this.gcolDate.DisplayFormat.FormatString = "g";
            this.gcolDate.DisplayFormat.FormatType = FormatType.DateTime;
            this.gcolDate.FieldName = "gcolDate";
            this.gcolDate.Name = "gcolDate";
            this.gcolDate.UnboundType = UnboundColumnType.DateTime;
            this.gcolDate.Visible = true;
            this.gcolDate.VisibleIndex = 0;
            this.gcolDate.Width = 83;
            // 
            // gcolUserName
            // 
            this.gcolUserName.Caption = "Anwender";
            this.gcolUserName.FieldName = "userName";
            this.gcolUserName.Name = "gcolUserName";
            this.gcolUserName.Visible = true;
            this.gcolUserName.VisibleIndex = 1;
            this.gcolUserName.Width = 95;
            // 
            // gcolAction
            // 
            this.gcolAction.Caption = "Aktion";
            this.gcolAction.FieldName = "action";
            this.gcolAction.Name = "gcolAction";
            this.gcolAction.Visible = true;
            this.gcolAction.VisibleIndex = 2;
            this.gcolAction.Width = 165;
            // 
            // gcolObjectNr
            // 
            this.gcolObjectNr.Caption = "Objektnr.";
            this.gcolObjectNr.FieldName = "objId";
            this.gcolObjectNr.Name = "gcolObjectNr";
            this.gcolObjectNr.Visible = true;
            this.gcolObjectNr.VisibleIndex = 3;
            this.gcolObjectNr.Width = 98;
            // 
            // gcolComment
            // 
            this.gcolComment.Caption = "Kommentar";
            this.gcolComment.FieldName = "comment";
            this.gcolComment.Name = "gcolComment";
            this.gcolComment.Visible = true;
            this.gcolComment.VisibleIndex = 4;
            this.gcolComment.Width = 108;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new Bar[] {
            this.bar1,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] {
            this.txtObjectID,
            this.btnRefresh});
            this.barManager1.MaxItemId = 3;
            this.barManager1.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit1});
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = BarDockStyle.Top;
            this.bar1.FloatLocation = new Point(1220, 623);
            this.bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.txtObjectID),
            new LinkPersistInfo(this.btnRefresh, true)});
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Tools";
            // 
            // txtObjectID
            // 
            this.txtObjectID.Caption = "Objekt-ID";
            this.txtObjectID.Edit = this.repositoryItemTextEdit1;
            this.txtObjectID.Id = 0;
            this.txtObjectID.Name = "txtObjectID";
            this.txtObjectID.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            this.txtObjectID.Width = 132;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Caption = "Aktualisieren";
            this.btnRefresh.Id = 2;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.ItemClick += new ItemClickEventHandler(this.btnRefresh_ItemClick);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Size = new Size(800, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 408);
            this.barDockControlBottom.Size = new Size(800, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 29);
            this.barDockControlLeft.Size = new Size(0, 379);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(800, 29);
            this.barDockControlRight.Size = new Size(0, 379);
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Caption = "Check";
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // ReportDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 431);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ReportDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Report";
            ((ISupportInitialize)(this.gridControl1)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            ((ISupportInitialize)(this.barManager1)).EndInit();
            ((ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
