using System.Collections.Generic;
using System.Linq;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    /// <summary>ESearch filters; a type may occur more than once (one entry per mask line).</summary>
    public class ESearchFilterCollection : List<KeyValuePair<SearchFilterType, string>>
    {
        public void Add(SearchFilterType type, string value)
        {
            Add(new KeyValuePair<SearchFilterType, string>(type, value));
        }

        public bool ContainsKey(SearchFilterType type)
        {
            return Exists(kvp => kvp.Key == type);
        }
    }

    /// <summary>
    /// What to search. Standard mode: ShortName, MaskIDList, TypeID, key criteria.
    /// ESearch mode: SearchTerm in the SearchIn fields, narrowed by ESearchFilters
    /// (User = user id, XDate = "yyyyMMdd" or "from...to", Type = type id, Mask = mask id or name,
    /// MaskLine = "KEY|value").
    /// </summary>
    public class ELOFindOptions
    {
        public ELOFindOptions()
        {
            SearchMode = SearchMode.Standard;
            SearchIn = ESearchSearchIn.All;
            ESearchFilters = new ESearchFilterCollection();
            KeyCriteria = new Dictionary<string, string>();
            IncludeDocuments = true;
            IncludeFolders = true;
            FindStep = 100;
        }

        public SearchMode SearchMode { get; set; }
        public string SearchTerm { get; set; }
        public ESearchSearchIn SearchIn { get; set; }
        public ESearchFilterCollection ESearchFilters { get; private set; }

        public string ShortName { get; set; }
        public string[] MaskIDList { get; set; }
        /// <summary>Sord type id; 0 = any.</summary>
        public int TypeID { get; set; }
        public Dictionary<string, string> KeyCriteria { get; private set; }
        public bool IncludeDocuments { get; set; }
        public bool IncludeFolders { get; set; }
        /// <summary>Page size.</summary>
        public int FindStep { get; set; }
        /// <summary>Upper limit of the first page when FindStep is 0.</summary>
        public int MaxItems { get; set; }
        public SortOrder SortOrder { get; set; }

        /// <summary>Key group name -> value (wildcards * and ?).</summary>
        public void SetKeyCriteria(string field, string value)
        {
            KeyCriteria[field] = value;
        }

        /// <summary>The mask ids of MaskIDList and of the Mask filters.</summary>
        public string[] GetAllMaskIds()
        {
            IEnumerable<string> ids = MaskIDList ?? new string[0];
            ids = ids.Concat(ESearchFilters.Where(kvp => kvp.Key == SearchFilterType.Mask).Select(kvp => kvp.Value));
            return ids.Where(id => !string.IsNullOrEmpty(id)).Distinct().ToArray();
        }

        public static string GetESearchFieldName(SearchFilterType type)
        {
            return GetESearchFieldName(type, null);
        }

        /// <summary>The field the server's context terms use for this filter ("objkeys.KEY" for a mask line).</summary>
        public static string GetESearchFieldName(SearchFilterType type, string indexFieldName)
        {
            switch (type)
            {
                case SearchFilterType.User: return "sord.ownerid";
                case SearchFilterType.XDate: return "sord.xdate";
                case SearchFilterType.Type: return "sord.type";
                case SearchFilterType.Mask: return "sord.mask";
                default: return "objkeys." + indexFieldName;
            }
        }
    }

    public class ELOFindResult
    {
        public ELOFindResult()
        {
            Nodes = new ELORepositoryNodeCollection();
        }

        public string SearchId { get; set; }
        public ELOFindOptions Options { get; set; }
        public ELORepositoryNodeCollection Nodes { get; set; }
        public bool MoreResults { get; set; }
        public int EstimatedCount { get; set; }
    }
}
