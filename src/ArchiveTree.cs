/*
 * Shows repository content as a lazily loaded WinForms tree inside a DevExpress user control, and
 * turns tree actions such as rename, delete, new folder, drag and drop and path navigation into
 * calls on AppEngine.IXWrapperInterface. Assigning ImageList runs initControl, which wires the
 * tree's events and calls fillTree. fillTree builds the roots for the current mode (one archive
 * root, one root per clipboard entry, or a list of profiles) and loads their first level. A folder
 * with children first gets a placeholder child whose Tag is null; BeforeExpand calls fillTreeNode
 * to swap it for the real children, and AfterCollapse throws them away again. Repository nodes
 * carry their ELORepositoryNode in Tag, and the node text, icon key, reference check and menu
 * state are all derived from it. In multi-profile trees, RepositoryProfileNode tags mark the
 * profile nodes, and selecting or filling anything below one first passes its profile to the
 * connect callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using EloixClient.IndexServer;
using System.Text;
using Sysworx.Runtime.InteropServices.MAPI;
using ECMCommander.Controls;
using DevExpress.XtraEditors;
using ECMCommander.Interfaces;
using System.ComponentModel.Design;
using ECMCommander.Configuration;




namespace ECMCommander.UI
{
	/// <summary>
	/// Implements IArchiveTree on top of a single TreeViewMS, tvExplorer, which fills the control;
	/// most public members read or act on tvExplorer.SelectedNode.
	/// </summary>
	public class ArchiveTree : DevExpress.XtraEditors.XtraUserControl, IArchiveTree
	{
		/// <summary>
		/// Sort order for tvExplorer: folders, meaning types below SordC.LBT_DOCUMENT, come before
		/// documents. Every other pair compares as equal, including pairs where either Tag is not
		/// an ELORepositoryNode, such as placeholders and profile nodes.
		/// </summary>
		private class ArchiveTreeComparer: IComparer
		{
			int IComparer.Compare(object x, object y)
			{
                ELORepositoryNode x1 = ((TreeNode)x).Tag as ELORepositoryNode;
                ELORepositoryNode y1 = ((TreeNode)y).Tag as ELORepositoryNode;
                if (x1 == null || y1 == null)
                    return 0;

                bool xIsFolder = (x1.Type < SordC.LBT_DOCUMENT);
                bool yIsFolder = (y1.Type < SordC.LBT_DOCUMENT);

                if (xIsFolder && !yIsFolder)
					return -1;
				else if (!xIsFolder & yIsFolder)
					return 1;

                return 0;
			}
		}

		/// <summary>
		/// Tag for the nodes of a multi-profile tree that are not repository objects: the single
		/// 'Repositories' root has IsRoot set and no Profile, and each node below it holds one
		/// ConnectionProfile.
		/// </summary>
		private class RepositoryProfileNode
		{
			public ConnectionProfile Profile;
			public bool IsRoot;
		}

		/// <summary>
		/// Raised from AfterSelect for repository nodes, after NodeSelected, with the node's
		/// ELORepositoryNode as the item.
		/// </summary>
		public event ItemEventHandler SelectedItemChanged;

		public event ArchiveTreeNodeEventHandler NodeSelected;

		/// <summary>
		/// Raised only for double clicks on documents, not on folders or profile nodes.
		/// </summary>
		public event ArchiveTreeNodeEventHandler NodeDoubleClick;

        public event ItemEventHandler QueryUnloadItem;

		protected bool m_convertMSGToEML = true;
		protected bool m_enableDragDrop = true;
        /// <summary>
        /// -1 turns filtering off. Any other value hides documents whose MaskID differs, while
        /// folders are always shown. It is read on every child load, so a change affects the next
        /// expansion.
        /// </summary>
        protected int m_filterMask = -1;
		/// <summary>
		/// Empty means OnNewFolder uses the configured StructureMaskID instead.
		/// </summary>
		protected string m_folderMaskID = string.Empty;
        /// <summary>
        /// Its Tag must be an int array: index 0 is the highest folder type with its own icon and
        /// index 1 the highest document type, both read by appendRepositoryNode.
        /// </summary>
        protected ImageList m_imageList = null;
		/// <summary>
		/// Looked up by ColorID in appendRepositoryNode for every node with a ColorID of 0 or more,
		/// so it must be set before such nodes are loaded.
		/// </summary>
		protected ELOColorList m_colorList = null;
        protected ArchiveTreeMode m_mode = ArchiveTreeMode.Normal;
        /// <summary>
        /// Empty falls back to the archive root "1" in fillTree, the only place this field is read.
        /// </summary>
        protected string m_rootObjectID = string.Empty;
        /// <summary>
        /// Set only while Rename calls BeginEdit; BeforeLabelEdit lets an edit go on only while it
        /// is true.
        /// </summary>
        protected bool m_omitLabelEditEvent = false;
		protected bool m_showContextMenu = true;
		protected bool m_showDocuments = true;
        /// <summary>
        /// Node under the cursor in the previous DragOver and the time it was first hovered, used
        /// for the one-second auto-expand.
        /// </summary>
        protected TreeNode m_lastDragDestination = null;
        protected DateTime? m_lastDragTime = null;

		/// <summary>
		/// A non-empty list switches fillTree to one node per profile; the MultiProfiles setter
		/// stores a copy of the list it is given.
		/// </summary>
		private List<ConnectionProfile> m_multiProfiles = null;
		/// <summary>
		/// Maps a profile to its wrapper; while null, connectProfile returns
		/// AppEngine.IXWrapperInterface.
		/// </summary>
		private Func<ConnectionProfile, Sysworx.Runtime.Wrappers.ELOIndexServerBS.IELOIXWrapper> m_connectProfileCallback = null;

		private TreeViewMS tvExplorer;
		private ContextMenuStrip cmTreeView;
		private ToolStripMenuItem cmTVNew;
		private ToolStripMenuItem cmTVNewStructureElement;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem cmTVDelete;
		private ToolStripMenuItem cmTVRename;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem cmTVProperties;
		private System.Windows.Forms.Timer tmrDelayExpand;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only creates the controls; nothing is wired or filled until a non-null ImageList is
		/// assigned.
		/// </summary>
		public ArchiveTree()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Enables the menu items for the current selection. No repository node (nothing selected,
		/// or a profile node) disables all four items, the archive root with ID 1 cannot be renamed
		/// or deleted, and only folders allow new items. cmTVProperties is left as it is.
		/// </summary>
		private void adjustContextMenu()
		{
            ELORepositoryNode node = tvExplorer.SelectedNode != null ? tvExplorer.SelectedNode.Tag as ELORepositoryNode : null;

			if (node == null)
			{
				cmTVRename.Enabled = false;
				cmTVDelete.Enabled = false;
				cmTVNewStructureElement.Enabled = false;
				cmTVNew.Enabled = false;
			} 
			else
			{
				cmTVRename.Enabled = (node.ID != 1);
				cmTVDelete.Enabled = cmTVRename.Enabled;
                cmTVNewStructureElement.Enabled = node.Type < SordC.LBT_DOCUMENT;
                cmTVNew.Enabled = node.Type < SordC.LBT_DOCUMENT;
			}
		}

		/// <summary>
		/// Creates a tree node for repNode under parentNode, or as a top-level node when parentNode
		/// is null, and returns it. The text gets markers for links, locks and deletion: a linked
		/// node 'Report' locked by 'Admin' reads '[Admin] [L] Report'. The icon key comes from the
		/// type, capped at the limits in the image list's Tag, plus a suffix for how the node
		/// relates to the parent it is shown under.
		/// </summary>
		private TreeNode appendRepositoryNode(TreeNode parentNode, ELORepositoryNode repNode)
		{
			// build text-display
            string shortName = repNode.ShortName;
            
            // check for linked documents among the structure details
            if ((repNode.IsLinked))
                shortName = "[L] " + shortName;

            // check for lock
            if (repNode.LockID >= 0)
                shortName = string.Format("[{0}] {1}", repNode.LockName, shortName);

            // check for deleted documents
			if (repNode.Status != 0)
				shortName += " [gelöscht]";

            TreeNode node = new TreeNode(shortName);
            node.Tag = repNode;

			// append new treenode
			if (parentNode != null)
				parentNode.Nodes.Add(node);
			else
				tvExplorer.Nodes.Add(node);

			// Illustrations
			int[] icons = (int[])m_imageList.Tag;
			string img_key = "";
            string name = "";

			// Display corporate color
            if (repNode.ColorID >= 0)
            {
                // The stored RGB value is read in blue-green-red order: its low byte becomes the
                // red channel and its high byte the blue one. So 0x0000FF shows as pure red and
                // 0xFF0000 as pure blue, and an unknown ColorID keeps the default colour.
                ELOColor itm_clr = m_colorList.GetByID(repNode.ColorID);
                if (itm_clr != null)
                {
                	int red = ((itm_clr.RGB >> 16) & 255);
                	int grn = ((itm_clr.RGB >> 8) & 255);
                	int blu = (itm_clr.RGB & 255);
                	node.ForeColor = Color.FromArgb(255, blu, grn, red);
                }
            }
		
			// Document branch: img caps the type at icons[1], so with icons[1] = N any higher type
			// uses 'TypeN'. Suffix '_1' marks a document shown under a parent other than its own
			// ParentID, which is a reference; '_0' marks one in its home folder.
			if (repNode.Type >= SordC.LBT_DOCUMENT)
			{
				int img = icons[1] >= repNode.Type ? repNode.Type : icons[1];
				img_key = "Type" + img.ToString();

				// link icon
                if (parentNode != null && (parentNode.Tag is ELORepositoryNode) && (((ELORepositoryNode)parentNode.Tag).ID != repNode.ParentID))
				{
				    img_key = img_key + "_1";
				}
				else
					img_key = img_key + "_0";

                // get filename from repository node
                name = Convert.ToString(repNode.Keys["ELO_FNAME"]);

                // check, if an extension-specific file-icon is available in ImageList
                if ((img == SordC.LBT_DOCUMENT) && (!Utils.IsEmptyString(name)))
                {
                    string ext = Path.GetExtension(name).Replace(".", "").ToUpper();
                    string img_key_ext = "Type" + ext;
                    Object obj = m_imageList.Images[img_key_ext];
                    // An extension missing from the list is requested from AppEngine.ImageProvider
                    // and added under the same key, so later nodes with that extension find it in
                    // the list directly. If no icon comes back, the type-based key stays.
                    if (obj == null && AppEngine.ImageProvider != null)
                    {
                        obj = AppEngine.ImageProvider.GetFileIcon(Path.GetExtension(name), m_imageList.ImageSize.Width, m_imageList.ImageSize.Height);
                        if (obj != null)
                        {
                            if (obj is Icon)
                                m_imageList.Images.Add(img_key_ext, (Icon)obj);
                            else if (obj is Image)
                                m_imageList.Images.Add(img_key_ext, (Image)obj);
                            img_key = img_key_ext;
                        }
                    }
                    else if (obj != null)
                    {
                        img_key = img_key_ext;
                    }
                }
			}
			else
			{
				// Folder branch: the type is capped at icons[0] in the same way. Folders with
				// children get '_2' when shown under a parent other than their ParentID and '_0'
				// otherwise, and childless folders get '_1'. So '_1' means a reference for
				// documents but an empty folder here.
				img_key = "Type" + (icons[0] >= repNode.Type ? repNode.Type : icons[0]);

				// link icon, linked element
				if (repNode.ChildCount > 0)
				{
                    // A folder with ChildCount above zero gets a placeholder child whose null Tag
                    // marks it for fillTreeNode to replace on expansion. This shows the expand
                    // button without loading anything.
                    if (parentNode != null && (parentNode.Tag is ELORepositoryNode) && (((ELORepositoryNode)parentNode.Tag).ID != repNode.ParentID))
					{
                        // linked!
                        img_key = img_key + "_2";
					}
					else
						img_key = img_key + "_0";
					// load on expand demand...
					node.Nodes.Add(new TreeNode("loading ..."));
				}
				else
				{
                    // empty?
                        img_key = img_key + "_1"; // for now we don't do special handling for empty folders
				}
            }

			// The same key is used for the selected image, so a node's icon does not change when
			// it is selected.
			node.SelectedImageKey = img_key;
			node.ImageKey = img_key;

			// return appended treenode
			return node;
		}

		/// <summary>
		/// Returns every text in the stream's bytes, decoded with the system's default code page,
		/// that fits the case-insensitive address pattern. Matches are returned in order of
		/// appearance with duplicates kept, and an empty stream gives an empty array.
		/// </summary>
		private string[] grepEmailAddress(MemoryStream memstream)
		{
			Regex regex = new Regex("\\b[A-Z0-9._%-]+@[A-Z0-9.-]+\\.[A-Z]{2,4}\\b", RegexOptions.IgnoreCase);
			string buffer = Encoding.Default.GetString(memstream.ToArray());
			List<string> arr = new List<string>();

			// remove zeros from buffer
			buffer = buffer.Replace("\0", " ");

			MatchCollection mc = regex.Matches(buffer);
			foreach(Match m in mc)
			{
				arr.Add(m.Value);
			}

			return arr.ToArray();
		}

		/// <summary>
		/// Checks only the direct children of treeNode. A numeric objectID is compared with each
		/// child's ID, and any objectID is compared with its GUID ignoring case, so '42' matches ID
		/// 42. Placeholders have a null Tag: the cast yields null and they are skipped.
		/// </summary>
		private bool containsItem(TreeNode treeNode, string objectID)
		{
			bool hasItem = false;

            foreach (TreeNode tn in treeNode.Nodes)
            {
                ELORepositoryNode node = (ELORepositoryNode)tn.Tag;
                if (node == null)
                    continue;

                if (Utils.IsNumeric(objectID) && Convert.ToInt32(objectID) == node.ID ||
                    string.Compare(objectID, node.GUID, true) == 0)
                {
                    hasItem = true;
                    break;
                }
            }

            return hasItem;
		}

		/// <summary>
		/// Rebuilds the whole tree for the current mode: multi-profile, normal or clipboard. Every
		/// repository root is filled at once, so the first level is visible without expanding.
		/// </summary>
		private void fillTree()
		{
			tvExplorer.Nodes.Clear();
			ELOClipboardManager.GetCurrent().ItemAdded -= new ClipboardItemEventHandler(clipboard_ItemAdded);

            // With profiles, nothing is read from a repository here: each profile node gets only a
            // placeholder, and fillProfileTreeNode connects it on first expansion. RootObjectID
            // and clipboard mode play no part on this path.
            if (m_mode == ArchiveTreeMode.Normal && m_multiProfiles != null && m_multiProfiles.Count > 0)
            {
                TreeNode fileRoot = tvExplorer.Nodes.Add("Repositories");
				fileRoot.Tag = new RepositoryProfileNode { IsRoot = true };
				fileRoot.SelectedImageKey = "Type9999_0";
				fileRoot.ImageKey = "Type9999_0";

				foreach (ConnectionProfile profile in m_multiProfiles)
				{
					TreeNode profileNode = fileRoot.Nodes.Add(getProfileDisplayName(profile));
					profileNode.Tag = new RepositoryProfileNode { Profile = profile };
					profileNode.SelectedImageKey = "Type9999_0";
					profileNode.ImageKey = "Type9999_0";
					profileNode.Nodes.Add(new TreeNode("loading ..."));
				}

				fileRoot.Expand();
				return;
			}

            // Stays empty in any mode other than Normal and Clipboard, which leaves the tree
            // without roots.
            string[] rootObjectIDs = new string[0];

            // get root-nodes depending on archive-tree-mode
            if (m_mode == ArchiveTreeMode.Normal)
            {
                string rootObjectID = m_rootObjectID;
                if (string.IsNullOrEmpty(rootObjectID))
                    rootObjectID = "1";

                rootObjectIDs = new string[] { rootObjectID };
            }
            else if (m_mode == ArchiveTreeMode.Clipboard)
            {
                ELOClipboard clipBoard = ELOClipboardManager.GetCurrent();
                
                int i = 0;
                // One root per clipboard entry, in the clipboard's enumeration order; each entry's
                // ObjectID is read from the server in the loop below.
                rootObjectIDs = new string[ELOClipboardManager.GetCurrent().Count];
                foreach (ELOClipboardEntry entry in ELOClipboardManager.GetCurrent())
                {
                    rootObjectIDs[i++] = entry.ObjectID;
                }

                // fillTree removed the handler first, so it is subscribed once and only in
                // clipboard mode.
                clipBoard.ItemAdded += new ClipboardItemEventHandler(clipboard_ItemAdded);
            }

            foreach (string rootObjectID in rootObjectIDs)
            {
                ELORepositoryNode rootNode = null;
                TreeNode tn = null;

                // The archive root is not read from the server. A synthetic node with ID 1 and
                // ChildCount 1 makes fillTreeNode load its children, and ID 1 is what the menu,
                // key, label-edit and drag handlers check to refuse renaming, deleting and
                // dragging it.
                if (string.IsNullOrEmpty(rootObjectID) || rootObjectID.CompareTo("1") == 0)
                {
                    // add root-structure-node
                    tn = tvExplorer.Nodes.Add(AppEngine.IXWrapperInterface.GetArcName());
                    rootNode = new ELORepositoryNode();
                    rootNode.ShortName = tn.Text;
                    rootNode.ID = 1;
                    rootNode.ChildCount = 1; // claim for children
                    tn.Tag = rootNode;
                    tn.SelectedImageKey = "Type9999_0";
                    tn.ImageKey = "Type9999_0";
                }
                else
                {
                    // Any other root is read from the server and decorated like an ordinary node.
                    rootNode = AppEngine.IXWrapperInterface.ReadNode(rootObjectID);
                    tn = appendRepositoryNode(null, rootNode);
                }

                // fill first level
                fillTreeNode(tn);
            }
		}

        /// <summary>
        /// Adds the new clipboard entry as one more top-level node. Its children, if any, stay
        /// behind a placeholder until it is expanded.
        /// </summary>
        private void clipboard_ItemAdded(object sender, ELOClipboardEntry entry)
        {
            ELORepositoryNode node = AppEngine.IXWrapperInterface.ReadNode(entry.ObjectID);
            appendRepositoryNode(null, node);
        }

		/// <summary>
		/// Loads the children of node only once. It fills only when the node has no children or
		/// just the placeholder, so expanding an already loaded node makes no server call. Profile
		/// nodes go to fillProfileTreeNode, and nodes with any other Tag, such as the placeholder
		/// itself, are ignored.
		/// </summary>
		private void fillTreeNode(TreeNode node)
		{
			if (node.Tag is RepositoryProfileNode)
			{
				fillProfileTreeNode(node);
				return;
			}

			if (node.Tag is ELORepositoryNode)
			{
				// Lets the connect callback see the profile this node belongs to before its
				// children are read.
				activateProfileForNode(node);
				ELORepositoryNode repNode = (ELORepositoryNode)node.Tag;
				bool fill = false;

				if (node.Nodes.Count == 0)
					fill = true;
                else if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null)  // remove dummynode and refill
                {
                    node.Nodes.Clear();
                    fill = true;
                }

				// Load Child-Nodes, Add Documents?
				if (fill)
				{
					// Asks for the node's children, including documents only while ShowDocuments
					// is set.
					ELORepositoryNodeCollection nodes =
						AppEngine.IXWrapperInterface.CollectChildList(repNode.ID.ToString(), string.Empty, m_showDocuments, true);

					foreach (ELORepositoryNode node_ in nodes)
					{
                        // With a filter mask, documents of other masks are dropped and folders
                        // always pass. So FilterMask 12 still shows every folder, but only
                        // documents with mask 12.
                        if (m_filterMask != -1)
                        {
                            if (node_.Type >= SordC.LBT_DOCUMENT && node_.MaskID != m_filterMask)
                                continue;
                        }

						appendRepositoryNode(node, node_);
					}
				}
			}
		}

		/// <summary>
		/// Connects a profile node on first expansion and puts one synthetic archive root (ID 1)
		/// under it, named after the wrapper's archive, then loads that root's first level. The
		/// 'Repositories' root and nodes without a profile are left alone.
		/// </summary>
		private void fillProfileTreeNode(TreeNode node)
		{
			RepositoryProfileNode profileNode = node.Tag as RepositoryProfileNode;
			if (profileNode == null || profileNode.IsRoot || profileNode.Profile == null)
				return;

			bool fill = node.Nodes.Count == 0 || (node.Nodes.Count == 1 && node.Nodes[0].Tag == null);
			if (!fill)
				return;

			// The placeholder is removed before connecting, so when the connection yields no
			// wrapper the profile node is left without children.
			node.Nodes.Clear();
			var wrapper = connectProfile(profileNode.Profile);
			if (wrapper == null)
				return;

			TreeNode rootTn = node.Nodes.Add(wrapper.GetArcName());
			ELORepositoryNode rootNode = new ELORepositoryNode();
			rootNode.ShortName = rootTn.Text;
			rootNode.ID = 1;
			rootNode.ChildCount = 1;
			rootTn.Tag = rootNode;
			rootTn.SelectedImageKey = "Type9999_0";
			rootTn.ImageKey = "Type9999_0";

			fillTreeNode(rootTn);
		}

		/// <summary>
		/// Returns the callback's result when both a callback and a profile are present, and
		/// AppEngine.IXWrapperInterface otherwise.
		/// </summary>
		private IELOIXWrapper connectProfile(ConnectionProfile profile)
		{
			if (m_connectProfileCallback == null || profile == null)
				return AppEngine.IXWrapperInterface;

			return m_connectProfileCallback(profile);
		}

        /// <summary>
        /// Walks from node up to the first ancestor that holds a profile and passes that profile to
        /// connectProfile, dropping the returned wrapper. The 'Repositories' root has no profile
        /// and is passed over, and in a tree without profile nodes nothing is called.
        /// </summary>
        private void activateProfileForNode(TreeNode node)
        {
            for (TreeNode current = node; current != null; current = current.Parent)
            {
                RepositoryProfileNode profileNode = current.Tag as RepositoryProfileNode;
                if (profileNode == null || profileNode.Profile == null)
                    continue;

                connectProfile(profileNode.Profile);
                return;
            }
        }

		/// <summary>
		/// Shows ProfileName, or IndexServerURL when the name is empty; a null profile gives an
		/// empty string.
		/// </summary>
		private static string getProfileDisplayName(ConnectionProfile profile)
		{
			if (profile == null)
				return string.Empty;

			return string.IsNullOrEmpty(profile.ProfileName) ? profile.IndexServerURL : profile.ProfileName;
        }

    	/// <summary>
    	/// Returns 1 for deleting from the repository, 2 for removing from the clipboard and -1
    	/// when no delete is possible. In clipboard mode, selected top-level nodes are clipboard
    	/// entries (2) and nested ones are repository content (1). A mixed selection, such as one
    	/// entry plus a child of another entry, gives -1, and so does an empty selection. Other
    	/// modes always give 1.
    	/// </summary>
    	private int getDeleteMode()
        {
            int delete = -1;

            if (m_mode == ArchiveTreeMode.Clipboard)
            {
                foreach (TreeNode node in tvExplorer.SelectedNodes)
                {
                    int current = 0;
                    if (node.Parent == null)
                        current = 2;
                    else
                        current = 1;

                    if (delete == -1)
                        delete = current;
                    else if (delete != current)
                    {
                        delete = -1;
                        break;
                    }
                }
            }
            else
            {
                delete = 1;
            }
        
            return delete;
        }

		/// <summary>
		/// Called from the ImageList setter, because appendRepositoryNode needs the image list and
		/// its Tag. It installs the folder-first sorter, wires the tree and menu events and fills
		/// the tree.
		/// </summary>
		private void initControl()
		{
			tvExplorer.ImageList = m_imageList;
			tvExplorer.TreeViewNodeSorter = new ArchiveTreeComparer();

			// event handlers
			tvExplorer.BeforeExpand += new TreeViewCancelEventHandler(tvExplorer_BeforeExpand);
			tvExplorer.BeforeLabelEdit += new NodeLabelEditEventHandler(tvExplorer_BeforeLabelEdit);
			tvExplorer.AfterSelect += new TreeViewEventHandler(tvExplorer_AfterSelect);
			tvExplorer.AfterLabelEdit += new NodeLabelEditEventHandler(tvExplorer_AfterLabelEdit);
			tvExplorer.ItemDrag += new ItemDragEventHandler(tvExplorer_ItemDrag);
			tvExplorer.DragEnter += new DragEventHandler(tvExplorer_DragEnter);
			tvExplorer.DragOver += new DragEventHandler(tvExplorer_DragOver);
			tvExplorer.DragDrop += new DragEventHandler(tvExplorer_DragDrop);
			tvExplorer.AfterCollapse += new TreeViewEventHandler(tvExplorer_AfterCollapse);
			tvExplorer.KeyUp += new KeyEventHandler(tvExplorer_KeyUp);
            tvExplorer.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tvExplorer_NodeMouseDoubleClick);

			cmTVNewStructureElement.Click += new EventHandler(cmTVNewStructureElement_Click);
			cmTVRename.Click +=	new EventHandler(cmTVRename_Click);
			cmTVDelete.Click += new EventHandler(cmTVDelete_Click);
			cmTVProperties.Click +=	new EventHandler(cmTVProperties_Click);

			fillTree();
		}

        /// <summary>
        /// Double clicks on folders and profile nodes raise nothing here.
        /// </summary>
        void tvExplorer_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // double click on a document
            if (e.Node.Tag is ELORepositoryNode)
            {
                if (((ELORepositoryNode)e.Node.Tag).Type >= SordC.LBT_DOCUMENT)
                {
                    if (NodeDoubleClick != null)
                        NodeDoubleClick(this, (ELORepositoryNode)e.Node.Tag);
                }
            }
        }

		/// <summary>
		/// Drops the loaded children of a collapsed repository node and puts a placeholder back
		/// when ChildCount is above zero, so the next expansion reloads the children from the
		/// server. Profile nodes keep their children.
		/// </summary>
		private void tvExplorer_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			ELORepositoryNode repNode = node.Tag as ELORepositoryNode;
			if (repNode == null)
				return;
			node.Nodes.Clear();
            if (repNode.ChildCount > 0)
            {
                node.Nodes.Add("loading...");
            }
		}

		/// <summary>
		/// e.Label is null when the edit ends without a change or is cancelled. Otherwise the new
		/// name is stored on the node and sent to the server by GUID.
		/// </summary>
		private void tvExplorer_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			ELORepositoryNode node = (ELORepositoryNode)tvExplorer.SelectedNode.Tag;
			if (node != null)
			{
				if (e.Label != null)
				{
					node.ShortName = e.Label;
					AppEngine.IXWrapperInterface.SetShortDescription(node.GUID, node.ShortName);
				}
			}
		}
		
		/// <summary>
		/// A profile node only connects its profile and updates the menu; it raises no events. A
		/// repository node first activates its profile, then the menu is updated and NodeSelected
		/// and SelectedItemChanged are raised in that order.
		/// </summary>
		private void tvExplorer_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node.Tag is RepositoryProfileNode)
			{
				RepositoryProfileNode profileNode = (RepositoryProfileNode)e.Node.Tag;
				if (profileNode.Profile != null)
					connectProfile(profileNode.Profile);
				adjustContextMenu();
			}
			else if (e.Node.Tag is ELORepositoryNode)
			{
				activateProfileForNode(e.Node);
				adjustContextMenu();
				if (NodeSelected != null)
					NodeSelected(this, (ELORepositoryNode)e.Node.Tag);
                if (SelectedItemChanged != null)
                    SelectedItemChanged(this, e.Node.Tag);
            }
		}

		/// <summary>
		/// Lazy loading: every expansion, whether by the user or by code such as GotoPath and
		/// Expand, loads the children here before they are shown.
		/// </summary>
		private void tvExplorer_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			fillTreeNode(e.Node);
		}

		/// <summary>
		/// Only edits started by Rename go on. The archive root with ID 1 and profile nodes are
		/// always refused, and any other node only while m_omitLabelEditEvent is true, so clicking
		/// a selected label does not start an edit.
		/// </summary>
		private void tvExplorer_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			ELORepositoryNode node = tvExplorer.SelectedNode.Tag as ELORepositoryNode;
			if (node != null)
			{
				if (node.ID == 1)
					e.CancelEdit = true;
				else
				{
					if (m_omitLabelEditEvent)
						return;

					e.CancelEdit = true;
				}
			}
			else // profile nodes are not renamed either
				e.CancelEdit = true;
		}

		/// <summary>
		/// Sets the first effect by kind of data, checked in this order: data DataObjectSpy
		/// recognises, a TreeNode (Move), dropped files, DragObject data, IPostboxEntry arrays
		/// (Move). With EnableDragDrop off it returns without setting any effect, and DragOver
		/// refines the effect for each target node.
		/// </summary>
		private void tvExplorer_DragEnter(object sender, DragEventArgs e)
		{
			if (!m_enableDragDrop)
				return;

			DataObjectSpy spy = new DataObjectSpy();
			ObjectTypes types = spy.GetObjectType(e.Data);
			if (types != ObjectTypes.None)
			{
                e.Effect = DragDropEffects.Copy;
			}
			else if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", true))
			{
				TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
                e.Effect = DragDropEffects.Move;
            }
			else if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
			{
                e.Effect = DragDropEffects.Copy;
			}
			else if (e.Data.GetDataPresent(typeof(DragObject)) ||
				e.Data.GetDataPresent(typeof(DragObject[])))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else if (e.Data.GetDataPresent(typeof(IPostboxEntry[])))
			{
				e.Effect = DragDropEffects.Move;
			}
            else
            {
                e.Effect = DragDropEffects.None;
            }
		}

        /// <summary>
        /// Runs a drop onto tnode, or onto the selected node when tnode is null; it is public so
        /// other code can pass drops in. The target's Tag must be an ELORepositoryNode. Tree nodes
        /// are moved or referenced directly, and all other data is gathered as temporary file paths
        /// or DragObjects and archived below the target through ArchiveThread.
        /// </summary>
        public void HandleDragDrop(TreeNode tnode, DragEventArgs e)
        {
            if (tnode == null)
                tnode = tvExplorer.SelectedNode;

            object[] data = null;
            string[] names = null;

            ELORepositoryNode repNode = (ELORepositoryNode)tnode.Tag;

            DataObjectSpy spy = new DataObjectSpy();
            ObjectTypes types = spy.GetObjectType(e.Data);
            // Data recognised by DataObjectSpy arrives as virtual files: names from the file group
            // descriptor and contents as memory streams, one pair per index. Each pair is first
            // written to a temporary file.
            if (types != ObjectTypes.None)
            {
                // use wrapper...
                DataObjectEx obj = new DataObjectEx(e.Data);

                string[] descNames = (string[])obj.GetData("FileGroupDescriptorW");
                MemoryStream[] ms = (MemoryStream[])obj.GetData("FileContents");

                // tricky section: for some reason FileGroupDescriptorW does not work...
                if (descNames == null)
                    descNames = (string[])obj.GetData("FileGroupDescriptorA");

                List<string> names_list = new List<string>();

                List<string> szFilenames = new List<string>();
                for (int i = 0; i < ms.Length; i++)
                {
                    // GetTempFileName creates the file, so it is deleted and its base name reused
                    // with the descriptor's extension: 'tmp5A3.tmp' with the descriptor name
                    // 'Offer.msg' becomes 'tmp5A3.msg' in the temp folder.
                    string filename = Path.GetTempFileName();
                    string descName = descNames[i];

                    if (File.Exists(filename))
                        File.Delete(filename);

                    filename = Path.Combine(Path.GetDirectoryName(filename),
                        Path.GetFileNameWithoutExtension(filename) + Path.GetExtension(descNames[i]));

                    File.WriteAllBytes(filename, ms[i].ToArray());

                    // Data already recognised as EML is kept as it is. Any other .msg file is
                    // converted to an .eml file beside it when ConvertMSGToEML is set, and the
                    // .eml path is archived instead.
                    if (types == ObjectTypes.EML)
                    {
                    }
                    else if (string.Compare(Path.GetExtension(filename), ".msg", true) == 0)
                    {
                        string destFilename = Path.Combine(Path.GetDirectoryName(filename),
                            Path.GetFileNameWithoutExtension(filename) + ".eml");

                        // convert to EML
                        if (ConvertMSGToEML)
                        {
                            MAPIMessage.ConvertToEML(filename, destFilename);
                            // renew filename
                            filename = destFilename;
                        }
                    }

                    szFilenames.Add(filename);
                    // names_list stays parallel to szFilenames, index for index, and is passed to
                    // ArchiveThread with it.
                    names_list.Add(descName);

                    // release memory
                    ms[i].Dispose();
                }

                data = szFilenames.ToArray();

                // set names
                names = names_list.ToArray();
            }
            // checked after the Outlook items, so that those can be identified for drag/drop
            else if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", true))
            {
                TreeNode dnode = (TreeNode)e.Data.GetData(typeof(System.Windows.Forms.TreeNode));
                ELORepositoryNode dragNode = (ELORepositoryNode)dnode.Tag;
                // A target never opened loads its own children first instead of keeping its
                // placeholder beside the dropped node.
                fillTreeNode(tnode);
                // Copy is chosen in DragOver while Shift is held, and adds a reference on the
                // server. The shown clone takes the target's own ParentID, so whenever that
                // differs from the target's ID, appendRepositoryNode gives it a link icon and
                // IsReference treats it as a reference.
                if (e.Effect == DragDropEffects.Copy)
                {
                    // Copy
                    AppEngine.IXWrapperInterface.CreateReference(dragNode.ID.ToString(), repNode.ID.ToString());

                    // renew node
                    ELORepositoryNode node = (ELORepositoryNode)dragNode.Clone();
                    node.ParentID = repNode.ParentID;

                    // display node
                    dnode = appendRepositoryNode(tnode, node);
                    tvExplorer.SelectedNode = dnode;
                    dnode.EnsureVisible();
                }
                else
                {
                    // Move
                    if (dragNode.ID != repNode.ID)
                    {
                        AppEngine.IXWrapperInterface.MoveObject(dragNode.ID.ToString(), repNode.ID.ToString());

                        // adjust node
                        dragNode.ParentID = repNode.ID;

                        // remove treenode
                        tvExplorer.RemoveNode(dnode);
                        tnode.Nodes.Add(dnode);
                        tvExplorer.SelectedNode = dnode;
                        dnode.EnsureVisible();
                    }
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop, true) ||
                e.Data.GetDataPresent(typeof(DragObject)) || e.Data.GetDataPresent(typeof(DragObject[])))
            {
                // Copy
                // Scan one or more files only!

                if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
                {
                    // Files and DragObjects are archived as they are; names stays null for them.
                    string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, true);
                    data = filenames;
                }
                else if (e.Data.GetDataPresent(typeof(DragObject)))
                    data = new object[] { e.Data.GetData(typeof(DragObject)) };
                else if (e.Data.GetDataPresent(typeof(DragObject[])))
                    data = (object[])e.Data.GetData(typeof(DragObject[]));
            }

            // Archive Stuff
            if (data != null && data.Length > 0)
            {
                // ArchiveThread runs inside a modal ProgressDialog, so the code below sees its
                // finished ArchiveItems. Items with an empty ObjectID are skipped.
                ArchiveThread thread = new ArchiveThread(data, repNode.ID, names);
                ProgressDialog dlg = new ProgressDialog(thread);
                dlg.Text = "Dateien ins Archiv übernehmen ...";
                dlg.ShowDialog(this);
                dlg.Close();

                if (thread.ArchiveItems.Count > 0)
                {
                    for (int i = 0; i < thread.ArchiveItems.Count; i++)
                    {
                        // An expanded target reads and appends each new item not yet listed. A
                        // collapsed one only has ChildCount raised, plus a placeholder if it had
                        // no children at all, so it can be expanded to show them. The raised
                        // ChildCount lets AfterCollapse restore the placeholder later.
                        if (thread.ArchiveItems[i].ObjectID != "")
                        {
                            // display new node in Treeview
                            if (tnode.IsExpanded && !containsItem(tnode, thread.ArchiveItems[i].ObjectID))
                            {
                                // update node-information
                                ELORepositoryNode node = AppEngine.IXWrapperInterface.ReadNode(thread.ArchiveItems[i].ObjectID);
                                
                                appendRepositoryNode(tnode, node);
                                if (tnode.Tag is ELORepositoryNode)
                                {
                                    ELORepositoryNode repNode_ = (ELORepositoryNode)tnode.Tag;
                                    repNode_.ChildCount = repNode_.ChildCount + 1;
                                }
                            }
                            else if (!tnode.IsExpanded)
                            {
                                if (tnode.Tag is ELORepositoryNode)
                                {
                                    ELORepositoryNode repNode_ = (ELORepositoryNode)tnode.Tag;
                                    repNode_.ChildCount = repNode_.ChildCount + 1;
                                }
                                if (tnode.Nodes.Count == 0)
                                {
                                    tnode.Nodes.Add("loading...");
                                }
                            }
                        }
                    }
                }

                // release memory
                dlg.Dispose();
                dlg = null;
            }
        }

		/// <summary>
		/// e.X and e.Y are screen coordinates, so they are converted before the hit test. A drop on
		/// empty space falls back in HandleDragDrop to the selected node, which DragOver has moved
		/// to the last valid target.
		/// </summary>
		private void tvExplorer_DragDrop(object sender, DragEventArgs e)
		{
			if (!m_enableDragDrop)
				return;
            
			// DROPPING ONTO
			TreeNode tnode = null;

			Point loc = tvExplorer.PointToClient(new Point(e.X, e.Y));

			// gets the node the mouse is over
			tnode = tvExplorer.GetNodeAt(loc);

            HandleDragDrop(tnode, e);           
        }

        /// <summary>
        /// Sets the effect for the node under the cursor and selects that node as visible feedback.
        /// Empty space keeps the previous effect, while profile nodes, documents as targets and
        /// unknown data get None.
        /// </summary>
        private void tvExplorer_DragOver(object sender, DragEventArgs e)
        {
            if (!m_enableDragDrop)
                return;

            DataObjectSpy spy = new DataObjectSpy();
            ObjectTypes types = spy.GetObjectType(e.Data);

            Point loc = tvExplorer.PointToClient(new Point(e.X, e.Y));
            TreeNode tnode = tvExplorer.GetNodeAt(loc);

            if (tnode == null)
                return;

            ELORepositoryNode repNode = tnode.Tag as ELORepositoryNode;
            if (repNode == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Recognised virtual files may only land on folders.
            if (types != ObjectTypes.None)
            {
                if (repNode.Type >= SordC.LBT_DOCUMENT)
                {
                    e.Effect = DragDropEffects.None;
                }
                else
                {
                    e.Effect = DragDropEffects.Copy;

                    // not currently selected treeview node
                    if (!tvExplorer.SelectedNode.Equals(tnode))
                    {
                        tvExplorer.SelectedNode = tnode;
                    }
                }
            }
            else if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", true))
            {
                // KeyState is a set of bits: 1 for the left button, 4 for Shift and 8 for Ctrl. So
                // 5 means the left button with Shift only and gives Copy, and anything else, such
                // as 9 with Ctrl, gives Move.
                TreeNode dnode = (TreeNode)e.Data.GetData(typeof(System.Windows.Forms.TreeNode));
                
                // shift pressed
                if (e.KeyState == 5)
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.Move;

                if (repNode.Type >= SordC.LBT_DOCUMENT)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // not currently selected treeview node
                if (!tvExplorer.SelectedNode.Equals(tnode))
                    tvExplorer.SelectedNode = tnode;

                // check folder tree to prevent loops
                for (; tnode != null; tnode = tnode.Parent)
                    if (dnode.Equals(tnode))
                    {
                        // Reached when the dragged node is the target or one of its ancestors, as
                        // when a folder is dragged onto its own subfolder, which would make it its
                        // own parent.
                        e.Effect = DragDropEffects.None; // no loop!
                        break;
                    }
            }
            else if
                (e.Data.GetDataPresent(DataFormats.FileDrop, true) ||
                e.Data.GetDataPresent(typeof(DragObject)) || e.Data.GetDataPresent(typeof(DragObject[])) ||
                e.Data.GetDataPresent(typeof(IPostboxEntry[])))
            {
                // do not allow drop on documents
                if (repNode.Type < SordC.LBT_DOCUMENT)
                {
                    // Files, DragObjects and IPostboxEntry arrays dropped onto a folder take
                    // whatever effect the source allows.
                    e.Effect = e.AllowedEffect;
                    tvExplorer.SelectedNode = tnode;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

            // dragdrop autoexpand logic
            if (e.Effect != DragDropEffects.None && tnode != null)
            {
                // new target node -> start timer
                if (tnode != m_lastDragDestination)
                {
                    // Auto-expand: a new target restarts the clock, and hovering over the same
                    // collapsed node for more than one second expands it, which loads its children
                    // through BeforeExpand.
                    m_lastDragDestination = tnode;
                    m_lastDragTime = DateTime.Now;
                }
                else if (!tnode.IsExpanded && m_lastDragTime != null)
                {
                    TimeSpan span = DateTime.Now.Subtract(m_lastDragTime.Value);
                    if (span.TotalSeconds > 1) // 1s delayed expand
                    {
                        tnode.Expand();
                    }
                }
            }
        }

		/// <summary>
		/// F2 renames, Delete deletes and F4 opens the properties of the selected repository node.
		/// Keys are ignored while Alt is held, on the archive root (ID 1) and on profile nodes.
		/// </summary>
		private void tvExplorer_KeyUp(object sender, KeyEventArgs e)
		{
			if (tvExplorer.SelectedNode != null && 
				tvExplorer.SelectedNode.Tag is ELORepositoryNode &&
				((ELORepositoryNode)tvExplorer.SelectedNode.Tag).ID != 1)
			{
				if (e.Alt)
					return;

				if (e.KeyCode == Keys.F2)
				{
					Rename();
				}
				if (e.KeyCode == Keys.Delete)
				{
					Delete();
				}
				if (e.KeyCode == Keys.F4)
				{
					EditElement();
				}
			}
		}

		/// <summary>
		/// The TreeNode itself is the drag data, which DragEnter, DragOver and HandleDragDrop look
		/// for under the 'System.Windows.Forms.TreeNode' format.
		/// </summary>
		private void tvExplorer_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (!m_enableDragDrop)
				return;

			ELORepositoryNode node = ((TreeNode)e.Item).Tag as ELORepositoryNode;
			// The archive root with ID 1 and profile nodes cannot be dragged.
			if (node != null && node.ID != 1)
			{
				DoDragDrop(e.Item, DragDropEffects.All);
			}
		}

		private void cmTVDelete_Click(object sender, System.EventArgs e)
		{
			Delete();
		}

		private void cmTVRename_Click(object sender, System.EventArgs e)
		{
			Rename();
		}

		private void cmTVNewStructureElement_Click(object sender, System.EventArgs e)
		{
			NewFolder();
		}

		private void cmTVProperties_Click(object sender, System.EventArgs e)
		{
			EditElement();
		}

        /// <summary>
        /// Asks for confirmation once, then deletes each node of the selection: from the repository
        /// in mode 1 or from the clipboard in mode 2, removing each one from the tree. A mixed
        /// clipboard selection (mode -1) returns at once without asking.
        /// </summary>
        protected virtual void OnDelete()
        {
            System.Array nodes = System.Array.CreateInstance(typeof(Object), 0);
            int delete = getDeleteMode();
            string docName = string.Empty;
            if (delete < 0)
                return;

            // With multi-select on, as in clipboard mode, all selected nodes are taken and the
            // first one's text names the selection; otherwise only the selected node is taken.
            nodes = System.Array.CreateInstance(typeof(Object), tvExplorer.SelectedNodes.Length);

            if (tvExplorer.EnableMultiSelect)
            {
                int i = 0;
                foreach (TreeNode node in tvExplorer.SelectedNodes)
                {
                    if (i == 0)
                        docName = node.Text;

                    if (delete == 1) // from repository
                        nodes.SetValue(node, i++);
                    else if (delete == 2)
                        nodes.SetValue(node, i++);
                }
            }
            else
            {
                nodes = new object[] { tvExplorer.SelectedNode };
                docName = tvExplorer.SelectedNode.Text;
            }

            string msg = string.Empty;
            // The message fills {0} with the node text, {1} with the location the mode chooses and
            // {2} with reference or element, judged by the first node only. Several nodes get the
            // shorter form without name and kind.
            string loc = delete == 1 ? "aus dem Archiv" : "vom Klemmbrett";
            string docElementType = IsReference((TreeNode)nodes.GetValue(0)) ? "Referenz" : "Element";

            if (nodes.Length > 1)
                msg = "Wollen Sie die Auswahl wirklich {1} löschen?";
            else
                msg = "Wollen Sie das {2} '{0}' wirklich {1} löschen?";

            msg = string.Format(msg, docName, loc, docElementType);

            if (XtraMessageBox.Show(msg, "Löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                foreach (TreeNode node in nodes)
                {
                    ELORepositoryNode repNode = (ELORepositoryNode)node.Tag;

                    // delete documents
                    if (delete == 1) // from repository
                    {
                        // check, if "real" deletion is necessary
                        bool isReference = IsReference(node);
                        // A reference only loses its link to the parent it is shown under, so the
                        // object stays in its home folder; anything else is deleted as an object.
                        if (!isReference)
                        {
                            // delete
                            AppEngine.IXWrapperInterface.DeleteObject(repNode.ID.ToString(), false);
                        }
                        else // delete reference only
                        {
                            TreeNode tn = node.Parent;
                            ELORepositoryNode repNodeParent = (ELORepositoryNode)tn.Tag;
                            AppEngine.IXWrapperInterface.DeleteReference(repNode.ID.ToString(), repNodeParent.ID.ToString());
                        }
                    }
                    else if (delete == 2) // from clipboard
                    {
                        // Clipboard entries are removed by GUID, and the repository object is left
                        // untouched.
                        ELOClipboardManager.GetCurrent().DeleteEntry(repNode.GUID);
                    }


                    // delete from treeview
                    tvExplorer.RemoveNode(node);
                }
            }
        }

        /// <summary>
        /// Reads the selected node again with main, edit and keywording data, by GUID when one is
        /// set and by ID otherwise, and shows it in a keywording form without waiting. Nothing
        /// happens when no form provider is registered, and a selected repository node is required.
        /// </summary>
        protected virtual void OnEditElement()
        {
            if (AppEngine.KeywordingFormProvider != null)
            {
                IKeywordingForm form = AppEngine.KeywordingFormProvider.GetInstance();
                ReadNodeFlags flags = ReadNodeFlags.MainData | ReadNodeFlags.EditData | ReadNodeFlags.Keywording;
                ELORepositoryNode node = AppEngine.IXWrapperInterface.ReadNode(string.IsNullOrEmpty(SelectedNode.GUID) ? SelectedNode.ID.ToString() : SelectedNode.GUID, flags);
                form.DataSource = node;
                form.Show();
            }
        }

        /// <summary>
        /// Asks for a name and creates a folder under the selected folder; an empty or cancelled
        /// entry does nothing, and a selected document is ignored. The new node inherits the
        /// parent's ACL, gets a type one above the parent's (3 under a type 2 folder), and is
        /// written to the server before it appears in the tree.
        /// </summary>
        protected virtual void OnNewFolder()
        {
            ELORepositoryNode repNode = (ELORepositoryNode)tvExplorer.SelectedNode.Tag;
            if (repNode.Type < SordC.LBT_DOCUMENT)
            {
                string name = Utils.PromptText("Geben Sie den Namen des Elements ein", "Texteingabe", "<Strukturelement>");
                if (name != null && name != string.Empty)
                {
                    // create node
                    ELORepositoryNode newNode = new ELORepositoryNode();
                    // FolderMaskID wins; when it is empty the configured structure mask is used,
                    // and either one is resolved through LookupMaskName.
                    string maskID = m_folderMaskID;
                    if (string.IsNullOrEmpty(maskID))
                        maskID = AppEngine.IXWrapperInterface.Config.StructureMaskID;

                    newNode.MaskID = AppEngine.IXWrapperInterface.LookupMaskName(maskID);
                    newNode.InsertDate = System.DateTime.Now;
                    newNode.ExternalDate = System.DateTime.Now;
                    newNode.ShortName = name;
                    newNode.ParentID = repNode.ID;
                    newNode.ACL = repNode.ACL;
                    newNode.Type = repNode.Type + 1;

                    // instant node in server
                    AppEngine.IXWrapperInterface.WriteNode(newNode);

                    // append new treenode
                    if (tvExplorer.SelectedNode.IsExpanded)
                    {
                        // An open folder shows the new node at once. A closed folder without
                        // children gets ChildCount raised and a placeholder so it can be expanded,
                        // and a closed folder that already has a placeholder needs nothing, since
                        // expanding reloads from the server.
                        TreeNode newTreeNode = appendRepositoryNode(tvExplorer.SelectedNode, newNode);
                        tvExplorer.SelectedNode = newTreeNode;
                        newTreeNode.EnsureVisible();
                    }
                    else if (tvExplorer.SelectedNode.Nodes.Count == 0)
                    {
                        ELORepositoryNode parentNode = (ELORepositoryNode)tvExplorer.SelectedNode.Tag;
                        parentNode.ChildCount = parentNode.ChildCount + 1; // -> claim for children                       
                        tvExplorer.SelectedNode.Nodes.Add(new TreeNode("loading ..."));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the path from the selected node up to, but not including, the first repository
        /// node of type SordC.TYPE_ARCHIVE or 0, joined and prefixed with
        /// ELOIXWrapper.ELODelimiter. Selecting 'B' inside 'A' below such a root gives delimiter +
        /// 'A' + delimiter + 'B'. No selection, or that root itself, gives an empty string, and
        /// nodes without a repository Tag add their text.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ArcPath
        {
            get
            {
                List<string> arr = new List<string>();
                string arcPath = string.Empty;

                if (tvExplorer.SelectedNode != null)
                {
                    for (TreeNode node = tvExplorer.SelectedNode; node != null; node = node.Parent)
                    {
                        // exit, if tag is ELORepositoryNode and the node is the arc-node
                        if (node.Tag is ELORepositoryNode)
                        {
                            ELORepositoryNode repNode = (ELORepositoryNode)node.Tag;
                            if (repNode.Type == SordC.TYPE_ARCHIVE || repNode.Type == 0)
                                break;
                        }

                        arr.Add(node.Tag is ELORepositoryNode ? ((ELORepositoryNode)node.Tag).ShortName : node.Text);
                    }

                    arr.Reverse();
                    if (arr.Count > 0)
                    {
                        arcPath = ELOIXWrapper.ELODelimiter + string.Join(ELOIXWrapper.ELODelimiter, arr.ToArray());
                    }
                }

                return arcPath;
            }
        }

        /// <summary>
        /// Gets or sets the colorList used for identifying 
        /// corporate colors for individual repository nodes
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ELOColorList ColorList
        {
            get { return m_colorList; }
            set { m_colorList = value; }
        }

        [Browsable(true)]
        public bool CheckBoxes
        {
            get { return tvExplorer.CheckBoxes; }
            set { tvExplorer.CheckBoxes = value; }
        }

        /// <summary>
        /// Read by HandleDragDrop for each dropped virtual .msg file.
        /// </summary>
        [Browsable(true), DefaultValue(true)]
        public bool ConvertMSGToEML
        {
            get { return m_convertMSGToEML; }
            set { m_convertMSGToEML = value; }
        }

        /// <summary>
        /// Checked first by the drag handlers; while false, drags neither start nor are dropped.
        /// </summary>
        [Browsable(true), DefaultValue(true)]
        public bool EnableDragDrop
        {
            get { return m_enableDragDrop; }
            set { m_enableDragDrop = value; }
        }

        /// <summary>
        /// ShortName of the selected repository node, or empty when the selection is no repository
        /// node.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FileName
        {
            get
            {
                return SelectedNode != null ? SelectedNode.ShortName : string.Empty;
            }
        }

        [Browsable(true)]
        public int FilterMask
        {
            get { return m_filterMask; }
            set { m_filterMask = value; }
        }

        /// <summary>
        /// Assigning a non-null list wires the control and fills the tree through initControl.
        /// RootObjectID and the root layout of Mode take effect only when the tree is filled, so
        /// set them before this.
        /// </summary>
        [Browsable(true)]
        public ImageList ImageList
        {
            get { return m_imageList; }

            set
            {
                m_imageList = value;
                if (m_imageList != null)
                    initControl();
            }
        }

        /// <summary>
        /// Clipboard mode turns multi-select on and hot tracking off. The tree is not refilled
        /// here, so the new root layout appears only at the next fillTree.
        /// </summary>
        [Browsable(true), DefaultValue(ArchiveTreeMode.Normal)]
        public ArchiveTreeMode Mode
        {
            get { return m_mode; }

            set
            {
                m_mode = value;
                if (m_mode == ArchiveTreeMode.Clipboard)
                {
                    tvExplorer.EnableMultiSelect = true;
                    tvExplorer.HotTracking = false;
                    tvExplorer.FullRowSelect = false;
                }
                else
                {
                    tvExplorer.EnableMultiSelect = false;
                    tvExplorer.HotTracking = true;
                    tvExplorer.FullRowSelect = false;
                }
            }
        }

        [Browsable(true), DefaultValue(false)]
        public bool EnableMultiSelect
        {
            get { return tvExplorer.EnableMultiSelect; }
            set { tvExplorer.EnableMultiSelect = value; }
        }

        [Browsable(true), DefaultValue("")]
		public string FolderMaskID 
		{
			get { return m_folderMaskID; }
			set { m_folderMaskID = value; }
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowCount
        {
            get { return 0; }
        }
        
        /// <summary>
        /// Object ID of the single root in Normal mode; read only when the tree is filled.
        /// </summary>
        [Browsable(true), DefaultValue("")]
        public string RootObjectID
        {
            get { return m_rootObjectID; }
            set { m_rootObjectID = value; }
        }

        [Browsable(true), DefaultValue(true)]
        public bool ShowContextMenu
        {
            get { return m_showContextMenu; }
            set { m_showContextMenu = value; }
        }

        /// <summary>
        /// Read on every child load, so folders loaded after a change follow the new value.
        /// </summary>
        [Browsable(true), DefaultValue(true)]
        public bool ShowDocuments
        {
            get { return m_showDocuments; }
            set { m_showDocuments = value; }
        }

        /// <summary>
        /// True only when every flag in action is supported; Delete | Rename needs both.
        /// </summary>
        public bool SupportsAction(ExplorerActions action)
        {
            return (SupportedActions & action) == action;
        }

        /// <summary>
        /// Derives flags from the selection, and no repository node gives None. Any node except the
        /// archive root gets Rename and Properties, plus Delete unless a clipboard selection is
        /// mixed. Folders add Create, NewFolder and AddDocuments, and documents add Open, so a
        /// document in a normal tree yields Delete, Rename, Properties and Open.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExplorerActions SupportedActions
        {
            get
            {	
                ExplorerActions act = ExplorerActions.None;
                if (SelectedNode != null)
                {
                    bool canDelete = false;
                    if (tvExplorer.SelectedNode != null && SelectedNode.ID != 1)
                    {
                        canDelete = true;
                        if (m_mode == ArchiveTreeMode.Clipboard)
                        {
                            int delete = getDeleteMode();
                            if (delete < 0)
                                canDelete = false;
                        }

                        if (canDelete)
                            act = act | ExplorerActions.Delete;

                        act = act | ExplorerActions.Rename;
                        act = act | ExplorerActions.Properties;
                    }

                    if (SelectedNode.Type < SordC.LBT_DOCUMENT) // folder
                    {
                        act = act | ExplorerActions.Create;
                        act = act | ExplorerActions.NewFolder;
                        act = act | ExplorerActions.AddDocuments;
                    }
                    else                         // document
                    {
                        act = act | ExplorerActions.Open;
                    }
                }

                return act;
            }
        }

        /// <summary>
        /// Null when nothing is selected and for profile nodes, whose Tag is a
        /// RepositoryProfileNode.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ELORepositoryNode SelectedNode
        {
            get
            {
                if (tvExplorer.SelectedNode == null)
                    return null;
                else
                    return tvExplorer.SelectedNode.Tag as ELORepositoryNode;
            }
        }

		/// <summary>
		/// The setter stores a copy and refills the tree at once when an image list is already set;
		/// null or an empty list goes back to the single-repository layout.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<ConnectionProfile> MultiProfiles
		{
			get { return m_multiProfiles; }
			set
			{
				m_multiProfiles = value == null ? null : new List<ConnectionProfile>(value);
				if (m_imageList != null)
					fillTree();
			}
		}

		/// <summary>
		/// Called with a profile whenever a node below it is selected or filled; in
		/// fillProfileTreeNode its result is the wrapper that names the archive root.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Func<ConnectionProfile, Sysworx.Runtime.Wrappers.ELOIndexServerBS.IELOIXWrapper> ConnectProfileCallback
		{
			get { return m_connectProfileCallback; }
			set { m_connectProfileCallback = value; }
		}

		/// <summary>
		/// Forwards to the virtual OnDelete, so a subclass can change deletion while the menu and
		/// key handlers keep calling Delete.
		/// </summary>
		public void Delete()
		{
			OnDelete();
		}

        /// <summary>
        /// Selects the first top-level node when nothing is selected, then expands the selection,
        /// which loads its children through BeforeExpand.
        /// </summary>
        public void Expand()
        {
            if (tvExplorer.Nodes.Count > 0 && tvExplorer.SelectedNode == null)
                tvExplorer.SelectedNode = tvExplorer.Nodes[0];

            if (tvExplorer.SelectedNode != null)
            {
                tvExplorer.SelectedNode.Expand();
            }
        }

        public void EditElement()
        {
            OnEditElement();
        }

		/// <summary>
		/// Unlike ArcPath, this walks to the very top. With the repository delimiter, which is the
		/// default, the top-level name is dropped and the path starts with the delimiter; any other
		/// delimiter keeps it. Top 'Archive' &gt; 'A' &gt; 'B' gives delimiter + 'A' + delimiter +
		/// 'B' by default and 'Archive/A/B' with '/', and no selection gives an empty string.
		/// </summary>
		public string GetArcPath(string delimiter = null)
		{
			if (string.IsNullOrEmpty (delimiter))
				delimiter = ELOIXWrapper.ELODelimiter;

			List<string> arr = new List<string>();
			string arcPath = string.Empty;

			for (TreeNode node = tvExplorer.SelectedNode; node != null; node = node.Parent)
			{
				arr.Add(node.Tag is ELORepositoryNode ? ((ELORepositoryNode)node.Tag).ShortName : node.Text);
			}

			if (arr.Count > 0)
			{
				arr.Reverse();
				if (delimiter == ELOIXWrapper.ELODelimiter)
				{
					arcPath += delimiter;
					arr.RemoveAt(0);
				}

				arcPath += string.Join(delimiter, arr.ToArray());
			}

			return arcPath;			
		} 

		/// <summary>
		/// Returns the ID of the selected node's parent: 1 when the parent is no repository node,
		/// such as a profile node, and -1 for a top-level node. A selection is required.
		/// </summary>
		public int GetParentID()
		{
			int parentID = -1;
			TreeNode node = tvExplorer.SelectedNode.Parent;
			if (node != null)
			{
				if (node.Tag is ELORepositoryNode)
					parentID = ((ELORepositoryNode)node.Tag).ID;
				else
					parentID = 1;
			}
			
			return parentID;
		}

		/// <summary>
		/// The server returns the path as a list of IDs, so GotoPath is told not to look the
		/// elements up and matches each one by ID or GUID directly.
		/// </summary>
		public void GotoId(string folderId)
		{
			string arcPath = AppEngine.IXWrapperInterface.GetArcPathIdList(folderId, ELOIXWrapper.ELODelimiter, true);
			GotoPath(arcPath, false);
		}
		
		/// <summary>
		/// Selects the node at arcPath, loading and expanding folders on the way. With
		/// lookupElements, each growing prefix of the path is resolved by LookupRepositoryPath and
		/// the result matched against the children; otherwise each element itself is matched.
		/// </summary>
		public void GotoPath(string arcPath, bool lookupElements = true)
		{
			// Element 0 is taken as the first top-level node (with several profiles, an archive
			// root); each later element is matched among the children of the node found before it.
			string[] pathElements = arcPath.Split(ELOIXWrapper.ELODelimiter[0]);
			TreeNode foundNode = null;

			// iterate through list
			for (int i = 0; i < pathElements.Length; i++)
			{
				if (i == 0)
				{
					foundNode = tvExplorer.Nodes[0];
					// With several profiles the path starts at the archive root of the selected
					// node's profile, or of the first profile when none is selected.
					if (foundNode.Tag is RepositoryProfileNode)
					{
						// Starts from the first profile and, when the selection lies under another
						// profile, climbs from the selection to the child of the root that
						// contains it.
						TreeNode profileNode = foundNode.Nodes[0];
						for (TreeNode tn = tvExplorer.SelectedNode; tn != null && tn != foundNode; tn = tn.Parent)
							profileNode = tn;
						// Connects and fills the profile so its archive root exists before it is
						// taken as the start.
						fillTreeNode(profileNode);
						foundNode = profileNode.Nodes[0];
					}
					if (!foundNode.IsExpanded)
						foundNode.Expand();
				}
				else
				{
					// The prefix up to and including element i, such as the first three elements
					// for i = 2, is what LookupRepositoryPath resolves.
					string path = string.Join(ELOIXWrapper.ELODelimiter, pathElements, 0, (i + 1));
					string lookupElement = null;
					
					// returns repository path including IDs of each repository element
					if (lookupElements)
						lookupElement = AppEngine.IXWrapperInterface.LookupRepositoryPath(path, ELOIXWrapper.ELODelimiter, false, null, null, null, false);
					else
						lookupElement = pathElements[i];
					
					// a parent loaded before the element was created is loaded again
					if (!containsItem(foundNode, lookupElement))
					{
						foundNode.Nodes.Clear();
						fillTreeNode(foundNode);
					}

					// search for treenode with key in active structure
					TreeNode next = null;
					foreach (TreeNode tn in foundNode.Nodes)
					{
						ELORepositoryNode node = (ELORepositoryNode)tn.Tag;
						
						if (string.Compare(node.GUID, lookupElement, true) == 0 || (Utils.IsNumeric(lookupElement) && node.ID == Convert.ToInt32(lookupElement)))
						{
							next = tn;

							// expand element
							if (node.Type < SordC.LBT_DOCUMENT && !next.IsExpanded && i != pathElements.GetUpperBound(0))
							{
                                // Only folders before the last element are opened. BeforeExpand is
                                // called directly so the children are loaded first, the load that
                                // Expand triggers then finds them present and does nothing, and
                                // the last element stays closed.
                                tvExplorer_BeforeExpand(tvExplorer, new TreeViewCancelEventArgs(next, false, TreeViewAction.Expand));
								next.Expand();
							}
							break;
						}
					}

					foundNode = next;
				}
			}

			tvExplorer.SelectedNode = foundNode;
		}

        public bool IsReference()
        {
            return IsReference(tvExplorer.SelectedNode);
        }

        /// <summary>
        /// A node is a reference when it sits under a repository node whose ID differs from its own
        /// ParentID, such as a node with ParentID 17 shown under folder 42. Top-level nodes and
        /// nodes directly under a profile node are never references, and the node's Tag must be an
        /// ELORepositoryNode.
        /// </summary>
        public bool IsReference(TreeNode node)
        {
            bool isReference = false;
            ELORepositoryNode repNode = (ELORepositoryNode)node.Tag;

            // check, if treenode can be deleted or only dereferenced!
            TreeNode parentNode = node.Parent;
            if (parentNode != null && (parentNode.Tag is ELORepositoryNode) && 
                (((ELORepositoryNode)parentNode.Tag).ID != repNode.ParentID))
            {    
                isReference = true;
            }

            return isReference;
        }

        public void NewFolder()
        {
            OnNewFolder();
        }

        /// <summary>
        /// Resets the text to the plain ShortName, so the editor shows it without the link, lock
        /// and deletion markers. m_omitLabelEditEvent is set only around BeginEdit, so
        /// BeforeLabelEdit lets this edit through.
        /// </summary>
        public void Rename()
        {
            m_omitLabelEditEvent = true;
            tvExplorer.SelectedNode.Text = ((ELORepositoryNode)tvExplorer.SelectedNode.Tag).ShortName;
            tvExplorer.SelectedNode.BeginEdit();
            m_omitLabelEditEvent = false;
        }

        /// <summary>
        /// Turns the timer off on its first tick.
        /// </summary>
        private void tmrDelayExpand_Tick(object sender, EventArgs e)
        {
            tmrDelayExpand.Enabled = false;
        }

		/// <summary>
		/// Disposes the designer container, which owns the context menu and the timer, then the
		/// base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmTVNew = new System.Windows.Forms.ToolStripMenuItem();
            this.cmTVNewStructureElement = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmTVDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmTVRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmTVProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.tvExplorer = new ECMCommander.Controls.TreeViewMS();
            this.tmrDelayExpand = new System.Windows.Forms.Timer(this.components);
            this.cmTreeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmTreeView
            // 
            this.cmTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmTVNew,
            this.toolStripMenuItem2,
            this.cmTVDelete,
            this.cmTVRename,
            this.toolStripMenuItem3,
            this.cmTVProperties});
            this.cmTreeView.Name = "cmTreeView";
            this.cmTreeView.Size = new System.Drawing.Size(146, 112);
            // 
            // cmTVNew
            // 
            this.cmTVNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmTVNewStructureElement,
            this.toolStripMenuItem1});
            this.cmTVNew.Name = "cmTVNew";
            this.cmTVNew.Size = new System.Drawing.Size(145, 24);
            this.cmTVNew.Text = "New";
            // 
            // cmTVNewStructureElement
            // 
            this.cmTVNewStructureElement.Name = "cmTVNewStructureElement";
            this.cmTVNewStructureElement.Size = new System.Drawing.Size(120, 24);
            this.cmTVNewStructureElement.Text = "Folder";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(117, 6);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(142, 6);
            // 
            // cmTVDelete
            // 
            this.cmTVDelete.Name = "cmTVDelete";
            this.cmTVDelete.Size = new System.Drawing.Size(145, 24);
            this.cmTVDelete.Text = "Delete";
            // 
            // cmTVRename
            // 
            this.cmTVRename.Name = "cmTVRename";
            this.cmTVRename.Size = new System.Drawing.Size(145, 24);
            this.cmTVRename.Text = "Rename";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(142, 6);
            // 
            // cmTVProperties
            // 
            this.cmTVProperties.Name = "cmTVProperties";
            this.cmTVProperties.Size = new System.Drawing.Size(145, 24);
            this.cmTVProperties.Text = "Properties";
            // 
            // tvExplorer
            // 
            this.tvExplorer.AllowDrop = true;
            this.tvExplorer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvExplorer.ContextMenuStrip = this.cmTreeView;
            this.tvExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvExplorer.HideSelection = false;
            this.tvExplorer.HotTracking = true;
            this.tvExplorer.LabelEdit = true;
            this.tvExplorer.Location = new System.Drawing.Point(0, 0);
            this.tvExplorer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tvExplorer.Name = "tvExplorer";
            this.tvExplorer.SelectedNodes = new System.Windows.Forms.TreeNode[0];
            this.tvExplorer.ShowLines = false;
            this.tvExplorer.Size = new System.Drawing.Size(376, 586);
            this.tvExplorer.TabIndex = 3;
            // 
            // tmrDelayExpand
            // 
            this.tmrDelayExpand.Tick += new System.EventHandler(this.tmrDelayExpand_Tick);
            // 
            // ArchiveTree
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tvExplorer);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ArchiveTree";
            this.Size = new System.Drawing.Size(376, 586);
            this.cmTreeView.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
