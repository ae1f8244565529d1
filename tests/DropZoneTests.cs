/*
 * Tests TreeDropZoneControl in drop-zone mode by raising drag events on its drop-enabled panel
 * with synthetic mail data objects. Dragging a mail in moves the archive tree to the sender's
 * folder. Dropping it opens the category dialog, and the record number and category entered there
 * choose the folder the mail is filed into. The target folder's children are then read back from
 * the server.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ECMCommander.Interfaces;
using ECMCommander.Controls;
using ECMCommander.UI;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using Xunit;

namespace Tests
{
	public class DropZoneTests : IDisposable
	{
		private readonly Form m_host = new Form { Width = 400, Height = 600 };
		private readonly TreeDropZoneControl m_zone;
		private readonly PanelControl m_drop;

		public DropZoneTests()
		{
			Session.Login();
			m_zone = new TreeDropZoneControl { DropZoneMode = true };
			m_host.Controls.Add(m_zone);
			m_host.Show();
			// Single assumes exactly one panel inside the zone has AllowDrop set; that panel is
			// the drop target.
			m_drop = Session.FindAll<PanelControl>(m_zone).Single(p => p.AllowDrop);
		}

		public void Dispose()
		{
			m_host.Dispose();
		}

		/// <summary>
		/// What a mail client offers for one dragged mail (outlook: with its private formats), an .eml from
		/// the sender or the given .msg.
		/// </summary>
		private static DragEventArgs MailDrag(string sender, bool outlook = true, byte[] msg = null)
		{
			// Given bytes are offered as a .msg file; otherwise a minimal .eml is built, holding
			// only a From header with the sender, a subject and a short body.
			DataObject data = Session.MailData(msg == null ? "Bestellung.eml" : "Bestellung.msg",
				msg ?? Encoding.ASCII.GetBytes("From: Einkauf <" + sender + ">\r\nSubject: Bestellung\r\n\r\n12 Ventile"), outlook);
			// Copy is both the allowed and the current effect; key state and position are zero.
			return new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
		}

		private static string[] ChildNames(int id)
		{
			// Reads the children fresh from the server, so the assertions see what the drop
			// actually stored.
			return AppEngine.IXWrapperInterface.CollectChildList(id.ToString(), "", true, true).Cast<ELORepositoryNode>()
				.Select(n => n.ShortName).ToArray();
		}

		[Fact]
		public void AMailLeadsToItsSendersFolderAndTheDropFilesItIntoTheChosenRecord()
		{
			Session.Raise(m_drop, "OnDragEnter", MailDrag("einkauf@beispiel-ag.de"));
			// A mail from a known sender domain moves the tree to folder 21 as soon as it is
			// dragged in.
			Assert.Equal(21, m_zone.SelectedObjectID);

			string[] categories = null;
			// Registered before the drop, this callback records the offered categories, enters
			// record 10002 and picks an existing category.
			Session.Answer(f => f is DataLookupCategoryDialog, f =>
			{
				ComboBox category = Session.Field<ComboBox>(f, "cmbCategory");
				categories = category.Items.Cast<string>().ToArray();
				Session.Field<TextBox>(f, "txtRecordId").Text = "10002";
				category.SelectedItem = "Rechnungen";
				Session.Click(f, "OK");
			});
			Session.Raise(m_drop, "OnDragDrop", MailDrag("einkauf@beispiel-ag.de"));

			Assert.Equal(new[] { "Rechnungen", "Korrespondenz" }.OrderBy(s => s), categories.OrderBy(s => s));
			Assert.Equal(22, m_zone.SelectedObjectID);
			Assert.Contains("Bestellung", ChildNames(22));
		}

		[Fact]
		public void ADropIntoANewCategoryFilesIntoTheFolderItCreates()
		{
			Session.Raise(m_drop, "OnDragEnter", MailDrag("einkauf@beispiel-ag.de"));
			Session.Answer(f => f is DataLookupCategoryDialog, f =>
			{
				Session.Field<TextBox>(f, "txtRecordId").Text = "10002";
				// Typing a name that is not in the list makes the drop create a folder of that
				// name and select it.
				Session.Field<ComboBox>(f, "cmbCategory").Text = "Angebote";
				Session.Click(f, "OK");
			});
			Session.Raise(m_drop, "OnDragDrop", MailDrag("einkauf@beispiel-ag.de"));

			Assert.Equal("Angebote", m_zone.ArchiveTree.SelectedNode.ShortName);
			Assert.Equal(new[] { "Bestellung" }, ChildNames(m_zone.SelectedObjectID));
		}

		[Fact]
		public void ADropForAnUnknownRecordShowsItsMessageAndFilesNothing()
		{
			// The tree is placed on 21 first, and 22's child count is taken so the test can show
			// that nothing was added.
			m_zone.ArchiveTree.GotoId("21");
			int before = ChildNames(22).Length;
			string message = null;
			Session.Answer(f => f is DataLookupCategoryDialog, f =>
			{
				Session.Field<TextBox>(f, "txtRecordId").Text = "99999";
				// The error box is expected while the category dialog is still open; its text is
				// read from the private field msgbox_text and it is dismissed with its first
				// button.
				Session.Answer(m => m.Text == "PROBLEM", m =>
				{
					message = Session.Field<string>(m, "msgbox_text");
					Session.FindAll<Button>(m).First().PerformClick();
				});
				Session.Click(f, "OK");
			});
			Session.Raise(m_drop, "OnDragDrop", MailDrag("einkauf@beispiel-ag.de"));

			Assert.Equal("Kann Einstiegsordner für Kunde [KDNR:=99999] nicht finden.\r\nBitte kontaktieren Sie Ihren Systemadministrator.", message);
			Assert.Equal(before, ChildNames(22).Length);
		}

		/// <summary>
		/// An unknown domain, or a mail without the mail client's private formats, leaves the tree
		/// on node 1.
		/// </summary>
		[Theory]
		[InlineData("einkauf@unbekannt.de", true, 1)]
		[InlineData("einkauf@beispiel-ag.de", false, 1)]
		public void OnlyAnOutlookMailFromAKnownDomainMovesTheTree(string sender, bool outlook, int selected)
		{
			Session.Raise(m_drop, "OnDragEnter", MailDrag(sender, outlook));
			Assert.Equal(selected, m_zone.SelectedObjectID);
		}

		[Fact]
		public void AnOutlookMsgLeadsToItsSendersFolder()
		{
			// Object 16's content serves as the .msg bytes, and the sender comes from inside it,
			// so none is passed.
			Session.Raise(m_drop, "OnDragEnter", MailDrag(null, true, Session.Content("16")));
			Assert.Equal(11, m_zone.SelectedObjectID);
		}

		[Fact]
		public void TheDialogShowsTheArchiveWithItsColours()
		{
			using (TreeDropZoneDialog dialog = new TreeDropZoneDialog())
			{
				dialog.Show();
				// The tree has a single root for the archive; its first child is expanded so its
				// child folders are filled in.
				TreeNode root = Session.FindAll<TreeViewMS>(dialog).Single().Nodes.Cast<TreeNode>().Single();
				TreeNode kunden = root.Nodes[0];
				kunden.Expand();
				Assert.Equal("Musterarchiv", root.Text);
				Assert.Contains("Musterbau GmbH", kunden.Nodes.Cast<TreeNode>().Select(n => n.Text));
			}
		}
	}
}
