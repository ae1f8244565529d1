/*
 * Provides the search box: a text field, a Search button that raises SearchButtonClicked (also on
 * Enter), and a drop-down menu of fields to search in. The menu is built by reflection from the
 * public static long fields of ESearchParamsC, each item named after its field, and SearchIn hands
 * back the names of the ticked items for the caller to resolve. NAME, DESC and FILENAME start
 * ticked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ECMCommander.UI
{
    public class SearchTermControl : XtraUserControl
    {
        public event EventHandler SearchButtonClicked;

        /// <summary>
        /// Captions for known field names; any other field shows its own name.
        /// </summary>
        private static readonly Dictionary<string, string> s_captions = new Dictionary<string, string>()
        {
            { "NAME", "Kurzbezeichnung" },
            { "DESC", "Zusatztext" },
            { "FILENAME", "Dateiname" },
            { "FULLTEXT", "Volltext" },
            { "KEYWORDS", "Indexfelder" },
            { "VERSIONCOMMENT", "Versionskommentar" },
            { "ALL", "Alles" },
        };
        private static readonly string[] s_defaultSearchIn = new string[] { "NAME", "DESC", "FILENAME" };

        private TextBox m_txtTerm;
        private Button m_cmdSearchIn;
        private Button m_cmdSearch;
        private ContextMenuStrip m_menuSearchIn;

        public SearchTermControl()
        {
            m_txtTerm = new TextBox();
            m_txtTerm.Dock = DockStyle.Fill;
            m_txtTerm.KeyDown += new KeyEventHandler(m_txtTerm_KeyDown);

            m_menuSearchIn = new ContextMenuStrip();
            // The menu stays open while search-in fields are ticked.
            m_menuSearchIn.Closing += (sender, e) =>
            {
                if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked) e.Cancel = true;
            };

            // Each search-in choice is named after a field of ESearchParamsC; the search reads the
            // field's value by that name.
            foreach (FieldInfo fi in typeof(EloixClient.IndexServer.esearch.ESearchParamsC).GetFields(BindingFlags.Static | BindingFlags.Public))
            {
                // Only long fields become choices; fields of any other type are skipped.
                if (fi.FieldType != typeof(long)) continue;

                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Name = fi.Name;
                item.Text = s_captions.ContainsKey(fi.Name) ? s_captions[fi.Name] : fi.Name;
                item.CheckOnClick = true;
                item.Checked = Array.IndexOf(s_defaultSearchIn, fi.Name) >= 0;
                m_menuSearchIn.Items.Add(item);
            }

            m_cmdSearchIn = new Button();
            m_cmdSearchIn.Dock = DockStyle.Right;
            m_cmdSearchIn.Width = 90;
            m_cmdSearchIn.Text = "Suchen in ▾";
            // Opens the menu directly below the button's lower-left corner.
            m_cmdSearchIn.Click += (sender, e) => m_menuSearchIn.Show(m_cmdSearchIn, new Point(0, m_cmdSearchIn.Height));

            m_cmdSearch = new Button();
            m_cmdSearch.Dock = DockStyle.Right;
            m_cmdSearch.Width = 75;
            m_cmdSearch.Text = "Suchen";
            m_cmdSearch.Click += (sender, e) => onSearchButtonClicked();

            // The Fill text box is added first so it is docked last and gets the space the two
            // Right buttons leave; m_cmdSearch, added last, sits at the far right.
            Controls.Add(m_txtTerm);
            Controls.Add(m_cmdSearchIn);
            Controls.Add(m_cmdSearch);

            Size = new Size(400, 28);
        }

        /// <summary>
        /// The search term; "" or "*" finds everything.
        /// </summary>
        public string SearchTerm
        {
            // Trimmed, so a term of only spaces counts as empty.
            get { return m_txtTerm.Text.Trim(); }
        }

        /// <summary>
        /// The names of the ticked ESearchParamsC fields.
        /// </summary>
        public string[] SearchIn
        {
            get
            {
                List<string> names = new List<string>();
                foreach (ToolStripMenuItem item in m_menuSearchIn.Items)
                {
                    if (item.Checked) names.Add(item.Name);
                }
                return names.ToArray();
            }
        }

        private void m_txtTerm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Suppressed so the text box does not also process the Enter key after the search
                // is raised.
                e.SuppressKeyPress = true;
                onSearchButtonClicked();
            }
        }

        private void onSearchButtonClicked()
        {
            if (SearchButtonClicked != null) SearchButtonClicked(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // The menu is not in Controls, so base.Dispose does not reach it.
            if (disposing) m_menuSearchIn.Dispose();
            base.Dispose(disposing);
        }
    }
}
