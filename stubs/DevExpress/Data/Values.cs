// Stand-in for the DevExpress UI suite: how a cell value matches a given value (combo box items, format conditions).
namespace DevExpress.Data
{
    internal static class Values
    {
        /// <summary>Whether the values are equal, or both are set and have the same text.</summary>
        internal static bool Match(object a, object b)
        {
            return Equals(a, b) || (a != null && b != null && a.ToString() == b.ToString());
        }
    }
}
