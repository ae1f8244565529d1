namespace ECMCommander.UI
{
    partial class DownloadProgressControl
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
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblDownloadFail = new DevExpress.XtraEditors.LabelControl();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressPanel1
            // 
            this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.AppearanceCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            this.progressPanel1.Caption = "Dokument wird geladen";
            this.progressPanel1.Description = "0% von 0MB";
            this.progressPanel1.Location = new System.Drawing.Point(30, 12);
            this.progressPanel1.Name = "progressPanel1";
            this.progressPanel1.Size = new System.Drawing.Size(246, 66);
            this.progressPanel1.TabIndex = 0;
            this.progressPanel1.Text = "l";
            this.progressPanel1.Click += new System.EventHandler(this.progressPanel1_Click);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.lblDownloadFail);
            this.panelMain.Controls.Add(this.cmdCancel);
            this.panelMain.Controls.Add(this.progressPanel1);
            this.panelMain.Location = new System.Drawing.Point(222, 151);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(307, 127);
            this.panelMain.TabIndex = 1;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(68, 79);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(151, 33);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "Abbrechen";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lblDownloadFail
            // 
            this.lblDownloadFail.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lblDownloadFail.Location = new System.Drawing.Point(68, 29);
            this.lblDownloadFail.Name = "lblDownloadFail";
            this.lblDownloadFail.Size = new System.Drawing.Size(167, 19);
            this.lblDownloadFail.TabIndex = 2;
            this.lblDownloadFail.Text = "Download abgebrochen";
            this.lblDownloadFail.Visible = false;
            // 
            // DownloadProgressControl
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "DownloadProgressControl";
            this.Size = new System.Drawing.Size(750, 428);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
        private System.Windows.Forms.Panel panelMain;
        private DevExpress.XtraEditors.SimpleButton cmdCancel;
        private DevExpress.XtraEditors.LabelControl lblDownloadFail;
    }
}
