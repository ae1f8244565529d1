/*
 * Drives the document controls against a logged-in index server. Each test docks a control into a
 * host form and reads what it displays from its DataGridViews, found by column header. Results are
 * checked against the server itself through the raw IXServicePortIFAuth port taken from the
 * wrapper. Every test instance gets its own temporary cache folder, deleted in Dispose together
 * with the form, so download tests start from an empty cache. The tests rely on fixed object ids
 * in the test archive, such as 13, 18, 26 and 43.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraWaitForm;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using EloixClient.IndexServer;
using Sysworx.Forms;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Xunit;

namespace Tests
{
	public class DocumentTests : IDisposable
	{
		private readonly Form m_host = new Form { Width = 900, Height = 600 };
		private readonly string m_cache = Path.Combine(Path.GetTempPath(), "doccache-" + Guid.NewGuid().ToString("N"));
		private readonly IXServicePortIFAuth m_ix;

		public DocumentTests()
		{
			Session.Login();
			// The cast to ELOIXWrapper is needed because only the concrete wrapper exposes the
			// IndexServer port the assertions call directly.
			m_ix = ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer;
			Directory.CreateDirectory(m_cache);
		}

		public void Dispose()
		{
			m_host.Dispose();
			Directory.Delete(m_cache, true);
		}

		private T Show<T>(T control) where T : Control
		{
			// Filling and showing the host creates the control's handle and children, which Grid
			// and the raised events need.
			control.Dock = DockStyle.Fill;
			m_host.Controls.Add(control);
			m_host.Show();
			return control;
		}

		private static DataGridView Grid(Control parent, string header)
		{
			// Single throws unless exactly one grid inside the control has a column with this
			// header, so a header used here must be unique across that control's grids.
			return Session.FindAll<DataGridView>(parent).Single(g => g.Columns.Cast<DataGridViewColumn>().Any(c => c.HeaderText == header));
		}

		private static string Cell(DataGridView grid, int row, string header)
		{
			// The cast to string throws for a non-string cell, so dates are compared as the text
			// the grid already formatted.
			return (string)grid.Rows[row].Cells[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == header).Index].Value;
		}

		private static int Row(DataGridView grid, string header, string text)
		{
			// Throws unless exactly one row shows this text in the given column.
			return Enumerable.Range(0, grid.Rows.Count).Single(r => Cell(grid, r, header) == text);
		}

		private static ELOFindOptions Documents(string name)
		{
			// Searches documents only, by short name with a wildcard pattern, and caps the hits at
			// 100.
			return new ELOFindOptions { SearchMode = SearchMode.Standard, ShortName = name, IncludeDocuments = true, IncludeFolders = false, MaxItems = 100 };
		}

		// DocumentListControl

		[Fact]
		public void TheDocumentListShowsASearchWithDatesAndReportsFocusAndDoubleClick()
		{
			DocumentListControl list = Show(new DocumentListControl());
			int focused = 0, doubleClicked = 0;
			list.FocusedItemChanged += (s, e) => focused++;
			list.ItemDoubleClick += (s, e) => doubleClicked++;
			list.SetFindInfo(Documents("*"));

			DataGridView grid = Grid(list, "Kurzbezeichnung");
			int invoice = Row(grid, "Kurzbezeichnung", "Rechnung 2024-0815");
			// Expected dates go through ToString("d"), so the comparison follows the current
			// culture just as the grid's text does.
			Assert.Equal(new DateTime(2024, 3, 15).ToString("d"), Cell(grid, invoice, "Datum"));
			Assert.Equal(new DateTime(2024, 3, 15).ToString("d"), Cell(grid, invoice, "Ablagedatum"));
			Assert.Equal("Rechnung", Cell(grid, invoice, "Maske"));
			int note = Row(grid, "Kurzbezeichnung", "Gesprächsnotiz Wartung");
			// A document without a document date shows an empty cell, while its filing date is
			// still filled.
			Assert.Equal("", Cell(grid, note, "Datum"));
			Assert.Equal(new DateTime(2023, 11, 3).ToString("d"), Cell(grid, note, "Ablagedatum"));

			// The counter is reset because SetFindInfo may already have moved the focus; only the
			// change caused by setting CurrentCell should be counted.
			focused = 0;
			grid.CurrentCell = grid.Rows[note].Cells[1];
			Session.Raise(grid, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal(1, focused);
			Assert.Equal(1, doubleClicked);
			// SelectedObjectID is a GUID, so it is compared with the guid of object 18 as a lean
			// checkout returns it.
			Assert.Equal(m_ix.checkoutSord("18", SordC.mbLean).guid, list.SelectedObjectID);
		}

		private class PriorityList : DocumentListControl
		{
			public List<string> Fields
			{
				// m_prioFieldNames is private to DocumentListControl, so this subclass reads it
				// through reflection.
				get { return (List<string>)typeof(DocumentListControl).GetField("m_prioFieldNames", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
			}
		}

		[Fact]
		public void PriorityFieldsAreTheImportantLinesOfTheFoundMasksAndAccumulate()
		{
			PriorityList list = Show(new PriorityList());
			list.SetFindInfo(Documents("Rechnung*"));
			// The second search appends the new mask's fields to the earlier ones instead of
			// replacing them, for example "absender" added after "rechnr" and "rechdatum".
			Assert.Equal(new[] { "rechnr", "rechdatum" }, list.Fields);
			list.SetFindInfo(Documents("Anfrage*"));
			Assert.Equal(new[] { "rechnr", "rechdatum", "absender" }, list.Fields);
		}

		// DownloadProgressControl

		private string CacheName(string objId, string ext)
		{
			// The expected cache name is objectId, underscore, the work version's md5, then the
			// extension; for example object 13 as a PDF becomes "13_" plus its md5 plus ".pdf"
			// inside m_cache.
			DocVersion work = m_ix.checkoutDoc(objId).docs.First(d => d.workVersion);
			return Path.Combine(m_cache, objId + "_" + work.md5 + ext);
		}

		[Fact]
		public void ADocumentIsDownloadedIntoTheCacheWithProgress()
		{
			DownloadProgressControl download = Show(new DownloadProgressControl());
			string file = Path.Combine(m_cache, "doc");
			// file goes in as a path inside the cache folder and comes back through ref as the
			// name the document was actually stored under.
			download.VisualizedDownloadDocument("13", ref file);

			Assert.Equal(CacheName("13", ".pdf"), file);
			Assert.Equal(Session.Content("13"), File.ReadAllBytes(file));
			// After a finished download, the progress panel's description must start with "100%
			// von ".
			Assert.StartsWith("100% von ", Session.FindAll<ProgressPanel>(download).Single().Description);

			// An unknown id must throw, and the control must be hidden afterwards.
			Assert.ThrowsAny<Exception>(() => download.VisualizedDownloadDocument("999", ref file));
			Assert.False(download.Visible);
		}

		/// <summary>
		/// "!18" asks for object 18 through the exclamation-mark form, and the expected cache name
		/// is still built from the work version's md5, as CacheName does.
		/// </summary>
		[Theory]
		[InlineData("!18", "18", ".txt", false)]
		[InlineData("13", "13", ".pdf", true)]
		public void TheFirstVersionIsTakenWithAnExclamationMarkAndACachedCopyIsReused(string docId, string objId, string ext, bool cached)
		{
			DownloadProgressControl download = Show(new DownloadProgressControl());
			if (cached)
				File.WriteAllText(CacheName(objId, ext), "cached");
			string file = Path.Combine(m_cache, "doc");
			download.VisualizedDownloadDocument(docId, ref file);

			Assert.Equal(CacheName(objId, ext), file);
			Assert.Equal(cached ? System.Text.Encoding.ASCII.GetBytes("cached") : Session.Content(objId), File.ReadAllBytes(file));
		}

		[Fact]
		public void ACancelledDownloadLeavesNoFile()
		{
			DownloadProgressControl download = Show(new DownloadProgressControl());
			Button cancel = Session.FindAll<SimpleButton>(download).Single(b => b.Text == "Abbrechen");
			// BeginInvoke queues the click on the message loop, so it fires while
			// VisualizedDownloadDocument is running; a direct click would come before the download
			// starts.
			download.BeginInvoke((Action)(() => cancel.PerformClick()));
			string file = Path.Combine(m_cache, "doc");
			download.VisualizedDownloadDocument("13", ref file);

			Assert.True(download.Cancel);
			// Cancelling must remove the partial file, leaving the cache folder empty.
			Assert.Empty(Directory.GetFiles(m_cache));
		}

		// VersionHistoryControl

		[Fact]
		public void TheFocusedHistoryEntryShowsItsKeysWithTheirCaptions()
		{
			VersionHistoryControl history = Show(new VersionHistoryControl { DataSource = AppEngine.IXWrapperInterface.GetSordHistory("13") });
			DataGridView entries = Grid(history, "Benutzer");
			DataGridView keys = Grid(history, "Feld");
			Assert.Equal(new[] { "Scanservice", "Bernd Keller" }, entries.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));

			// Focusing the second entry refills the key grid; its rows show index fields with
			// their raw values (date as yyyyMMdd, amount with a comma), then the file name.
			entries.CurrentCell = entries.Rows[1].Cells[0];
			Assert.Equal(new[] { "BETRAG=1190,00", "RECHDATUM=20240315", "Dateiname=Rechnung 2024-0815.pdf" },
				Enumerable.Range(0, keys.Rows.Count).Select(r => Cell(keys, r, "Feld") + "=" + Cell(keys, r, "Wert")));
		}

		// DeletePermanentlyControl

		private bool Exists(string objId)
		{
			// Only an IXException from the lean checkout counts as "not there"; any other
			// exception fails the test.
			try
			{
				m_ix.checkoutSord(objId, SordC.mbLean);
				return true;
			}
			catch (IXException)
			{
				return false;
			}
		}

		private bool HasVersion(string objId, int versionId)
		{
			return m_ix.checkoutDoc(objId).docs.Any(d => d.id == versionId);
		}

		[Fact]
		public void OkWithAnOptionTickedStartsTheCleanupAndRegistersTheJob()
		{
			// ELOJobManager.Jobs is static and shared across tests, so the count is taken before
			// the dialog and compared as plus one.
			int jobs = ELOJobManager.Jobs.Count;
			bool okBefore = true;
			using (ModalDialog dialog = DeletePermanentlyControl.CreateModalDialog())
			{
				Session.Answer(f => f == dialog, f =>
				{
					Button ok = Session.FindAll<Button>(f).Single(b => b.Text == "OK");
					// Recorded before any option is ticked, to show that OK starts out disabled.
					okBefore = ok.Enabled;
					Session.FindAll<CheckEdit>(f).Single(c => c.Text == "Gelöschte Einträge entfernen").Checked = true;
					DateEdit date = Session.FindAll<DateEdit>(f).Single();
					date.EditValue = null;
					ok.PerformClick();
					// an empty date keeps the dialog open
					Session.Answer(g => g == dialog, g =>
					{
						// A date two weeks back is then set and OK clicked again; this time the
						// dialog closes with OK and starts the cleanup.
						date.EditValue = DateTime.Today.AddDays(-14);
						ok.PerformClick();
					});
				});
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			}

			Assert.False(okBefore);
			Assert.Equal(jobs + 1, ELOJobManager.Jobs.Count);
			Assert.True(ELOJobManager.Jobs.Last().IsCleanup);
			Assert.Equal("Cleanup", ELOJobManager.Jobs.Last().State.jobName);
			// Deleted entry 26 must be purged, while object 43 must still exist after the cleanup.
			Assert.False(Exists("26"));
			Assert.True(Exists("43"));
		}

		/// <summary>
		/// Each row ticks the entry and version options and moves the cutoff date. With -14 the
		/// control's default date is left alone; -1 sets yesterday, and in that row object 43 is
		/// purged as well, so a later cutoff removes more.
		/// </summary>
		[Theory]
		[InlineData(true, false, -14, false, false, true)]
		[InlineData(false, true, -14, true, false, true)]
		[InlineData(true, true, -1, false, false, false)]
		public void TheOptionsAndTheDateChooseWhatIsPurged(bool entries, bool versions, int days, bool keeps26, bool keepsVersion1, bool keeps43)
		{
			DeletePermanentlyControl control = Show(new DeletePermanentlyControl());
			Session.FindAll<CheckEdit>(control).Single(c => c.Text == "Gelöschte Einträge entfernen").Checked = entries;
			Session.FindAll<CheckEdit>(control).Single(c => c.Text.StartsWith("Gelöschte Dokumentversionen")).Checked = versions;
			if (days != -14)
				Session.FindAll<DateEdit>(control).Single().EditValue = DateTime.Today.AddDays(days);
			DialogResult result = DialogResult.OK;
			// Calling OnDialogClose with OK runs the purge directly on the docked control, with no
			// modal dialog involved.
			control.OnDialogClose(ref result);

			Assert.Equal(keeps26, Exists("26"));
			Assert.Equal(keepsVersion1, HasVersion("13", 1));
			Assert.Equal(keeps43, Exists("43"));
		}
	}
}
