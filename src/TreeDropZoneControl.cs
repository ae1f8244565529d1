/*
 * Hosts an archive tree, built in code, inside panelTree, plus a drop strip (panel1) that is shown
 * only in drop-zone mode; most public properties pass straight through to that tree. Dragging over
 * the strip scans items classified as OutlookItem for e-mail addresses and moves the tree to the
 * first object whose EMAIL index ends in the same domain. Dropping asks for a lookup category,
 * finds that record's folder, moves the tree there and hands the drop to the tree. Double-clicking
 * a document node opens it through the configured document server address. The handlers read the
 * static AppEngine.IXWrapperInterface, not the IXWrapper property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

using System.Windows.Forms;

using Sysworx.Forms;
using Sysworx.Runtime.InteropServices.MAPI;
using EloixClient.IndexServer;
using ECMCommander.Interfaces;

using iwantedue.Windows.Forms;

using DevExpress.XtraEditors;

namespace ECMCommander.UI
{
	public class TreeDropZoneControl : DevExpress.XtraEditors.XtraUserControl
	{
		#region Designer Controls
		private DevExpress.XtraEditors.PanelControl panelMain;
		private DevExpress.XtraEditors.PanelControl panelTree;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraEditors.PanelControl panelDrop;
		private System.Windows.Forms.PictureBox pictureBox1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private bool m_dropZoneMode = false;
		private Sysworx.Runtime.Wrappers.ELOIndexServerBS.IELOIXWrapper m_ixWrapper = null;
		private IArchiveTree m_archiveTree = null;

		//+##########################################################################################
		//+##########################################################################################
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public TreeDropZoneControl()
			: this(true)
		{
		}
		/// <summary>
		/// Initializes a new instance of the TreeDropZoneControl class.
		/// </summary>
		public TreeDropZoneControl(bool useNewTree)
		{
			InitializeComponent();
			
			// The tree is created here rather than in InitializeComponent, so this must come after
			// that call, which is what creates panelTree.
			m_archiveTree = new ArchiveTree();
			m_archiveTree.SelectedItemChanged+=new ItemEventHandler(arcTree_SelectedItemChanged);
			((Control)m_archiveTree).Dock = DockStyle.Fill;
			
			this.panelTree.Controls.Add((Control)m_archiveTree);

			// The drop strip gets both drag events; the tree sees a drop from the strip only
			// through HandleDragDrop in panelDrop_DragDrop.
			m_archiveTree.NodeDoubleClick+=new ArchiveTreeNodeEventHandler(arcTree_NodeDoubleClick);
			this.panelDrop.DragDrop+=new DragEventHandler(panelDrop_DragDrop);
			this.panelDrop.DragEnter+=new DragEventHandler(panelDrop_DragEnter);
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Without a connection the tree gets no colours or images and is not expanded; with
			// one, both are set before Expand runs.
			if (AppEngine.IXWrapperInterface!=null)
			{
				m_archiveTree.ColorList = AppEngine.IXWrapperInterface.GetColorList();
				//Get the new tree icons ...
				m_archiveTree.ImageList = AppEngine.TreeViewImages;
				m_archiveTree.Expand();
			}
		}

		/// <summary>
		/// Gets the underlying ArchiveTree for the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IArchiveTree ArchiveTree
		{
			get { return m_archiveTree; }
		}
        /// <summary>
        /// Gets or sets whether the tree shows check boxes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool CheckBoxes
        {
            get { return m_archiveTree.CheckBoxes; }
            set { m_archiveTree.CheckBoxes = value; }
        }

		[Browsable(true)]
		public bool DropZoneMode
		{
			get { return m_dropZoneMode; }
			set 
			{ 
				m_dropZoneMode = value;
				// On: shows the strip, resizes to 260 by 390 and aligns with the bottom right of
				// the screen's working area, e.g. a working area ending at 1920, 1040 gives Left
				// 1660, Top 650. Off: only hides the strip, keeping size and position.
				if (value)
				{
					Text = "TreeDropZone";
					Size = new System.Drawing.Size(260,390);
					Screen screen = Screen.FromControl(this);
					//Panel
					panel1.Visible = true;
					Left = screen.WorkingArea.Right - Width;
					Top	= screen.WorkingArea.Bottom - Height;
				}
				else
				{
					panel1.Visible = false;
				}
			}
		}

		[Browsable(true)]
		public bool EnableDragDrop
		{
			get { return m_archiveTree.EnableDragDrop; }
			set { m_archiveTree.EnableDragDrop = value; }
		}
		[Browsable(true)]
		public string FolderMaskID
		{
			get { return m_archiveTree.FolderMaskID; }
			set { m_archiveTree.FolderMaskID = value; }
		}

		/// <summary>
		/// Gets and Sets the ObjectID of the RootObject.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string RootObjectID
		{
			get { return m_archiveTree.RootObjectID; }
			set { m_archiveTree.RootObjectID = value; }
		}
		[Browsable(true)]
		public bool ShowDocuments
		{
			get { return m_archiveTree.ShowDocuments; }
			set { m_archiveTree.ShowDocuments = value; }
		}

		/// <summary>
		/// Gets the the ArchivePath from the selected Folderitem.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string SelectedArcPath
		{
			get { return m_archiveTree.ArcPath; }
		}

		/// <summary>
		/// Gets the IXWrapper.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Sysworx.Runtime.Wrappers.ELOIndexServerBS.IELOIXWrapper IXWrapper
		{
			get { return m_ixWrapper; }
			set { m_ixWrapper = value; }
		}
		/// <summary>
		/// Gets the ID of the selected ELORepositoryNode.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int SelectedObjectID
		{
			get 
			{ 
				// -1 stands for no selected node.
				int id = -1;
				if (m_archiveTree.SelectedNode!=null)
				{
					id = m_archiveTree.SelectedNode.ID;
				}
				return id;
			}
		}
		#region Event Handling

		private void arcTree_SelectedItemChanged(object sender, object selectedItem)
		{
		}

		#endregion
		/// <summary>
		/// Returns every match in the stream's text, in order and with duplicates kept; a match
		/// needs a local part, an @ and a domain ending in a dot and 2 to 4 letters.
		/// </summary>
		private string[] grepEmailAddress(System.IO.MemoryStream memstream)
		{
			System.Text.RegularExpressions.Regex emailregex =new System.Text.RegularExpressions.Regex(@"\b[A-Z0-9._%-]+@[A-Z0-9.-]+\.[A-Z]{2,4}\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			// The mail body is decoded with the system ANSI code page and NULs are dropped, so
			// UTF-16 text with embedded zero bytes can still match.
			string buffer = System.Text.Encoding.Default.GetString(memstream.ToArray());
			List<string> emailaddresses = new List<string>();
			buffer = buffer.Replace("\0", "");


			System.Text.RegularExpressions.MatchCollection matches = emailregex.Matches(buffer);
			foreach (System.Text.RegularExpressions.Match amatch in matches)	
			{
				emailaddresses.Add(amatch.Value);
			}
			return emailaddresses.ToArray();
		}
		private void panelDrop_DragEnter(object sender, DragEventArgs e)
		{
			// Copy is set before the lookup so the drag is accepted even when the lookup below
			// fails.
			e.Effect = DragDropEffects.Copy;

			// Any failure in the lookup is swallowed and the tree stays where it was.
			try
			{
				DataObjectSpy dos = new DataObjectSpy();
				ObjectTypes ot =dos.GetObjectType(e.Data);
				// Starts empty so the Length test below is false for drags that are not
				// OutlookItem.
				string[] foundemailids = new string[]{};
				if(ot == ObjectTypes.OutlookItem)
				{
					DataObjectEx dox = new DataObjectEx(e.Data);
					// FileContents yields one stream per dragged item; each is disposed in the
					// loop whether or not it was scanned.
					MemoryStream[] memsp = (MemoryStream[])dox.GetData("FileContents");
					for(int memspcounter = 0; memspcounter<memsp.Length;memspcounter++)
					{
						//Always grep the first object; later objects only while no emailaddress has been found yet....
						if(memspcounter != 0 && foundemailids!=null && foundemailids.Length>0)
						{
							//Do not overwrite previous emailids....
						}
						else
						{
							foundemailids = grepEmailAddress(memsp[memspcounter]);
						}
						memsp[memspcounter].Dispose();
					}
				}
				if(foundemailids.Length>0)
				{																
					// Only the first address is used, cut to the text after its @: an address x@d
					// becomes d and is searched as *@d in the EMAIL index.
					foundemailids[0] = foundemailids[0].Split(new char[]{'@'})[1];
					string[] ids = AppEngine.IXWrapperInterface.FindIdsByIndex(new string[]{"EMAIL"},new string[]{"*@"+foundemailids[0]},string.Empty);
					// The first hit is shown; no hit leaves the tree unchanged.
					if(ids.Length>0)
					{
						m_archiveTree.GotoId(ids[0]);
						m_archiveTree.Expand();
					}
				}
			
			}
			catch(System.Exception)
			{
			}
		}
		/// <summary>
		/// Handles a drop on the drop panel: asks for a lookup category, goes to the matching folder and hands the drop to the tree.
		/// </summary>
		private void panelDrop_DragDrop(object sender, DragEventArgs e)
		{
			
			e.Effect = DragDropEffects.Copy; 
			Sysworx.Runtime.Wrappers.ELOIndexServerBS.IELOIXWrapper ix = AppEngine.IXWrapperInterface;
			using (DataLookupCategoryDialog dldlg = new DataLookupCategoryDialog())
			{
				// The dialog starts from the tree's current selection.
				dldlg.SelectedNode = m_archiveTree.SelectedNode;
				// Cancelling the dialog ends the drop without forwarding it to the tree.
				if(dldlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						// Finds the first object by the dialog's field name, record id and mask
						// name; an empty result counts as not found.
						string id = ix.FindFirstSord(dldlg.IdFieldName,  dldlg.RecordId, dldlg.MaskName);
						
						if(!string.IsNullOrEmpty(id))
						{
						
							// The found id is turned into a repository path for the chosen
							// category, which the tree then moves to.
							string nodepath = ix.LookupRepositoryPath(dldlg.CategoryName,"¶", true,"","", id);
							m_archiveTree.GotoId(nodepath);
							// The tree first moves to the found folder, then receives the original
							// drag arguments with a null sender, then expands.
							m_archiveTree.HandleDragDrop(null, e);
							m_archiveTree.Expand();
						}
						else
						{
							// An empty id is thrown into the catch below so it shows the same
							// message as a failed lookup.
							throw new System.Exception("");
						}
					}
					catch(System.Exception)
					{
						// The message names the mask, field and record id for which no folder was
						// found.
						XtraMessageBox.Show(String.Format("Kann Einstiegsordner für {0} [{1}:={2}] nicht finden.\r\nBitte kontaktieren Sie Ihren Systemadministrator.",dldlg.MaskName,dldlg.IdFieldName, dldlg.RecordId),"PROBLEM",MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}

			

			
		}

		private void arcTree_NodeDoubleClick(object sender, Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELORepositoryNode repNode)
		{
			// Only nodes whose Type is at least SordC.LBT_DOCUMENT are opened; null nodes, other
			// nodes and an empty DocServerURL do nothing.
			if(repNode!=null && repNode.Type>=SordC.LBT_DOCUMENT)
			{
				Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration.IELOIXConfig config = AppEngine.IXWrapperInterface.Config;
				if(!string.IsNullOrEmpty(config.DocServerURL))
				{
					string url = config.DocServerURL;
					// A template containing {0} gets the GUID in its place, e.g. A{0}B becomes
					// A<guid>B; otherwise the GUID is appended, so A becomes A<guid>.
					if(url.Contains("{0}"))
						url = string.Format(url,repNode.GUID);
					else 
						url+=repNode.GUID;
					try
					{
						// Process.Start hands the address to the shell; any error it raises is
						// shown in a message box instead of propagating.
						System.Diagnostics.Process.Start(url);
					}
					catch(System.Exception ex)
					{
						XtraMessageBox.Show(ex.Message,"PROBLEM",MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// panel1 is docked to the top and starts hidden, panelMain fills the rest, and panelDrop
		/// has AllowDrop set so it receives the drag events.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelMain = new DevExpress.XtraEditors.PanelControl();
			this.panelTree = new DevExpress.XtraEditors.PanelControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelDrop = new DevExpress.XtraEditors.PanelControl();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.panelMain)).BeginInit();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelTree)).BeginInit();
			this.panelTree.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelDrop)).BeginInit();
			this.panelDrop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelMain.Controls.Add(this.panelTree);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 46);
			this.panelMain.Name = "panelMain";
			this.panelMain.Padding = new System.Windows.Forms.Padding(4);
			this.panelMain.Size = new System.Drawing.Size(393, 329);
			this.panelMain.TabIndex = 6;
			// 
			// panelTree
			// 
			this.panelTree.Appearance.BackColor = System.Drawing.Color.White;
			this.panelTree.Appearance.Options.UseBackColor = true;
			this.panelTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTree.Location = new System.Drawing.Point(4, 4);
			this.panelTree.Name = "panelTree";
			this.panelTree.Size = new System.Drawing.Size(385, 321);
			this.panelTree.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panelDrop);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(4);
			this.panel1.Size = new System.Drawing.Size(393, 46);
			this.panel1.TabIndex = 7;
			this.panel1.Visible = false;
			// 
			// panelDrop
			// 
			this.panelDrop.AllowDrop = true;
			this.panelDrop.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
			this.panelDrop.Appearance.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
			this.panelDrop.Appearance.Options.UseBackColor = true;
			this.panelDrop.Controls.Add(this.pictureBox1);
			this.panelDrop.Controls.Add(this.labelControl1);
			this.panelDrop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDrop.Location = new System.Drawing.Point(4, 4);
			this.panelDrop.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.panelDrop.Name = "panelDrop";
			this.panelDrop.Size = new System.Drawing.Size(385, 38);
			this.panelDrop.TabIndex = 2;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Enabled = false;
			this.pictureBox1.Image = global::ECMCommander.UI.Properties.Resources.EloAutoArchive;
			this.pictureBox1.Location = new System.Drawing.Point(9, 4);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(31, 29);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// labelControl1
			// 
			this.labelControl1.Enabled = false;
			this.labelControl1.Location = new System.Drawing.Point(54, 12);
			this.labelControl1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(107, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Intelligente Drop Zone";
			// 
			// TreeDropZoneControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panel1);
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.Name = "TreeDropZoneControl";
			this.Size = new System.Drawing.Size(393, 375);
			((System.ComponentModel.ISupportInitialize)(this.panelMain)).EndInit();
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelTree)).EndInit();
			this.panelTree.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelDrop)).EndInit();
			this.panelDrop.ResumeLayout(false);
			this.panelDrop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


	}
}
