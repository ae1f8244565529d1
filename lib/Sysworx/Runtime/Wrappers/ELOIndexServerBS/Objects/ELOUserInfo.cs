/*
 * Plain data for a user or group entry, and a list type for sets of them. The only derived values
 * are IDString, the id as text, and TypeAsNumber, which turns IsGroup into 0 or 1; ToString shows
 * the user name.
 */
using System.Collections.Generic;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects
{
    public class ELOUserInfo
    {
        public int ID { get; set; }
        public string IDString { get { return ID.ToString(); } }
        public string UserName { get; set; }
        public bool IsGroup { get; set; }
        /// <summary>0 = user, 1 = group.</summary>
        public int TypeAsNumber { get { return IsGroup ? 1 : 0; } }
        public int[] GroupList { get; set; }
        public bool IsLocked { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsInteractive { get; set; }
        public int Flags { get; set; }
        public int Flags2 { get; set; }
        public string Email { get; set; }
        public string NTName { get; set; }
        public string GivenName { get; set; }
        public string SurName { get; set; }
        public string Guid { get; set; }
        public string Annotation { get; set; }
        public string Postbox { get; set; }
        public int Parent { get; set; }
        /// <summary>
        /// Nullable, so an entry with no superior can be told apart from one whose superior has id
        /// 0.
        /// </summary>
        public int? SuperiorId { get; set; }

        public override string ToString()
        {
            return UserName;
        }
    }

    public class ELOUserInfoList : List<ELOUserInfo>
    {
        public ELOUserInfoList()
        {
        }
    }
}
