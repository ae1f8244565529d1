/*
 * Drives an ArchiveTree hosted in a real form against the index server of a logged-in test
 * session, then checks both the nodes it shows and what the server stored. Each test builds the
 * tree with ShowTree, optionally configuring it first, and reaches nodes by object id through Open
 * and Child. It acts through the tree's public methods or raised control events and reads the
 * results back with Server and ServerChildren. The tests select, expand and raise events on the
 * inner TreeViewMS that ShowTree finds. xUnit makes a new instance per test, so the login runs
 * before every test and the host form is disposed after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ECMCommander.Configuration;
using ECMCommander.Controls;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using Xunit;

namespace Tests
{
	public class ArchiveTreeTests : IDisposable
	{
		/// <summary>
		/// Path separator of the tree: Open joins ids with it and the expected ArcPath values are
		/// built from it, each segment preceded by it.
		/// </summary>
		private static readonly string D = ELOIXWrapper.ELODelimiter;
		private readonly Form m_host = new Form { Width = 600, Height = 800 };
		/// <summary>
		/// Both are set only by ShowTree, so every helper that uses them needs ShowTree to have run
		/// first.
		/// </summary>
		private ArchiveTree m_tree;
		private TreeViewMS m_tv;

		public ArchiveTreeTests()
		{
			Session.Login();
		}

		public void Dispose()
		{
			// Disposing the form also disposes the tree added to its Controls.
			m_host.Dispose();
		}

		private void ShowTree(Action<ArchiveTree> setup = null)
		{
			m_tree = new ArchiveTree { Dock = DockStyle.Fill };
			// setup runs before the tree gets its colour and image lists and before it is shown,
			// so properties such as FilterMask, Mode or MultiProfiles are already in place when
			// the tree first shows content.
			setup?.Invoke(m_tree);
			m_tree.ColorList = AppEngine.IXWrapperInterface.GetColorList();
			m_tree.ImageList = AppEngine.TreeViewImages;
			m_host.Controls.Add(m_tree);
			m_host.Show();
			// Single fails the test unless the tree holds exactly one TreeViewMS.
			m_tv = Session.FindAll<TreeViewMS>(m_tree).Single();
		}

		/// <summary>Opens the path of ids below the root and gives the node of the last one.</summary>
		private TreeNode Open(params int[] ids)
		{
			// Example: Open(10, 11, 12) passes D10D11D12, with the separator before each id, and
			// returns whatever node the tree then selected.
			m_tree.GotoPath(D + string.Join(D, ids), false);
			return m_tv.SelectedNode;
		}

		private static TreeNode Child(TreeNode parent, int id)
		{
			// Expanding first makes the real children present, since a collapsed node holds only a
			// "loading..." placeholder; Single throws if no child or more than one child has that
			// ID.
			parent.Expand();
			return parent.Nodes.Cast<TreeNode>().Single(n => ((ELORepositoryNode)n.Tag).ID == id);
		}

		private static Sord Server(int id)
		{
			// Reads the object straight from the index server with all members (mbAll), bypassing
			// the tree, so assertions see what was stored rather than what is shown.
			return ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer.checkoutSord(id.ToString(), SordC.mbAll);
		}

		private static List<int> ServerChildren(int id)
		{
			// Only entries with Status 0 are kept; the move, delete and drop tests compare these
			// id lists with what they expect on the server.
			return AppEngine.IXWrapperInterface.CollectChildList(id.ToString(), "", true, true).Cast<ELORepositoryNode>()
				.Where(n => n.Status == 0).Select(n => n.ID).ToList();
		}

		private static void AnswerMessageBox(string answer)
		{
			// Handles the next form titled "Löschen" by clicking the button whose text, without
			// the & mnemonic marker, equals answer; it must be registered before the call that
			// shows the dialog.
			Session.Answer(f => f.Text == "Löschen", f =>
			{
				Button b = Session.FindAll<Button>(f).First(x => x.Text.Replace("&", "") == answer);
				b.PerformClick();
			});
		}

		private static DragEventArgs Drag(IDataObject data, DragDropEffects effect)
		{
			// Point 0,0 and key state 0 with every effect allowed and the given one chosen; the
			// target node is passed separately to HandleDragDrop.
			return new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, effect);
		}

		[Fact]
		public void BrowsingShowsTheRootAndLoadsChildrenOnExpand()
		{
			ShowTree();
			TreeNode root = m_tv.Nodes.Cast<TreeNode>().Single();
			Assert.Equal("Musterarchiv", root.Text);
			Assert.Equal(new[] { "Kunden", "Projekte", "Verwaltung" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));

			TreeNode rechnungen = Open(10, 11, 12);
			// ArcPath is built from names, not from the ids used to open, and leaves out the root
			// name.
			Assert.Equal(D + "Kunden" + D + "Musterbau GmbH" + D + "Rechnungen", m_tree.ArcPath);
			// Node 12 is selected, so its parent 11 is expected.
			Assert.Equal(11, m_tree.GetParentID());
			rechnungen.Expand();
			Assert.Contains("Rechnung 2024-0815", rechnungen.Nodes.Cast<TreeNode>().Select(n => n.Text));

			rechnungen.Collapse();
			// Collapsing drops the loaded children back to one placeholder, and expanding again
			// reloads them, giving 2 nodes.
			Assert.Equal(new[] { "loading..." }, rechnungen.Nodes.Cast<TreeNode>().Select(n => n.Text));
			rechnungen.Expand();
			Assert.Equal(2, rechnungen.Nodes.Count);

			m_tree.GotoId("17");
			Assert.Equal("Angebot Wartung", m_tree.SelectedNode.ShortName);
			// Masking with Open|NewFolder and expecting only Open checks that Open is supported
			// and NewFolder is not.
			Assert.Equal(ExplorerActions.Open, m_tree.SupportedActions & (ExplorerActions.Open | ExplorerActions.NewFolder));
		}

		[Fact]
		public void LabelsMarkReferencesLocksAndDeletedEntries()
		{
			ShowTree();
			TreeNode reference = Child(Open(30, 33), 13);
			// Object 13 is listed under 33 although its stored parent is 12 (see the delete test),
			// and it gets the [L] prefix; a locked entry gets a bracketed name prefix and a
			// deleted one a suffix.
			Assert.Equal("[L] Rechnung 2024-0815", reference.Text);
			Assert.Equal("[Clara Vogt] Rechnung 2024-0901", Child(Open(10, 11, 12), 14).Text);
			Assert.Equal("Altkunde Schulz KG [gelöscht]", Child(Open(10), 26).Text);

			m_tv.SelectedNode = reference;
			// The path follows where the reference was reached, not its stored parent; GetArcPath
			// with a separator includes the root name and has no leading separator.
			Assert.Equal(D + "Verwaltung" + D + "Buchhaltung" + D + "Rechnung 2024-0815", m_tree.ArcPath);
			Assert.Equal("Musterarchiv/Verwaltung/Buchhaltung/Rechnung 2024-0815", m_tree.GetArcPath("/"));
		}

		[Fact]
		public void FoldersComeFirstAndIconsFollowTypeReferenceAndChildren()
		{
			ShowTree();
			TreeNode buchhaltung = Open(30, 33);
			buchhaltung.Expand();
			// Keys have the form Type<type>_<0 or 1>: 34 and 13 share type 256, and 41 and 44
			// share type 2.
			Assert.Equal("Type256_0", Child(buchhaltung, 34).ImageKey);
			Assert.Equal("Type256_1", Child(buchhaltung, 13).ImageKey);
			TreeNode projekte = Open(40);
			projekte.Expand();
			Assert.Equal("Type2_0", Child(projekte, 41).ImageKey);
			Assert.Equal("Type2_1", Child(projekte, 44).ImageKey);
			// Samples pixel (8, 8) of each image to check that the two types are drawn in
			// different colours.
			Func<string, System.Drawing.Color> colour = key => ((System.Drawing.Bitmap)m_tv.ImageList.Images[key]).GetPixel(8, 8);
			Assert.NotEqual(colour("Type256_0"), colour("Type2_0"));
		}

		[Fact]
		public void FilterMaskHidesOtherDocumentsButKeepsFolders()
		{
			ShowTree(t => t.FilterMask = 4);
			TreeNode musterbau = Open(10, 11);
			musterbau.Expand();
			// Sorted before comparing, so only membership counts: all three folders under 11 stay
			// visible under the mask.
			Assert.Equal(new[] { "Korrespondenz", "Rechnungen", "Verträge" }, musterbau.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s));
			TreeNode korrespondenz = Open(10, 11, 15);
			korrespondenz.Expand();
			// Only 16 and 17 remain under 15; document 18, which the drop test drags out of 15, is
			// hidden by mask 4.
			Assert.Equal(new[] { 16, 17 }, korrespondenz.Nodes.Cast<TreeNode>().Select(n => ((ELORepositoryNode)n.Tag).ID).OrderBy(i => i));
		}
	
		[Fact]
		public void NewFolderAsksForTheNameAndCreatesItOnTheServer()
		{
			ShowTree();
			TreeNode vorlagen = Open(30, 35);
			vorlagen.Expand();
			// Registered before NewFolder opens the prompt: fills its only text box and clicks OK.
			Session.Answer(f => f is FormPrompt, f =>
			{
				Session.FindAll<TextBox>(f).Single().Text = "Neue Vorlagen";
				Session.Click(f, "OK");
			});
			m_tree.NewFolder();

			// NewFolder selects the created node; on the server its parent is the opened folder 35
			// and its mask is 1.
			ELORepositoryNode created = m_tree.SelectedNode;
			Assert.Equal("Neue Vorlagen", created.ShortName);
			Sord stored = Server(created.ID);
			Assert.Equal(35, stored.parentId);
			Assert.Equal(1, stored.mask);
		}

		[Fact]
		public void RenameEditsAndWritesTheNameNotTheLabel()
		{
			ShowTree();
			TreeNode node = Child(Open(40, 41), 20);
			m_tv.SelectedNode = node;
			m_tree.Rename();
			// The visible TextBox inside the view is the label editor, and it starts with the
			// object name rather than the label with its prefixes.
			TextBox editor = Session.FindAll<TextBox>(m_tv).FirstOrDefault(t => t.Visible);
			Assert.Equal("Rahmenvertrag Wartung", editor.Text);
			editor.Text += " neu";
			// EndEdit(false) commits the edit (true would cancel it), which must write the new
			// name to the server.
			node.EndEdit(false);
			Assert.Equal("Rahmenvertrag Wartung neu", Server(20).name);
		}

		[Theory]
		[InlineData(33, 13, false)]
		[InlineData(12, 13, true)]
		public void DeleteRemovesAReferenceOnlyOrMarksTheObjectDeleted(int parent, int id, bool deleted)
		{
			// Case (33, 13): 13 is only referenced in 33, so only the reference goes and the
			// object is not marked deleted. Case (12, 13): 12 is its parent, so the object is
			// marked deleted. Either way it leaves the parent's nodes and server list, and its
			// stored parent stays 12.
			ShowTree();
			TreeNode parentNode = parent == 33 ? Open(30, 33) : Open(10, 11, 12);
			m_tv.SelectedNode = Child(parentNode, id);
			AnswerMessageBox("Yes");
			m_tree.Delete();

			Assert.DoesNotContain(parentNode.Nodes.Cast<TreeNode>(), n => ((ELORepositoryNode)n.Tag).ID == id);
			Assert.Equal(deleted, Server(id).deleted);
			Assert.DoesNotContain(id, ServerChildren(parent));
			Assert.Equal(12, Server(id).parentId);
		}

		[Fact]
		public void PropertiesOpenTheHostsKeywordingFormWithTheNode()
		{
			RecordingFormProvider provider = new RecordingFormProvider();
			// The provider is static, so the finally block clears it again for the other tests.
			AppEngine.KeywordingFormProvider = provider;
			try
			{
				ShowTree();
				TreeNode halle = Open(40, 41);
				halle.Expand();
				TreeNode node = Child(halle, 20);
				// A right mouse-down inside the node's bounds is raised instead of setting
				// SelectedNode, and EditElement must then show the form with that node.
				Session.Raise(m_tv, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0));
				m_tree.EditElement();
				Assert.True(provider.Form.Shown);
				Assert.Equal("Rahmenvertrag Wartung", ((ELORepositoryNode)provider.Form.DataSource).ShortName);
			}
			finally
			{
				AppEngine.KeywordingFormProvider = null;
			}
		}

		private class RecordingFormProvider : IKeywordingFormProvider
		{
			/// <summary>
			/// Holds the last form handed out, so the test can check it was shown and received the
			/// node as DataSource.
			/// </summary>
			public RecordingForm Form;

			public IKeywordingForm GetInstance()
			{
				return Form = new RecordingForm();
			}
		}

		private class RecordingForm : IKeywordingForm
		{
			public bool Shown;
			public object DataSource { get; set; }
			public void Show() { Shown = true; }
		}
	
		[Theory]
		[InlineData(DragDropEffects.Move)]
		[InlineData(DragDropEffects.Copy)]
		public void DroppingANodeMovesItOrAddsAReference(DragDropEffects effect)
		{
			ShowTree();
			TreeNode dragged = Child(Open(10, 11, 15), 18);
			TreeNode target = Open(30, 35);
			// The data object carries the dragged TreeNode. Move reparents 18 to 35 and removes it
			// from 15, while Copy keeps parent 15 and adds it to 35 as a reference; either way 35
			// then lists 18 next to its own child 36.
			m_tree.HandleDragDrop(target, Drag(new DataObject(dragged), effect));

			bool move = effect == DragDropEffects.Move;
			Assert.Equal(move ? 35 : 15, Server(18).parentId);
			Assert.Contains(18, ServerChildren(35));
			Assert.Equal(!move, ServerChildren(15).Contains(18));
			target.Expand();
			Assert.Equal(new[] { 18, 36 }, target.Nodes.Cast<TreeNode>().Select(n => ((ELORepositoryNode)n.Tag).ID).OrderBy(i => i));
		}

		[Fact]
		public void TheDraggedNodeIsDraggedAndTheRootNever()
		{
			ShowTree();
			TreeNode root = m_tv.Nodes[0];
			m_tv.SelectedNode = root;
			// A child can be dragged, but the root never can, even when a different node was
			// selected first.
			Assert.True(Drags(root.Nodes[0]));
			m_tv.SelectedNode = root.Nodes[0];
			Assert.False(Drags(root));
		}

		/// <summary>
		/// Starts to drag the node as the mouse does and tells whether a drag began; Mono's drag loop
		/// takes no timer ticks, so a button-up posted from another thread ends it.
		/// </summary>
		private bool Drags(TreeNode node)
		{
			bool started = false;
			// Any QueryContinueDrag event means a drag loop has begun.
			m_tree.QueryContinueDrag += (s, e) => started = true;
			// The handle is read on the test thread before the worker starts, so the worker only
			// posts to it.
			IntPtr handle = m_tv.Handle;
			Assembly forms = typeof(Form).Assembly;
			// XplatUI is internal to the forms assembly, so its four-parameter PostMessage is
			// found by reflection.
			MethodInfo post = forms.GetType("System.Windows.Forms.XplatUI").GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
				.First(m => m.Name == "PostMessage" && m.GetParameters().Length == 4);
			Thread release = new Thread(() =>
			{
				Thread.Sleep(300);
				// Posted after 300 ms, once OnItemDrag on the test thread has had time to enter
				// its drag loop.
				post.Invoke(null, new object[] { handle, Enum.ToObject(forms.GetType("System.Windows.Forms.Msg"), 0x202), IntPtr.Zero, IntPtr.Zero });
			});
			release.Start();
			// OnItemDrag is protected, so it is invoked by reflection, as a left-button item drag
			// of the node would be.
			typeof(TreeView).GetMethod("OnItemDrag", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_tv, new object[] { new ItemDragEventArgs(MouseButtons.Left, node) });
			// Join waits until the message is posted; DoEvents handles what is left in the queue
			// before the flag is read.
			release.Join();
			Application.DoEvents();
			return started;
		}

		[Theory]
		[InlineData(12, DragDropEffects.None)]
		[InlineData(21, DragDropEffects.Move)]
		public void DraggingAFolderOverItsOwnDescendantIsRefused(int over, DragDropEffects expected)
		{
			ShowTree();
			TreeNode kunden = Open(10);
			kunden.Expand();
			TreeNode dragged = Child(kunden, 11);
			// Case 12: a child of the dragged 11, so dropping is refused with None. Case 21: a
			// sibling under 10, so Move is allowed.
			TreeNode target = over == 12 ? Child(dragged, 12) : Child(kunden, 21);
			m_tv.SelectedNode = dragged;
			// DragEventArgs carry screen coordinates, so a point inside the target's bounds is
			// converted.
			System.Drawing.Point p = m_tv.PointToScreen(new System.Drawing.Point(target.Bounds.X + 2, target.Bounds.Y + 2));
			DragEventArgs e = new DragEventArgs(new DataObject(dragged), 1, p.X, p.Y, DragDropEffects.All, DragDropEffects.None);
			Session.Raise(m_tv, "OnDragOver", e);
			Session.Raise(m_tv, "OnDragOver", e); // now over the selected node
			Assert.Equal(expected, e.Effect);
		}

		[Fact]
		public void DroppedFilesAndDragObjectsAreArchivedBelowTheTarget()
		{
			ShowTree();
			TreeNode target = Open(30, 35);
			target.Expand();
			// The file is written to the temp folder and deleted in finally even if the drop
			// throws.
			string file = Path.Combine(Path.GetTempPath(), "Angebotsvorlage.txt");
			File.WriteAllText(file, "Vorlage");
			try
			{
				m_tree.HandleDragDrop(target, Drag(new DataObject(DataFormats.FileDrop, new[] { file }), DragDropEffects.Copy));
				Assert.True(m_host.Enabled);
			}
			finally
			{
				File.Delete(file);
			}
			DragObject[] objects = { new DragObject { Name = "Notiz.txt", Content = Encoding.UTF8.GetBytes("Inhalt") } };
			m_tree.HandleDragDrop(target, Drag(new DataObject(objects), DragDropEffects.Copy));

			// Stored names lose their extension: Angebotsvorlage.txt is archived as
			// Angebotsvorlage.
			List<string> names = ServerChildren(35).Select(id => Server(id).name).ToList();
			Assert.Contains("Angebotsvorlage", names);
			Assert.Contains("Notiz", names);
			Assert.Contains(target.Nodes.Cast<TreeNode>(), n => n.Text == "Notiz");
		}

		[Theory]
		[InlineData(true, "eml")]
		[InlineData(false, "msg")]
		public void AMailFromAMailClientIsArchivedAsMsgOrConvertedToEml(bool convert, string ext)
		{
			// ConvertMSGToEML is set before the tree is shown and decides the archived extension,
			// eml or msg.
			ShowTree(t => t.ConvertMSGToEML = convert);
			IXServicePortIFAuth ix = ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer;
			TreeNode target = Open(40, 41);
			target.Expand();
			m_tree.HandleDragDrop(target, Drag(Session.MailData("Anfrage Wartung.msg", Session.Content("16")), DragDropEffects.Copy));

			Sord stored = ServerChildren(41).Select(Server).Single(s => s.name == "Anfrage Wartung");
			DocVersion archived = ix.checkoutDoc(stored.id.ToString()).docs[0];
			Assert.Equal(ext, archived.ext);
			// The first 200 bytes of version docs[0] show the format: only converted mail text
			// contains a "Subject:" header.
			string head = Encoding.UTF8.GetString(ix.readDocumentContent(archived.id, 0, 200));
			Assert.Equal(convert, head.Contains("Subject:"));
		}
	
		[Fact]
		public void ClipboardModeShowsTheEntriesAndDeleteTakesOneOffTheClipboard()
		{
			// The clipboard is shared, so the finally block removes every entry for the other
			// tests.
			ELOClipboard clipboard = ELOClipboardManager.GetCurrent();
			clipboard.Add(AppEngine.IXWrapperInterface.ReadNode("13"));
			clipboard.Add(AppEngine.IXWrapperInterface.ReadNode("41"));
			try
			{
				ShowTree(t => t.Mode = ArchiveTreeMode.Clipboard);
				// Clipboard entries become root nodes, shown in label order rather than in the
				// order added (13, then 41).
				Assert.Equal(new[] { "Neubau Halle 3", "Rechnung 2024-0815" }, m_tv.Nodes.Cast<TreeNode>().Select(n => n.Text));

				m_tv.SelectedNode = m_tv.Nodes[1];
				AnswerMessageBox("Yes");
				// In this mode Delete removes only the clipboard entry; object 13 is not marked
				// deleted on the server.
				m_tree.Delete();
				Assert.Equal(new[] { "41" }, clipboard.Select(c => c.ObjectID));
				Assert.False(Server(13).deleted);

				TreeNode halle = m_tv.Nodes[0];
				halle.Expand();
				m_tv.SelectedNode = halle;
				// With an entry and one of its children selected together, Delete is not
				// supported.
				m_tv.SelectedNodes = new[] { halle, Child(halle, 42) };
				Assert.False(m_tree.SupportsAction(ExplorerActions.Delete));
			}
			finally
			{
				// A copy is walked so that deleting entries does not change the sequence being
				// enumerated.
				foreach (ELOClipboardEntry entry in clipboard.ToList())
					clipboard.DeleteEntry(entry.GUID);
			}
		}

		[Fact]
		public void SeveralProfilesConnectThroughTheCallbackWhenOpened()
		{
			ConnectionProfile first = new ConnectionProfile { ProfileName = "Zentrale", IndexServerURL = Session.URL };
			ConnectionProfile second = new ConnectionProfile { IndexServerURL = "http://127.0.0.1:9090/ix-Archiv/ix" };
			IELOIXWrapper admin = AppEngine.IXWrapperInterface;
			IELOIXWrapper anna = null;
			List<ConnectionProfile> asked = new List<ConnectionProfile>();
			ShowTree(t =>
			{
				t.MultiProfiles = new[] { first, second };
				// Records each profile asked for and points AppEngine.IXWrapperInterface at its
				// session: the logged-in one for the first profile, and for the second a wrapper
				// that is connected on first use and then reused.
				t.ConnectProfileCallback = profile =>
				{
					asked.Add(profile);
					return AppEngine.IXWrapperInterface = profile == first ? admin : (anna = anna ?? ConnectAnna(profile.IndexServerURL));
				};
			});

			TreeNode root = m_tv.Nodes.Cast<TreeNode>().Single();
			// Profile nodes show ProfileName, or the URL when it is unset, and nothing connects
			// until a profile is expanded.
			Assert.Equal(new[] { "Zentrale", second.IndexServerURL }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Empty(asked);

			TreeNode secondNode = root.Nodes[1];
			secondNode.Expand();
			Assert.Equal(new[] { second }, asked.Distinct());
			TreeNode archive = secondNode.Nodes.Cast<TreeNode>().Single();
			Assert.Equal("Musterarchiv", archive.Text);
			TreeNode verwaltung = archive.Nodes.Cast<TreeNode>().Single(n => n.Text == "Verwaltung");
			verwaltung.Expand();
			// Each profile shows its own session's view: Personal is missing for the second login
			// and present for the first.
			Assert.DoesNotContain("Personal", verwaltung.Nodes.Cast<TreeNode>().Select(n => n.Text));

			root.Nodes[0].Expand();
			Assert.Same(admin, AppEngine.IXWrapperInterface);
			TreeNode adminVerwaltung = root.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Verwaltung");
			adminVerwaltung.Expand();
			Assert.Contains("Personal", adminVerwaltung.Nodes.Cast<TreeNode>().Select(n => n.Text));

			// Selecting a node under the second profile asks for that profile again, and GotoId
			// then finds object 30 inside its subtree.
			m_tv.SelectedNode = verwaltung.Nodes[0];
			Assert.Equal(second, asked.Last());
			m_tree.GotoId("30");
			Assert.Same(verwaltung, m_tv.SelectedNode);

			// Profile nodes can neither be renamed nor dragged.
			m_tv.SelectedNode = secondNode;
			secondNode.BeginEdit();
			Assert.False(secondNode.IsEditing);
			Assert.False(Drags(secondNode));
		}

		private static IELOIXWrapper ConnectAnna(string url)
		{
			// The second session logs in with its own user at the given URL; it is used only for
			// the second profile.
			ELOIXWrapper anna = new ELOIXWrapper(new Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration.ELOIXConfig
			{
				IndexServerURL = url,
				UserName = "Anna Berger",
				Password = "anna"
			});
			anna.Login();
			return anna;
		}
	}
}
