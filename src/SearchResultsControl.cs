/*
 * Hosts a result grid for repository searches: the search term box and the filter controls in
 * panelFilters are merged by GetESearchFindOptions into one ELOFindOptions, which SetFindInfo runs
 * and then shows page by page through refreshFindResult. Each filter control gets its choice list
 * from PopulateFilters, which asks for context terms using the options of every other filter, so
 * choices reflect the rest of the query. When the ESearch backend reports it is unavailable, the
 * search is rebuilt as a standard index search, and mask filters fall back to configured mask
 * names. m_findResult, m_findInfo and m_offsetIndex carry the open result set between the first
 * search and later paging calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Sysworx.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;

using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

using EloixClient.IndexServer;
using esearch = EloixClient.IndexServer.esearch;
using query = EloixClient.IndexServer.esearch.query;

using ECMCommander.Interfaces;

namespace ECMCommander.UI
{
    public partial class SearchResultsControl : XtraUserControl, IRepositoryExplorerMultiple
    {
        /// <summary>
        /// Open result set from the last search; SetFindInfo closes it before starting a new one,
        /// and paging replaces it with each FindNextSords result.
        /// </summary>
        private ELOFindResult m_findResult = null;
        private ELOFindOptions m_findInfo = null;
        private ELORepositoryNode m_repNode = null;
        /// <summary>
        /// Page size: the number of rows asked for per page and the amount m_offsetIndex moves per
        /// paging step.
        /// </summary>
        private int m_findStep = 100;
        /// <summary>
        /// Zero-based position of the current page's first row in the whole result; 0 after each
        /// new search, then 100, 200 and so on when paging forward.
        /// </summary>
        private int m_offsetIndex = 0;
        private SordZ m_sordz = SordC.mbLean;
        private int m_maxIndexColumns = 10;
        /// <summary>
        /// Filters that are always added to a search unless a filter control of the same type
        /// already supplies a value.
        /// </summary>
        private Dictionary<SearchFilterType, string> m_fixedSearchFilters = new Dictionary<SearchFilterType, string>();

        /// <summary>
        /// Builds the designer layout, then adds m_maxIndexColumns hidden unbound columns whose Tag
        /// holds the keyword position that gridView1_CustomUnboundColumnData reads.
        /// </summary>
        public SearchResultsControl()
        {
            InitializeComponent();

            try
            {
                // A failure to fill the type icons is only written to debug output, so the control
                // still loads without them.
                TypeListComboBoxEdit.AttachItems(cmbItemType);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print("Error: " + ex.Message);
            }

            // Creates gcolIndex0 through gcolIndex9 with Tags 0 to 9; refreshFindResult later
            // finds them by the "gcolIndex" name prefix and shows them.
            for (int i = 0; i < m_maxIndexColumns; i++)
            {
                GridColumn gcol = gridView1.Columns.Add();
                gcol.Caption = string.Format("Index {0}", i + 1);
                gcol.Name = "gcolIndex" + i.ToString();
                gcol.FieldName = gcol.Name;
                gcol.UnboundType = DevExpress.Data.UnboundColumnType.String;
                gcol.Visible = false;
                gcol.Tag = i;
            }

            // Docked at run time so that, when shown, the no-results panel covers the same area
            // the grid would use.
            panelNoResults.Dock = DockStyle.Fill;
        }

        public Dictionary<SearchFilterType, string> FixedSearchFilters {
            get { return m_fixedSearchFilters; }
        }

        /// <summary>
        /// Adds a filter control of the given type and fills its choices at once; MaskLine adds one
        /// control per keywording line chosen in a dialog, and cancelling that dialog adds none.
        /// </summary>
        public void AddFilter(SearchFilterType filterType)
        {
            // MaskLine filter requires multiple selection - handle separately
            if (filterType == SearchFilterType.MaskLine)
            {
                // The dialog is disposed when the block ends, after the selected lines have been
                // read from its main control.
                using (ModalDialog dlgMask = MaskFieldList.CreateModalDialog())
                {
                    if (dlgMask.ShowDialog() != DialogResult.OK) return;

                    MaskFieldList ctrl = (MaskFieldList)dlgMask.MainControl;
                    foreach (ELODocMaskLine mline in ctrl.SelectedLines)
                    {
                    SearchFilterControl sfc1 = new SearchFilterControl();
                    sfc1.Dock = DockStyle.Top;
                    sfc1.Type = filterType;
                    sfc1.ParentResultsControl = this;
                    sfc1.IndexFieldName = mline.Name;

                    panelFilters.Controls.Add(sfc1);
                    // With Dock Top, bringing a control to the front makes it dock last, so each
                    // new filter sits below the ones already in the auto-sizing filter panel.
                    sfc1.BringToFront();
                    PopulateFilters(sfc1);
                    }
                }
            }
            else
            {
                SearchFilterControl sfc = new SearchFilterControl();
                sfc.Dock = DockStyle.Top;
                sfc.Type = filterType;
                sfc.ParentResultsControl = this;

                panelFilters.Controls.Add(sfc);
                sfc.BringToFront();
                PopulateFilters(sfc);
            }
        }

        /// <summary>
        /// Re-reads the choice lists of all filter controls left in panelFilters so they reflect
        /// the filters still present.
        /// </summary>
        public void RemoveFilter(SearchFilterControl sfc)
        {
            PopulateFilters();
        }

        #region populate filters

        internal void PopulateFilters()
        {
            PopulateFilters(null);
        }

        /// <summary>
        /// Builds search options from the term box, the filter controls and the fixed filters; a
        /// filter whose field name equals that of sfcSkip is left out, so its own choice list is
        /// not narrowed by its current value.
        /// </summary>
        internal ELOFindOptions GetESearchFindOptions(SearchFilterControl sfcSkip)
        {
            ELOFindOptions es_find = new ELOFindOptions();
            // Null when building the full search, so every filter with a context term is included.
            string esFieldNameSkip = (sfcSkip != null ?
                ELOFindOptions.GetESearchFieldName(sfcSkip.Type):
                null);


            es_find.SearchMode = SearchMode.ESearch;
            es_find.SearchTerm = searchTermControl1.SearchTerm;
            es_find.FindStep = m_findStep;

            string[] searchIn = searchTermControl1.SearchIn;
            // The SearchIn names are looked up as public static fields of ESearchParamsC and their
            // values ORed into one flag set.
            ESearchSearchIn searchInValue = (ESearchSearchIn)0;
            foreach (string s in searchIn)
            {
                // Each name must match such a field exactly, because the field value is read and
                // cast to long right away.
                FieldInfo fi = typeof(EloixClient.IndexServer.esearch.ESearchParamsC).GetField(s, BindingFlags.Static | BindingFlags.GetField | BindingFlags.Public);
                long val = (long)fi.GetValue(null);
                searchInValue |= (ESearchSearchIn)(int)val;
            }

            // With no areas selected the search defaults to file names.
            if (searchInValue == (ESearchSearchIn)0)
                searchInValue = ESearchSearchIn.Filename;
            es_find.SearchIn = searchInValue;

            foreach (Control c in panelFilters.Controls)
            {
                if (c is SearchFilterControl)
                {
                    SearchFilterControl sfc = (SearchFilterControl)c;

                    string contextTerm = sfc.GetContextTerm();

                    if (contextTerm != null)
                    {
                        string esFieldName = ELOFindOptions.GetESearchFieldName(sfc.Type);

                        // Filters with no context term were already skipped, so an empty filter
                        // control adds nothing to the query.
                        if (!esFieldName.Equals(esFieldNameSkip))
                        {
                            // MaskLine values carry the line name before a '|' so
                            // TrySwitchToIxSearch can split them back into name and value; for
                            // example line INVNO with value 4711 becomes "INVNO|4711".
                            if (sfc.Type == SearchFilterType.MaskLine)
                                contextTerm = sfc.IndexFieldName + "|" + contextTerm;

                            es_find.ESearchFilters.Add(sfc.Type, contextTerm);
                        }
                    }

                }
            }

            // Added after the controls, so a filter control of the same type wins over the fixed
            // value.
            foreach (KeyValuePair<SearchFilterType, string> kvp in m_fixedSearchFilters)
            {
                if (!es_find.ESearchFilters.ContainsKey(kvp.Key))
                {
                    es_find.ESearchFilters.Add(kvp.Key, kvp.Value);
                }
            }

            return es_find;
        }

        /// <summary>
        /// With null every filter control is refreshed; otherwise only the given one, as AddFilter
        /// does for a newly added control.
        /// </summary>
        internal void PopulateFilters(SearchFilterControl sfcFocus)
        {
            foreach (Control c in panelFilters.Controls)
            {
                if (c is SearchFilterControl)
                {
                    // Controls other than SearchFilterControl in the panel are ignored.
                    if (c.Equals(sfcFocus) || sfcFocus == null)
                    {
                        SearchFilterControl sfc = (SearchFilterControl)c;

                        string eslistname = string.Empty;

                        string tdm_disp = "Name";
                        string tdm_val = "IDString";
                        object tds = null;

                        // Picks the field whose context terms are listed and, for user, type and
                        // mask filters, a lookup table that maps the stored ID to a display name;
                        // XDate and MaskLine get no table and show raw terms.
                        switch (sfc.Type)
                        {
                            case SearchFilterType.User:
                                eslistname = "sord.ownerid";
                                tdm_disp = "UserName";
                                tds = AppEngine.UserTable;
                                break;
                            case SearchFilterType.XDate:
                                eslistname = "sord.xdate";
                                break;
                            case SearchFilterType.Type:
                                eslistname = "sord.type";
                                tds = AppEngine.TypeTable;
                                break;
                            case SearchFilterType.Mask:
                                eslistname = "sord.mask";
                                tds = AppEngine.IXWrapperInterface.GetKeywordingFormNames2();
                                break;
                            case SearchFilterType.MaskLine:
                                eslistname = ELOFindOptions.GetESearchFieldName(sfc.Type, sfc.IndexFieldName);
                                break;
                        }

                        // Options built without this filter's own field, so its list shows the
                        // terms still possible under the other filters.
                        ELOFindOptions esfin_other = GetESearchFindOptions(sfc);
                        ELOContextTerm[] terms;
                        try
                        {
                            // At most 100 distinct terms are requested per filter.
                            terms = AppEngine.IXWrapperInterface.GetContextTerms(esfin_other,
                            eslistname, 100);
                        }
                        catch (Exception contextTermError) when (IsElasticUnavailable(contextTermError))
                        {
                            terms = null;
                        }

                        // Fallback for Elasticsearch document masks after an unavailable ES request:
                        // mask filters can still use configured mask names when IX context terms are empty.
                        if ((terms == null || terms.Length == 0) &&
                            sfc.Type == SearchFilterType.Mask &&
                            tds != null)
                        {
                            List<ELOContextTerm> fallbackTerms = new List<ELOContextTerm>();
                            // If the mask table is not an ELODocMaskName array the loop sees an
                            // empty array and the filter gets an empty list.
                            foreach (ELODocMaskName mn in tds as ELODocMaskName[] ?? new ELODocMaskName[0])
                            {
                                fallbackTerms.Add(new ELOContextTerm()
                                {
                                    Term = mn.IDString,
                                    DocNum = 0
                                });
                            }

                            terms = fallbackTerms.ToArray();
                        }

                        sfc.DataSource = terms;

                        // Display and value members are set only with a lookup table, so XDate and
                        // MaskLine filters keep whatever members they had.
                        if (tds != null)
                        {
                            sfc.TermDisplayMember = tdm_disp;
                            sfc.TermValueMember = tdm_val;
                            sfc.TermDataSource = tds;
                        }
                    }
                }
            }
        }
        #endregion populate filters

        #region search functions

        private void searchTermControl1_SearchButtonClicked(object sender, EventArgs e)
        {
            SetFindInfo(GetESearchFindOptions(null));
        }

        /// <summary>
        /// Starts a new search: closes the previous result, resets paging, runs the first page with
        /// a stopwatch and hands the timing to refreshFindResult for the status line.
        /// </summary>
        public void SetFindInfo(ELOFindOptions finfo)
        {
            // Closing first releases the previous result set on the index server before a new one
            // replaces it.
            if (m_findResult != null)
            {
                AppEngine.IXWrapperInterface.FindClose(m_findResult);
                m_findResult = null;
            }

            m_offsetIndex = 0;

            m_findInfo = finfo;

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            try
            {
                // If this fails for another reason, or the options cannot be turned into a
                // standard search, the exception filter lets the exception reach the caller.
                m_findResult = AppEngine.IXWrapperInterface.FindFirstSords(finfo);
            }
            catch (Exception esearchError) when (IsElasticUnavailable(esearchError) &&
                TrySwitchToIxSearch(finfo, out ELOFindOptions fallbackFindInfo))
            {
                // m_findInfo is replaced so CurrentFindInfo and the column setup in
                // refreshFindResult use the search that actually ran.
                m_findInfo = fallbackFindInfo;
                m_findResult = AppEngine.IXWrapperInterface.FindFirstSords(fallbackFindInfo);
            }

            sw.Stop();

            // Either the no-results panel or the grid is visible, never both.
            if (m_findResult.Nodes == null || m_findResult.Nodes.Count == 0)
            {
                panelNoResults.Visible = true;
                gridControl1.Visible = false;
            }
            else
            {
                panelNoResults.Visible = false;
                gridControl1.Visible = true;
            }

            // Direction 0 only sets up columns and binds the page already fetched, so the passed
            // stopwatch already holds the search time.
            refreshFindResult(0, sw);
        }

        /// <summary>
        /// Walks the exception and all inner exceptions and returns true when any message contains
        /// either unavailability marker, ignoring case.
        /// </summary>
        private static bool IsElasticUnavailable(Exception ex)
        {
            for (Exception current = ex; current != null; current = current.InnerException)
            {
                string message = current.Message ?? string.Empty;

                if (message.IndexOf("Elasticsearch is not available", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    message.IndexOf("ELOIX:2003", StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Converts ESearch options into a standard index search; returns false for null or
        /// non-ESearch options, otherwise true even if no filter could be carried over.
        /// </summary>
        private static bool TrySwitchToIxSearch(ELOFindOptions source, out ELOFindOptions fallback)
        {
            fallback = null;

            if (source == null || source.SearchMode != SearchMode.ESearch)
                return false;

            fallback = new ELOFindOptions();
            fallback.SearchMode = SearchMode.Standard;
            // A blank term or a lone "*" becomes an empty short name.
            fallback.ShortName = NormalizeIxSearchTerm(source.SearchTerm);
            fallback.MaskIDList = source.GetAllMaskIds();
            fallback.IncludeDocuments = source.IncludeDocuments;
            fallback.IncludeFolders = source.IncludeFolders;
            fallback.MaxItems = source.MaxItems;
            fallback.SortOrder = Sysworx.Runtime.Wrappers.ELOIndexServerBS.SortOrder.Default;

            // Type and MaskLine filters are mapped; any other filter type, such as user or date,
            // has no counterpart here and is dropped.
            foreach (KeyValuePair<SearchFilterType, string> kvp in source.ESearchFilters)
            {
                // mask ids are already taken over via MaskIDList
                if (kvp.Key == SearchFilterType.Mask)
                    continue;

                if (kvp.Key == SearchFilterType.Type)
                {
                    int typeId;
                    if (int.TryParse(kvp.Value, out typeId))
                        fallback.TypeID = typeId;
                }
                else if (kvp.Key == SearchFilterType.MaskLine)
                {
                    // Splits only at the first '|', so "INVNO|4711|A" gives line INVNO and value
                    // "4711|A"; a value without '|' is skipped.
                    string[] parts = (kvp.Value ?? string.Empty).Split(new char[] { '|' }, 2);
                    if (parts.Length == 2)
                        fallback.SetKeyCriteria(parts[0], parts[1]);
                }
            }

            return true;
        }

        /// <summary>
        /// Maps null, whitespace and "*" to an empty string; any other term is returned unchanged.
        /// </summary>
        private static string NormalizeIxSearchTerm(string term)
        {
            if (string.IsNullOrWhiteSpace(term) || term == "*")
                return string.Empty;

            return term;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ELOFindOptions CurrentFindInfo
        {
            get
            {
                return m_findInfo;
            }
        }
        #endregion search functions


        private void refreshFindResult(int direction)
        {
            refreshFindResult(direction, null);
        }

        /// <summary>
        /// Collects mask IDs from filters directly under a top-level AND or OR operator on the mask
        /// or mask-lines field, taking int or string values as text; nested operators are not
        /// searched.
        /// </summary>
        private void getMaskIdsFromEsearch(esearch.FindByESearch es, List<string> maskIds)
        {
            query.AndOperator op_and = es.searchParams.queryOperator as query.AndOperator;
            query.OrOperator op_or = es.searchParams.queryOperator as query.OrOperator;
            IList<query.QueryObject> qo_list = null;

            if (op_and != null)
            {
                qo_list = op_and.queryObjectList;
            }
            else if (op_or != null)
            {
                qo_list = op_or.queryObjectList;
            }

            if (qo_list != null)
            {
                foreach (query.QueryObject qo in qo_list)
                {
                    query.QueryFilter qf = qo as query.QueryFilter;

                    if (qf.searchField == query.SearchFieldE.mask || qf.searchField == query.SearchFieldE.maskLines)
                    {
                        if (qf.value is query.data.IntSingleValue)
                            maskIds.Add(((query.data.IntSingleValue)qf.value).value.ToString());
                        else if (qf.value is query.data.StringSingleValue)
                            maskIds.Add(((query.data.StringSingleValue)qf.value).value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Direction 0 prepares columns for a new result; +1 or -1 moves one page and fetches it;
        /// either way the grid is rebound and the paging buttons and status line are refreshed.
        /// </summary>
        private void refreshFindResult(int direction, System.Diagnostics.Stopwatch sw)
        {
            bool stopWatchCreated = false;

            // Reset column headers to defaults first
            if (direction == 0)
            {
                // Keyword captions and types can only come from a mask when the search targets
                // exactly one mask; with none or several, no mask is read.
                string singleMaskId = string.Empty;
                string[] maskIds = m_findInfo.GetAllMaskIds();
                if (maskIds.Length == 1) singleMaskId = maskIds[0];

                ELODocMask lineSource = null;
                if (!string.IsNullOrEmpty(singleMaskId))
                {
                    lineSource = AppEngine.IXWrapperInterface.MaskCache[singleMaskId];
                }

                foreach (GridColumn gcol in gridView1.Columns)
                {
                    // Only the added index columns are touched; the designer columns keep their
                    // fixed captions.
                    if (gcol.Name.StartsWith("gcolIndex")){
                        int index = (int)gcol.Tag;

                        ELODocMaskLine line = null;
                        if (lineSource != null) line = lineSource.Lines.GetByIndex(index);

                        if (line != null)
                        {
                            gcol.Visible = true;
                            gcol.Caption = line.Caption;

                            // Lines of type 3004 get a DateTime column, which makes the unbound
                            // data handler convert their stored ISO text into dates.
                            if (line.Type == 3004)
                                gcol.UnboundType = UnboundColumnType.DateTime;
                            else
                                gcol.UnboundType = UnboundColumnType.String;
                        }
                        else
                        {
                            // Without a matching mask line the column is still shown as text and
                            // its caption is left as it is.
                            gcol.UnboundType = UnboundColumnType.String;
                            gcol.Visible = true;
                        }
                    }
                }
            }

            // A missing stopwatch means this is a paging call, so only the page fetch is timed
            // here.
            if (sw == null)
            {
                sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                stopWatchCreated = true;
            }

            if (direction != 0)
            {
                // For example offset 100 with step 100 becomes 200 going forward or 0 going back.
                m_offsetIndex = m_offsetIndex + m_findStep * direction;
                try
                {
                    m_findResult = AppEngine.IXWrapperInterface.FindNextSords(m_findResult, m_offsetIndex, m_findStep);
                }
                catch (Exception)
                {
                    XtraMessageBox.Show("Fehler beim Laden des Suchergebnisses. Führen Sie die Suche erneut aus.", "PROBLEM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // A stopwatch passed in was already stopped by SetFindInfo.
            if (stopWatchCreated) sw.Stop();

            gridView1.ClearSelection();

            // Detaching/Attaching data source is necessary
            //for grid control to refresh index column names
            gridControl1.DataSource = null;
            // Nodes come from the current result page; the earlier detach forces the grid to
            // rebuild its columns.
            gridControl1.DataSource = m_findResult.Nodes;

            // Back is enabled only past the first page; forward only when the server reports more
            // results.
            cmdBackward.Enabled = (m_offsetIndex > 0);
            cmdForward.Enabled = m_findResult.MoreResults;

            // Offset 100 with 37 rows shows "Ergebnis 101 bis 137".
            int currentLast = m_offsetIndex + m_findResult.Nodes.Count;
            lblSearchStatus.Text = string.Format("Ergebnis {0} bis {1}", m_offsetIndex + 1, currentLast);

            // When more results exist, the status adds the server's estimate if it is positive,
            // otherwise a lower bound such as " > 200".
            if (m_findResult.MoreResults)
            {
                if (m_findResult.EstimatedCount > 0)
                {
                    lblSearchStatus.Text += " von " + m_findResult.EstimatedCount;
                }
                else
                {
                    lblSearchStatus.Text += " > " + currentLast;
                }
            }

            // The time covers the first search or the page fetch, in milliseconds.
            lblSearchStatus.Text += " (" + sw.ElapsedMilliseconds + " msecs)";
        }

        #region event handlers

        /// <summary>
        /// Supplies values for all unbound columns: keyword values for index columns, and the
        /// external or insert date for the two date columns.
        /// </summary>
        private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                ELORepositoryNode rnode = (ELORepositoryNode)e.Row;

                if (e.Column.FieldName.StartsWith("gcolIndex"))
                {
                    string colvalue = null;
                    // The Tag set in the constructor is the keyword position; a missing key gives
                    // null, shown as an empty cell.
                    int index = (int)e.Column.Tag;
                    ELOObjectKey key = rnode.Keys.GetByIndex(index);
                    if (key != null)
                        colvalue = key.Value;

                    if (e.Column.UnboundType == UnboundColumnType.DateTime)
                    {
                        e.Value = ELOTools.ConvertISODate(colvalue);
                    }
                    else
                    {
                        e.Value = colvalue;
                    }
                }
                else
                {
                    DateTime ndate;

                    // "gcolXDateIso" lowercased contains "xdate" and gets the external date;
                    // "gcolIDateIso" does not and gets the insert date.
                    if (e.Column.FieldName.ToLower().Contains("xdate"))
                        ndate = rnode.ExternalDate;
                    else
                        ndate = rnode.InsertDate;
                    
                    // DateTime.MinValue and MaxValue mean no date and are shown as empty cells.
                    if (ndate != DateTime.MinValue && ndate != DateTime.MaxValue)
                    {
                        e.Value = ndate;
                    }
                    else
                    {
                        e.Value = null;
                    }
                }
            }
        }

        #endregion event handlers

        #region IRepositoryExplorer Members

        /// <summary>
        /// Empty when no row is focused; otherwise the focused row's value for the field "name".
        /// </summary>
        public string FileName
        {
            get 
            {
                string fname = string.Empty;

                if (gridView1.GetFocusedRow() != null)
                {
                    fname = (string)gridView1.GetFocusedRowCellValue("name");
                }

                return fname;
            }
        }

        public void Delete()
        {
        }

        public void NewFolder()
        {
            
        }

        public bool SupportsAction(ExplorerActions action)
        {
            return this.SupportedActions.HasFlag(action);
        }

        /// <summary>
        /// RemoteFS is always reported; node actions are added only while m_repNode is set by
        /// gridView1_FocusedRowChanged.
        /// </summary>
        public ExplorerActions SupportedActions
        {
            get { 
                ExplorerActions actions = ExplorerActions.RemoteFS;

                if (m_repNode != null)
                { 
                    actions |= ExplorerActions.KeywordingForm | ExplorerActions.ViewRepositoryNodeProperties | ExplorerActions.OpenNode | ExplorerActions.ExportToFs; }
                return actions;
            }
        }

        public event ItemEventHandler QueryUnloadItem;
        public event ItemEventHandler SelectedItemChanged;

        /// <summary>
        /// Re-reads each selected row from the index server by its GUID, so callers get fresh nodes
        /// instead of the grid rows; rows that are not Sord objects are skipped.
        /// </summary>
        public ELORepositoryNode[] GetSelectedNodes()
        {
            List<ELORepositoryNode> selectedNodes = new List<ELORepositoryNode>();

            foreach (int index in gridView1.GetSelectedRows())
            {
                ELORepositoryNode rNode = gridView1.GetRow(index) as ELORepositoryNode;
                // An ELORepositoryNode row is also taken as its Sord, so both row kinds are read
                // by GUID the same way.
                Sord sord = gridView1.GetRow(index) as Sord;
                if (rNode != null)
                    sord = rNode;
                if (sord != null)
                {
                    ELORepositoryNode repNode = AppEngine.IXWrapperInterface.ReadNode(sord.guid.ToString(), ReadNodeFlags.None);
                    selectedNodes.Add(repNode);
                }
            }

            return selectedNodes.ToArray();
        }

        /// <summary>
        /// Reads the focused node from the server and raises SelectedItemChanged only when there is
        /// a subscriber; otherwise SelectedNode stays null.
        /// </summary>
        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (SelectedItemChanged != null)
            {
                ELORepositoryNode rNode = gridView1.GetFocusedRow() as ELORepositoryNode;
                
                if (rNode != null)
                {
                    ELORepositoryNode repNode = AppEngine.IXWrapperInterface.ReadNode(rNode.GUID, ReadNodeFlags.None);
                    m_repNode = repNode;
                    SelectedItemChanged(this, repNode);
                }
                else
                {
                    m_repNode = null;
                }
            }
            else
            {
                m_repNode = null;
            }
        }

        public string GetArcPath()
        {
            return GetArcPath(" // ");
        }

        public string GetArcPath(string delimiter)
        {
            return string.Empty;
        }

        public ELORepositoryNode SelectedNode
        {
            get { return m_repNode; }
        }

        public int SelectedCount
        {
            get { return gridView1.SelectedRowsCount; }
        }

        public int RowCount
        {
            get { return gridView1.RowCount; }
        }
        #endregion

        /// <summary>
        /// Any key released while a row is focused opens the keywording form for that row, if a
        /// form provider is set.
        /// </summary>
        private void gridView1_KeyUp(object sender, KeyEventArgs e)
        {
            if (gridView1.GetFocusedRow() != null)
            {
                if (AppEngine.KeywordingFormProvider != null)
                {
                    IKeywordingForm kwDialog = AppEngine.KeywordingFormProvider.GetInstance();

                    // These flags load IDs, form, keywords, ACL, mask properties and note header,
                    // which the plain reads elsewhere in this control do not request.
                    ReadNodeFlags readFlags = ReadNodeFlags.GetIds | ReadNodeFlags.GetFormAndKeywords | ReadNodeFlags.GetAclItems | ReadNodeFlags.GetMaskProperties | ReadNodeFlags.GetKeywords | ReadNodeFlags.GetNoteHd;
                    // This reads the focused row's node, so it works whether or not
                    // SelectedItemChanged has a subscriber.
                    ELORepositoryNode repNode =
                        AppEngine.IXWrapperInterface.ReadNode(((ELORepositoryNode)gridView1.GetFocusedRow()).GUID, readFlags);

                    kwDialog.DataSource = repNode;

                    kwDialog.Show();
                }
            }
        }

        /// <summary>
        /// Paging buttons move one page of m_findStep rows forward or back from the current offset.
        /// </summary>
        private void cmdForward_Click(object sender, EventArgs e)
        {
            refreshFindResult(1);
        }

        private void cmdBackward_Click(object sender, EventArgs e)
        {
            refreshFindResult(-1);
        }

        public void ExportToHtml()
        {
            exportInternal(".html");
        }

        public void ExportToExcel()
        {
            exportInternal(".xlsx");
        }

        /// <summary>
        /// Asks for a file name and writes the grid's rows and columns; ".html" is matched ignoring
        /// case and any other extension is written as XLSX.
        /// </summary>
        private void exportInternal(string ext)
        {
            // The default name is "eloSearch_" plus the current time down to seconds and the
            // extension.
            string defFileName = string.Format("eloSearch_{0:yyyyMMddHHmmss}{1}", DateTime.Now, ext);

            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.FileName = defFileName;

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    if (string.Compare(ext, ".html", true) == 0)
                        gridView1.ExportToHtml(sfd.FileName);
                    else
                        gridView1.ExportToXlsx(sfd.FileName);

                    XtraMessageBox.Show("Export der Suchergebnisse erfolgreich!", "INFO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

    }
}
