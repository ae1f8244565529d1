/*
 * Wraps a server AclItem so that its fields and access bits can be read and set as plain
 * properties. Every setter writes straight through to the wrapped item, which is the only store of
 * state. Each right is one bit in the access mask, tested by Has and changed by Set.
 * ELOACLItemCollection is a plain list of these wrappers.
 */
using System.Collections.Generic;
using EloixClient.IndexServer;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects
{
    /// <summary>One entry of an access list (the server's AclItem).</summary>
    public class ELOACLItem
    {
        /// <summary>
        /// The item is held by reference, so changes made through this wrapper show in the AclItem
        /// the caller passed in.
        /// </summary>
        public ELOACLItem(AclItem item)
        {
            InnerItem = item;
        }

        public AclItem InnerItem { get; private set; }

        public int UserID { get { return InnerItem.id; } set { InnerItem.id = value; } }
        public string UserName { get { return InnerItem.name; } set { InnerItem.name = value; } }
        public AclItemType Type
        {
            // Any type value other than AclItemC.TYPE_GROUP reads as User, and setting User always
            // writes TYPE_USER.
            get { return InnerItem.type == AclItemC.TYPE_GROUP ? AclItemType.Group : AclItemType.User; }
            set { InnerItem.type = value == AclItemType.Group ? AclItemC.TYPE_GROUP : AclItemC.TYPE_USER; }
        }
        /// <summary>Groups the user must also belong to; null = none.</summary>
        public IdName[] AndGroups { get { return InnerItem.andGroups; } set { InnerItem.andGroups = value; } }

        public bool AllowRead { get { return Has(AccessC.LUR_READ); } set { Set(AccessC.LUR_READ, value); } }
        public bool AllowWrite { get { return Has(AccessC.LUR_WRITE); } set { Set(AccessC.LUR_WRITE, value); } }
        public bool AllowDelete { get { return Has(AccessC.LUR_DELETE); } set { Set(AccessC.LUR_DELETE, value); } }
        public bool AllowEdit { get { return Has(AccessC.LUR_EDIT); } set { Set(AccessC.LUR_EDIT, value); } }
        public bool AllowList { get { return Has(AccessC.LUR_LIST); } set { Set(AccessC.LUR_LIST, value); } }

        bool Has(int bit)
        {
            // Comparing with bit rather than with zero means a constant with several bits counts
            // as set only when all of them are set.
            return (InnerItem.access & bit) == bit;
        }

        void Set(int bit, bool on)
        {
            // OR sets the bit and AND with its complement clears it, leaving other bits alone;
            // e.g. access 0101 with bit 0100 cleared becomes 0001.
            InnerItem.access = on ? InnerItem.access | bit : InnerItem.access & ~bit;
        }
    }

    public class ELOACLItemCollection : List<ELOACLItem>
    {
        public ELOACLItemCollection()
        {
        }

        public ELOACLItemCollection(IEnumerable<ELOACLItem> items) : base(items)
        {
        }
    }
}
