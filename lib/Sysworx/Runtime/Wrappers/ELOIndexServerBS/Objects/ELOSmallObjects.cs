/*
 * Small data holders the wrapper returns to the UI: context terms with hit counts, document
 * versions, document types with icons, per-user access results, colours with a list type, and the
 * enums for workflow kind and ACL entry kind. Beyond ToString for display and a colour lookup by
 * id, they carry no behaviour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects
{
    public class ELOContextTerm
    {
        public string Term { get; set; }
        public int DocNum { get; set; }

        public override string ToString()
        {
            return Term;
        }
    }

    public class ELODocVersion
    {
        public int ID { get; set; }
        public int DocumentID { get; set; }
        public string Version { get; set; }
        /// <summary>File extension without the dot.</summary>
        public string Extension { get; set; }
        public string DocumentMD5 { get; set; }
        public long Size { get; set; }
        public bool IsWorkVersion { get; set; }
        public DateTime CreateDate { get; set; }
        public string OwnerName { get; set; }
        public string Comment { get; set; }
        public bool Deleted { get; set; }
    }

    public class ELOSordType
    {
        public int ID { get; set; }
        /// <summary>
        /// Gives the id as text, for controls and lookups that take strings.
        /// </summary>
        public string IDString { get { return ID.ToString(); } }
        public string Name { get; set; }
        public string[] Extensions { get; set; }
        public Image Icon { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ELOAccessResult
    {
        public int UserID { get; set; }
        /// <summary>AccessC bits of the user on the entry.</summary>
        public int Access { get; set; }
        public bool ReadAccess { get; set; }
    }

    public class ELOColor
    {
        public int ID { get; set; }
        public string Name { get; set; }
        /// <summary>Colour with red in the low byte, blue in bits 16-23.</summary>
        public int RGB { get; set; }
    }

    public class ELOColorList : List<ELOColor>
    {
        public ELOColor GetByID(int colorId)
        {
            // Returns the first colour with that id, or null when none matches.
            return Find(c => c.ID == colorId);
        }
    }

    /// <summary>
    /// ELOWorkflowDiagram maps each value to and from the server's workflow type constants.
    /// </summary>
    public enum WorkflowType
    {
        Active,
        Finished,
        Template
    }

    /// <summary>
    /// ELOACLItem.Type maps these to AclItemC.TYPE_USER and AclItemC.TYPE_GROUP.
    /// </summary>
    public enum AclItemType
    {
        User,
        Group
    }
}
