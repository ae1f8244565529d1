namespace ECMCommander.UI
{
    partial class SearchResultsControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchResultsControl));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcolType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmbItemType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.gcolName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolOwnerName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolMaskName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolXDateIso = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolInsertDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelFilters = new DevExpress.XtraEditors.PanelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.searchTermControl1 = new ECMCommander.UI.SearchTermControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.lblSearchStatus = new DevExpress.XtraEditors.LabelControl();
            this.cmdForward = new DevExpress.XtraEditors.SimpleButton();
            this.cmdBackward = new DevExpress.XtraEditors.SimpleButton();
            this.panelNoResults = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbItemType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFilters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelNoResults)).BeginInit();
            this.panelNoResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 40);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cmbItemType});
            this.gridControl1.Size = new System.Drawing.Size(601, 508);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcolType,
            this.gcolName,
            this.gcolOwnerName,
            this.gcolMaskName,
            this.gcolXDateIso,
            this.gcolInsertDate});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView1_CustomUnboundColumnData);
            this.gridView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gridView1_KeyUp);
            // 
            // gcolType
            // 
            this.gcolType.Caption = "Typ";
            this.gcolType.ColumnEdit = this.cmbItemType;
            this.gcolType.FieldName = "Type";
            this.gcolType.Name = "gcolType";
            this.gcolType.Visible = true;
            this.gcolType.VisibleIndex = 0;
            this.gcolType.Width = 45;
            // 
            // cmbItemType
            // 
            this.cmbItemType.AutoHeight = false;
            this.cmbItemType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbItemType.Name = "cmbItemType";
            // 
            // gcolName
            // 
            this.gcolName.Caption = "Kurzbezeichnung";
            this.gcolName.FieldName = "ShortName";
            this.gcolName.Name = "gcolName";
            this.gcolName.Visible = true;
            this.gcolName.VisibleIndex = 1;
            this.gcolName.Width = 254;
            // 
            // gcolOwnerName
            // 
            this.gcolOwnerName.Caption = "Abgelegt von";
            this.gcolOwnerName.FieldName = "OwnerName";
            this.gcolOwnerName.Name = "gcolOwnerName";
            this.gcolOwnerName.Visible = true;
            this.gcolOwnerName.VisibleIndex = 3;
            this.gcolOwnerName.Width = 111;
            // 
            // gcolMaskName
            // 
            this.gcolMaskName.Caption = "Maske";
            this.gcolMaskName.FieldName = "MaskName";
            this.gcolMaskName.Name = "gcolMaskName";
            this.gcolMaskName.Visible = true;
            this.gcolMaskName.VisibleIndex = 4;
            // 
            // gcolXDateIso
            // 
            this.gcolXDateIso.Caption = "Datum";
            this.gcolXDateIso.FieldName = "gcolXDateIso";
            this.gcolXDateIso.Name = "gcolXDateIso";
            this.gcolXDateIso.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            this.gcolXDateIso.Visible = true;
            this.gcolXDateIso.VisibleIndex = 2;
            // 
            // gcolInsertDate
            // 
            this.gcolInsertDate.Caption = "Ablagedatum";
            this.gcolInsertDate.FieldName = "gcolIDateIso";
            this.gcolInsertDate.Name = "gcolInsertDate";
            this.gcolInsertDate.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            this.gcolInsertDate.Visible = true;
            this.gcolInsertDate.VisibleIndex = 5;
            // 
            // panelFilters
            // 
            this.panelFilters.AutoSize = true;
            this.panelFilters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFilters.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelFilters.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFilters.Location = new System.Drawing.Point(0, 32);
            this.panelFilters.Name = "panelFilters";
            this.panelFilters.Padding = new System.Windows.Forms.Padding(4);
            this.panelFilters.Size = new System.Drawing.Size(601, 8);
            this.panelFilters.TabIndex = 1;
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.searchTermControl1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Padding = new System.Windows.Forms.Padding(4);
            this.panelControl1.Size = new System.Drawing.Size(601, 32);
            this.panelControl1.TabIndex = 2;
            // 
            // searchTermControl1
            // 
            this.searchTermControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchTermControl1.Location = new System.Drawing.Point(4, 4);
            this.searchTermControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.searchTermControl1.Name = "searchTermControl1";
            this.searchTermControl1.Size = new System.Drawing.Size(593, 28);
            this.searchTermControl1.TabIndex = 0;
            this.searchTermControl1.SearchButtonClicked += new System.EventHandler(this.searchTermControl1_SearchButtonClicked);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.panelControl3);
            this.panelControl2.Controls.Add(this.cmdForward);
            this.panelControl2.Controls.Add(this.cmdBackward);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl2.Location = new System.Drawing.Point(0, 548);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Padding = new System.Windows.Forms.Padding(2);
            this.panelControl2.Size = new System.Drawing.Size(601, 36);
            this.panelControl2.TabIndex = 3;
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this.lblSearchStatus);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl3.Location = new System.Drawing.Point(43, 4);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Padding = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panelControl3.Size = new System.Drawing.Size(515, 28);
            this.panelControl3.TabIndex = 2;
            // 
            // lblSearchStatus
            // 
            this.lblSearchStatus.AutoEllipsis = true;
            this.lblSearchStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSearchStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSearchStatus.Location = new System.Drawing.Point(5, 4);
            this.lblSearchStatus.Name = "lblSearchStatus";
            this.lblSearchStatus.Size = new System.Drawing.Size(505, 20);
            this.lblSearchStatus.TabIndex = 0;
            this.lblSearchStatus.Text = "Bereit für die Suche";
            // 
            // cmdForward
            // 
            this.cmdForward.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdForward.Enabled = false;
            this.cmdForward.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("cmdForward.ImageOptions.Image")));
            this.cmdForward.Location = new System.Drawing.Point(558, 4);
            this.cmdForward.Name = "cmdForward";
            this.cmdForward.Size = new System.Drawing.Size(39, 28);
            this.cmdForward.TabIndex = 1;
            this.cmdForward.Text = "-->";
            this.cmdForward.Click += new System.EventHandler(this.cmdForward_Click);
            // 
            // cmdBackward
            // 
            this.cmdBackward.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdBackward.Enabled = false;
            this.cmdBackward.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("cmdBackward.ImageOptions.Image")));
            this.cmdBackward.Location = new System.Drawing.Point(4, 4);
            this.cmdBackward.Name = "cmdBackward";
            this.cmdBackward.Size = new System.Drawing.Size(39, 28);
            this.cmdBackward.TabIndex = 0;
            this.cmdBackward.Text = "<--";
            this.cmdBackward.Click += new System.EventHandler(this.cmdBackward_Click);
            // 
            // panelNoResults
            // 
            this.panelNoResults.Appearance.BackColor = System.Drawing.Color.White;
            this.panelNoResults.Appearance.Options.UseBackColor = true;
            this.panelNoResults.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelNoResults.Controls.Add(this.labelControl1);
            this.panelNoResults.Location = new System.Drawing.Point(68, 161);
            this.panelNoResults.Name = "panelNoResults";
            this.panelNoResults.Size = new System.Drawing.Size(313, 229);
            this.panelNoResults.TabIndex = 4;
            this.panelNoResults.Visible = false;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl1.AutoEllipsis = true;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl1.Location = new System.Drawing.Point(0, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(313, 229);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Keine Suchergebnisse gefunden";
            // 
            // SearchResultsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelNoResults);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.panelFilters);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelControl2);
            this.Name = "SearchResultsControl";
            this.Size = new System.Drawing.Size(601, 584);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbItemType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFilters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelNoResults)).EndInit();
            this.panelNoResults.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.PanelControl panelFilters;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private SearchTermControl searchTermControl1;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraGrid.Columns.GridColumn gcolType;
        private DevExpress.XtraGrid.Columns.GridColumn gcolName;
        private DevExpress.XtraGrid.Columns.GridColumn gcolOwnerName;
        private DevExpress.XtraGrid.Columns.GridColumn gcolMaskName;
        private DevExpress.XtraGrid.Columns.GridColumn gcolXDateIso;
        private DevExpress.XtraGrid.Columns.GridColumn gcolInsertDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox cmbItemType;
        private DevExpress.XtraEditors.SimpleButton cmdForward;
        private DevExpress.XtraEditors.SimpleButton cmdBackward;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.LabelControl lblSearchStatus;
        private DevExpress.XtraEditors.PanelControl panelNoResults;
        private DevExpress.XtraEditors.LabelControl labelControl1;
    }
}
