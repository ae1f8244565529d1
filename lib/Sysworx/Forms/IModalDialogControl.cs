/*
 * Contracts for controls hosted in ModalDialog: a close veto that may change the result, and
 * OK-button enabling.
 */
using System;
using System.Windows.Forms;

namespace Sysworx.Forms
{
    public interface IModalControl
    {
        bool OnDialogClose(ref DialogResult result);
    }

    public interface IModalDialogControl : IModalControl
    {
        event EventHandler OkEnabledChanged;

        bool OkEnabled { get; }
    }
}
