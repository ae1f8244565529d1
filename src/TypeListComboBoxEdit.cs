using System;
using System.Collections.Generic;
using ECMCommander.Interfaces;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;


namespace ECMCommander.UI
{
	/// <summary>
	/// Derives from ImageComboBoxEdit and attaches image support for all ELO sord types to it.
	/// </summary>
	public class TypeListComboBoxEdit : DevExpress.XtraEditors.ImageComboBoxEdit
	{
		/// <summary>
		/// Initializes a new instance of the TypeListComboBoxEdit class.
		/// </summary>
		public TypeListComboBoxEdit()
		{
			// Items are loaded in the constructor, so types loaded later only appear after
			// RefreshItems is called.
			RefreshItems();
		}
		public static void AttachItems(DevExpress.XtraEditors.ImageComboBoxEdit edit)
		{
			edit.Properties.SmallImages = AppEngine.TreeViewImages;
			edit.Properties.LargeImages = AppEngine.TreeViewImages;
			edit.Properties.AddImages(AppEngine.TreeViewImages);
			// Items are cleared after AddImages, which adds an item per image, so only the types
			// are offered and repeated calls do not stack duplicate entries.
			edit.Properties.Items.Clear();
			edit.Properties.Items.AddRange(getItems());
		}
		public static void AttachItems(RepositoryItemImageComboBox cb)
		{
			cb.SmallImages = AppEngine.TreeViewImages;
			cb.LargeImages = AppEngine.TreeViewImages;
			cb.AddImages(AppEngine.TreeViewImages);
			cb.Items.Clear();
			cb.Items.AddRange(getItems());
		}
		private static List<ImageComboBoxItem> getItems()
		{
			List<ImageComboBoxItem> retItems = new List<ImageComboBoxItem>();
			System.Windows.Forms.ImageList il = AppEngine.TreeViewImages;

			// Without a loaded type table the list is left empty rather than failing.
			if(AppEngine.TypeTable!=null && AppEngine.TypeTable.Length>0)
			{
				foreach(Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects.ELOSordType t in AppEngine.TypeTable)
				{
					ImageComboBoxItem item = new ImageComboBoxItem();
					item.Value = t.ID;
					item.Description = t.Name;
					// Icons are found by the key "Type<id>_0", e.g. type 3 uses "Type3_0"; a
					// missing key gives index -1 and the item shows no image.
					item.ImageIndex = il.Images.IndexOfKey("Type"+t.ID.ToString()+"_0");
					retItems.Add(item);
				}
			}
			return retItems;
		}

		public void RefreshItems()
		{
			AttachItems(this);
		}
	}
}
