/*
 * Records a version string and a dialog result and converts them to and from JSON, treating empty
 * input as a fresh object.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        #region VersionUpdateSettings

        public class VersionUpdateSettings
        {
            #region Properties

            public string Version { get; set; }
            public EnDialogResult Resault { get; set; }

            #endregion Properties

            #region Methods

            public static VersionUpdateSettings FromString(string data)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // Null or empty text yields a new instance, with Version null and Resault
                        // at the enum's default value, without calling the parser. Any other text
                        // goes to the parser, whose errors are logged and rethrown.
                        if (string.IsNullOrEmpty(data))
                            return new VersionUpdateSettings();
                        return Json.FromJson<VersionUpdateSettings>(data, true);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// On failure this logs the error and returns an empty string, which FromString would
            /// read back as a fresh empty object.
            /// </summary>
            public override string ToString()
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.ToStringJson(this, false);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        return "";
                    }
                }
            }

            #endregion Methods

            #region static and const

            public const string KeyName = "Acc_VersionUpdateSettings";

            #endregion static and const
        }

        #endregion VersionUpdateSettings
    }
}
