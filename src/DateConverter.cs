/*
 * Formats a DateTime as eight yyyyMMdd digits with the invariant culture, so the current culture
 * never changes the result; the shared instance is created on first use.
 */
namespace SoldeVex.PriveBex.Core.Util
{
    using System;
    using System.Globalization;

    public class DateConverter
    {
        private static DateConverter instance = null;
        public static DateConverter Instance
        {
            get
            {
                if (instance == null)
                    instance = new DateConverter();
                return instance;
            }
        }

        public string DatetimeToDateStrDB8(DateTime date)
        {
            return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }
}
