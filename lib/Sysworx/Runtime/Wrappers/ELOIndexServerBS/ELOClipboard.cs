/*
 * Keeps one process-wide list of collected repository entries, each stored as its id text and its
 * GUID. ELOClipboardManager hands out the single shared instance. Add raises ItemAdded once the
 * entry is in the list, and DeleteEntry removes entries by GUID. Adding the same node twice makes
 * two entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    public delegate void ClipboardItemEventHandler(object sender, ELOClipboardEntry entry);

    public class ELOClipboardEntry
    {
        public string ObjectID { get; set; }
        public string GUID { get; set; }
    }

    /// <summary>Objects the user has collected, kept for the process's lifetime.</summary>
    public class ELOClipboard : IEnumerable<ELOClipboardEntry>
    {
        readonly List<ELOClipboardEntry> m_entries = new List<ELOClipboardEntry>();

        public event ClipboardItemEventHandler ItemAdded;

        public int Count
        {
            get { return m_entries.Count; }
        }

        public ELOClipboardEntry Add(ELORepositoryNode node)
        {
            // The node's numeric id is kept as text, next to its GUID.
            ELOClipboardEntry entry = new ELOClipboardEntry { ObjectID = node.ID.ToString(), GUID = node.GUID };
            m_entries.Add(entry);
            // Raised after the list is updated, so handlers already see the new entry in Count and
            // when enumerating.
            ItemAdded?.Invoke(this, entry);
            return entry;
        }

        public void DeleteEntry(string guid)
        {
            // Removes every entry with that GUID, ignoring case, so duplicates go together; an
            // unknown GUID removes nothing.
            m_entries.RemoveAll(e => string.Equals(e.GUID, guid, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<ELOClipboardEntry> GetEnumerator()
        {
            return m_entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class ELOClipboardManager
    {
        /// <summary>
        /// Created once, when the class is first used, and never replaced.
        /// </summary>
        static readonly ELOClipboard s_current = new ELOClipboard();

        public static ELOClipboard GetCurrent()
        {
            return s_current;
        }
    }
}
