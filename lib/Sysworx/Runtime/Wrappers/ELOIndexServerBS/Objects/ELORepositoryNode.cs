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
            id = sord.id;
            guid = sord.guid;
            parentId = sord.parentId;
            name = sord.name;
            desc = sord.desc;
            type = sord.type;
            mask = sord.mask;
            maskName = sord.maskName;
            ownerId = sord.ownerId;
            ownerName = sord.ownerName;
            IDateIso = sord.IDateIso;
            XDateIso = sord.XDateIso;
            lockId = sord.lockId;
            lockName = sord.lockName;
            deleted = sord.deleted;
            deleteDateIso = sord.deleteDateIso;
            kind = sord.kind;
            childCount = sord.childCount;
            access = sord.access;
            objKeys = sord.objKeys;
            aclItems = sord.aclItems;
            m_acl = null;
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
            Sord s = new Sord
            {
                id = id, guid = guid, parentId = parentId, name = name, desc = desc, type = type, mask = mask, maskName = maskName,
                ownerId = ownerId, ownerName = ownerName, IDateIso = IDateIso, XDateIso = XDateIso, lockId = lockId, lockName = lockName,
                deleted = deleted, deleteDateIso = deleteDateIso, kind = kind, childCount = childCount, access = access,
                objKeys = objKeys, aclItems = aclItems
            };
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
