using System;
using System.Collections;
using System.Collections.Generic;
using EloixClient.IndexServer;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects
{
    /// <summary>One index value of an entry (the server's ObjKey).</summary>
    public class ELOObjectKey
    {
        public ELOObjectKey(ObjKey key)
        {
            InnerKey = key;
        }

        public ObjKey InnerKey { get; private set; }

        /// <summary>The mask line this key belongs to.</summary>
        public int Index { get { return InnerKey.id; } set { InnerKey.id = value; } }
        /// <summary>Group name, e.g. "ELO_FNAME" or "EMAIL".</summary>
        public string Name { get { return InnerKey.name; } set { InnerKey.name = value; } }
        public string[] Values { get { return InnerKey.data; } set { InnerKey.data = value; } }

        /// <summary>The values joined by the archive delimiter.</summary>
        public string Value
        {
            get { return InnerKey.data == null ? null : string.Join(ELOIXWrapper.ELODelimiter, InnerKey.data); }
            set { InnerKey.data = value == null ? null : value.Split(new string[] { ELOIXWrapper.ELODelimiter }, StringSplitOptions.None); }
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>The keys of an entry, read from its objKeys.</summary>
    public class ELOObjectKeyCollection : IEnumerable<ELOObjectKey>
    {
        readonly Sord m_sord;

        public ELOObjectKeyCollection(Sord sord)
        {
            m_sord = sord;
        }

        public int Count
        {
            get { return m_sord.objKeys == null ? 0 : m_sord.objKeys.Length; }
        }

        /// <summary>The key with this name (case-insensitive), or null.</summary>
        public ELOObjectKey this[string name]
        {
            get
            {
                foreach (ELOObjectKey key in this)
                    if (string.Equals(key.Name, name, StringComparison.OrdinalIgnoreCase))
                        return key;
                return null;
            }
        }

        /// <summary>The key of mask line <paramref name="index"/>, or null.</summary>
        public ELOObjectKey GetByIndex(int index)
        {
            foreach (ELOObjectKey key in this)
                if (key.Index == index)
                    return key;
            return null;
        }

        public IEnumerator<ELOObjectKey> GetEnumerator()
        {
            if (m_sord.objKeys != null)
                foreach (ObjKey key in m_sord.objKeys)
                    yield return new ELOObjectKey(key);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
