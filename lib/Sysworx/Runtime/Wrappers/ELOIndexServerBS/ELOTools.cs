using System;
using System.Globalization;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    public static class ELOTools
    {
        static readonly string[] s_isoFormats = { "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd", "yyyy.MM.dd.HH.mm.ss", "yyyy.MM.dd" };

        /// <summary>ISO date of the server ("yyyyMMddHHmmss" or a prefix of it) to DateTime; null when empty or unreadable.</summary>
        public static DateTime? ConvertISODate(string iso)
        {
            DateTime d;
            if (string.IsNullOrWhiteSpace(iso))
                return null;
            if (DateTime.TryParseExact(iso.Trim(), s_isoFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return null;
        }

        /// <summary>DateTime to "yyyyMMddHHmmss"; MinValue/MaxValue give "".</summary>
        public static string ConvertToISODate(DateTime date)
        {
            if (date == DateTime.MinValue || date == DateTime.MaxValue)
                return string.Empty;
            return date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }
    }
}
