/*
 * Runs a small host that picks a control or dialog by the name in the first command-line argument
 * (ArchiveTree when none is given), logs in and then shows it. There are two login paths.
 * LoginDialog stores its wrapper in AppEngine.IXWrapperInterface; UIAppEngine.Login instead takes
 * the URL, user and password from the second to fourth arguments or from the constants. Create
 * reads the shared wrapper and its caches, so login has to come before it. Forms are shown
 * modally. Plain controls are docked into a generated 900x600 window, which adds a menu or starts
 * a download for the controls that need one. The exit code is 0 on success, 1 on a cancelled or
 * failed login and 2 on an unknown name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace Example
{
	/// <summary>
	/// The host's part: logs in through UIAppEngine, hands in what a host hands in and shows the
	/// control or dialog named on the command line.
	/// Usage: Example.exe Name [indexServerURL [user [password]]]
	/// </summary>
	public static class Program
	{
		public const string DefaultURL = "http://localhost:9090/ix-Archiv/ix";
		public const string DefaultUser = "Administrator";
		public const string DefaultPassword = "admin";

		/// <summary>
		/// Windows Forms dialogs, drag and drop and the clipboard all require the main thread to be
		/// a single-threaded apartment.
		/// </summary>
		[STAThread]
		public static int Main(string[] args)
		{
			string name = args.Length > 0 ? args[0] : "ArchiveTree";
			Application.EnableVisualStyles();
			// The provider is installed before any control is created, so every reader of
			// AppEngine.KeywordingFormProvider gets the property-grid form below.
			AppEngine.KeywordingFormProvider = new KeywordingFormProvider();
			// With LoginDialog as the first argument the dialog does the login itself, and the
			// name of what to show moves to the second argument, as in "Example.exe LoginDialog
			// RightsControl".
			if (name == "LoginDialog")
			{
				using (LoginDialog dlg = new LoginDialog())
				{
					if (dlg.ShowDialog() != DialogResult.OK)
						return 1;
					// Setting the property to a new wrapper also clears AppEngine's cached type
					// table, user table and tree images.
					AppEngine.IXWrapperInterface = dlg.Wrapper;
				}
				name = args.Length > 1 ? args[1] : "ArchiveTree";
			}
			else
			{
				try
				{
					// The arguments are positional: second is the URL, third the user, fourth the
					// password. A missing one falls back to its constant, so "Example.exe
					// ArchiveTree" logs in with all three defaults.
					new UIAppEngine().Login(args.Length > 2 ? args[2] : DefaultUser, args.Length > 3 ? args[3] : DefaultPassword,
						args.Length > 1 ? args[1] : DefaultURL, null);
				}
				catch (Exception ex)
				{
					// Any exception during login is shown to the user and ends the program with
					// exit code 1 before anything is created.
					MessageBox.Show(ex.Message, "Anmeldung fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return 1;
				}
			}
			// Create returns null for a name it does not know; null fails both type tests below
			// and reaches the exit-code-2 branch.
			object shown = Create(name);
			// Form is tested before Control because every Form is also a Control; swapping the
			// tests would try to dock a top-level window inside the host.
			if (shown is Form)
				((Form)shown).ShowDialog();
			else if (shown is Control)
			{
				Form host = new Form { Text = name, Width = 900, Height = 600 };
				((Control)shown).Dock = DockStyle.Fill;
				host.Controls.Add((Control)shown);
				// Only the search results control gets a menu strip, offering its filter types and
				// its two exports.
				if (shown is SearchResultsControl)
					host.Controls.Add(SearchMenu((SearchResultsControl)shown));
				// Shown fires once, on first display, so the download starts only after the window
				// and its progress control are visible.
				if (shown is DownloadProgressControl)
					host.Shown += (s, e) => Download((DownloadProgressControl)shown);
				// Application.Run blocks until the host window is closed, and only then does Main
				// return 0.
				Application.Run(host);
			}
			else
			{
				Console.Error.WriteLine("Unknown name: " + name);
				return 2;
			}
			return 0;
		}

		/// <summary>Creates the named control or dialog and sets on it what a host sets.</summary>
		public static object Create(string name)
		{
			// Every case that calls a method on ix depends on the wrapper stored during login in
			// Main.
			IELOIXWrapper ix = AppEngine.IXWrapperInterface;
			switch (name)
			{
				case "ArchiveTree":
					ArchiveTree tree = new ArchiveTree();
					// The tree gets the server's colour list and the shared image list from
					// AppEngine, which is built lazily from the type table on first read; it shows
					// documents as well as folders.
					tree.ColorList = ix.GetColorList();
					tree.ShowDocuments = true;
					tree.EnableDragDrop = true;
					tree.ImageList = AppEngine.TreeViewImages;
					return tree;
				case "TreeDropZoneControl":
					return new TreeDropZoneControl { DropZoneMode = true };
				case "TreeDropZoneDialog":
					return new TreeDropZoneDialog();
				case "DeletePermanentlyControl":
					return DeletePermanentlyControl.CreateModalDialog();
				case "DocumentListControl":
					DocumentListControl list = new DocumentListControl();
					// The list starts with a standard search for short name "*", returning
					// documents but no folders, with at most 100 hits.
					list.SetFindInfo(new ELOFindOptions { SearchMode = SearchMode.Standard, ShortName = "*", IncludeDocuments = true, IncludeFolders = false, MaxItems = 100 });
					return list;
				case "DownloadProgressControl":
					return new DownloadProgressControl();
				case "RenderTileControl":
					return new RenderTileControl();
				case "VersionHistoryControl":
					// The tree is walked to the first document with at least one history entry;
					// the history of that document is then fetched a second time to bind it.
					ELORepositoryNode withHistory = FirstDocument("1", n => ix.GetSordHistory(n.ID.ToString()).Length > 0);
					return new VersionHistoryControl { DataSource = ix.GetSordHistory(withHistory.ID.ToString()) };
				case "UserSelectControl":
					return new UserSelectControl { MultiSelect = true };
				case "SearchResultsControl":
					return new SearchResultsControl();
				case "WorkflowOverviewDialog":
					return CreateWorkflowOverview();
				case "UserManagerDialog":
					return new UserManagerDialog();
				case "RightsControl":
					// The first document's main data is read together with its ACL items, and only
					// the ACL is bound to the control.
					return new RightsControl { DataSource = ix.ReadNode(FirstDocument().ID.ToString(), ReadNodeFlags.MainData | ReadNodeFlags.GetAclItems).ACL };
				case "ReportDialog":
					// This case needs the raw service interface, which it gets by casting the
					// wrapper to its concrete class and reading IndexServer.
					IXServicePortIFAuth server = ((ELOIXWrapper)ix).IndexServer;
					// A document qualifies when a report query for its object ID, limited to one
					// result, returns at least one entry.
					ELORepositoryNode reported = FirstDocument("1", n => server.findFirstReportInfos(new FindReportInfo { objId = n.ID.ToString() }, 1).reportInfos.Length > 0);
					return new ReportDialog { ObjectID = reported.ID.ToString() };
				case "MailSendDialog":
					string linkBase = ix.Config.DocServerURL.Split('?')[0] + "?objid=";
					return new MailSendDialog { ObjectIDList = new[] { FirstDocument().ID.ToString() }, DocUrlBase = linkBase, DocUrlBaseFolder = linkBase };
				case "TypeListComboBoxEdit":
					return new TypeListComboBoxEdit();
				case "ThumbnailViewerControl":
					return new ThumbnailViewerControl();
			}
			// Names not listed above fall through to null.
			return null;
		}

		// Kept apart: the dialog needs WPF, which Mono lacks, and must not stop the other names from loading.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static object CreateWorkflowOverview()
		{
			// NoInlining keeps this constructor call out of Create's body, so the dialog's type is
			// resolved only when this method itself is compiled, not whenever Create runs.
			return new WorkflowOverviewDialog();
		}

		/// <summary>The first document below the archive root (that matches), depth first.</summary>
		public static ELORepositoryNode FirstDocument(string parentId = "1", Func<ELORepositoryNode, bool> match = null)
		{
			// Children are visited in the order CollectChildList returns them, depth first. A
			// qualifying document is therefore returned before any later sibling folder is
			// entered.
			foreach (ELORepositoryNode node in AppEngine.IXWrapperInterface.CollectChildList(parentId, "", true, true))
			{
				// Types at or above LBT_DOCUMENT count as documents; they must also have status 0,
				// and the predicate is tested only on such nodes.
				if (node.Type >= SordC.LBT_DOCUMENT && node.Status == 0 && (match == null || match(node)))
					return node;
				// Only folder types are descended into. Example: the root holds folder A,
				// containing document D1 that fails the predicate, then document D2. D1 is
				// skipped, A yields null, and D2 is returned. Null means nothing matched anywhere
				// below parentId.
				ELORepositoryNode doc = node.Type < SordC.LBT_DOCUMENT ? FirstDocument(node.ID.ToString(), match) : null;
				if (doc != null)
					return doc;
			}
			return null;
		}

		/// <summary>The host's menu for the search: the filters and exports the control offers.</summary>
		private static MenuStrip SearchMenu(SearchResultsControl search)
		{
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem filters = new ToolStripMenuItem("Filter");
			// One Filter entry is made per SearchFilterType value, labelled with the enum name;
			// clicking it adds that filter to the control.
			foreach (SearchFilterType type in Enum.GetValues(typeof(SearchFilterType)))
				filters.DropDownItems.Add(type.ToString(), null, (s, e) => search.AddFilter(type));
			menu.Items.Add(filters);
			// The Export menu has two entries, HTML and Excel, each calling the matching export
			// method on the control.
			menu.Items.Add(new ToolStripMenuItem("Export", null, new ToolStripMenuItem("HTML", null, (s, e) => search.ExportToHtml()),
				new ToolStripMenuItem("Excel", null, (s, e) => search.ExportToExcel())));
			return menu;
		}

		private static void Download(DownloadProgressControl control)
		{
			// The target lives in an "ecmcache" folder under the user's temp path. The folder is
			// created first because the download writes into it.
			string cacheFile = Path.Combine(Path.GetTempPath(), "ecmcache", "doc");
			Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
			// The path is passed by ref, so the control can replace it; the value left after the
			// call becomes the window title.
			control.VisualizedDownloadDocument(FirstDocument().ID.ToString(), ref cacheFile);
			control.FindForm().Text = cacheFile;
		}
	}

	/// <summary>The host's keywording form: shows the node it is given.</summary>
	public class KeywordingFormProvider : IKeywordingFormProvider
	{
		/// <summary>
		/// Every call creates a new form; no instance is kept or shared.
		/// </summary>
		public IKeywordingForm GetInstance()
		{
			return new KeywordingForm();
		}
	}

	/// <summary>
	/// Show is inherited from Form, which is enough to implement IKeywordingForm.Show, so the class
	/// adds only DataSource.
	/// </summary>
	public class KeywordingForm : Form, IKeywordingForm
	{
		private readonly PropertyGrid m_grid = new PropertyGrid { Dock = DockStyle.Fill };

		public KeywordingForm()
		{
			Text = "Verschlagwortung";
			Controls.Add(m_grid);
		}

		/// <summary>
		/// DataSource passes straight through to the grid's SelectedObject, so assigning an object
		/// redisplays the grid with that object's properties.
		/// </summary>
		public object DataSource
		{
			get { return m_grid.SelectedObject; }
			set { m_grid.SelectedObject = value; }
		}
	}
}
