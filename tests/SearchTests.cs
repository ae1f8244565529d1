/*
 * Tests the search results control hosted in a plain Form. Open logs in and shows it; Search types
 * a term into the term control and clicks its "Suchen" button; the rows come back from the grid
 * view as repository nodes. Filters are added with AddFilter, and their term combo boxes, which
 * start with "(alle)" followed by entries of the form "name (count)", are picked by text prefix.
 * Several tests turn IndexServerStandIn.ESearchAvailable off to exercise the standard index search
 * and always set it back in finally, because the flag is static and later tests depend on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using Xunit;

namespace Tests
{
	public class SearchTests
	{
		/// <summary>
		/// Logs in on every call and shows the host, so the control exists on screen before a test
		/// types or clicks anything.
		/// </summary>
		private static SearchResultsControl Open(Form host)
		{
			Session.Login();
			SearchResultsControl control = new SearchResultsControl { Dock = DockStyle.Fill };
			host.Controls.Add(control);
			host.Show();
			return control;
		}

		private static void Search(SearchResultsControl control, string term)
		{
			SearchTermControl termControl = Session.FindAll<SearchTermControl>(control).First();
			Session.FindAll<TextBox>(termControl).First().Text = term;
			Session.FindAll<Button>(termControl).First(b => b.Text == "Suchen").PerformClick();
		}

		private static GridView View(SearchResultsControl control)
		{
			// Casts MainView to GridView, so this throws InvalidCastException if the grid uses
			// another kind of view.
			return (GridView)Session.FindAll<GridControl>(control).First().MainView;
		}

		private static List<ELORepositoryNode> Rows(SearchResultsControl control)
		{
			GridView view = View(control);
			// Row handles from 0 to RowCount-1 follow the view's current order, which means
			// filtered-out rows are not included.
			return Enumerable.Range(0, view.RowCount).Select(i => (ELORepositoryNode)view.GetRow(i)).ToList();
		}

		private static string Status(SearchResultsControl control)
		{
			return Session.FindAll<Control>(control).First(c => c.Name == "lblSearchStatus").Text;
		}

		/// <summary>
		/// Terms takes the last filter control of the given type, so adding the same type twice
		/// returns the newest one.
		/// </summary>
		private static ComboBox AddFilter(SearchResultsControl control, SearchFilterType type)
		{
			control.AddFilter(type);
			return Terms(control, type);
		}

		private static ComboBox Terms(SearchResultsControl control, SearchFilterType type)
		{
			return Session.FindAll<ComboBox>(Session.FindAll<SearchFilterControl>(control).Last(f => f.Type == type)).First();
		}

		private static List<string> Items(ComboBox terms)
		{
			return terms.Items.Cast<object>().Select(o => o.ToString()).ToList();
		}

		private static void Pick(ComboBox terms, string textStart)
		{
			// FindIndex returns -1 when no entry starts with the text, and that clears the
			// selection instead of throwing.
			terms.SelectedIndex = Items(terms).FindIndex(t => t.StartsWith(textStart));
		}

		[Fact]
		public void ATermFindsTheEntriesNamedSoAndTheStatusLineCountsThem()
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				Search(control, "Rechnung 2024");

				List<ELORepositoryNode> rows = Rows(control);
				// The IDs are sorted because the test does not depend on the grid's ordering.
				Assert.Equal(new[] { 13, 14, 23 }, rows.Select(r => r.ID).OrderBy(i => i));
				Assert.StartsWith("Ergebnis 1 bis 3 (", Status(control));
			}
		}

		[Fact]
		public void TickingFullTextFindsAWordOnlyInTheDocumentsText()
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				Search(control, "Heizkörperventile");
				Assert.Empty(Rows(control));

				SearchTermControl termControl = Session.FindAll<SearchTermControl>(control).First();
				// The search-in menu is a private field read by reflection; clicking its FULLTEXT
				// item makes the repeated search also look in the documents' text.
				ContextMenuStrip menu = (ContextMenuStrip)typeof(SearchTermControl).GetField("m_menuSearchIn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(termControl);
				((ToolStripMenuItem)menu.Items["FULLTEXT"]).PerformClick();
				Search(control, "Heizkörperventile");

				Assert.Equal(new[] { 25 }, Rows(control).Select(r => r.ID));
			}
		}

		[Theory]
		[InlineData(SearchFilterType.User, "Bernd Keller (")]
		[InlineData(SearchFilterType.Type, "PDF-Dokument (")]
		[InlineData(SearchFilterType.Mask, "Rechnung (")]
		[InlineData(SearchFilterType.XDate, "20240315 (")]
		[InlineData(SearchFilterType.MaskLine, "10002 (")]
		public void AFilterListsItsContextTermsAndNarrowsTheSearch(SearchFilterType type, string term)
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				// An empty term returns every entry, and that count is the baseline the filter
				// must narrow below.
				Search(control, "");
				int all = Rows(control).Count;

				// A mask-line filter first opens a modal dialog to choose the line, so its answer
				// (the customer-number line) is registered before AddFilter runs.
				if (type == SearchFilterType.MaskLine)
				{
					Session.Answer(f => f is Sysworx.Forms.ModalDialog, f =>
					{
						CheckedListBox lines = Session.FindAll<CheckedListBox>(f).First();
						lines.SetItemChecked(lines.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Kunde: Kundennummer"), true);
						Session.Click(f, "OK");
					});
				}
				ComboBox terms = AddFilter(control, type);
				Assert.Equal("(alle)", Items(terms)[0]);
				Pick(terms, term);

				List<ELORepositoryNode> rows = Rows(control);
				Assert.NotEmpty(rows);
				Assert.True(rows.Count < all);
				foreach (ELORepositoryNode row in rows)
				{
					switch (type)
					{
						case SearchFilterType.User: Assert.Equal("Bernd Keller", row.OwnerName); break;
						case SearchFilterType.Type: Assert.Equal(256, row.Type); break;
						case SearchFilterType.Mask: Assert.Equal("Rechnung", row.MaskName); break;
						case SearchFilterType.XDate: Assert.Equal(new DateTime(2024, 3, 15), row.ExternalDate.Date); break;
						case SearchFilterType.MaskLine: Assert.Equal("10002", row.Keys["KDNR"].Value); break;
					}
				}
			}
		}

		[Fact]
		public void AChosenTermNarrowsTheOtherFiltersListsButNotItsOwn()
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				Search(control, "");
				// Each filter keeps its own list of terms: picking a user removes masks that the
				// remaining rows no longer use, while the user list still offers the other users.
				ComboBox users = AddFilter(control, SearchFilterType.User);
				ComboBox masks = AddFilter(control, SearchFilterType.Mask);
				Assert.Contains(Items(masks), t => t.StartsWith("Kunde ("));

				Pick(users, "Bernd Keller (");

				Assert.DoesNotContain(Items(masks), t => t.StartsWith("Kunde ("));
				Assert.Contains(Items(masks), t => t.StartsWith("Rechnung ("));
				Assert.Contains(Items(users), t => t.StartsWith("Anna Berger ("));
			}
		}

		[Fact]
		public void WithoutESearchTheMaskFilterListsTheMaskNamesAndTheIndexSearchRuns()
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				// Switched off only after Open, so the login and setup run with the flag still on.
				IndexServerStandIn.ESearchAvailable = false;
				try
				{
					Search(control, "");
					Assert.NotEmpty(Rows(control));
					ComboBox masks = AddFilter(control, SearchFilterType.Mask);
					// Without that search the mask list shows names with a count of 0, yet picking
					// "Vertrag" still narrows the results to one entry through the standard search
					// mode.
					Assert.Contains("Vertrag (0)", Items(masks));

					Pick(masks, "Vertrag (");

					Assert.Equal(new[] { 20 }, Rows(control).Select(r => r.ID));
					Assert.Equal(SearchMode.Standard, control.CurrentFindInfo.SearchMode);
				}
				finally
				{
					IndexServerStandIn.ESearchAvailable = true;
				}
			}
		}

		/// <summary>
		/// The value format depends on the filter type: a type number, a mask id, or "key|value"
		/// for a mask line. The term column supplies "*" or an empty string alongside it.
		/// </summary>
		[Theory]
		[InlineData(SearchFilterType.Type, "256", "*", new[] { 13, 14, 23, 34 })]
		[InlineData(SearchFilterType.Mask, "3", "Rechnung", new[] { 13, 14, 23 })]
		[InlineData(SearchFilterType.MaskLine, "KDNR|10002", "", new[] { 21, 23 })]
		public void WithoutESearchTheFixedFiltersMapOntoTheIndexSearch(SearchFilterType type, string value, string term, int[] expected)
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				// The fixed filter is set before the flag changes and before searching, so the
				// search already includes it.
				control.FixedSearchFilters[type] = value;
				IndexServerStandIn.ESearchAvailable = false;
				try
				{
					Search(control, term);
					Assert.Equal(expected, Rows(control).Select(r => r.ID).OrderBy(i => i));
				}
				finally
				{
					IndexServerStandIn.ESearchAvailable = true;
				}
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PagesMoveByOneHundredAndTheStatusLineFollows(bool eSearch)
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				// Adds 120 entries under parent 40 (id -1 on check-in). Formatting with "000"
				// names them "Stapel 000" to "Stapel 119", so a search for "Stapel" returns 120
				// hits: page one shows 1 to 100 and page two shows 101 to 120, which is 20 rows.
				IXServicePortIFAuth ix = ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer;
				for (int i = 0; i < 120; i++)
					ix.checkinSord(new Sord { id = -1, parentId = 40, name = "Stapel " + i.ToString("000") }, SordC.mbAll);
				Control forward = Session.FindAll<Control>(control).First(c => c.Name == "cmdForward");
				Control backward = Session.FindAll<Control>(control).First(c => c.Name == "cmdBackward");
				IndexServerStandIn.ESearchAvailable = eSearch;
				try
				{
					Search(control, "Stapel");
					Assert.StartsWith("Ergebnis 1 bis 100 von 120 (", Status(control));
					Assert.True(forward.Enabled);
					Assert.False(backward.Enabled);

					((Button)forward).PerformClick();
					Assert.StartsWith("Ergebnis 101 bis 120 (", Status(control));
					Assert.Equal(20, Rows(control).Count);
					Assert.False(forward.Enabled);
					Assert.True(backward.Enabled);

					((Button)backward).PerformClick();
					Assert.StartsWith("Ergebnis 1 bis 100 von 120 (", Status(control));
				}
				finally
				{
					IndexServerStandIn.ESearchAvailable = true;
				}
			}
		}

		[Fact]
		public void ASearchWithoutHitsShowsTheNoResultsPanel()
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				Search(control, "Gibtesnicht");
				Assert.False(Session.FindAll<GridControl>(control).First().Visible);
				Assert.True(Session.FindAll<Control>(control).First(c => c.Name == "panelNoResults").Visible);
			}
		}

		[Theory]
		[InlineData(".html")]
		[InlineData(".xlsx")]
		public void TheResultsExportToTheChosenFile(string ext)
		{
			// The file path in the temp folder is fixed, so any old file is deleted first to keep
			// a stale export from passing; File.Delete does not throw when the file is missing.
			string file = Path.Combine(Path.GetTempPath(), "searchexport" + ext);
			File.Delete(file);
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				Search(control, "Rechnung 2024");
				// The Save As handler finds the combo box holding the suggested "eloSearch_" name
				// with the right extension and replaces it with the test path. The INFO box is
				// answered from inside that handler because it appears only after saving.
				Session.Answer(f => f.Text == "Save As", f =>
				{
					Session.FindAll<ComboBox>(f).First(c => c.Text.StartsWith("eloSearch_") && c.Text.EndsWith(ext)).Text = file;
					Session.Click(f, "Save");
					Session.Answer(m => m.Text == "INFO", m => Session.FindAll<Button>(m).First().PerformClick());
				});
				if (ext == ".html")
					control.ExportToHtml();
				else
					control.ExportToExcel();
			}
			byte[] data = File.ReadAllBytes(file);
			if (ext == ".html")
				Assert.Contains("Rechnung 2024-0815", System.Text.Encoding.UTF8.GetString(data));
			else
				Assert.Equal((byte)'P', data[0]);
		}

		[Fact]
		public void AKeyOnAFocusedRowOpensTheKeywordingFormWithThatNode()
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				// The provider is a static on AppEngine, so it is reset to null in finally, where
				// later tests find it cleared.
				FormProvider provider = new FormProvider();
				AppEngine.KeywordingFormProvider = provider;
				try
				{
					Search(control, "Rechnung 2024-0901");
					View(control).FocusedRowHandle = 0;
					DataGridView grid = Session.FindAll<DataGridView>(control).First();
					// F2 is raised through the protected OnKeyUp of the inner DataGridView while
					// row 0 has focus, and the search term leaves the entry with ID 14 in that
					// row.
					Session.Raise(grid, "OnKeyUp", new KeyEventArgs(Keys.F2));

					Assert.True(provider.Form.Shown);
					Assert.Equal(14, ((ELORepositoryNode)provider.Form.DataSource).ID);
				}
				finally
				{
					AppEngine.KeywordingFormProvider = null;
				}
			}
		}

		[Fact]
		public void TheSelectedRowsComeBackAsNodesReadAgain()
		{
			using (Form host = new Form())
			{
				SearchResultsControl control = Open(host);
				Search(control, "Rechnung 2024");
				DataGridView grid = Session.FindAll<DataGridView>(control).First();
				grid.ClearSelection();
				grid.Rows[0].Selected = true;
				grid.Rows[2].Selected = true;
				// The expected IDs are taken from the grid before GetSelectedNodes runs.
				int[] expected = { Rows(control)[0].ID, Rows(control)[2].ID };

				ELORepositoryNode[] nodes = control.GetSelectedNodes();

				Assert.Equal(2, control.SelectedCount);
				Assert.Equal(expected, nodes.Select(n => n.ID));
				// None of the returned nodes equals a row object in the grid, which shows they are
				// read again and not handed back from the grid.
				Assert.DoesNotContain(nodes, n => Rows(control).Contains(n));
			}
		}

		/// <summary>
		/// Keeps the last form it created so the test can inspect it after the key press.
		/// </summary>
		private class FormProvider : IKeywordingFormProvider
		{
			public KeywordingForm Form;

			public IKeywordingForm GetInstance()
			{
				Form = new KeywordingForm();
				return Form;
			}
		}

		/// <summary>
		/// Records whether Show was called and which data source was assigned, without opening any
		/// window.
		/// </summary>
		private class KeywordingForm : IKeywordingForm
		{
			public bool Shown;
			public object DataSource { get; set; }
			public void Show() { Shown = true; }
		}
	}
}
