namespace ECMCommander.UI {
    partial class VersionHistoryControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.gcSordHistory = new DevExpress.XtraGrid.GridControl();
            this.gvSordHistory = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcHistKeys = new DevExpress.XtraGrid.GridControl();
            this.gvSordKeys = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcolKeyName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolKeyVal = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcSordHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSordHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcHistKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSordKeys)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.gcSordHistory);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.gcHistKeys);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(916, 511);
            this.splitContainerControl1.SplitterPosition = 183;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // gcSordHistory
            // 
            this.gcSordHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcSordHistory.Location = new System.Drawing.Point(0, 0);
            this.gcSordHistory.MainView = this.gvSordHistory;
            this.gcSordHistory.Name = "gcSordHistory";
            this.gcSordHistory.Size = new System.Drawing.Size(916, 183);
            this.gcSordHistory.TabIndex = 0;
            this.gcSordHistory.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvSordHistory});
            // 
            // gvSordHistory
            // 
            this.gvSordHistory.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4});
            this.gvSordHistory.GridControl = this.gcSordHistory;
            this.gvSordHistory.Name = "gvSordHistory";
            this.gvSordHistory.OptionsBehavior.Editable = false;
            this.gvSordHistory.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvSordHistory.OptionsView.ShowGroupPanel = false;
            this.gvSordHistory.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvSordHistory_FocusedRowChanged);
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Benutzer";
            this.gridColumn1.FieldName = "UserName";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Datum";
            this.gridColumn2.DisplayFormat.FormatString = "dd.MM.yyyy HH:mm:ss";
            this.gridColumn2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumn2.FieldName = "Date";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "Workstation";
            this.gridColumn3.FieldName = "Workstation";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "UTC";
            this.gridColumn4.DisplayFormat.FormatString = "dd.MM.yyyy HH:mm:ss";
            this.gridColumn4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumn4.FieldName = "DateUTC";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 3;
            // 
            // gcHistKeys
            // 
            this.gcHistKeys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcHistKeys.Location = new System.Drawing.Point(0, 0);
            this.gcHistKeys.MainView = this.gvSordKeys;
            this.gcHistKeys.Name = "gcHistKeys";
            this.gcHistKeys.Size = new System.Drawing.Size(916, 323);
            this.gcHistKeys.TabIndex = 0;
            this.gcHistKeys.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvSordKeys});
            // 
            // gvSordKeys
            // 
            this.gvSordKeys.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcolKeyName,
            this.gcolKeyVal});
            this.gvSordKeys.GridControl = this.gcHistKeys;
            this.gvSordKeys.Name = "gvSordKeys";
            this.gvSordKeys.OptionsBehavior.Editable = false;
            this.gvSordKeys.OptionsView.ShowGroupPanel = false;
            this.gvSordKeys.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gvSordKeys_CustomUnboundColumnData);
            // 
            // gcolKeyName
            // 
            this.gcolKeyName.Caption = "Feld";
            this.gcolKeyName.FieldName = "gcolKeyName";
            this.gcolKeyName.Name = "gcolKeyName";
            this.gcolKeyName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.gcolKeyName.Visible = true;
            this.gcolKeyName.VisibleIndex = 0;
            this.gcolKeyName.Width = 244;
            // 
            // gcolKeyVal
            // 
            this.gcolKeyVal.Caption = "Wert";
            this.gcolKeyVal.FieldName = "keyData";
            this.gcolKeyVal.Name = "gcolKeyVal";
            this.gcolKeyVal.Visible = true;
            this.gcolKeyVal.VisibleIndex = 1;
            this.gcolKeyVal.Width = 654;
            // 
            // VersionHistoryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "VersionHistoryControl";
            this.Size = new System.Drawing.Size(916, 511);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcSordHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSordHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcHistKeys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSordKeys)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraGrid.GridControl gcSordHistory;
        private DevExpress.XtraGrid.Views.Grid.GridView gvSordHistory;
        private DevExpress.XtraGrid.GridControl gcHistKeys;
        private DevExpress.XtraGrid.Views.Grid.GridView gvSordKeys;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gcolKeyName;
        private DevExpress.XtraGrid.Columns.GridColumn gcolKeyVal;
    }
}
