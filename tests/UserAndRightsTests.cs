/*
 * Tests the user manager dialog, the rights grid and the report dialog. Column reads the formatted
 * values of one column, found by its header, from the first DataGridView under a parent.
 * ShowCategory focuses a child of the tree's first root node by its display text. The rights tests
 * load the ACL of object 33 into RightsControl and check the grid and the collection behind
 * DataSource, which the control changes in place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using Xunit;

namespace Tests
{
	public class UserAndRightsTests
	{
		private static List<string> Column(Control parent, string header)
		{
			DataGridView grid = Session.FindAll<DataGridView>(parent).First();
			int col = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index;
			// A null FormattedValue is read as "", so empty cells still produce a list entry.
			return grid.Rows.Cast<DataGridViewRow>().Select(r => (r.Cells[col].FormattedValue ?? "").ToString()).ToList();
		}

		private static void ShowCategory(UserManagerDialog dialog, string caption)
		{
			TreeList tree = Session.FindAll<TreeList>(dialog).First();
			// Categories are children of the first root node; First throws when no child has the
			// caption.
			tree.FocusedNode = tree.Nodes[0].Nodes.First(n => n.GetDisplayText(0) == caption);
		}

		[Theory]
		[InlineData("Users", "Anna Berger,Bernd Keller,Clara Vogt,Dieter Lang,Scanservice")]
		[InlineData("Groups", "Administratoren,Buchhaltung,Geschäftsführung,Vertrieb")]
		[InlineData("Special entities", "Administrator,Everyone")]
		[InlineData("Admins", "Administrator,Administratoren")]
		[InlineData("Option groups", "Option Vertraulich,Option Workflow")]
		public void EachCategoryOfTheUserManagerListsItsEntities(string category, string names)
		{
			Session.Login();
			using (UserManagerDialog dialog = new UserManagerDialog())
			{
				dialog.Show();
				ShowCategory(dialog, category);
				Assert.Equal(names.Split(','), Column(dialog, "Name"));
			}
		}

		[Fact]
		public void TheUserManagerShowsTheFocusedEntitysDetails()
		{
			Session.Login();
			using (UserManagerDialog dialog = new UserManagerDialog())
			{
				dialog.Show();
				// The figure 13 matches the category test: 5 users, 4 groups, 2 special entities
				// and 2 option groups, with the Admins entries repeating names already counted.
				Assert.Equal("13 entities loaded", Session.FindAll<Control>(dialog).First(c => c.Name == "statusLabel").Text);
				ShowCategory(dialog, "Option groups");
				string details = Session.FindAll<MemoEdit>(dialog).First().Text;

				Assert.Contains("Name: Option Vertraulich", details);
				Assert.Contains("Option group: Yes", details);
				Assert.Contains("Flags: 0x80000000", details);

				ShowCategory(dialog, "Users");
				details = Session.FindAll<MemoEdit>(dialog).First().Text;
				Assert.Contains("Name: Anna Berger", details);
				Assert.Contains("Superior ID: 2", details);
				Assert.Contains("Group IDs: 101, 110", details);
			}
		}

		private static RightsControl OpenRights(Form host, string objId)
		{
			Session.Login();
			RightsControl control = new RightsControl { Dock = DockStyle.Fill };
			// The node is read together with its ACL items, and the ACL collection itself becomes
			// the DataSource that the tests later cast back and inspect.
			control.DataSource = AppEngine.IXWrapperInterface.ReadNode(objId, ReadNodeFlags.MainData | ReadNodeFlags.GetAclItems).ACL;
			host.Controls.Add(control);
			host.Show();
			return control;
		}

		/// <summary>
		/// The add button is a private BarItem field reached by reflection; the dialog handler is
		/// registered before the click because the click opens UserDialog modally.
		/// </summary>
		private static void AddFromUserDialog(RightsControl control, string name)
		{
			Session.Answer(f => f is UserDialog, f =>
			{
				Session.FindAll<ListView>(f).First().Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
				Session.Click(f, "OK");
			});
			((BarItem)typeof(RightsControl).GetField("btnAddUserGroup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)).PerformClick();
		}

		[Fact]
		public void ARightsGridShowsTheACLAndTakesAUserFromTheUserDialog()
		{
			using (Form host = new Form())
			{
				RightsControl control = OpenRights(host, "33");
				Assert.Equal(new[] { "Administratoren", "Buchhaltung", "Vertrieb" }, Column(control, "Benutzer/Gruppe"));

				AddFromUserDialog(control, "Clara Vogt");

				Assert.Equal(new[] { "Administratoren", "Buchhaltung", "Vertrieb", "Clara Vogt" }, Column(control, "Benutzer/Gruppe"));
				ELOACLItem added = ((ELOACLItemCollection)control.DataSource).Last();
				// The new entry is appended at the end as a user entry carrying the chosen user's
				// ID.
				Assert.Equal(3, added.UserID);
				Assert.Equal(AclItemType.User, added.Type);
			}
		}

		/// <summary>
		/// Only the third name is new to the ACL, so it adds a group row and raises the count from
		/// 3 to 4; the first two leave the count at 3.
		/// </summary>
		[Theory]
		[InlineData("Buchhaltung", false)]
		[InlineData("Option Vertraulich", false)]
		[InlineData("Geschäftsführung", true)]
		public void AUserOrGroupAlreadyInTheACLOrItsAndGroupsIsNotAddedTwice(string name, bool added)
		{
			using (Form host = new Form())
			{
				RightsControl control = OpenRights(host, "33");
				AddFromUserDialog(control, name);

				ELOACLItemCollection acl = (ELOACLItemCollection)control.DataSource;
				Assert.Equal(added ? 4 : 3, acl.Count);
				Assert.Equal(added ? 4 : 3, Column(control, "Benutzer/Gruppe").Count);
				if (added)
					Assert.Equal(AclItemType.Group, acl.Last().Type);
			}
		}

		[Theory]
		[InlineData("Yes", new[] { "Administratoren", "Vertrieb" })]
		[InlineData("No", new[] { "Administratoren", "Buchhaltung", "Vertrieb" })]
		public void DeleteRemovesTheSelectedRowsOnlyWhenConfirmed(string answer, string[] left)
		{
			using (Form host = new Form())
			{
				RightsControl control = OpenRights(host, "33");
				DataGridView grid = Session.FindAll<DataGridView>(control).First();
				grid.ClearSelection();
				// Only the second row is selected, so confirming removes just that one.
				grid.Rows[1].Selected = true;

				// The confirmation box is answered before the Delete key is raised, because the
				// key opens it modally.
				Session.Answer(f => f.Text == "FRAGE", f => Session.Click(f, answer));
				Session.Raise(grid, "OnKeyUp", new KeyEventArgs(Keys.Delete));

				Assert.Equal(left, Column(control, "Benutzer/Gruppe"));
				Assert.Equal(left.Length, ((ELOACLItemCollection)control.DataSource).Count);
			}
		}

		[Theory]
		[InlineData("13")]
		[InlineData(null)]
		public void TheReportDialogListsTheEntriesOfItsObject(string objId)
		{
			Session.Login();
			List<ReportInfo> rows = null;
			List<string> dates = null;
			using (ReportDialog dialog = new ReportDialog { ObjectID = objId })
			{
				// ShowDialog blocks until the dialog closes, so the handler copies the grid rows
				// and the "Datum" column and then closes it.
				Session.Answer(f => f is ReportDialog, f =>
				{
					GridView view = (GridView)Session.FindAll<GridControl>(f).First().MainView;
					rows = Enumerable.Range(0, view.RowCount).Select(i => (ReportInfo)view.GetRow(i)).ToList();
					dates = Column(f, "Datum");
					f.Close();
				});
				dialog.ShowDialog();
			}

			if (objId != null)
			{
				Assert.Equal(new[] { "Rename", "Checkin", "Checkin" }, rows.Select(r => r.action));
				Assert.All(rows, r => Assert.Equal("13", r.objId));
				// Formatting with "g" in the current culture matches how the grid displays dates.
				Assert.Equal(new System.DateTime(2024, 3, 17, 9, 0, 0).ToString("g"), dates[0]);
			}
			else
			{
				Assert.Contains(rows, r => r.action == "Login" && r.userName == "Administrator");
				Assert.Contains(rows, r => r.action == "Move" && r.objId == "18");
			}
		}
	}
}
