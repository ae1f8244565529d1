/*
 * Shows one or more selected users as a read-only, comma-separated line of names, with a button
 * that opens a UserDialog for choosing them. The selection is held in two arrays, user infos and
 * user IDs, and every setter and the dialog replace both before calling refreshDisplay to rewrite
 * the text box. The ID and name setters resolve their input through
 * AppEngine.IXWrapperInterface.GetUserInfos. UserChanged is raised only after a confirmed dialog
 * or a Backspace/Delete clear, never by the property setters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using ECMCommander.Interfaces;

namespace ECMCommander.UI {
    public partial class UserSelectControl : UserControl {

        #region overrides
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);

            // Keeps the control exactly one text-box row tall whatever height a layout asks for,
            // and stretches the button to the same height so the two line up.
            this.Size = new Size(this.Size.Width, txtUserName.Height); 
            cmdUserSelect.Size = new Size(cmdUserSelect.Width, txtUserName.Height); 
        }
        #endregion 


        #region membervariables
        /// <summary>
        /// Together with m_userIDList this is the whole selection state; null in either means
        /// nothing is selected.
        /// </summary>
        ELOUserInfo[] m_userInfo = null;
        int[] m_userIDList = null;
        #endregion

        #region properties


        /// <summary>
        /// Shown in the designer and copied into the UserDialog on each button click; it has no
        /// other effect here.
        /// </summary>
        [Browsable( true )]
        public bool MultiSelect {
            get {
                return m_multiSelect;
            }
            set {
                m_multiSelect = value;
            }
        }
        private bool m_multiSelect = false;


        [Browsable( true )]
        public string[] GroupFilter {
            get {
                return m_groupFilter;
            }
            set {
                m_groupFilter = value;
            }
        }
        private string[] m_groupFilter = null;


        [Browsable( true )]
        public bool ShowSelectionWindow {
            get {
                return m_showSelectionWindow;
            }
            set {
                m_showSelectionWindow = value;
            }
        }


        private bool m_showSelectionWindow = false;


        [Browsable( true )]
        public bool SuppressEverybody {
            get {
                return m_suppressEverybody;
            }
            set {
                m_suppressEverybody = value;
            }
        }
        private bool m_suppressEverybody = false;


        [Browsable( true )]
        public bool SuppressLockedUsers {
            get {
                return m_suppressLockedUsers;
            }
            set {
                m_suppressLockedUsers = value;
            }
        }
        /// <summary>
        /// Unlike the other suppress flags this one starts out true, so locked users are filtered
        /// unless a form turns it off.
        /// </summary>
        private bool m_suppressLockedUsers = true;


        [Browsable( true )]
        public bool SuppressOwnName {
            get {
                return m_suppressOwnName;
            }
            set {
                m_suppressOwnName = value;
            }
        }
        private bool m_suppressOwnName = false;

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public ELOUserInfo UserInfo {
            get {
                // Returns the first selected user, or null both when nothing is selected and when
                // the array is empty.
                return ( m_userInfo == null || m_userInfo.Length == 0 ) ? null : m_userInfo[0];
            }
            set {
                // null clears the selection.
                m_userInfo = value == null ? null : new ELOUserInfo[] { value };
                // Taking the ID from the same object keeps the two arrays consistent without a
                // server lookup.
                m_userIDList = value == null ? null : new int[] { value.ID };
                refreshDisplay();
            }
        }
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public ELOUserInfo[] UserInfos {
            get {
                return m_userInfo;
            }
        }

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public int UserID {
            // -1 is the "no selection" value; the setter below treats any negative value the same
            // way.
            get {
                return ( m_userIDList == null || m_userIDList.Length == 0) ? -1 : m_userIDList[0];
            }
            set {
                // Routing through UserIDList means a single ID still triggers the server lookup
                // and the display refresh.
                if ( value >= 0 ) {
                    UserIDList = new int[] { value };
                } else
                    UserIDList = null;
            }
        }
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public int[] UserIDList {
            get {
                return m_userIDList;
            }
            set {
                try {
                    m_userIDList = value;
                    if ( value != null ) {
                        string[] users = new string[value.Length];
                        for ( int i = 0; i < value.Length; i++ )
                            users[i] = value[i].ToString();
                        // The IDs are sent as strings, so for [5, 12] the lookup receives "5" and
                        // "12".
                        var userInfos = AppEngine.IXWrapperInterface.GetUserInfos( users, true );
                        // m_userIDList keeps the caller's array as given, while this array holds
                        // whatever the lookup returned.
                        m_userInfo = userInfos.ToArray();
                    } else
                        m_userInfo = null;
                } catch ( Exception ) {
                    // A failed lookup clears the selection, so ids and names stay parallel, and
                    // the caller learns of the failure.
                    m_userIDList = null;
                    m_userInfo = null;
                    throw;
                } finally {
                    // Runs on failure too, so after a failed lookup the text box is emptied along
                    // with the cleared selection.
                    refreshDisplay();
                }
            }
        }

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public string[] UserNameList {
            get {
                // Never returns null: with no selection the caller gets an empty array.
                string[] d = new string[0];
                if ( m_userInfo != null && m_userInfo.Length > 0 ) {
                    d = new string[m_userInfo.Length];
                    for ( int i = 0; i < d.Length; i++ ) {
                        d[i] = m_userInfo[i].UserName;
                    }
                }
                return d;
            }
            set {
                if ( value == null ) {
                    m_userIDList = null;
                    m_userInfo = null;
                } else {
                    // With no try block here, a failing lookup leaves the previous selection and
                    // display untouched and the exception goes to the caller.
                    var userInfos = AppEngine.IXWrapperInterface.GetUserInfos( value, true );
                    // IDs are rebuilt from the returned infos, so the two arrays line up one to
                    // one even if some names were not found.
                    m_userIDList = new int[userInfos.Count];
                    m_userInfo = userInfos.ToArray();
                    for ( int i = 0; i < m_userInfo.Length; i++ ) {
                        m_userIDList[i] = m_userInfo[i].ID;
                    }
                }
                refreshDisplay();
            }
        }
        #endregion

        #region events
        public event EventHandler UserChanged;
        #endregion

        #region constructor
        public UserSelectControl() {
            InitializeComponent();
        }
        #endregion

        #region eventhandling
        /// <summary>
        /// Hands the current settings and selection to the dialog; only on OK does the selection
        /// change and UserChanged fire, so Cancel leaves everything as it was.
        /// </summary>
        private void cmdUserSelect_Click( object sender, EventArgs e ) {
            using ( UserDialog ud = new UserDialog() ) {
                ud.GroupFilter = m_groupFilter;
                ud.MultiSelect = m_multiSelect;
                ud.SuppressEverybody = m_suppressEverybody;
                ud.SuppressLockedUsers = m_suppressLockedUsers;
                ud.SuppressOwnName = m_suppressOwnName;
                ud.ShowSelectionWindow = m_showSelectionWindow;
                // Both arrays are passed so the dialog can start with the current users already
                // selected.
                ud.UserIDList = m_userIDList;
                ud.UserInfoList = m_userInfo;
                if ( ud.ShowDialog() == DialogResult.OK ) {
                    m_userIDList = ud.UserIDList;
                    m_userInfo = ud.UserInfoList;
                    refreshDisplay();
                    if ( UserChanged != null )
                        UserChanged( this, new EventArgs() );
                }
            }
        }

        /// <summary>
        /// Builds the text from the infos only; user infos with UserName "x" and "y" show as "x,
        /// y", and a null selection shows as an empty box.
        /// </summary>
        private void refreshDisplay() {
            string display = string.Empty;
            if ( m_userInfo != null ) {
                string[] un = new string[m_userInfo.Length];
                for( int i = 0; i < un.Length; i++ ) {
                    un[i] = m_userInfo[i].UserName;
                }
                display = string.Join( ", ", un );
            }            
            txtUserName.Text = display;
        }

        /// <summary>
        /// Selecting all text on focus makes the whole selection visibly the target of the
        /// Backspace/Delete clear below.
        /// </summary>
        private void txtUserName_Enter( object sender, EventArgs e ) {
            txtUserName.SelectAll();
        }

        /// <summary>
        /// The text box is read-only, so these keys act on the selection rather than on the text.
        /// </summary>
        private void txtUserName_KeyUp( object sender, KeyEventArgs e ) {
            if ( e.KeyCode == Keys.F2 ) {

                // F2 takes the same path as a button click, dialog settings and UserChanged
                // included.
                cmdUserSelect_Click( cmdUserSelect, e );

            } else if ( e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete ) {

                // Clears both arrays together, so UserID becomes -1 and UserNameList an empty
                // array before listeners are told.
                m_userIDList = null;
                m_userInfo = null;
                refreshDisplay();
                if ( UserChanged != null )
                    UserChanged( this, new EventArgs() );

            }
        }
        #endregion

    }
}
