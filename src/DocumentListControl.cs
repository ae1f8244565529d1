/*
 * Shows search results as a read-only grid of repository entries and reports focus changes,
 * double-clicks and the focused entry's GUID to its host. SetFindInfo closes the previous result
 * and runs a search through the index-server wrapper. It then gathers important field names from
 * the masks of the returned rows and binds the row list to the grid. The two date columns are
 * unbound and are filled per row by parsing the ISO strings of Sord rows.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;

using EloixClient.IndexServer;
using ECMCommander.Interfaces;

namespace ECMCommander.UI
{
    public partial class DocumentListControl : XtraUserControl
    {
        public event EventHandler ItemDoubleClick;
        public event EventHandler FocusedItemChanged;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox cmbItemType;
        private DevExpress.XtraGrid.Columns.GridColumn gcolType;
        private DevExpress.XtraGrid.Columns.GridColumn gcolName;
        private DevExpress.XtraGrid.Columns.GridColumn gcolOwnerName;
        private DevExpress.XtraGrid.Columns.GridColumn gcolMaskName;
        private DevExpress.XtraGrid.Columns.GridColumn gcolXDateIso;
        private DevExpress.XtraGrid.Columns.GridColumn gcolInsertDate;
        /// <summary>
        /// Open result of the last search, kept so that the next search can close it before
        /// starting another.
        /// </summary>
        private ELOFindResult m_findResult = null;
        /// <summary>
        /// Lowercased names of mask lines flagged Important, gathered across searches without
        /// duplicates and not cleared by this control.
        /// </summary>
        private System.Collections.Generic.List<string> m_prioFieldNames = new System.Collections.Generic.List<string>();
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public DocumentListControl()
        {
            this.InitializeComponent();

            this.FillTypeItems();
        }

        protected void FillTypeItems()
        {
            try
            {
                // Any exception is swallowed, so a failure leaves the type column without image
                // items instead of breaking construction.
                TypeListComboBoxEdit.AttachItems(this.cmbItemType);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hidden from designer serialization and the property grid, so a runtime data source is
        /// not written into designer code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object DataSource
        {
            get { return this.gridControl1.DataSource; }
            set { this.gridControl1.DataSource = value; }
        }

        public void SetFindInfo(ELOFindOptions fo)
        {
            this.SetFindInfo(fo, AppEngine.IXWrapperInterface);
        }
        /// <summary>
        /// Looks up each distinct mask once per call, comparing names in lower case: rows with
        /// masks Invoice, invoice and Contract cause two cache lookups. A mask missing from the
        /// cache is still marked as seen, so later rows do not look it up again.
        /// </summary>
        protected void EnsurePriorityFields(System.Collections.IList coll)
        {
            System.Collections.Generic.List<string> maskNames = new System.Collections.Generic.List<string>();
            foreach (object o in coll)
            {
                string maskName = null;
                if (o is Sord)
                {
                    var sord = (Sord)o;
                    maskName = sord.maskName.ToLower();
                }
                else if (o is Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELORepositoryNode)
                {
                    var node = (Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELORepositoryNode)o;
                    maskName = node.MaskName;
                }

                if (!maskNames.Contains(maskName.ToLower()))
                {
                    var mask = AppEngine.IXWrapperInterface.MaskCache[maskName];
                    if (mask != null)
                    {
                        foreach (Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELODocMaskLine line in mask.Lines)
                        {
                            if (line.Important)
                            {
                                if (!this.m_prioFieldNames.Contains(line.Name.ToLower()))
                                {
                                    this.m_prioFieldNames.Add(line.Name.ToLower());
                                }
                            }
                        }
                    }
                    maskNames.Add(maskName.ToLower());
                }
            }
        }

        public void SetFindInfo(ELOFindOptions fo, Sysworx.Runtime.Wrappers.ELOIndexServerBS.IELOIXWrapper ixWrapper)
        {
            if (this.m_findResult != null)
            {
                ixWrapper.FindClose(this.m_findResult);
                this.m_findResult = null;
            }

            // Sets the step on the caller's options object, so the value stays on that object
            // after the call.
            fo.FindStep = 200;

            SordZ sordZ = SordC.mbLean;
            sordZ.bset = sordZ.bset | 32L;
            
            ELOFindResult findResult = ixWrapper.FindFirstSords(fo);
            this.EnsurePriorityFields(findResult.Nodes);
            // Binding happens after the priority fields are gathered. The result is stored only
            // once FindFirstSords has returned, so a search that throws leaves m_findResult null.
            this.gridControl1.DataSource = findResult.Nodes;
            this.m_findResult = findResult;
        }

        /// <summary>
        /// Supplies values for the two unbound date columns. Only Sord rows give a value; the cells
        /// of any other row stay empty.
        /// </summary>
        private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            object retVal = null;
            object row = e.Row;
            
            if (e.IsGetData)
            {
                if (row is Sord)
                {
                    if (e.Column.Equals(this.gcolInsertDate))
                    {
                        retVal = ((Sord)row).IDateIso;
                    }
                    else if (e.Column.Equals(this.gcolXDateIso))
                    {
                        retVal = ((Sord)row).XDateIso;
                    }
                }

                if (retVal is string)
                {
                    DateTime d;
                    // The string must have exactly fourteen digits, from year through seconds. An
                    // eight-digit date-only string fails the parse, e.Value is not set and the
                    // cell stays empty.
                    if (DateTime.TryParseExact(retVal.ToString(), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out d))
                    {
                        e.Value = d;
                    }
                }
            }
        }

        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (this.FocusedItemChanged != null) this.FocusedItemChanged(this, new EventArgs());
        }

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            // Raised only while a row has focus, so a handler reading SelectedObjectID gets an
            // entry's GUID rather than the no-focus null.
            if (this.gridView1.GetFocusedRow() != null)
            {
                if (this.ItemDoubleClick != null) {
                    this.ItemDoubleClick(this, new EventArgs());
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedObjectID
        {
            get
            {
                string retVal = null;
                object row = null;
                // Returns null when no row has focus. Any row that is not a Sord is read as an
                // ELORepositoryNode.
                if ((row = this.gridView1.GetFocusedRow()) != null) {
                    if (row is Sord)
                    {
                        retVal = ((Sord)row).guid;
                    }
                    else retVal = ((Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELORepositoryNode)row).GUID;
                }
                return retVal;
            }
        }
    }
}
