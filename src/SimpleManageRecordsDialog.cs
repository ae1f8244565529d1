/*
 * Each list item is an Entry holding a record and an editable copy of its name, so renaming and
 * deleting touch only the ListBox items. applyChanges, run by OK, then writes changed names into
 * the records and removes from DataSource every record whose entry was deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ECMCommander.UI
{
	/// <summary>
	/// Renames and deletes the records of a list (records with a Name property). The changes are
	/// made on a working copy and applied to the list on OK.
	/// </summary>
	public class SimpleManageRecordsDialog : DevExpress.XtraEditors.XtraForm
	{
		private class Entry
		{
			/// <summary>
			/// Name starts as getName(Record); it is what the list shows and what renaming edits.
			/// </summary>
			public object Record;
			public string Name;

			public override string ToString()
			{
				return Name;
			}
		}

		private IList m_dataSource = null;
		private ListBox lstRecords;
		private Button cmdRename;
		private Button cmdDelete;
		private Button cmdOK;
		private Button cmdCancel;

		public SimpleManageRecordsDialog()
		{
			InitializeComponent();
		}

		public object DataSource
		{
			get { return m_dataSource; }
			set
			{
				// The value must be an IList or the cast throws; null leaves the list empty.
				m_dataSource = (IList)value;
				lstRecords.Items.Clear();
				if (m_dataSource != null)
				{
					foreach (object record in m_dataSource)
					{
						lstRecords.Items.Add(new Entry { Record = record, Name = getName(record) });
					}
				}
				updateButtons();
			}
		}

		private static string getName(object record)
		{
			// Reads a public Name property by reflection; records without one are shown by
			// ToString.
			PropertyInfo p = record.GetType().GetProperty("Name");
			return p != null ? Convert.ToString(p.GetValue(record, null)) : record.ToString();
		}

		private void updateButtons()
		{
			cmdRename.Enabled = lstRecords.SelectedItem != null;
			cmdDelete.Enabled = lstRecords.SelectedItem != null;
		}

		private void renameSelected()
		{
			Entry entry = lstRecords.SelectedItem as Entry;
			if (entry == null)
			{
				return;
			}
			string name = Utils.PromptText("Name:", "Umbenennen", entry.Name);
			// An empty or cancelled prompt (null or '') keeps the old name.
			if (!string.IsNullOrEmpty(name))
			{
				entry.Name = name;
				// Storing the same entry back makes the ListBox redraw it with its new ToString
				// text.
				lstRecords.Items[lstRecords.SelectedIndex] = entry;
			}
		}

		private void deleteSelected()
		{
			int index = lstRecords.SelectedIndex;
			if (index < 0)
			{
				return;
			}
			lstRecords.Items.RemoveAt(index);
			if (lstRecords.Items.Count > 0)
			{
				// Keeps a selection at the same position or at the new last item: deleting index 2
				// of 3 selects index 1.
				lstRecords.SelectedIndex = Math.Min(index, lstRecords.Items.Count - 1);
			}
			updateButtons();
		}

		private void applyChanges()
		{
			if (m_dataSource == null)
			{
				return;
			}
			List<object> kept = new List<object>();
			foreach (Entry entry in lstRecords.Items)
			{
				kept.Add(entry.Record);
				PropertyInfo p = entry.Record.GetType().GetProperty("Name");
				// Only writable Name properties whose current value differs are set.
				if (p != null && p.CanWrite && entry.Name != getName(entry.Record))
				{
					p.SetValue(entry.Record, entry.Name, null);
				}
			}
			// Walks backward so RemoveAt does not shift the indices still to be visited; Contains
			// compares by Equals.
			for (int i = m_dataSource.Count - 1; i >= 0; i--)
			{
				if (!kept.Contains(m_dataSource[i]))
				{
					m_dataSource.RemoveAt(i);
				}
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			applyChanges();
		}

		private void lstRecords_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				deleteSelected();
			}
			else if (e.KeyCode == Keys.F2)
			{
				renameSelected();
			}
		}

		private void InitializeComponent()
		{
			lstRecords = new ListBox();
			cmdRename = new Button();
			cmdDelete = new Button();
			cmdOK = new Button();
			cmdCancel = new Button();
			SuspendLayout();

			lstRecords.Location = new Point(12, 12);
			lstRecords.Size = new Size(260, 238);
			lstRecords.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lstRecords.IntegralHeight = false;
			lstRecords.TabIndex = 0;
			lstRecords.SelectedIndexChanged += delegate { updateButtons(); };
			lstRecords.DoubleClick += delegate { renameSelected(); };
			lstRecords.KeyUp += new KeyEventHandler(lstRecords_KeyUp);

			cmdRename.Text = "&Umbenennen";
			cmdRename.Location = new Point(284, 12);
			cmdRename.Size = new Size(100, 25);
			cmdRename.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cmdRename.TabIndex = 1;
			cmdRename.Click += delegate { renameSelected(); };

			cmdDelete.Text = "&Löschen";
			cmdDelete.Location = new Point(284, 43);
			cmdDelete.Size = new Size(100, 25);
			cmdDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cmdDelete.TabIndex = 2;
			cmdDelete.Click += delegate { deleteSelected(); };

			cmdOK.Text = "OK";
			cmdOK.DialogResult = DialogResult.OK;
			cmdOK.Location = new Point(284, 194);
			cmdOK.Size = new Size(100, 25);
			cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cmdOK.TabIndex = 3;
			cmdOK.Click += new EventHandler(cmdOK_Click);

			cmdCancel.Text = "&Abbrechen";
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Location = new Point(284, 225);
			cmdCancel.Size = new Size(100, 25);
			cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cmdCancel.TabIndex = 4;

			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			ClientSize = new Size(396, 262);
			MinimumSize = new Size(320, 220);
			Controls.Add(lstRecords);
			Controls.Add(cmdRename);
			Controls.Add(cmdDelete);
			Controls.Add(cmdOK);
			Controls.Add(cmdCancel);
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Verwalten";
			ResumeLayout(false);
		}
	}
}
