using System;
using System.Collections.Generic;
using EloixClient.IndexServer;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects
{
    /// <summary>
    /// An archive entry: the server's Sord with PascalCase properties over the same values,
    /// so grids bind either name.
    /// </summary>
    public class ELORepositoryNode : Sord, ICloneable
    {
        ELOACLItemCollection m_acl;

        public ELORepositoryNode()
        {
        }

        public ELORepositoryNode(Sord sord)
        {
            CopyFrom(sord);
        }

        /// <summary>Takes over all Sord values; the ACL is read again from aclItems.</summary>
        public void CopyFrom(Sord sord)
        {
            CopyValues(sord, this);
            m_acl = null;
        }

        /// <summary>Copies every Sord value (arrays shared) from one Sord to another.</summary>
        static void CopyValues(Sord from, Sord to)
        {
            to.id = from.id;
            to.guid = from.guid;
            to.parentId = from.parentId;
            to.name = from.name;
            to.desc = from.desc;
            to.type = from.type;
            to.mask = from.mask;
            to.maskName = from.maskName;
            to.ownerId = from.ownerId;
            to.ownerName = from.ownerName;
            to.IDateIso = from.IDateIso;
            to.XDateIso = from.XDateIso;
            to.lockId = from.lockId;
            to.lockName = from.lockName;
            to.deleted = from.deleted;
            to.deleteDateIso = from.deleteDateIso;
            to.kind = from.kind;
            to.childCount = from.childCount;
            to.access = from.access;
            to.objKeys = from.objKeys;
            to.aclItems = from.aclItems;
        }

        public int ID { get { return id; } set { id = value; } }
        public string GUID { get { return guid; } set { guid = value; } }
        public int ParentID { get { return parentId; } set { parentId = value; } }
        public string ShortName { get { return name; } set { name = value; } }
        /// <summary>Below 254 a folder, 254 and up a document, 9999 the archive root.</summary>
        public int Type { get { return type; } set { type = value; } }
        public int MaskID { get { return mask; } set { mask = value; } }
        public string MaskName { get { return maskName; } set { maskName = value; } }
        public string OwnerName { get { return ownerName; } set { ownerName = value; } }
        public int ChildCount { get { return childCount; } set { childCount = value; } }
        /// <summary>-1 when not locked.</summary>
        public int LockID { get { return lockId; } set { lockId = value; } }
        public string LockName { get { return lockName; } set { lockName = value; } }
        /// <summary>0 = normal, 1 = deleted.</summary>
        public int Status { get { return deleted ? 1 : 0; } set { deleted = value != 0; } }
        /// <summary>Colour id, -1 = none.</summary>
        public int ColorID { get { return kind; } set { kind = value; } }
        /// <summary>True when the entry was read below a folder other than its main parent.</summary>
        public bool IsLinked { get; set; }

        /// <summary>MinValue when the server has no date.</summary>
        public DateTime InsertDate
        {
            get { return ELOTools.ConvertISODate(IDateIso) ?? DateTime.MinValue; }
            set { IDateIso = ELOTools.ConvertToISODate(value); }
        }

        public DateTime ExternalDate
        {
            get { return ELOTools.ConvertISODate(XDateIso) ?? DateTime.MinValue; }
            set { XDateIso = ELOTools.ConvertToISODate(value); }
        }

        public ELOACLItemCollection ACL
        {
            get
            {
                if (m_acl == null)
                {
                    m_acl = new ELOACLItemCollection();
                    if (aclItems != null)
                        foreach (AclItem item in aclItems)
                            m_acl.Add(new ELOACLItem(item));
                }
                return m_acl;
            }
            set { m_acl = value; }
        }

        public ELOObjectKeyCollection Keys
        {
            get { return new ELOObjectKeyCollection(this); }
        }

        /// <summary>A plain Sord with this node's values (ACL taken from the ACL collection).</summary>
        public Sord ToSord()
        {
            Sord s = new Sord();
            CopyValues(this, s);
            if (m_acl != null)
            {
                List<AclItem> items = new List<AclItem>();
                foreach (ELOACLItem item in m_acl)
                    items.Add(item.InnerItem);
                s.aclItems = items.ToArray();
            }
            return s;
        }

        public object Clone()
        {
            ELORepositoryNode copy = (ELORepositoryNode)MemberwiseClone();
            if (m_acl != null)
                copy.m_acl = new ELOACLItemCollection(m_acl);
            return copy;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class ELORepositoryNodeCollection : List<ELORepositoryNode>
    {
    }
}
