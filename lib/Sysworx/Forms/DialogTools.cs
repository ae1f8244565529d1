/*
 * Shows a message box with a single OK button. A null caption becomes a German default that
 * depends on severity; errors get the error icon and everything else the warning icon. When
 * TopMostFlag is set, a hidden topmost owner form keeps the box above other windows and is
 * disposed right after.
 */
using System.Windows.Forms;

namespace Sysworx.Forms
{
    public static class DialogTools
    {
        public static bool TopMostFlag { get; set; }

        public static void ShowAlertBox(string message, string caption, bool isError)
        {
            if (caption == null)
                caption = isError ? "Fehler" : "Hinweis";
            MessageBoxIcon icon = isError ? MessageBoxIcon.Error : MessageBoxIcon.Warning;

            if (!TopMostFlag)
            {
                MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
                return;
            }

            using (Form owner = new Form())
            {
                owner.TopMost = true;
                MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, icon);
            }
        }
    }
}
