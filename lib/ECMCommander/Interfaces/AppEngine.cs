/*
 * Holds the process-wide state that the controls share: the index server wrapper and lazily loaded
 * caches of sord types, users and tree images derived from them. Assigning a different wrapper
 * clears every cache, so the next read loads it from the new connection; while no wrapper is set,
 * the caches read as null. The tree image list has three entries per type, named by type ID and
 * index, plus one entry for the archive root. Its Tag holds the highest folder and document type
 * IDs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using EloixClient.IndexServer;

namespace ECMCommander.Interfaces
{
    public static class AppEngine
    {
        private const int RootTypeID = SordC.TYPE_ARCHIVE;

        private static IELOIXWrapper s_ixWrapper;
        private static ImageList s_treeViewImages;
        private static ELOSordType[] s_typeTable;
        private static ELOUserInfo[] s_userTable;

        public static IELOIXWrapper IXWrapperInterface
        {
            get { return s_ixWrapper; }
            set
            {
                // Assigning the same instance again keeps the caches.
                if (ReferenceEquals(s_ixWrapper, value))
                    return;
                s_ixWrapper = value;
                s_treeViewImages = null;
                s_typeTable = null;
                s_userTable = null;
            }
        }

        public static IImageProvider ImageProvider { get; set; }

        public static IKeywordingFormProvider KeywordingFormProvider { get; set; }

        public static ELOSordType[] TypeTable
        {
            get
            {
                if (s_typeTable == null && s_ixWrapper != null)
                    s_typeTable = s_ixWrapper.GetSordTypes();
                return s_typeTable;
            }
        }

        public static ELOUserInfo[] UserTable
        {
            get
            {
                // The user list is fetched once and copied into an array; it is refetched only
                // after a wrapper change.
                if (s_userTable == null && s_ixWrapper != null)
                    s_userTable = s_ixWrapper.GetUserInfos(null, true).ToArray();
                return s_userTable;
            }
        }

        public static ImageList TreeViewImages
        {
            get
            {
                if (s_treeViewImages == null && s_ixWrapper != null)
                    s_treeViewImages = createTreeViewImages(TypeTable ?? new ELOSordType[0]);
                return s_treeViewImages;
            }
        }

        private static ImageList createTreeViewImages(ELOSordType[] types)
        {
            ImageList images = new ImageList();
            images.ColorDepth = ColorDepth.Depth32Bit;
            images.ImageSize = new Size(16, 16);

            // A transparent 16x16 bitmap stands in for every missing type icon and for a missing
            // root icon.
            Image blank = new Bitmap(16, 16);
            Image rootIcon = null;
            int maxFolder = 0;
            // The document maximum starts at LBT_DOCUMENT, so it never reports a value below that
            // bound, even when there are no document types.
            int maxDocument = SordC.LBT_DOCUMENT;
            foreach (ELOSordType t in types)
            {
                Image icon = t.Icon ?? blank;
                // The archive type gets no per-type entries; its icon is used only for the root
                // entry, and it overrides any folder icon chosen before it.
                if (t.ID == RootTypeID)
                {
                    rootIcon = icon;
                    continue;
                }
                // Type 3, for example, gets "Type3_0", "Type3_1" and "Type3_2", all with the same
                // icon.
                for (int i = 0; i < 3; i++)
                    images.Images.Add("Type" + t.ID + "_" + i, icon);

                if (t.ID < SordC.LBT_DOCUMENT)
                {
                    maxFolder = Math.Max(maxFolder, t.ID);
                    // If the archive type is missing, the root entry falls back to the first
                    // folder type's icon.
                    if (rootIcon == null)
                        rootIcon = icon;
                }
                else
                    maxDocument = Math.Max(maxDocument, t.ID);
            }
            images.Images.Add("Type" + RootTypeID + "_0", rootIcon ?? blank);
            // Tag stores the highest folder type ID and the highest document type ID, in that
            // order; the archive type is counted in neither.
            images.Tag = new int[] { maxFolder, maxDocument };
            return images;
        }
    }
}
