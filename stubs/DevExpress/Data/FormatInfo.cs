// Stand-in for the DevExpress UI suite: display format settings (DevExpress.Utils.FormatInfo, FormatType).
namespace DevExpress.Utils
{
    public enum FormatType
    {
        None,
        DateTime
    }

    public class FormatInfo
    {
        public FormatInfo()
        {
            FormatString = string.Empty;
        }

        public string FormatString { get; set; }
        public FormatType FormatType { get; set; }

        /// <summary>The value formatted with FormatString (a DateTime without one as a short date).</summary>
        public string Format(object value)
        {
            if (value == null || value == System.DBNull.Value)
                return string.Empty;
            var formattable = value as System.IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(FormatString) && FormatType != FormatType.None)
                return formattable.ToString(FormatString, null);
            if (value is System.DateTime)
                return ((System.DateTime)value).ToString("d");
            return System.Convert.ToString(value);
        }
    }
}
