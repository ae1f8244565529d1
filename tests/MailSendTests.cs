/*
 * Drives the mail-send dialog through its UI. Each test points XDG_CONFIG_HOME at a fresh temp
 * folder, so saved templates and the last-used template name go to an isolated settings file. It
 * then logs in and seeds templates with SaveTemplates before opening the dialog. Helpers find
 * controls by type, text or private field name through Session. They answer modal boxes in advance
 * with Session.Answer callbacks and read back the recipients grid and the HTML preview. The tests
 * cover recipient resolution and checks, doc-link placeholders, saving, applying and managing
 * templates, and the send path with its warning and error boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ECMCommander.Configuration;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using Xunit;

namespace Tests
{
	public class MailSendTests : IDisposable
	{
		/// <summary>
		/// A new Guid per test instance, in "N" format (32 hex digits, no hyphens), keeps each
		/// test's settings folder apart from the others.
		/// </summary>
		private readonly string m_configHome = Path.Combine(Path.GetTempPath(), "mailsendtests-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Captured at construction so Dispose can put back the earlier value; when it was null,
		/// setting null again removes the variable.
		/// </summary>
		private readonly string m_oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public MailSendTests()
		{
			// the templates live in the user settings file of the application-data folder
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_configHome);
			Session.Login();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_oldConfigHome);
			// The folder exists only if something saved settings during the test; the recursive
			// delete also removes the files inside it.
			if (Directory.Exists(m_configHome))
				Directory.Delete(m_configHome, true);
		}

		/// <summary>
		/// Saves a new settings object that holds only the given templates and the last-used name;
		/// passing null for last leaves no template to preselect when the dialog opens.
		/// </summary>
		private static void SaveTemplates(string last, params MailTemplate[] templates)
		{
			UserSettings settings = new UserSettings { LastMailTemplate = last };
			settings.MailTemplates.AddRange(templates);
			settings.Save();
		}

		/// <summary>
		/// Polls up to 100 times with a 10 ms sleep (about one second), pumping messages with
		/// DoEvents, until a "Verwalten..." item appears in any tool strip, nested drop-downs
		/// included. The dialog is returned even if the item never shows, so later lookups fail
		/// instead.
		/// </summary>
		private static MailSendDialog Show(MailSendDialog dlg)
		{
			dlg.Show();
			// the template menu is built by the dialog's timer once it shows
			for (int i = 0; i < 100 && !Session.FindAll<ToolStrip>(dlg).SelectMany(s => Items(s.Items)).Any(t => t.Text == "Verwalten..."); i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			return dlg;
		}

		/// <summary>
		/// Searches nested drop-down items too; First throws InvalidOperationException when no item
		/// has the text.
		/// </summary>
		private static ToolStripItem MenuItem(Form form, string text)
		{
			return Session.FindAll<ToolStrip>(form).SelectMany(s => Items(s.Items)).First(i => i.Text == text);
		}

		/// <summary>
		/// Depth-first and pre-order: each item is yielded before its drop-down children, and
		/// recursion handles sub-menus at any depth.
		/// </summary>
		private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				yield return item;
				ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
				if (dropDown != null)
				{
					foreach (ToolStripItem child in Items(dropDown.DropDownItems))
						yield return child;
				}
			}
		}

		/// <summary>
		/// The handler is registered before the picker button is clicked because the button opens
		/// UserDialog modally. Inside the dialog, the named entry in the first non-empty list view
		/// is selected, moved across with "&gt;" and confirmed. Single() requires exactly one
		/// UserSelectControl in the dialog and exactly one button in it.
		/// </summary>
		private static void PickRecipient(MailSendDialog dlg, string name)
		{
			Session.Answer(f => f is UserDialog, f =>
			{
				ListView users = Session.FindAll<ListView>(f).First(l => l.Items.Count > 0);
				users.Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
				Session.Click(f, ">");
				Session.Click(f, "OK");
			});
			Session.FindAll<Button>(Session.FindAll<UserSelectControl>(dlg).Single()).Single().PerformClick();
		}

		/// <summary>The recipients grid as "name=status" lines, by name.</summary>
		private static string[] Recipients(MailSendDialog dlg)
		{
			// Each row becomes a line such as "Scanservice=Kein Leserecht". The lines are sorted
			// so the assertions do not depend on the grid's row order.
			DataGridView grid = Session.FindAll<DataGridView>(Session.Field<Control>(dlg, "gcRecipients")).Single();
			return grid.Rows.Cast<DataGridViewRow>()
				.Select(r => r.Cells["gcolUserName"].Value + "=" + r.Cells["gcolErrorText"].Value)
				.OrderBy(s => s).ToArray();
		}

		private static string Preview(MailSendDialog dlg)
		{
			// Switching to tab 0 and then to tab 1 forces a selection change even when tab 1 is
			// already active, so the preview is rebuilt before DocumentText is read.
			TabControl tabs = Session.FindAll<TabControl>(dlg).First();
			tabs.SelectedIndex = 0;
			tabs.SelectedIndex = 1;
			return Session.Field<WebView2CompatBrowser>(dlg, "webBrowser1").DocumentText;
		}

		[Fact]
		public void AMailToAGroupWithDocLinksIsPreviewedWarnedAboutAndHandedToOutlook()
		{
			// Filled inside the nested Answer handlers and checked only after the dialog has
			// closed.
			string preview = null, warning = null, error = null;
			using (MailSendDialog dlg = new MailSendDialog { ObjectIDList = new[] { "32" }, DocUrlBase = "http://localhost/doc/" })
			{
				// Runs once the modal dialog is up, so every step below executes inside the
				// dialog's message loop.
				Session.Answer(f => f == dlg, f =>
				{
					PickRecipient(dlg, "Buchhaltung");
					Session.Field<Control>(dlg, "txtSubject").Text = "Gehaltsliste";
					Session.Field<Control>(dlg, "txtEmailRecipients").Text = "chef@firma.example";
					RichTextBox body = Session.FindAll<RichTextBox>(dlg).First();
					body.Text = "Bitte ansehen:";
					// Moves the caret to the end so the inserted doc links follow the typed text
					// directly, as the preview assertion expects.
					body.Select(body.TextLength, 0);
					MenuItem(dlg, "Dokumentlinks").PerformClick();
					preview = Preview(dlg);

					// Registered before "Senden" is clicked because the question box appears
					// during sending. The error-box handler is registered inside it before Yes is
					// clicked, because confirming carries on to the Outlook step that shows the
					// error.
					Session.Answer(m => m.Text == "FRAGE", m =>
					{
						warning = Session.Field<string>(m, "msgbox_text");
						Session.Answer(e => e.Text == "FEHLER", e =>
						{
							error = Session.Field<string>(e, "msgbox_text");
							Session.FindAll<Button>(e).First().PerformClick();
						});
						Session.FindAll<Button>(m).First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
					});
					MenuItem(dlg, "Senden").PerformClick();
				});
				// The dialog still ends with OK even though creating the Outlook message failed.
				Assert.Equal(DialogResult.OK, dlg.ShowDialog());
				Assert.Equal(new[] { "Bernd Keller=OK", "Scanservice=Kein Leserecht" }, Recipients(dlg));
				// The typed additional address ends up on the effective template that the dialog
				// builds for sending.
				Assert.Equal("chef@firma.example", Session.Field<MailTemplate>(dlg, "m_effectiveTemplate").AdditionalRecipients);
			}

			Assert.Contains("Bitte ansehen:<a href=\"http://localhost/doc/32\" target=\"_blank\">Gehaltsliste 2024 (Freie Eingabe)</a><br/>", preview);
			Assert.StartsWith("ACHTUNG: 1 Empfänger ohne Leserecht gefunden.", warning);
			Assert.StartsWith("Fehler beim Erstellen der Outlook-Nachricht:", error);
		}

		[Theory]
		// a group expands to its members, a locked member drops out; code 1 for no read right, code 2 for no address (it wins)
		[InlineData("Buchhaltung", "32", null, "Bernd Keller=OK|Scanservice=Kein Leserecht")]
		[InlineData("Vertrieb", "32", null, "Anna Berger=Kein Leserecht|Clara Vogt=Keine Mailadresse")]
		// the read right must hold for every object; the default domain gives an address to a user without one
		[InlineData("Vertrieb", "13,32", "firma.example", "Anna Berger=Kein Leserecht|Clara Vogt=Kein Leserecht")]
		[InlineData("Vertrieb", "13", "firma.example", "Anna Berger=OK|Clara Vogt=OK")]
		// a user chosen directly and again through a group shows once; a locked user chosen directly drops out
		[InlineData("Anna Berger,Vertrieb,Dieter Lang", "13", null, "Anna Berger=OK|Clara Vogt=Keine Mailadresse")]
		public void RecipientsAreResolvedAndCheckedForReadRightAndAddress(string recipients, string objectIds, string domain, string expected)
		{
			// The comma-separated recipients become the default template's list, and the dialog
			// resolves and checks them as it shows.
			SaveTemplates(null, new MailTemplate { Name = "Standard", Recipients = recipients.Split(',') });
			using (MailSendDialog dlg = Show(new MailSendDialog { ObjectIDList = objectIds.Split(','), DefaultDomain = domain }))
			{
				Assert.Equal(expected.Split('|'), Recipients(dlg));
			}
		}

		/// <summary>
		/// The second row shows that placeholder names match regardless of case, and the third row
		/// shows that an unknown part name is replaced by nothing. Documents take DocUrlBase with
		/// {arcname} filled in, while folders take DocUrlBaseFolder.
		/// </summary>
		[Theory]
		[InlineData("[PART:DocLinks]", "<a href=\"http://h/Musterarchiv/doc/13\" target=\"_blank\">Rechnung 2024-0815 (Rechnung)</a><br/>"
			+ "<a href=\"http://h/folder/11\" target=\"_blank\">Musterbau GmbH (Kunde)</a><br/>")]
		[InlineData("[part:doclinkskeys]", "<a href=\"http://h/Musterarchiv/doc/13\" target=\"_blank\">Rechnung 2024-0815 (Rechnung)</a>"
			+ "<br/>Rechnungsnummer: 2024-0815<br/>Kundennummer: 10001<br/>Betrag: 1190,00<br/>Rechnungsdatum: 20240315<br/><br/>"
			+ "<a href=\"http://h/folder/11\" target=\"_blank\">Musterbau GmbH (Kunde)</a>"
			+ "<br/>Kundennummer: 10001<br/>Firmenname: Musterbau GmbH<br/>E-Mail: info@musterbau-gmbh.de<br/>Ort: Berlin<br/><br/>")]
		[InlineData("[PART:Unbekannt]", "")]
		public void DocLinkPlaceholdersBecomeLinksToTheObjects(string placeholder, string expected)
		{
			// Wrapping the placeholder in "Links:" and ":Ende" lets the Contains check pin down
			// exactly what replaced it.
			SaveTemplates(null, new MailTemplate { Name = "Standard", HtmlText = "Links:" + placeholder + ":Ende" });
			using (MailSendDialog dlg = Show(new MailSendDialog { ObjectIDList = new[] { "13", "11" }, DocUrlBase = "http://h/{arcname}/doc/", DocUrlBaseFolder = "http://h/folder/" }))
			{
				Assert.Contains("Links:" + expected + ":Ende", Preview(dlg));
			}
		}

		[Fact]
		public void ATemplateIsSavedAppliedFromTheMenuAndManaged()
		{
			// LastMailTemplate names "Mahnung", so the dialog applies that template on open, as
			// the subject check below shows.
			SaveTemplates("Mahnung", new MailTemplate { Name = "Mahnung", Subject = "Mahnung", Recipients = new[] { "Buchhaltung", "Administrator" } });
			using (MailSendDialog dlg = Show(new MailSendDialog()))
			{
				Assert.Equal("Mahnung", Session.Field<Control>(dlg, "txtSubject").Text);
				PickRecipient(dlg, "Vertrieb");
				Session.Field<Control>(dlg, "txtSubject").Text = "Angebot";
				Session.Field<Control>(dlg, "txtEmailRecipients").Text = "chef@firma.example";
				Session.FindAll<RichTextBox>(dlg).First().Text = "Guten Tag";
				// The name prompt opened by "Vorlage speichern" is answered with "Angebot".
				Session.Answer(f => f is FormPrompt, f =>
				{
					Session.FindAll<TextBox>(f).Single().Text = "Angebot";
					Session.Click(f, "OK");
				});
				MenuItem(dlg, "Vorlage speichern").PerformClick();

				// Applying a template from the menu replaces the subject and recipients, and group
				// members are listed in the grid individually.
				MenuItem(dlg, "Mahnung").PerformClick();
				Assert.Equal("Mahnung", Session.Field<Control>(dlg, "txtSubject").Text);
				Assert.Equal(new[] { "Administrator=OK", "Bernd Keller=OK", "Scanservice=OK" }, Recipients(dlg));
			}

			// Read back from the settings file after the dialog is disposed, to show that both the
			// save and the last-used name were persisted.
			UserSettings saved = UserSettings.GetDefault();
			Assert.Equal("Mahnung", saved.LastMailTemplate);
			MailTemplate angebot = saved.MailTemplates.GetByName("Angebot");
			// The recipient picked in the dialog is appended after the ones the template already
			// had.
			Assert.Equal(new[] { "Buchhaltung", "Administrator", "Vertrieb" }, angebot.Recipients);
			Assert.Equal("chef@firma.example", angebot.AdditionalRecipients);
			Assert.Contains("Guten Tag", angebot.HtmlText);

			// Saving again with "Angebot" as the last-used name makes the next dialog open with
			// that template.
			SaveTemplates("Angebot", saved.MailTemplates.ToArray());
			using (MailSendDialog dlg = Show(new MailSendDialog()))
			{
				Assert.Equal("Angebot", Session.Field<Control>(dlg, "txtSubject").Text);
				Assert.Equal(new[] { "Administrator=OK", "Anna Berger=OK", "Bernd Keller=OK", "Clara Vogt=Keine Mailadresse", "Scanservice=OK" }, Recipients(dlg));
				Session.Answer(f => f is SimpleManageRecordsDialog, f =>
				{
					ListBox list = Session.FindAll<ListBox>(f).Single();
					// IndexOf returns -1 when the name is missing, which clears the selection
					// instead of throwing.
					list.SelectedIndex = list.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf("Mahnung");
					// The ampersand is part of the button text as a mnemonic, so it must be
					// included for the lookup to match.
					Session.Click(f, "&Löschen");
					Session.Click(f, "OK");
				});
				MenuItem(dlg, "Verwalten...").PerformClick();
				// The template sub-menu is rebuilt after managing, so the deleted entry no longer
				// appears.
				Assert.DoesNotContain("Mahnung", Items(((ToolStripDropDownItem)MenuItem(dlg, "Vorlagen")).DropDownItems).Select(i => i.Text));
			}
			// The deletion reaches the settings file, leaving only "Angebot".
			Assert.Equal(new[] { "Angebot" }, UserSettings.GetDefault().MailTemplates.Select(t => t.Name));
		}
	}
}
