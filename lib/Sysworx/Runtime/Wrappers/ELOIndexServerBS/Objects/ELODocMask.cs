/*
 * Plain data types for masks as ELOMaskCache builds them: a mask has an id, a name and an ordered
 * set of lines, and each line ties an index to a group name, caption and type. ELODocMaskName
 * carries only id and name, with IDString giving the id as text for lookups by id. ToString
 * returns the name or caption, so these objects can be put straight into list controls.
 */
using System.Collections;
using System.Collections.Generic;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects
{
    public class ELODocMaskName
    {
        public int ID { get; set; }
        /// <summary>
        /// MaskFieldList passes this to ELOMaskCache, whose indexer reads any integer string as an
        /// id.
        /// </summary>
        public string IDString { get { return ID.ToString(); } }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ELODocMask
    {
        public ELODocMask()
        {
            // Lines is created here and has no public setter, so it is never null and callers can
            // only add to it.
            Lines = new ELODocMaskLineCollection();
        }

        public int ID { get; set; }
        public string Name { get; set; }
        public ELODocMaskLineCollection Lines { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ELODocMaskLine
    {
        /// <summary>Line number; a key with the same Index holds this line's value.</summary>
        public int Index { get; set; }
        /// <summary>Group name of the line, e.g. "EMAIL".</summary>
        public string Name { get; set; }
        /// <summary>Label shown to the user.</summary>
        public string Caption { get; set; }
        /// <summary>Line type; 3004 = date.</summary>
        public int Type { get; set; }
        public bool Important { get; set; }

        public override string ToString()
        {
            return Caption;
        }
    }

    /// <summary>
    /// Exposes only add, lookup by Index and enumeration; lines cannot be removed or replaced once
    /// added.
    /// </summary>
    public class ELODocMaskLineCollection : IEnumerable<ELODocMaskLine>
    {
        readonly List<ELODocMaskLine> m_lines = new List<ELODocMaskLine>();

        /// <summary>The line with this Index, or null.</summary>
        public ELODocMaskLine GetByIndex(int index)
        {
            // Returns the first match, so when two lines share an Index the later one is never
            // returned.
            return m_lines.Find(l => l.Index == index);
        }

        public void Add(ELODocMaskLine line)
        {
            m_lines.Add(line);
        }

        public IEnumerator<ELODocMaskLine> GetEnumerator()
        {
            return m_lines.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
