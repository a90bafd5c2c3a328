/*
 * Decides, from values under the application's per-user registry key, whether file updates, app
 * updates and the date-time prompt are due; each method answers true when it cannot read its
 * value.
 */
using System;

namespace Internet_UpdateOrgin.Classes
{
    public class SettingsUtilities
    {
        public static bool UpdateFiles()
        {
            try
            {
                // GetDate turns a missing value into today's midnight, which is before now, so an
                // update that was never scheduled is due.
                var nextDate = Utilities.GetDate("HKEY_CURRENT_USER\\Software\\Telvebex", "NextUdateFiles");

                if (nextDate < DateTime.Now) return true;

                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        public static bool UpdateApps()
        {

            try
            {
                var nextDate = Utilities.GetDate("HKEY_CURRENT_USER\\Software\\Telvebex", "NextUpdateApps");

                if (nextDate < DateTime.Now) return true;

                return false;
            }
            catch
            {
                return true;
            }
        }

        public static bool UpdateDateTime()
        {
            try
            {
                // Only an explicit Never answers true here.
                var status = Utilities.GetValue("HKEY_CURRENT_USER\\Software\\Telvebex", "NextUdateStatus");

                if (status == UpdateDateTimeStatus.Never)
                    return true;

                return false;
            }
            catch
            {
                return true;
            }
        }
    }
}
