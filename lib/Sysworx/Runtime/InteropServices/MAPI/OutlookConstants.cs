/*
 * Two enums giving fixed numbers for a default mail item and an HTML body format.
 */
namespace Sysworx.Runtime.InteropServices.MAPI
{
    public enum OLR_OLDEFAULTITEM
    {
        olMailItem = 0
    }

    public enum OLBodyFormat
    {
        olFormatHTML = 2
    }
}
