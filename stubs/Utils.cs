// Stand-in for the runtime's utilities that the generated programs in src/ call: numbers, text,
// dates and the event log. Written from those callers alone.
using System.Globalization;
using GeneXus.Application;

namespace GeneXus.Utils
{
    public class LocalUtil
    {
        /// <summary>
        /// Reads a date as year/month/day ("2026/12/13" or "2026-12-13"), the order that its callers ask
        /// for with format 2; text that is no date gives DateTime.MinValue, the empty date.
        /// </summary>
        public DateTime CToD(string text, int format) =>
            DateTime.TryParseExact(text.Trim(), new[] { "yyyy/M/d", "yyyy-M-d" }, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out DateTime date) ? date : DateTime.MinValue;

        public DateTime YMDToD(int year, int month, int day) => new DateTime(year, month, day);
    }

    public static class NumberUtil
    {
        /// <summary>Reads a number written with that decimal separator; 0 when the text is none.</summary>
        public static decimal Val(string text, string decimalSeparator) =>
            decimal.TryParse(text.Trim().Replace(decimalSeparator, "."), NumberStyles.Float,
                CultureInfo.InvariantCulture, out decimal value) ? value : 0;
    }

    public static class StringUtil
    {
        public static string Trim(string text) => text.Trim();

        public static string RTrim(string text) => text.TrimEnd();

        public static int StrCmp(string left, string right) => string.CompareOrdinal(left, right);
    }

    public static class DateTimeUtil
    {
        /// <summary>The data stores run in this process, so their server's time is this machine's.</summary>
        public static DateTime ServerNow(IGxContext context, string dataStore) => DateTime.Now;

        public static int Year(DateTime date) => date.Year;

        public static int Month(DateTime date) => date.Month;

        public static int Day(DateTime date) => date.Day;

        public static DateTime ResetTime(DateTime date) => date.Date;
    }

    public static class GXUtil
    {
        /// <summary>The stand-in's event log is standard error.</summary>
        public static void SaveToEventLog(string source, Exception exception) =>
            Console.Error.WriteLine(source + ": " + exception);
    }
}
