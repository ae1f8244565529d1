namespace ECMCommander.UI
{
    partial class MailSendDialog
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MailSendDialog));
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.gcolErrorCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tsMain = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.richEditControl1 = new DevExpress.XtraRichEdit.RichEditControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.miSend = new DevExpress.XtraBars.BarButtonItem();
            this.miMailTemplates = new DevExpress.XtraBars.BarSubItem();
            this.miSaveTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.miClose = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.miBold = new DevExpress.XtraBars.BarButtonItem();
            this.miItalic = new DevExpress.XtraBars.BarButtonItem();
            this.miUnderline = new DevExpress.XtraBars.BarButtonItem();
            this.miTextPatterns = new DevExpress.XtraBars.BarSubItem();
            this.miTextPatternDocLinks = new DevExpress.XtraBars.BarButtonItem();
            this.miPatternDocLinksWithKeywording = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControl1 = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelControl5 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.usRecipients = new ECMCommander.UI.UserSelectControl();
            this.txtEmailRecipients = new DevExpress.XtraEditors.TextEdit();
            this.txtSubject = new DevExpress.XtraEditors.TextEdit();
            this.tpPreview = new DevExpress.XtraTab.XtraTabPage();
            this.webBrowser1 = new ECMCommander.Interfaces.WebView2CompatBrowser();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.gcRecipients = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcolUserType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.ilUserTypes = new System.Windows.Forms.ImageList(this.components);
            this.gcolUserName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolErrorText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.tmrFocus = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tsMain)).BeginInit();
            this.tsMain.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmailRecipients.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject.Properties)).BeginInit();
            this.tpPreview.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcRecipients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gcolErrorCode
            // 
            resources.ApplyResources(this.gcolErrorCode, "gcolErrorCode");
            this.gcolErrorCode.FieldName = "ErrorCode";
            this.gcolErrorCode.Name = "gcolErrorCode";
            // 
            // tsMain
            // 
            resources.ApplyResources(this.tsMain, "tsMain");
            this.tsMain.Name = "tsMain";
            this.tsMain.SelectedTabPage = this.xtraTabPage1;
            this.tsMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.tpPreview,
            this.xtraTabPage2});
            this.tsMain.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.tsMain_SelectedPageChanging);
            this.tsMain.TabIndexChanged += new System.EventHandler(this.tsMain_TabIndexChanged);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.richEditControl1);
            this.xtraTabPage1.Controls.Add(this.standaloneBarDockControl1);
            this.xtraTabPage1.Controls.Add(this.panelControl5);
            this.xtraTabPage1.Controls.Add(this.panelControl4);
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            this.xtraTabPage1.Name = "xtraTabPage1";
            // 
            // richEditControl1
            // 
            resources.ApplyResources(this.richEditControl1, "richEditControl1");
            this.richEditControl1.MenuManager = this.barManager1;
            this.richEditControl1.Name = "richEditControl1";
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2,
            this.bar3,
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockControls.Add(this.standaloneBarDockControl1);
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageList1;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.miSend,
            this.miSaveTemplate,
            this.miMailTemplates,
            this.miClose,
            this.miBold,
            this.miItalic,
            this.miTextPatterns,
            this.miUnderline,
            this.miTextPatternDocLinks,
            this.miPatternDocLinksWithKeywording});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 10;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miSend),
            new DevExpress.XtraBars.LinkPersistInfo(this.miMailTemplates, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miSaveTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.miClose, true)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // miSend
            // 
            resources.ApplyResources(this.miSend, "miSend");
            this.miSend.Id = 0;
            this.miSend.ImageIndex = 2;
            this.miSend.Name = "miSend";
            this.miSend.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.miSend.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSend_ItemClick);
            // 
            // miMailTemplates
            // 
            resources.ApplyResources(this.miMailTemplates, "miMailTemplates");
            this.miMailTemplates.Id = 2;
            this.miMailTemplates.ImageIndex = 4;
            this.miMailTemplates.Name = "miMailTemplates";
            this.miMailTemplates.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // miSaveTemplate
            // 
            resources.ApplyResources(this.miSaveTemplate, "miSaveTemplate");
            this.miSaveTemplate.Id = 1;
            this.miSaveTemplate.ImageIndex = 3;
            this.miSaveTemplate.Name = "miSaveTemplate";
            this.miSaveTemplate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.miSaveTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSaveTemplate_ItemClick);
            // 
            // miClose
            // 
            resources.ApplyResources(this.miClose, "miClose");
            this.miClose.Id = 3;
            this.miClose.ImageIndex = 1;
            this.miClose.Name = "miClose";
            this.miClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miClose_ItemClick);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // bar1
            // 
            this.bar1.BarName = "Richtext Controlbar";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar1.FloatLocation = new System.Drawing.Point(426, 343);
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miBold),
            new DevExpress.XtraBars.LinkPersistInfo(this.miItalic),
            new DevExpress.XtraBars.LinkPersistInfo(this.miUnderline),
            new DevExpress.XtraBars.LinkPersistInfo(this.miTextPatterns, true)});
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.StandaloneBarDockControl = this.standaloneBarDockControl1;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // miBold
            // 
            resources.ApplyResources(this.miBold, "miBold");
            this.miBold.Id = 4;
            this.miBold.ImageIndex = 5;
            this.miBold.Name = "miBold";
            this.miBold.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miBold_ItemClick);
            // 
            // miItalic
            // 
            resources.ApplyResources(this.miItalic, "miItalic");
            this.miItalic.Id = 5;
            this.miItalic.ImageIndex = 6;
            this.miItalic.Name = "miItalic";
            this.miItalic.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miItalic_ItemClick);
            // 
            // miUnderline
            // 
            resources.ApplyResources(this.miUnderline, "miUnderline");
            this.miUnderline.Id = 7;
            this.miUnderline.ImageIndex = 7;
            this.miUnderline.Name = "miUnderline";
            this.miUnderline.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miUnderline_ItemClick);
            // 
            // miTextPatterns
            // 
            resources.ApplyResources(this.miTextPatterns, "miTextPatterns");
            this.miTextPatterns.Id = 6;
            this.miTextPatterns.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miTextPatternDocLinks),
            new DevExpress.XtraBars.LinkPersistInfo(this.miPatternDocLinksWithKeywording)});
            this.miTextPatterns.Name = "miTextPatterns";
            // 
            // miTextPatternDocLinks
            // 
            resources.ApplyResources(this.miTextPatternDocLinks, "miTextPatternDocLinks");
            this.miTextPatternDocLinks.Id = 8;
            this.miTextPatternDocLinks.Name = "miTextPatternDocLinks";
            this.miTextPatternDocLinks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miTextPatternDocLinks_ItemClick);
            // 
            // miPatternDocLinksWithKeywording
            // 
            resources.ApplyResources(this.miPatternDocLinksWithKeywording, "miPatternDocLinksWithKeywording");
            this.miPatternDocLinksWithKeywording.Id = 9;
            this.miPatternDocLinksWithKeywording.Name = "miPatternDocLinksWithKeywording";
            this.miPatternDocLinksWithKeywording.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miPatternDocLinksWithKeywording_ItemClick);
            // 
            // standaloneBarDockControl1
            // 
            resources.ApplyResources(this.standaloneBarDockControl1, "standaloneBarDockControl1");
            this.standaloneBarDockControl1.CausesValidation = false;
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "save");
            this.imageList1.Images.SetKeyName(1, "close");
            this.imageList1.Images.SetKeyName(2, "email_go");
            this.imageList1.Images.SetKeyName(3, "page_save");
            this.imageList1.Images.SetKeyName(4, "page_red");
            this.imageList1.Images.SetKeyName(5, "text_bold");
            this.imageList1.Images.SetKeyName(6, "text_italic");
            this.imageList1.Images.SetKeyName(7, "text_underline");
            // 
            // panelControl5
            // 
            this.panelControl5.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControl5, "panelControl5");
            this.panelControl5.Name = "panelControl5";
            // 
            // panelControl4
            // 
            this.panelControl4.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panelControl4, "panelControl4");
            this.panelControl4.Name = "panelControl4";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelControl1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelControl2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelControl3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.usRecipients, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtEmailRecipients, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtSubject, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // usRecipients
            // 
            resources.ApplyResources(this.usRecipients, "usRecipients");
            this.usRecipients.GroupFilter = null;
            this.usRecipients.MultiSelect = false;
            this.usRecipients.Name = "usRecipients";
            this.usRecipients.ShowSelectionWindow = true;
            this.usRecipients.SuppressEverybody = true;
            this.usRecipients.SuppressLockedUsers = true;
            this.usRecipients.SuppressOwnName = false;
            this.usRecipients.UserChanged += new System.EventHandler(this.usRecipients_UserChanged);
            // 
            // txtEmailRecipients
            // 
            resources.ApplyResources(this.txtEmailRecipients, "txtEmailRecipients");
            this.txtEmailRecipients.Name = "txtEmailRecipients";
            // 
            // txtSubject
            // 
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.Name = "txtSubject";
            // 
            // tpPreview
            // 
            this.tpPreview.Controls.Add(this.webBrowser1);
            resources.ApplyResources(this.tpPreview, "tpPreview");
            this.tpPreview.Name = "tpPreview";
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.MinimumSize = new System.Drawing.Size(17, 16);
            this.webBrowser1.Name = "webBrowser1";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.gcRecipients);
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            this.xtraTabPage2.Name = "xtraTabPage2";
            // 
            // gcRecipients
            // 
            resources.ApplyResources(this.gcRecipients, "gcRecipients");
            this.gcRecipients.MainView = this.gridView1;
            this.gcRecipients.Name = "gcRecipients";
            this.gcRecipients.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBox1});
            this.gcRecipients.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView2});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcolUserType,
            this.gcolUserName,
            this.gcolErrorCode,
            this.gcolErrorText});
            styleFormatCondition1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("resource.BackColor")));
            styleFormatCondition1.Appearance.Options.UseBackColor = true;
            styleFormatCondition1.ApplyToRow = true;
            styleFormatCondition1.Column = this.gcolErrorCode;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition1.Value1 = "0";
            styleFormatCondition2.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("resource.BackColor1")));
            styleFormatCondition2.Appearance.Options.UseBackColor = true;
            styleFormatCondition2.ApplyToRow = true;
            styleFormatCondition2.Column = this.gcolErrorCode;
            styleFormatCondition2.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition2.Value1 = "1";
            this.gridView1.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1,
            styleFormatCondition2});
            this.gridView1.GridControl = this.gcRecipients;
            this.gridView1.GroupCount = 1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gcolErrorText, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gcolUserName, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView1_CustomUnboundColumnData);
            // 
            // gcolUserType
            // 
            this.gcolUserType.ColumnEdit = this.repositoryItemImageComboBox1;
            this.gcolUserType.FieldName = "TypeAsNumber";
            this.gcolUserType.Name = "gcolUserType";
            this.gcolUserType.OptionsColumn.FixedWidth = true;
            this.gcolUserType.OptionsColumn.ShowCaption = false;
            resources.ApplyResources(this.gcolUserType, "gcolUserType");
            // 
            // repositoryItemImageComboBox1
            // 
            resources.ApplyResources(this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
            this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBox1.Buttons"))))});
            this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items"), ((object)(resources.GetObject("repositoryItemImageComboBox1.Items1"))), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items3"), ((object)(resources.GetObject("repositoryItemImageComboBox1.Items4"))), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items5"))))});
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            this.repositoryItemImageComboBox1.SmallImages = this.ilUserTypes;
            // 
            // ilUserTypes
            // 
            this.ilUserTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilUserTypes.ImageStream")));
            this.ilUserTypes.TransparentColor = System.Drawing.Color.Fuchsia;
            this.ilUserTypes.Images.SetKeyName(0, "group");
            this.ilUserTypes.Images.SetKeyName(1, "user");
            // 
            // gcolUserName
            // 
            this.gcolUserName.FieldName = "UserName";
            this.gcolUserName.Name = "gcolUserName";
            resources.ApplyResources(this.gcolUserName, "gcolUserName");
            // 
            // gcolErrorText
            // 
            this.gcolErrorText.FieldName = "gcolErrorText";
            this.gcolErrorText.Name = "gcolErrorText";
            this.gcolErrorText.UnboundType = DevExpress.Data.UnboundColumnType.String;
            resources.ApplyResources(this.gcolErrorText, "gcolErrorText");
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gcRecipients;
            this.gridView2.Name = "gridView2";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.tsMain);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // tmrFocus
            // 
            this.tmrFocus.Enabled = true;
            this.tmrFocus.Interval = 50;
            this.tmrFocus.Tick += new System.EventHandler(this.tmrFocus_Tick);
            // 
            // MailSendDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MaximizeBox = false;
            this.Name = "MailSendDialog";
            ((System.ComponentModel.ISupportInitialize)(this.tsMain)).EndInit();
            this.tsMain.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmailRecipients.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject.Properties)).EndInit();
            this.tpPreview.ResumeLayout(false);
            this.xtraTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcRecipients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl tsMain;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraGrid.GridControl gcRecipients;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraRichEdit.RichEditControl richEditControl1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem miSend;
        private DevExpress.XtraBars.BarSubItem miMailTemplates;
        private DevExpress.XtraBars.BarButtonItem miSaveTemplate;
        private DevExpress.XtraBars.BarButtonItem miClose;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraEditors.PanelControl panelControl5;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private System.Windows.Forms.Timer tmrFocus;
        private DevExpress.XtraGrid.Columns.GridColumn gcolUserName;
        private System.Windows.Forms.ImageList ilUserTypes;
        private DevExpress.XtraGrid.Columns.GridColumn gcolUserType;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.XtraGrid.Columns.GridColumn gcolErrorCode;
        private DevExpress.XtraGrid.Columns.GridColumn gcolErrorText;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraBars.BarButtonItem miBold;
        private DevExpress.XtraBars.BarButtonItem miItalic;
        private DevExpress.XtraBars.BarSubItem miTextPatterns;
        private DevExpress.XtraBars.BarButtonItem miUnderline;
        private DevExpress.XtraBars.BarButtonItem miTextPatternDocLinks;
        private DevExpress.XtraTab.XtraTabPage tpPreview;
        private ECMCommander.Interfaces.WebView2CompatBrowser webBrowser1;
        private DevExpress.XtraBars.BarButtonItem miPatternDocLinksWithKeywording;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private UserSelectControl usRecipients;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txtEmailRecipients;
        private DevExpress.XtraEditors.TextEdit txtSubject;
    }
}
