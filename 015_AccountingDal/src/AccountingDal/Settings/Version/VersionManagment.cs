/*
 * Exposes a fixed version label, plus an executable version string that stays null until a caller
 * sets it.
 */
namespace AccountingDal.Settings.Version
{
    public class VersionManagment
    {
        public static string VersionName
        {
            get
            {
                return "پائیز 1400";
            }
        }

        private static string _exeVersion;
        public static string ExeVersion
        {
            get
            {
                return _exeVersion;
            }

            set
            {
                _exeVersion = value;
            }
        }
    }
}
