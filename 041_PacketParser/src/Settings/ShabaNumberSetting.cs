/*
 * Holds a list of ShabaNumber templates and converts it to and from JSON through the shared
 * helper. Parse errors are logged and rethrown; write errors are logged and return an empty
 * string.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Settings
{
    namespace Global
    {
        public class ShabaNumberSetting
        {
            #region Properties

            /// <summary>
            /// Null on a new instance, because neither construction nor GetDefaults fills it.
            /// </summary>
            public System.Collections.Generic.List<WebShabaTemplate> Templates { get; set; }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Does not fall back to GetDefaults: a parse failure propagates to the caller after it
            /// has been logged.
            /// </summary>
            public static ShabaNumberSetting FromString(string data)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.FromJson<ShabaNumberSetting>(data);
                    }
                    catch (System.Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            public override string ToString()
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.ToStringJson(this, false);
                    }
                    catch (System.Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        return "";
                    }
                }
            }

            #endregion Methods

            #region static and const

            /// <summary>
            /// Returns a new object with no templates. Templates is therefore null rather than an
            /// empty list, and callers reading it must check for null.
            /// </summary>
            public static ShabaNumberSetting GetDefaults()
            {
                try
                {
                    ShabaNumberSetting setting = new ShabaNumberSetting();
                    return setting;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public const string KeyName = "Acc_ShabaNumberSetting";

            #endregion static and const
        }
    }
}
