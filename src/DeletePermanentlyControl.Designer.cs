namespace ECMCommander.UI
{
    partial class DeletePermanentlyControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeletePermanentlyControl));
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.lblDisplayHeader = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.chkDeleteEntries = new DevExpress.XtraEditors.CheckEdit();
            this.chkDeleteDocumentsAttachments = new DevExpress.XtraEditors.CheckEdit();
            this.dtDeleteUntilDate = new DevExpress.XtraEditors.DateEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lblInformation = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeleteEntries.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeleteDocumentsAttachments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDeleteUntilDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDeleteUntilDate.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.EditValue = ((object)(resources.GetObject("pictureEdit1.EditValue")));
            this.pictureEdit1.Location = new System.Drawing.Point(17, 18);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.ReadOnly = true;
            this.pictureEdit1.Size = new System.Drawing.Size(47, 45);
            this.pictureEdit1.TabIndex = 0;
            // 
            // lblDisplayHeader
            // 
            this.lblDisplayHeader.Location = new System.Drawing.Point(85, 18);
            this.lblDisplayHeader.Name = "lblDisplayHeader";
            this.lblDisplayHeader.Size = new System.Drawing.Size(218, 16);
            this.lblDisplayHeader.TabIndex = 1;
            this.lblDisplayHeader.Text = "Dauerhaftes Löschen von Dokumenten";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(85, 41);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(249, 16);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Löscht gelöscht markierte Einträge physisch";
            // 
            // chkDeleteEntries
            // 
            this.chkDeleteEntries.Location = new System.Drawing.Point(85, 94);
            this.chkDeleteEntries.Name = "chkDeleteEntries";
            this.chkDeleteEntries.Properties.AutoWidth = true;
            this.chkDeleteEntries.Properties.Caption = "Gelöschte Einträge entfernen";
            this.chkDeleteEntries.Size = new System.Drawing.Size(187, 20);
            this.chkDeleteEntries.TabIndex = 0;
            this.chkDeleteEntries.CheckedChanged += new System.EventHandler(this.chkDeleteEntries_CheckedChanged);
            // 
            // chkDeleteDocumentsAttachments
            // 
            this.chkDeleteDocumentsAttachments.Location = new System.Drawing.Point(85, 120);
            this.chkDeleteDocumentsAttachments.Name = "chkDeleteDocumentsAttachments";
            this.chkDeleteDocumentsAttachments.Properties.AutoWidth = true;
            this.chkDeleteDocumentsAttachments.Properties.Caption = "Gelöschte Dokumentversionen und Attachments entfernen";
            this.chkDeleteDocumentsAttachments.Size = new System.Drawing.Size(352, 20);
            this.chkDeleteDocumentsAttachments.TabIndex = 1;
            this.chkDeleteDocumentsAttachments.CheckedChanged += new System.EventHandler(this.chkDeleteDocumentsAttachments_CheckedChanged);
            // 
            // dtDeleteUntilDate
            // 
            this.dtDeleteUntilDate.EditValue = null;
            this.dtDeleteUntilDate.Location = new System.Drawing.Point(184, 178);
            this.dtDeleteUntilDate.Name = "dtDeleteUntilDate";
            this.dtDeleteUntilDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtDeleteUntilDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtDeleteUntilDate.Size = new System.Drawing.Size(164, 22);
            this.dtDeleteUntilDate.TabIndex = 2;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(85, 181);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(93, 16);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Löschdatum bis:";
            // 
            // lblInformation
            // 
            this.lblInformation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblInformation.Location = new System.Drawing.Point(85, 235);
            this.lblInformation.Name = "lblInformation";
            this.lblInformation.Size = new System.Drawing.Size(511, 80);
            this.lblInformation.TabIndex = 6;
            this.lblInformation.Text = @"Das dauerhafte Löschen von Dokumenten bedeutet, dass Einträge aus der ELO-Datenbank entfernt werden und die physische Löschung der Daten auf dem Archivserver durchgeführt wird. Nach der Ausführung können die hierbei gelöschten Einträge nicht wiederhergestellt werden!
";
            // 
            // DeletePermanentlyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblInformation);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.dtDeleteUntilDate);
            this.Controls.Add(this.chkDeleteDocumentsAttachments);
            this.Controls.Add(this.chkDeleteEntries);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.lblDisplayHeader);
            this.Controls.Add(this.pictureEdit1);
            this.Name = "DeletePermanentlyControl";
            this.Size = new System.Drawing.Size(628, 374);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeleteEntries.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeleteDocumentsAttachments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDeleteUntilDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDeleteUntilDate.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
    }
}
