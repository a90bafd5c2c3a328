using System.Globalization;
using System.Threading;

namespace TimeAttendanceDAL.Utility
{
    /// <summary>
    /// The culture the time-attendance windows run in (the start sets fa-IR).
    /// </summary>
    public static class Language
    {
        public static void ChangeLanguage(string cultureName)
        {
            var culture = new CultureInfo(cultureName);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
