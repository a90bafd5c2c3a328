/*
 * Switches the shared language-and-calendar singleton to the text resource that matches the
 * current language, for either time attendance or accounting. The language is read once, mapped to
 * a resource set for the given source, and passed on together with that source. Any other source
 * value changes nothing, and any exception is logged instead of thrown.
 */
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;

namespace WeltaTix.LanguageManagment
{
    public class LanguageTranslatManagment
    {
        #region ChangeLanguage
        public static void ChangeLanguage(ENSource source)
        {
            try
            {
                // Read once so that whichever branch runs uses the same language value.
                LanguageTypes language = PacketParser.Utilities.GetLanguage();
                if (source == ENSource.TimeAttendance)
                {
                    // Only Arbic gets its own time-attendance text; every other language, English
                    // included, falls back to the Farsi resource.
                    if (language == LanguageTypes.Arbic)
                        PacketParser.LanguageAndCalendar.Instance.ChangeLanguage(language, TextResourceManagement.TextLanguageArabicTimeAttendance, true, ENSource.TimeAttendance);
                    else
                        PacketParser.LanguageAndCalendar.Instance.ChangeLanguage(language, TextResourceManagement.TextLanguageFarsiTimeAttendance, true, ENSource.TimeAttendance);
                }

                if (source == ENSource.Accounting)
                {
                    switch (language)
                    {
                        case LanguageTypes.Farsi:
                            PacketParser.LanguageAndCalendar.Instance.ChangeLanguage(language, TextResourceManagement.TextLanguagePersianAccounting, true, ENSource.Accounting);
                            break;
                        case LanguageTypes.English:
                            PacketParser.LanguageAndCalendar.Instance.ChangeLanguage(language, TextResourceManagement.TextLanguageEnglishNewAccounting, true, ENSource.Accounting);
                            break;
                        case LanguageTypes.Russian:
                            PacketParser.LanguageAndCalendar.Instance.ChangeLanguage(language, TextResourceManagement.TextLanguageRussianAccounting, true, ENSource.Accounting);
                            break;
                        case LanguageTypes.Georgian:
                            PacketParser.LanguageAndCalendar.Instance.ChangeLanguage(language, TextResourceManagement.TextLanguageGeorgianAccounting, true, ENSource.Accounting);
                            break;
                        // Any language without its own accounting resource, Arbic included, uses
                        // the Persian set, the same as Farsi.
                        default:
                            {
                                PacketParser.LanguageAndCalendar.Instance.ChangeLanguage(language, TextResourceManagement.TextLanguagePersianAccounting, true, ENSource.Accounting);
                                break;
                            }

                    }
                }

            }
            catch (System.Exception ex)
            {
                // The exception is logged and swallowed, so the caller cannot tell whether the
                // language actually changed.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
    }
}
