/*
 * Loads the users once in OnLoad into m_available, filtered and sorted by name, and preselects
 * entries from UserInfoList or UserIDList into m_selected. Two modes share m_selected: with
 * ShowSelectionWindow the right-hand list shows it and the arrow buttons or double-clicks move
 * users in and out; without it m_selected just mirrors the selection of lvUsers. Typing in
 * txtFilter rebuilds lvUsers without changing m_selected, and cmdOK_Click copies m_selected into
 * both result arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ECMCommander.Interfaces;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace ECMCommander.UI
{
	/// <summary>
	/// Picks users and groups of the index server. The list is loaded when the dialog is shown;
	/// the result (UserIDList, UserInfoList) is set on OK only.
	/// </summary>
	public class UserDialog : DevExpress.XtraEditors.XtraForm
	{
		private List<ELOUserInfo> m_available = new List<ELOUserInfo>();
		private List<ELOUserInfo> m_selected = new List<ELOUserInfo>();
		private int[] m_userIDList = null;
		private ELOUserInfo[] m_userInfoList = null;
		/// <summary>
		/// True while refreshUsers rebuilds lvUsers, so the selection events caused by Clear and
		/// item.Selected leave m_selected alone.
		/// </summary>
		private bool m_refreshing = false;

		private TextBox txtFilter;
		private ListView lvUsers;
		private ListView lvSelection;
		private Button cmdAdd;
		private Button cmdRemove;
		private TableLayoutPanel tableMain;
		private Panel panelButtons;
		private Button cmdOK;
		private Button cmdCancel;

		public UserDialog()
		{
			InitializeComponent();
		}

		public bool MultiSelect { get; set; }
		public string[] GroupFilter { get; set; }
		public bool SuppressEverybody { get; set; }
		public bool SuppressLockedUsers { get; set; }
		public bool SuppressOwnName { get; set; }
		public bool ShowSelectionWindow { get; set; }

		public int[] UserIDList
		{
			get { return m_userIDList; }
			set { m_userIDList = value; }
		}

		public ELOUserInfo[] UserInfoList
		{
			get { return m_userInfoList; }
			set { m_userInfoList = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			lvUsers.MultiSelect = MultiSelect;
			if (!ShowSelectionWindow)
			{
				// Zero-width middle and right columns give the left list the whole width.
				tableMain.ColumnStyles[1].Width = 0;
				tableMain.ColumnStyles[2].Width = 0;
				cmdAdd.Visible = false;
				cmdRemove.Visible = false;
				lvSelection.Visible = false;
			}
			loadUsers();
			refreshUsers();
			refreshSelection();
		}

		private void loadUsers()
		{
			// Without an index server interface nothing is loaded and both lists stay empty.
			if (AppEngine.IXWrapperInterface == null)
			{
				return;
			}
			List<ELOUserInfo> all = AppEngine.IXWrapperInterface.GetUserInfos(null, true).Where(u => u != null).ToList();
			HashSet<int> groupIds = null;
			if (GroupFilter != null && GroupFilter.Length > 0)
			{
				// A filter entry matches a group by its ID as text or by its name ignoring case;
				// for example '7' picks the group with ID 7.
				groupIds = new HashSet<int>(all.Where(u => u.IsGroup && GroupFilter.Any(g => g == u.ID.ToString() || string.Equals(g, u.UserName, StringComparison.OrdinalIgnoreCase))).Select(u => u.ID));
			}
			ELOUserInfo currentUser = SuppressOwnName ? AppEngine.IXWrapperInterface.CurrentUser : null;
			// With a group filter, only entries whose GroupList holds one of the matched group IDs
			// remain; the other options drop Everyone, locked entries and the current user.
			m_available = all.Where(u =>
				(groupIds == null || (u.GroupList != null && u.GroupList.Any(groupIds.Contains)))
				&& !(SuppressEverybody && u.ID == EloixClient.IndexServer.UserInfoC.ID_EVERYONE)
				&& !(SuppressLockedUsers && u.IsLocked)
				&& !(currentUser != null && u.ID == currentUser.ID))
				.OrderBy(u => u.UserName, StringComparer.CurrentCultureIgnoreCase).ToList();

			// The preselection comes from UserInfoList when given, else from UserIDList.
			IEnumerable<int> preset = m_userInfoList != null && m_userInfoList.Length > 0
				? m_userInfoList.Where(u => u != null).Select(u => u.ID)
				: (m_userIDList ?? new int[0]);
			// Preset IDs not among the available users are ignored, and duplicates are added once.
			foreach (int id in preset)
			{
				ELOUserInfo user = m_available.FirstOrDefault(u => u.ID == id);
				if (user != null && !m_selected.Contains(user))
				{
					m_selected.Add(user);
				}
			}
			// In single-choice mode only the first preset user stays selected.
			if (!MultiSelect && !ShowSelectionWindow && m_selected.Count > 1)
			{
				m_selected.RemoveRange(1, m_selected.Count - 1);
			}
		}

		private static ListViewItem createItem(ELOUserInfo user)
		{
			ListViewItem item = new ListViewItem(user.UserName);
			item.SubItems.Add(user.IsGroup ? "Gruppe" : "Benutzer");
			item.Tag = user;
			if (user.IsLocked)
			{
				item.ForeColor = SystemColors.GrayText;
			}
			return item;
		}

		private void refreshUsers()
		{
			m_refreshing = true;
			lvUsers.BeginUpdate();
			lvUsers.Items.Clear();
			string filter = txtFilter.Text.Trim();
			foreach (ELOUserInfo user in m_available)
			{
				// Case-insensitive substring match; a null UserName matches only the empty filter.
				if (filter.Length > 0 && (user.UserName ?? "").IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) < 0)
				{
					continue;
				}
				ListViewItem item = createItem(user);
				lvUsers.Items.Add(item);
				// In mirror mode the list highlight must show m_selected again after each rebuild.
				if (!ShowSelectionWindow && m_selected.Contains(user))
				{
					item.Selected = true;
				}
			}
			lvUsers.EndUpdate();
			m_refreshing = false;
		}

		private void refreshSelection()
		{
			// In mirror mode lvSelection is hidden, so there is nothing to draw.
			if (!ShowSelectionWindow)
			{
				return;
			}
			lvSelection.BeginUpdate();
			lvSelection.Items.Clear();
			foreach (ELOUserInfo user in m_selected)
			{
				lvSelection.Items.Add(createItem(user));
			}
			lvSelection.EndUpdate();
		}

		/// <summary>
		/// Adds the user to the selection; without MultiSelect and selection window it replaces the selection.
		/// </summary>
		private void select(ELOUserInfo user)
		{
			if (!MultiSelect && !ShowSelectionWindow)
			{
				m_selected.Clear();
			}
			if (!m_selected.Contains(user))
			{
				m_selected.Add(user);
			}
		}

		private void addSelected()
		{
			foreach (ListViewItem item in lvUsers.SelectedItems)
			{
				select((ELOUserInfo)item.Tag);
			}
			refreshSelection();
		}

		private void removeSelected()
		{
			foreach (ListViewItem item in lvSelection.SelectedItems)
			{
				m_selected.Remove((ELOUserInfo)item.Tag);
			}
			refreshSelection();
		}

		private void lvUsers_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (m_refreshing || ShowSelectionWindow)
			{
				return;
			}
			// Deselecting removes the user; in single-choice mode selecting replaces the previous
			// choice through select.
			ELOUserInfo user = (ELOUserInfo)e.Item.Tag;
			if (e.IsSelected)
			{
				select(user);
			}
			else
			{
				m_selected.Remove(user);
			}
		}

		private void lvUsers_DoubleClick(object sender, EventArgs e)
		{
			if (ShowSelectionWindow)
			{
				addSelected();
			}
			else if (lvUsers.SelectedItems.Count > 0)
			{
				// In mirror mode a double-click on a user confirms the dialog; PerformClick runs
				// cmdOK_Click, so the results are set.
				cmdOK.PerformClick();
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Cancel skips this, so UserIDList and UserInfoList keep the values given before the
			// dialog was shown.
			m_userInfoList = m_selected.ToArray();
			m_userIDList = m_selected.Select(u => u.ID).ToArray();
		}

		private void InitializeComponent()
		{
			txtFilter = new TextBox();
			lvUsers = new ListView();
			lvSelection = new ListView();
			cmdAdd = new Button();
			cmdRemove = new Button();
			tableMain = new TableLayoutPanel();
			panelButtons = new Panel();
			cmdOK = new Button();
			cmdCancel = new Button();
			SuspendLayout();

			txtFilter.Dock = DockStyle.Top;
			txtFilter.TabIndex = 0;
			txtFilter.TextChanged += delegate { refreshUsers(); };

			foreach (ListView lv in new ListView[] { lvUsers, lvSelection })
			{
				lv.Dock = DockStyle.Fill;
				lv.View = View.Details;
				lv.FullRowSelect = true;
				lv.HideSelection = false;
				lv.Columns.Add("Name", 200);
				lv.Columns.Add("Typ", 80);
			}
			lvUsers.TabIndex = 1;
			lvUsers.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lvUsers_ItemSelectionChanged);
			lvUsers.DoubleClick += new EventHandler(lvUsers_DoubleClick);
			lvSelection.TabIndex = 4;
			lvSelection.DoubleClick += delegate { removeSelected(); };

			cmdAdd.Text = ">";
			cmdAdd.Size = new Size(32, 25);
			cmdAdd.Anchor = AnchorStyles.None;
			cmdAdd.TabIndex = 2;
			cmdAdd.Click += delegate { addSelected(); };

			cmdRemove.Text = "<";
			cmdRemove.Size = new Size(32, 25);
			cmdRemove.Anchor = AnchorStyles.None;
			cmdRemove.TabIndex = 3;
			cmdRemove.Click += delegate { removeSelected(); };

			FlowLayoutPanel flowMove = new FlowLayoutPanel();
			flowMove.FlowDirection = FlowDirection.TopDown;
			flowMove.AutoSize = true;
			flowMove.Anchor = AnchorStyles.None;
			flowMove.Controls.Add(cmdAdd);
			flowMove.Controls.Add(cmdRemove);

			tableMain.Dock = DockStyle.Fill;
			tableMain.ColumnCount = 3;
			tableMain.RowCount = 1;
			tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 44F));
			tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableMain.Controls.Add(lvUsers, 0, 0);
			tableMain.Controls.Add(flowMove, 1, 0);
			tableMain.Controls.Add(lvSelection, 2, 0);

			cmdOK.Text = "OK";
			cmdOK.DialogResult = DialogResult.OK;
			cmdOK.Size = new Size(75, 25);
			cmdOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cmdOK.Location = new Point(panelButtons.Width - 162, 8);
			cmdOK.TabIndex = 5;
			cmdOK.Click += new EventHandler(cmdOK_Click);

			cmdCancel.Text = "&Abbrechen";
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Size = new Size(75, 25);
			cmdCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cmdCancel.Location = new Point(panelButtons.Width - 81, 8);
			cmdCancel.TabIndex = 6;

			panelButtons.Dock = DockStyle.Bottom;
			panelButtons.Height = 41;
			panelButtons.Controls.Add(cmdOK);
			panelButtons.Controls.Add(cmdCancel);

			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			ClientSize = new Size(600, 420);
			MinimumSize = new Size(360, 260);
			Padding = new Padding(8, 8, 8, 0);
			Controls.Add(tableMain);
			Controls.Add(txtFilter);
			Controls.Add(panelButtons);
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Benutzer und Gruppen auswählen";
			ResumeLayout(false);
		}
	}
}
