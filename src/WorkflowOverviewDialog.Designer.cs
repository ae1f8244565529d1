namespace ECMCommander.UI
{
    partial class WorkflowOverviewDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowOverviewDialog));
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar1 = new DevExpress.XtraBars.Bar();
            barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            miAll = new DevExpress.XtraBars.BarCheckItem();
            miActive = new DevExpress.XtraBars.BarCheckItem();
            miInactive = new DevExpress.XtraBars.BarCheckItem();
            miOnlyOverdues = new DevExpress.XtraBars.BarCheckItem();
            dtStartDate = new DevExpress.XtraBars.BarEditItem();
            repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            dtEndDate = new DevExpress.XtraBars.BarEditItem();
            repositoryItemDateEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            bar3 = new DevExpress.XtraBars.Bar();
            bar2 = new DevExpress.XtraBars.Bar();
            txtSearchText = new DevExpress.XtraBars.BarEditItem();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            miRefresh = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            repositoryItemRadioGroup1 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            workflowListControl1 = new WorkflowListControl();
            barCheckItem2 = new DevExpress.XtraBars.BarCheckItem();
            splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            workflowRenderControl1 = new Workflow.WorkflowRenderControl();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemDateEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemDateEdit1.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemDateEdit2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemDateEdit2.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemRadioGroup1).BeginInit();
            SuspendLayout();
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar1, bar3, bar2 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { miAll, miActive, miInactive, dtStartDate, barStaticItem1, dtEndDate, miOnlyOverdues, txtSearchText, miRefresh });
            barManager1.MaxItemId = 12;
            barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemRadioGroup1, repositoryItemDateEdit1, repositoryItemDateEdit2, repositoryItemTextEdit1 });
            barManager1.StatusBar = bar3;
            // 
            // bar1
            // 
            bar1.BarName = "Tools";
            bar1.DockCol = 0;
            bar1.DockRow = 1;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barStaticItem1, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph), new DevExpress.XtraBars.LinkPersistInfo(miAll), new DevExpress.XtraBars.LinkPersistInfo(miActive), new DevExpress.XtraBars.LinkPersistInfo(miInactive), new DevExpress.XtraBars.LinkPersistInfo(miOnlyOverdues), new DevExpress.XtraBars.LinkPersistInfo(dtStartDate, true), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, dtEndDate, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph) });
            bar1.OptionsBar.UseWholeRow = true;
            bar1.Text = "Tools";
            // 
            // barStaticItem1
            // 
            barStaticItem1.Caption = "Status";
            barStaticItem1.Id = 7;
            barStaticItem1.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("barStaticItem1.ImageOptions.Image");
            barStaticItem1.ImageOptions.LargeImage = (System.Drawing.Image)resources.GetObject("barStaticItem1.ImageOptions.LargeImage");
            barStaticItem1.Name = "barStaticItem1";
            barStaticItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // miAll
            // 
            miAll.Caption = "alle";
            miAll.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            miAll.Id = 3;
            miAll.Name = "miAll";
            miAll.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            miAll.CheckedChanged += miAll_CheckedChanged;
            // 
            // miActive
            // 
            miActive.BindableChecked = true;
            miActive.Caption = "aktive";
            miActive.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            miActive.Checked = true;
            miActive.Id = 4;
            miActive.Name = "miActive";
            miActive.CheckedChanged += miActive_CheckedChanged;
            // 
            // miInactive
            // 
            miInactive.Caption = "inaktive";
            miInactive.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            miInactive.Id = 5;
            miInactive.Name = "miInactive";
            miInactive.CheckedChanged += miInactive_CheckedChanged;
            // 
            // miOnlyOverdues
            // 
            miOnlyOverdues.Caption = "Nur Fristüberschreitungen";
            miOnlyOverdues.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            miOnlyOverdues.Id = 9;
            miOnlyOverdues.Name = "miOnlyOverdues";
            miOnlyOverdues.CheckedChanged += miOnlyOverdues_CheckedChanged;
            // 
            // dtStartDate
            // 
            dtStartDate.Caption = "Startdatum von";
            dtStartDate.Edit = repositoryItemDateEdit1;
            dtStartDate.EditWidth = 113;
            dtStartDate.Id = 6;
            dtStartDate.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("dtStartDate.ImageOptions.Image");
            dtStartDate.ImageOptions.LargeImage = (System.Drawing.Image)resources.GetObject("dtStartDate.ImageOptions.LargeImage");
            dtStartDate.Name = "dtStartDate";
            dtStartDate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            dtStartDate.ItemClick += dtStartDate_ItemClick;
            // 
            // repositoryItemDateEdit1
            // 
            repositoryItemDateEdit1.AutoHeight = false;
            repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            // 
            // dtEndDate
            // 
            dtEndDate.Caption = "bis";
            dtEndDate.Edit = repositoryItemDateEdit2;
            dtEndDate.EditWidth = 106;
            dtEndDate.Id = 8;
            dtEndDate.Name = "dtEndDate";
            dtEndDate.ItemClick += dtEndDate_ItemClick;
            // 
            // repositoryItemDateEdit2
            // 
            repositoryItemDateEdit2.AutoHeight = false;
            repositoryItemDateEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemDateEdit2.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemDateEdit2.Name = "repositoryItemDateEdit2";
            // 
            // bar3
            // 
            bar3.BarName = "Status bar";
            bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            bar3.DockCol = 0;
            bar3.DockRow = 0;
            bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            bar3.OptionsBar.AllowQuickCustomization = false;
            bar3.OptionsBar.DrawDragBorder = false;
            bar3.OptionsBar.UseWholeRow = true;
            bar3.Text = "Status bar";
            // 
            // bar2
            // 
            bar2.BarName = "UserFilter";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, txtSearchText, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph), new DevExpress.XtraBars.LinkPersistInfo(miRefresh) });
            bar2.OptionsBar.UseWholeRow = true;
            bar2.Text = "UserFilter";
            // 
            // txtSearchText
            // 
            txtSearchText.Caption = "Suchtext";
            txtSearchText.Edit = repositoryItemTextEdit1;
            txtSearchText.EditWidth = 328;
            txtSearchText.Id = 10;
            txtSearchText.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("txtSearchText.ImageOptions.Image");
            txtSearchText.ImageOptions.LargeImage = (System.Drawing.Image)resources.GetObject("txtSearchText.ImageOptions.LargeImage");
            txtSearchText.Name = "txtSearchText";
            // 
            // repositoryItemTextEdit1
            // 
            repositoryItemTextEdit1.AutoHeight = false;
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // miRefresh
            // 
            miRefresh.Caption = "Aktualisieren";
            miRefresh.Id = 11;
            miRefresh.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("miRefresh.ImageOptions.Image");
            miRefresh.ImageOptions.LargeImage = (System.Drawing.Image)resources.GetObject("miRefresh.ImageOptions.LargeImage");
            miRefresh.Name = "miRefresh";
            miRefresh.ItemClick += miRefresh_ItemClick;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new System.Drawing.Size(1191, 49);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 748);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new System.Drawing.Size(1191, 20);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 49);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new System.Drawing.Size(0, 699);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(1191, 49);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new System.Drawing.Size(0, 699);
            // 
            // repositoryItemRadioGroup1
            // 
            repositoryItemRadioGroup1.Name = "repositoryItemRadioGroup1";
            // 
            // workflowListControl1
            // 
            workflowListControl1.Caption = "#caption";
            workflowListControl1.Dock = System.Windows.Forms.DockStyle.Left;
            workflowListControl1.Location = new System.Drawing.Point(0, 49);
            workflowListControl1.Name = "workflowListControl1";
            workflowListControl1.ShowCaption = false;
            workflowListControl1.Size = new System.Drawing.Size(583, 699);
            workflowListControl1.TabIndex = 4;
            workflowListControl1.FocusedWorkflowChanged += workflowListControl1_FocusedWorkflowChanged;
            // 
            // barCheckItem2
            // 
            barCheckItem2.Caption = "alle";
            barCheckItem2.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            barCheckItem2.Id = 1;
            barCheckItem2.Name = "barCheckItem2";
            // 
            // splitterControl1
            // 
            splitterControl1.Location = new System.Drawing.Point(583, 49);
            splitterControl1.Name = "splitterControl1";
            splitterControl1.Size = new System.Drawing.Size(10, 699);
            splitterControl1.TabIndex = 9;
            splitterControl1.TabStop = false;
            // 
            // elementHost1
            // 
            elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            elementHost1.Location = new System.Drawing.Point(593, 49);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new System.Drawing.Size(598, 699);
            elementHost1.TabIndex = 14;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = workflowRenderControl1;
            // 
            // WorkflowOverviewDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1191, 768);
            Controls.Add(elementHost1);
            Controls.Add(splitterControl1);
            Controls.Add(workflowListControl1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "WorkflowOverviewDialog";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Workflowübersicht";
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemDateEdit1.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemDateEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemDateEdit2.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemDateEdit2).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemRadioGroup1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private WorkflowListControl workflowListControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem2;
        private DevExpress.XtraBars.BarCheckItem miAll;
        private DevExpress.XtraBars.BarCheckItem miActive;
        private DevExpress.XtraBars.BarCheckItem miInactive;
        private DevExpress.XtraBars.BarEditItem dtStartDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraBars.BarEditItem dtEndDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit2;
        private DevExpress.XtraBars.BarCheckItem miOnlyOverdues;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarEditItem txtSearchText;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarButtonItem miRefresh;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private ECMCommander.UI.Workflow.WorkflowRenderControl workflowRenderControl1;
    }
}
