/*
 * Shows one search filter row: a caption for the filter kind, a drop-down of context terms with
 * their document counts, and a remove button. DataSource fills the drop-down, optionally
 * translating each term through TermDataSource, and the first entry carries a null term that means
 * no restriction. Choosing a term stores it in m_selectedTerm, has ParentResultsControl rebuild
 * its filters and then searches again; m_updating keeps the refill itself from counting as a user
 * choice. Removing the row unregisters it from ParentResultsControl and searches again only if it
 * had a term.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace ECMCommander.UI
{
    public class SearchFilterControl : XtraUserControl
    {
        private Label m_lblCaption;
        private ComboBox m_cmbTerms;
        private Button m_cmdRemove;

        /// <summary>
        /// The caption starts as the User kind; setting Type or IndexFieldName recomputes it.
        /// </summary>
        private SearchFilterType m_type = SearchFilterType.User;
        private string m_indexFieldName = null;
        private ELOContextTerm[] m_dataSource = null;
        private object m_termDataSource = null;
        private string m_termDisplayMember = null;
        private string m_termValueMember = null;
        /// <summary>
        /// Survives every refill of the drop-down; null stands for the '(alle)' entry, that is, no
        /// filter.
        /// </summary>
        private string m_selectedTerm = null;
        /// <summary>
        /// True while fillTerms rebuilds the items, so the selection changes the rebuild causes are
        /// ignored by m_cmbTerms_SelectedIndexChanged.
        /// </summary>
        private bool m_updating = false;

        public SearchFilterControl()
        {
            m_lblCaption = new Label();
            m_lblCaption.Dock = DockStyle.Left;
            m_lblCaption.Width = 130;
            m_lblCaption.TextAlign = ContentAlignment.MiddleLeft;

            m_cmbTerms = new ComboBox();
            m_cmbTerms.Dock = DockStyle.Fill;
            m_cmbTerms.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cmbTerms.SelectedIndexChanged += new EventHandler(m_cmbTerms_SelectedIndexChanged);

            m_cmdRemove = new Button();
            m_cmdRemove.Dock = DockStyle.Right;
            m_cmdRemove.Width = 28;
            m_cmdRemove.Text = "X";
            m_cmdRemove.Click += new EventHandler(m_cmdRemove_Click);

            // Docking lays out the last added control first, so the Left label and the Right
            // button take their widths before the Fill combo box, added first, gets the remaining
            // space.
            Controls.Add(m_cmbTerms);
            Controls.Add(m_cmdRemove);
            Controls.Add(m_lblCaption);

            Padding = new Padding(2);
            Height = 28;

            // With no data source yet, fillTerms leaves only the '(alle)' entry, selected.
            updateCaption();
            fillTerms();
        }

        public SearchFilterType Type
        {
            get { return m_type; }
            set { m_type = value; updateCaption(); }
        }

        public string IndexFieldName
        {
            get { return m_indexFieldName; }
            set { m_indexFieldName = value; updateCaption(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SearchResultsControl ParentResultsControl { get; set; }

        /// <summary>
        /// The context terms with their document counts.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ELOContextTerm[] DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; fillTerms(); }
        }

        /// <summary>
        /// Optional list (users, types, masks) that translates a term: the element whose
        /// TermValueMember equals the term is shown by its TermDisplayMember.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object TermDataSource
        {
            get { return m_termDataSource; }
            set { m_termDataSource = value; fillTerms(); }
        }

        /// <summary>
        /// Neither member name refills the drop-down, so both must be set before TermDataSource or
        /// DataSource for the translation to show.
        /// </summary>
        public string TermDisplayMember
        {
            get { return m_termDisplayMember; }
            set { m_termDisplayMember = value; }
        }

        public string TermValueMember
        {
            get { return m_termValueMember; }
            set { m_termValueMember = value; }
        }

        /// <summary>
        /// The chosen term, or null when no term is chosen.
        /// </summary>
        public string GetContextTerm()
        {
            return m_selectedTerm;
        }

        private void updateCaption()
        {
            switch (m_type)
            {
                case SearchFilterType.User:
                    m_lblCaption.Text = "Besitzer";
                    break;
                case SearchFilterType.XDate:
                    m_lblCaption.Text = "Dokumentdatum";
                    break;
                case SearchFilterType.Type:
                    m_lblCaption.Text = "Typ";
                    break;
                case SearchFilterType.Mask:
                    m_lblCaption.Text = "Maske";
                    break;
                case SearchFilterType.MaskLine:
                    // Only this kind shows the field name, so IndexFieldName matters only for
                    // MaskLine filters.
                    m_lblCaption.Text = "Feld " + m_indexFieldName;
                    break;
                default:
                    m_lblCaption.Text = m_type.ToString();
                    break;
            }
        }

        private void fillTerms()
        {
            m_updating = true;
            try
            {
                m_cmbTerms.BeginUpdate();
                m_cmbTerms.Items.Clear();
                // Index 0 always holds the entry with a null term; selecting it clears the filter.
                m_cmbTerms.Items.Add(new TermItem(null, "(alle)"));

                TermItem selected = null;
                if (m_dataSource != null)
                {
                    foreach (ELOContextTerm ct in m_dataSource)
                    {
                        // Example: term 'A' with DocNum 3 and no translation is shown as 'A (3)'.
                        TermItem item = new TermItem(ct.Term, string.Format("{0} ({1})", getDisplayText(ct.Term), ct.DocNum));
                        m_cmbTerms.Items.Add(item);
                        if (m_selectedTerm != null && m_selectedTerm == ct.Term) selected = item;
                    }
                }

                // A chosen term that the new list lacks stays chosen, so the filter keeps applying.
                if (m_selectedTerm != null && selected == null)
                {
                    // It is listed with a count of 0, for example 'A (0)'.
                    selected = new TermItem(m_selectedTerm, string.Format("{0} (0)", getDisplayText(m_selectedTerm)));
                    m_cmbTerms.Items.Add(selected);
                }

                // Setting the selection fires SelectedIndexChanged, which m_updating turns into a
                // no-op here.
                if (selected != null) m_cmbTerms.SelectedItem = selected;
                else m_cmbTerms.SelectedIndex = 0;
            }
            finally
            {
                m_cmbTerms.EndUpdate();
                m_updating = false;
            }
        }

        private string getDisplayText(string term)
        {
            // Returns the term itself whenever no translation is possible: TermDataSource is not
            // enumerable, a member name is empty, or no element matches.
            IEnumerable list = m_termDataSource as IEnumerable;
            if (list == null || string.IsNullOrEmpty(m_termDisplayMember) || string.IsNullOrEmpty(m_termValueMember))
                return term;

            foreach (object o in list)
            {
                if (o == null) continue;
                // Properties are looked up per element through TypeDescriptor, but the first
                // non-null element lacking either property ends the scan with the raw term.
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(o);
                PropertyDescriptor valueProp = props[m_termValueMember];
                PropertyDescriptor displayProp = props[m_termDisplayMember];
                if (valueProp == null || displayProp == null) return term;

                // Values are compared as strings, so a numeric value matches its text form.
                if (Convert.ToString(valueProp.GetValue(o)) == term)
                    return Convert.ToString(displayProp.GetValue(o));
            }
            return term;
        }

        private void m_cmbTerms_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_updating) return;

            TermItem item = m_cmbTerms.SelectedItem as TermItem;
            string term = item != null ? item.Term : null;
            // Reselecting the current term does nothing, so no new search runs.
            if (term == m_selectedTerm) return;

            m_selectedTerm = term;
            if (ParentResultsControl != null)
            {
                // The other filters' term lists depend on this choice.
                ParentResultsControl.PopulateFilters();
                searchAgain();
            }
        }

        private void m_cmdRemove_Click(object sender, EventArgs e)
        {
            // Captured before removal: a filter left on '(alle)' did not narrow the result, so
            // dropping it needs no new search.
            bool hadTerm = m_selectedTerm != null;

            if (Parent != null) Parent.Controls.Remove(this);

            if (ParentResultsControl != null)
            {
                ParentResultsControl.RemoveFilter(this);
                if (hadTerm) searchAgain();
            }
            // Disposed last, after RemoveFilter and searchAgain have used ParentResultsControl.
            Dispose();
        }

        private void searchAgain()
        {
            ParentResultsControl.SetFindInfo(ParentResultsControl.GetESearchFindOptions(null));
        }

        /// <summary>
        /// Pairs a raw term (null for '(alle)') with its shown text; the ComboBox displays
        /// ToString.
        /// </summary>
        private class TermItem
        {
            public TermItem(string term, string text)
            {
                Term = term;
                Text = text;
            }

            public string Term { get; private set; }
            public string Text { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
