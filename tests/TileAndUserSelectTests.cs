/*
 * Tests the tile control for manual flows and the user selection control with its UserDialog. Each
 * test instance creates a 600 by 400 host form, logs in, and disposes the host (and the controls
 * added to it) in Dispose. Show adds a control to the host and shows it. Tile tests treat buttons
 * tagged with a TileItem as tiles, and the user-select tests answer the UserDialog in advance and
 * read its list view.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using ECMCommander.UI.WebView.Gen2;
using Sysworx.Runtime.Wrappers.ECM.Flows;
using Xunit;

namespace Tests
{
	public class TileAndUserSelectTests : IDisposable
	{
		private readonly Form m_host = new Form { Width = 600, Height = 400 };

		public TileAndUserSelectTests()
		{
			Session.Login();
		}

		public void Dispose()
		{
			m_host.Dispose();
		}

		/// <summary>
		/// Each call adds one more control to the host; since every test calls it once, Controls[0]
		/// is always the control under test.
		/// </summary>
		private T Show<T>(T control) where T : Control
		{
			m_host.Controls.Add(control);
			m_host.Show();
			return control;
		}

		// RenderTileControl

		private Button[] Tiles()
		{
			RenderTileControl tiles = Show(new RenderTileControl());
			// Only buttons whose Tag is a TileItem count as tiles, which skips any other buttons
			// inside the control.
			return Session.FindAll<Button>(tiles).Where(b => b.Tag is TileItem).ToArray();
		}

		[Fact]
		public void TheManualFlowsAreTilesWithTranslatedLabelsAndIconsAndAClickRaisesTheTrigger()
		{
			Button[] tiles = Tiles();
			Assert.Equal(new[] { "Rechnung freigeben", "Neuen Kunden anlegen" }, tiles.Select(t => t.Text));
			Assert.All(tiles, t => Assert.NotNull(((TileItem)t.Tag).ImageOptions.SvgImage));

			FlowsTriggerClass clicked = null;
			((RenderTileControl)m_host.Controls[0]).FlowsTriggerClicked += (s, trigger) => clicked = trigger;
			tiles[1].PerformClick();
			Assert.Equal("customer.create", clicked.Id);
		}

		[Fact]
		public void WithoutASubscriberATileOpensTheFlowsWebWindow()
		{
			// With no FlowsTriggerClicked handler attached, a click opens the flows web window
			// instead; the handler reads its title and closes it.
			Button[] tiles = Tiles();
			string title = null;
			Session.Answer(f => f is Gen2WebView, f =>
			{
				title = f.Text;
				f.Close();
			});
			tiles[0].PerformClick();
			Assert.Equal("Rechnung freigeben", title);
		}

		// UserSelectControl and UserDialog

		private static string[] Listed(Form dialog)
		{
			return Session.FindAll<ListView>(dialog).First().Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
		}

		[Fact]
		public void F2PicksUsersThroughTheDialogAndDeleteClearsThem()
		{
			UserSelectControl select = Show(new UserSelectControl { MultiSelect = true });
			int changed = 0;
			select.UserChanged += (s, e) => changed++;
			TextEdit text = Session.FindAll<TextEdit>(select).Single();
			Session.Answer(f => f is UserDialog, f =>
			{
				foreach (ListViewItem item in Session.FindAll<ListView>(f).First().Items)
					item.Selected = item.Text == "Anna Berger" || item.Text == "Buchhaltung";
				Session.Click(f, "OK");
			});
			// F2 on the inner text edit opens the dialog; MultiSelect lets two entries be chosen
			// at once.
			Session.Raise(text, "OnKeyUp", new KeyEventArgs(Keys.F2));

			Assert.Equal(new[] { 1, 102 }, select.UserIDList.OrderBy(i => i));
			Assert.Equal(new[] { "Anna Berger", "Buchhaltung" }, select.UserNameList.OrderBy(n => n));
			Assert.Contains("Anna Berger", text.Text);

			// Delete clears the choice: UserIDList becomes null while UserNameList becomes empty,
			// and each of the two actions raised UserChanged once, giving 2.
			Session.Raise(text, "OnKeyUp", new KeyEventArgs(Keys.Delete));
			Assert.Null(select.UserIDList);
			Assert.Empty(select.UserNameList);
			Assert.Equal("", text.Text);
			Assert.Equal(2, changed);
		}

		/// <summary>
		/// The columns are the group filter (a name or an id string), the three suppress flags,
		/// names that must appear, and names that must not.
		/// </summary>
		[Theory]
		[InlineData(null, false, true, false, "Everyone,Administrator", "Dieter Lang")]
		[InlineData(null, true, false, true, "Dieter Lang,Anna Berger", "Everyone,Administrator")]
		[InlineData("Vertrieb", false, true, false, "Anna Berger,Clara Vogt", "Bernd Keller,Vertrieb,Everyone")]
		[InlineData("102", false, false, false, "Bernd Keller,Dieter Lang,Scanservice", "Anna Berger,Buchhaltung")]
		public void TheDialogFiltersByGroupAndSuppressesEverybodyLockedUsersAndTheOwnName(string group, bool everybody, bool locked, bool own, string listed, string hidden)
		{
			UserSelectControl select = Show(new UserSelectControl
			{
				GroupFilter = group == null ? null : new[] { group },
				SuppressEverybody = everybody,
				SuppressLockedUsers = locked,
				SuppressOwnName = own
			});
			string[] names = null;
			Session.Answer(f => f is UserDialog, f =>
			{
				names = Listed(f);
				Session.Click(f, "&Abbrechen");
			});
			Session.FindAll<SimpleButton>(select).Single().PerformClick();

			// An empty Except means every expected name is listed; an empty Intersect means none
			// of the hidden names is.
			Assert.Empty(listed.Split(',').Except(names));
			Assert.Empty(hidden.Split(',').Intersect(names));
		}

		[Fact]
		public void NamesSetByTheHostKeepOnlyTheUsersFoundAndArePreselectedInTheDialog()
		{
			UserSelectControl select = Show(new UserSelectControl { MultiSelect = true });
			// "Niemand" matches no user and is dropped, leaving only the ID 3.
			select.UserNameList = new[] { "Clara Vogt", "Niemand" };
			Assert.Equal(new[] { 3 }, select.UserIDList);

			string[] selected = null;
			Session.Answer(f => f is UserDialog, f =>
			{
				selected = Session.FindAll<ListView>(f).First().SelectedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray();
				Session.Click(f, "&Abbrechen");
			});
			Session.FindAll<SimpleButton>(select).Single().PerformClick();
			Assert.Equal(new[] { "Clara Vogt" }, selected);
			Assert.Equal(new[] { 3 }, select.UserIDList);

			// The current user's info gives ID 0, and a null value gives -1 along with an empty
			// name list.
			select.UserInfo = AppEngine.IXWrapperInterface.CurrentUser;
			Assert.Equal(0, select.UserID);
			select.UserInfo = null;
			Assert.Equal(-1, select.UserID);
			Assert.Empty(select.UserNameList);

			select.UserIDList = new[] { 3 };
			AppEngine.IXWrapperInterface.Logout();
			// After logout, setting IDs throws, but the control has still cleared its names and
			// reset UserID to -1.
			Assert.ThrowsAny<Exception>(() => select.UserIDList = new[] { 1 });
			Assert.Empty(select.UserNameList);
			Assert.Equal(-1, select.UserID);
		}
	}
}
