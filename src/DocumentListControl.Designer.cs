namespace ECMCommander.UI
{
    partial class DocumentListControl
    {
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcolType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmbItemType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.gcolName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolOwnerName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolMaskName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolXDateIso = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolInsertDate = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbItemType)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cmbItemType});
            this.gridControl1.Size = new System.Drawing.Size(1088, 508);
            this.gridControl1.TabIndex = 1;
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
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView1_CustomUnboundColumnData);
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            // 
            // gcolType
            // 
            this.gcolType.Caption = "Typ";
            this.gcolType.ColumnEdit = this.cmbItemType;
            this.gcolType.FieldName = "type";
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
            this.cmbItemType.DisplayFormat.FormatString = " ";
            this.cmbItemType.Name = "cmbItemType";
            // 
            // gcolName
            // 
            this.gcolName.Caption = "Kurzbezeichnung";
            this.gcolName.FieldName = "name";
            this.gcolName.Name = "gcolName";
            this.gcolName.Visible = true;
            this.gcolName.VisibleIndex = 1;
            this.gcolName.Width = 254;
            // 
            // gcolOwnerName
            // 
            this.gcolOwnerName.Caption = "Abgelegt von";
            this.gcolOwnerName.FieldName = "ownerName";
            this.gcolOwnerName.Name = "gcolOwnerName";
            this.gcolOwnerName.Visible = true;
            this.gcolOwnerName.VisibleIndex = 3;
            this.gcolOwnerName.Width = 111;
            // 
            // gcolMaskName
            // 
            this.gcolMaskName.Caption = "Maske";
            this.gcolMaskName.FieldName = "maskName";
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
            // DocumentListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Name = "DocumentListControl";
            this.Size = new System.Drawing.Size(1088, 508);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbItemType)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
