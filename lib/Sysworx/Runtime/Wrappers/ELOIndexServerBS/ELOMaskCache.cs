/*
 * Loads every mask from the index server the first time it is needed and keeps the converted list
 * for the life of the cache object. Lookups then search that in-memory list by numeric id or by
 * name. Masks and their lines are copied into ELODocMask and ELODocMaskLine, so later changes on
 * the server are not seen unless a new cache is made.
 */
using System;
using System.Collections.Generic;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    /// <summary>The archive's masks, read once per connection; indexed by id or name.</summary>
    public class ELOMaskCache
    {
        readonly IXServicePortIFAuth m_ix;
        List<ELODocMask> m_masks;

        public ELOMaskCache(IXServicePortIFAuth ix)
        {
            m_ix = ix;
        }

        /// <summary>The mask with this id or name (case-insensitive), or null.</summary>
        public ELODocMask this[string idOrName]
        {
            get
            {
                int id;
                // Any string that parses as an integer is treated as an id, so a mask whose name
                // is all digits, e.g. "42", is never matched by its name.
                bool isId = int.TryParse(idOrName, out id);
                return Masks.Find(m => isId ? m.ID == id : string.Equals(m.Name, idOrName, StringComparison.OrdinalIgnoreCase));
            }
        }

        public List<ELODocMask> Masks
        {
            get
            {
                // Nothing is fetched until first access. The list is built in a local and assigned
                // only at the end, so if getMasks throws, m_masks stays null and the next access
                // tries again.
                if (m_masks == null)
                {
                    List<ELODocMask> masks = new List<ELODocMask>();
                    foreach (DocMask dm in m_ix.getMasks())
                    {
                        ELODocMask mask = new ELODocMask { ID = dm.id, Name = dm.name };
                        // A mask with null lines still yields an ELODocMask, with an empty Lines
                        // collection.
                        if (dm.lines != null)
                            foreach (DocMaskLine line in dm.lines)
                                mask.Lines.Add(new ELODocMaskLine { Index = line.id, Name = line.key, Caption = line.name, Type = line.type, Important = line.important });
                        masks.Add(mask);
                    }
                    m_masks = masks;
                }
                return m_masks;
            }
        }
    }
}
