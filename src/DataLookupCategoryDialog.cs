/*
 * Dialog that collects a mask, one of that mask's fields, a record id and an optional category. On
 * load it fills the mask list from the server, preselects the mask of SelectedNode and offers that
 * node's child entries as category names. Choosing a mask refills the field list from MaskCache.
 * OK stays disabled until mask, field and record id are all non-empty; SelectedNode has to be set
 * before the dialog loads to have any effect, and results are read back through the properties
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ECMCommander.Interfaces;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace ECMCommander.UI
{
	/// <summary>
	/// Asks for the record a drop is filed to: its mask, the mask field holding the record id,
	/// the record id and a category (a sub-folder path with "¶" between the names).
	/// </summary>
	public class DataLookupCategoryDialog : DevExpress.XtraEditors.XtraForm
	{
		private class LineItem
		{
			public ELODocMaskLine Line;

			public override string ToString()
			{
				// Shows "Caption (Name)", or just Name when the line has no caption.
				return string.IsNullOrEmpty(Line.Caption) ? Line.Name : Line.Caption + " (" + Line.Name + ")";
			}
		}

		private ELORepositoryNode m_selectedNode = null;
		private ComboBox cmbMask;
		private ComboBox cmbIdField;
		private TextBox txtRecordId;
		private ComboBox cmbCategory;
		private Button cmdOK;
		private Button cmdCancel;

		public DataLookupCategoryDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The current folder: its mask is preselected and its sub-folders are offered as
		/// categories.
		/// </summary>
		public ELORepositoryNode SelectedNode
		{
			get { return m_selectedNode; }
			set { m_selectedNode = value; }
		}

		public string MaskName
		{
			// Returns "" rather than null when nothing is chosen, which updateOK relies on.
			get { return cmbMask.SelectedItem == null ? "" : ((ELODocMaskName)cmbMask.SelectedItem).Name; }
		}

		public string IdFieldName
		{
			get { return cmbIdField.SelectedItem == null ? "" : ((LineItem)cmbIdField.SelectedItem).Line.Name; }
		}

		public string RecordId
		{
			get { return txtRecordId.Text.Trim(); }
		}

		public string CategoryName
		{
			// Free text: the DropDown style lets the user type a category that is not in the list.
			get { return cmbCategory.Text.Trim(); }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			IELOIXWrapper ix = AppEngine.IXWrapperInterface;
			if (ix != null)
			{
				ELODocMaskName[] masks = ix.GetKeywordingFormNames2();
				if (masks != null)
				{
					cmbMask.DisplayMember = "Name";
					cmbMask.Items.AddRange(masks);
					// Setting SelectedIndex raises SelectedIndexChanged, which fills the field
					// list; when no mask has that name, FindIndex returns -1 and the selection
					// stays empty.
					if (m_selectedNode != null && !string.IsNullOrEmpty(m_selectedNode.MaskName))
					{
						cmbMask.SelectedIndex = Array.FindIndex(masks, m => m.Name == m_selectedNode.MaskName);
					}
				}
				if (m_selectedNode != null)
				{
					// Only the short names of the children are offered, and includeDocuments is
					// false.
					foreach (ELORepositoryNode child in ix.CollectChildList(m_selectedNode.ID.ToString(), "", false, true))
					{
						cmbCategory.Items.Add(child.ShortName);
					}
				}
			}
			updateOK();
		}

		private void cmbMask_SelectedIndexChanged(object sender, EventArgs e)
		{
			cmbIdField.Items.Clear();
			if (cmbMask.SelectedItem != null)
			{
				// Looked up by name, but the cache indexer reads an all-digit string as an id, so
				// a mask with such a name gets its fields from the mask with that id, if there is
				// one.
				ELODocMask mask = AppEngine.IXWrapperInterface.MaskCache[MaskName];
				if (mask != null)
				{
					foreach (ELODocMaskLine line in mask.Lines)
					{
						cmbIdField.Items.Add(new LineItem { Line = line });
					}
				}
				if (cmbIdField.Items.Count > 0)
				{
					// Selects the first field, so OK can be enabled without a further choice.
					cmbIdField.SelectedIndex = 0;
				}
			}
			updateOK();
		}

		private void updateOK()
		{
			// The category is not required.
			cmdOK.Enabled = MaskName != "" && IdFieldName != "" && RecordId != "";
		}

		/// <summary>
		/// Builds a two-column table with one label and editor per row at tab indexes 0 to 3, then
		/// leaves OK, Cancel and the frame to FormPrompt.LayOutOkCancel, starting at tab index 4.
		/// </summary>
		private void InitializeComponent()
		{
			cmbMask = new ComboBox();
			cmbIdField = new ComboBox();
			txtRecordId = new TextBox();
			cmbCategory = new ComboBox();
			cmdOK = new Button();
			cmdCancel = new Button();
			TableLayoutPanel table = new TableLayoutPanel();
			SuspendLayout();

			cmbMask.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbMask.SelectedIndexChanged += new EventHandler(cmbMask_SelectedIndexChanged);
			cmbIdField.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbIdField.SelectedIndexChanged += delegate { updateOK(); };
			txtRecordId.TextChanged += delegate { updateOK(); };
			cmbCategory.DropDownStyle = ComboBoxStyle.DropDown;

			table.Location = new Point(12, 12);
			table.Size = new Size(396, 120);
			table.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			table.ColumnCount = 2;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			string[] captions = { "Maske:", "ID-Feld:", "Datensatz-ID:", "Kategorie:" };
			Control[] editors = { cmbMask, cmbIdField, txtRecordId, cmbCategory };
			for (int i = 0; i < editors.Length; i++)
			{
				table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
				Label label = new Label();
				label.Text = captions[i];
				label.Anchor = AnchorStyles.Left;
				label.AutoSize = true;
				editors[i].Anchor = AnchorStyles.Left | AnchorStyles.Right;
				editors[i].TabIndex = i;
				table.Controls.Add(label, 0, i);
				table.Controls.Add(editors[i], 1, i);
			}

			FormPrompt.LayOutOkCancel(this, cmdOK, cmdCancel, 4, new Size(420, 181), table);
			Text = "Ablage im Datensatz";
			ResumeLayout(false);
		}
	}
}
