// Stand-in for the DevExpress UI suite: data enums (DevExpress.Data).
namespace DevExpress.Data
{
    public enum UnboundColumnType
    {
        Bound,
        String,
        DateTime,
        Boolean
    }

    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}
