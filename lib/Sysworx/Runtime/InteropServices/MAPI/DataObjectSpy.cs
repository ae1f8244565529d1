/*
 * Classifies dragged or pasted data as .msg files, .eml files, a mail-client item, or nothing.
 * Data qualifies only if it offers FileContents and a non-empty list of file group descriptor
 * names, which are read as wide names first and ANSI names otherwise.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Sysworx.Runtime.InteropServices.MAPI
{
    public enum ObjectTypes
    {
        None,
        Msg,
        EML,
        OutlookItem
    }

    public class DataObjectSpy
    {
        public ObjectTypes GetObjectType(IDataObject data)
        {
            if (data == null || !data.GetDataPresent("FileContents"))
                return ObjectTypes.None;

            DataObjectEx outlookData = new DataObjectEx(data);
            string[] names = (string[])outlookData.GetData("FileGroupDescriptorW");
            if (names == null)
                names = (string[])outlookData.GetData("FileGroupDescriptorA");
            if (names == null || names.Length == 0)
                return ObjectTypes.None;

            // Any of these private formats decides the type before the file names are looked at.
            if (data.GetDataPresent("RenPrivateMessages") || data.GetDataPresent("RenPrivateItem")
                || data.GetDataPresent("RenPrivateSourceFolder"))
                return ObjectTypes.OutlookItem;

            // Every name must have the extension, compared without regard to case. ["a.msg",
            // "b.MSG"] gives Msg, while ["a.msg", "b.eml"] falls through to OutlookItem.
            if (allHaveExtension(names, ".msg"))
                return ObjectTypes.Msg;
            if (allHaveExtension(names, ".eml"))
                return ObjectTypes.EML;
            return ObjectTypes.OutlookItem;
        }

        private static bool allHaveExtension(string[] names, string extension)
        {
            foreach (string name in names)
            {
                if (string.Compare(Path.GetExtension(name), extension, StringComparison.OrdinalIgnoreCase) != 0)
                    return false;
            }
            return true;
        }
    }
}
