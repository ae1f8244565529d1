/*
 * Declares the contracts between repository views and their hosts: delegates for item and tree
 * node events, the explorer interface with its selection, actions and path, and its
 * multi-selection and archive-tree extensions. It also declares the keywording form and its
 * provider, a file icon source, an empty postbox marker, and a drag payload that carries a name, a
 * file name and bytes.
 */
using System;
using System.Windows.Forms;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace ECMCommander.Interfaces
{
    public delegate void ItemEventHandler(object sender, object item);

    public delegate void ArchiveTreeNodeEventHandler(object sender, ELORepositoryNode node);

    public enum ArchiveTreeMode
    {
        Normal,
        Clipboard
    }

    /// <summary>
    /// Each action is a separate bit, so sets are combined with | and tested with &amp;; Delete |
    /// Rename, for example, is 3.
    /// </summary>
    [Flags]
    public enum ExplorerActions
    {
        None = 0,
        Delete = 1,
        Rename = 2,
        Properties = 4,
        Create = 8,
        NewFolder = 16,
        AddDocuments = 32,
        Open = 64,
        RemoteFS = 128,
        KeywordingForm = 256,
        ViewRepositoryNodeProperties = 512,
        OpenNode = 1024,
        ExportToFs = 2048
    }

    public interface IRepositoryExplorer
    {
        event ItemEventHandler QueryUnloadItem;
        event ItemEventHandler SelectedItemChanged;

        string FileName { get; }
        ELORepositoryNode SelectedNode { get; }
        int RowCount { get; }
        ExplorerActions SupportedActions { get; }

        bool SupportsAction(ExplorerActions action);
        void Delete();
        void NewFolder();
        /// <summary>
        /// The caller chooses the delimiter placed between path elements.
        /// </summary>
        string GetArcPath(string delimiter);
    }

    public interface IRepositoryExplorerMultiple : IRepositoryExplorer
    {
        int SelectedCount { get; }

        ELORepositoryNode[] GetSelectedNodes();
    }

    public interface IArchiveTree : IRepositoryExplorer
    {
        event ArchiveTreeNodeEventHandler NodeDoubleClick;

        ELOColorList ColorList { get; set; }
        ImageList ImageList { get; set; }
        bool CheckBoxes { get; set; }
        bool EnableDragDrop { get; set; }
        string FolderMaskID { get; set; }
        string RootObjectID { get; set; }
        bool ShowDocuments { get; set; }
        string ArcPath { get; }

        void Expand();
        void GotoId(string folderId);
        void HandleDragDrop(TreeNode tnode, DragEventArgs e);
    }

    public interface IKeywordingForm
    {
        object DataSource { get; set; }

        /// <summary>
        /// The signature matches Form.Show, so a Form subclass implements this without further
        /// code.
        /// </summary>
        void Show();
    }

    public interface IKeywordingFormProvider
    {
        /// <summary>
        /// AppEngine keeps one provider, which the host sets; a new form is requested from it each
        /// time one is needed.
        /// </summary>
        IKeywordingForm GetInstance();
    }

    public interface IImageProvider
    {
        /// <summary>
        /// The image type is left open as object; sizes are passed in pixels as width and height.
        /// </summary>
        object GetFileIcon(string extension, int width, int height);
    }

    public interface IPostboxEntry
    {
    }

    public class DragObject
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public byte[] Content { get; set; }
    }
}
