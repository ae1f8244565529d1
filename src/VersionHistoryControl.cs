/*
 * Shows an object's history in two linked grids: the upper one is bound through DataSource, and
 * focusing one of its ELOSordHistory rows loads that entry's history keys into the lower one. The
 * lower grid's field-name column is unbound and filled on request, turning a few internal key
 * names into readable German captions.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EloixClient.IndexServer;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Data;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace ECMCommander.UI {
    public partial class VersionHistoryControl : XtraUserControl {
        public VersionHistoryControl() {
            InitializeComponent();
        }

        #region properties
        /// <summary>
        /// Hidden from the designer because the list is assigned at runtime.
        /// </summary>
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public object DataSource {
            get {
                return gcSordHistory.DataSource;
            }
            set {
                gcSordHistory.DataSource = value;
            }
        }
        #endregion


        #region eventhandler
        private void gvSordHistory_FocusedRowChanged( object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e ) {
            object obj = gvSordHistory.GetRow( e.FocusedRowHandle );
            // Any other row type, or no focused row, empties the key grid so it never shows keys
            // of a previous row.
            if ( obj is ELOSordHistory ) {
                ELOSordHistory history = (ELOSordHistory)obj;
                gcHistKeys.DataSource = history.InnerHistory.histKeys;
            } else {
                gcHistKeys.DataSource = null;
            }
        }

        private void gvSordKeys_CustomUnboundColumnData( object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e ) {
            // Only the unbound name column is supplied here; the value column is bound to keyData.
            if ( e.Column.Name == "gcolKeyName" ) {
                if ( e.IsGetData ) {
                    SordHistKey shk = (SordHistKey)e.Row;
                    string skey = Convert.ToString( shk.keyName );
                    // Keys numbered 50 or lower keep their names; above 50, four internal names
                    // get captions, e.g. "MNAME" becomes "Maske", and any other name is shown
                    // unchanged.
                    if ( shk.keyNo > 50 ) {
                        switch ( skey ) {
                            case "DOCDATE":
                                skey = "Dok.Datum";
                                break;
                            case "MNAME":
                                skey = "Maske";
                                break;
                            case "OBJSHORT":
                                skey = "Kurztext";
                                break;
                            case "ELO_FNAME":
                                skey = "Dateiname";
                                break;
                        }
                    }
                    e.Value = skey;
                }
            }
        }
        #endregion

    }
}
