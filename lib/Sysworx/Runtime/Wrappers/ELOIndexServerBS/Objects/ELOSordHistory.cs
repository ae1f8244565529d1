using System;
using EloixClient.IndexServer;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects
{
    /// <summary>One history entry of an archive entry (the server's SordHist).</summary>
    public class ELOSordHistory
    {
        public ELOSordHistory(SordHist history)
        {
            InnerHistory = history;
        }

        public SordHist InnerHistory { get; private set; }

        public string UserName { get { return InnerHistory.userName; } }
        public string Workstation { get { return InnerHistory.workstation; } }
        /// <summary>Local time of the change; MinValue when unknown.</summary>
        public DateTime Date { get { return ELOTools.ConvertISODate(InnerHistory.dateIso) ?? DateTime.MinValue; } }
        public DateTime DateUTC { get { return Date == DateTime.MinValue ? Date : Date.ToUniversalTime(); } }
    }
}
