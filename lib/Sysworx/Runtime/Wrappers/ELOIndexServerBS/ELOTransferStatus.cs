namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    /// <summary>Returns true to cancel the transfer.</summary>
    public delegate bool TransferStatusDelegate(long bytesTransferred, long bytesTotal);

    public class ELOTransferStatus
    {
        public event TransferStatusDelegate TransferStatus;

        /// <summary>Reports progress; true when a handler asks to cancel.</summary>
        public bool Report(long bytesTransferred, long bytesTotal)
        {
            TransferStatusDelegate handler = TransferStatus;
            return handler != null && handler(bytesTransferred, bytesTotal);
        }
    }
}
