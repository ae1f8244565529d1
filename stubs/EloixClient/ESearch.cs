// Stand-in for the index server and its client library: ESearch request types.
using System.Collections.Generic;

namespace EloixClient.IndexServer.esearch
{
    public class ESearchParamsC
    {
        public static long NAME = 1;
        public static long DESC = 2;
        public static long FILENAME = 4;
        public static long FULLTEXT = 8;
        public static long KEYWORDS = 16;
        public static long VERSIONCOMMENT = 32;
        public static long ALL = 63;
    }

    public class ESearchParams
    {
        public string term { get; set; }
        public long searchIn { get; set; }
        public query.QueryOperator queryOperator { get; set; }
    }

    public class FindByESearch
    {
        public ESearchParams searchParams { get; set; } = new ESearchParams();
    }
}

namespace EloixClient.IndexServer.esearch.query
{
    public enum SearchFieldE
    {
        name,
        desc,
        owner,
        type,
        mask,
        maskLines,
        xdate,
        idate
    }

    public abstract class QueryObject
    {
    }

    public abstract class QueryOperator : QueryObject
    {
        public IList<QueryObject> queryObjectList { get; set; } = new List<QueryObject>();
    }

    public class AndOperator : QueryOperator
    {
    }

    public class OrOperator : QueryOperator
    {
    }

    public class QueryFilter : QueryObject
    {
        public QueryFilter(SearchFieldE searchField, string fieldName, data.QueryValue value)
        {
            this.searchField = searchField;
            this.fieldName = fieldName;
            this.value = value;
        }
        public SearchFieldE searchField { get; set; }
        public string fieldName { get; set; }
        public data.QueryValue value { get; set; }
    }
}

namespace EloixClient.IndexServer.esearch.query.data
{
    public abstract class QueryValue
    {
    }

    public class IntSingleValue : QueryValue
    {
        public IntSingleValue(long value) { this.value = value; }
        public long value { get; set; }
    }

    public class StringSingleValue : QueryValue
    {
        public StringSingleValue(string value) { this.value = value; }
        public string value { get; set; }
    }
}
