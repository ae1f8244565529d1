/*
 * Wraps a Windows Forms data object in the OutlookDataObject base class, adding nothing of its
 * own.
 */
using System.Windows.Forms;
using iwantedue.Windows.Forms;

namespace Sysworx.Runtime.InteropServices.MAPI
{
    public class DataObjectEx : OutlookDataObject
    {
        public DataObjectEx(IDataObject dataObject)
            : base(dataObject)
        {
        }
    }
}
