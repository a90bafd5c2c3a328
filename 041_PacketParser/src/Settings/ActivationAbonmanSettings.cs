/*
 * Holds an accounting settings group made of a modified time, a version number and three nested
 * package settings objects, and converts it to and from JSON text through the shared Json helper.
 * FromString logs any parse failure and then rethrows it. ToString logs a failure and returns an
 * empty string instead, so a read can throw but a write cannot.
 */
using PacketParser.Entities;
using PacketParser.Settings.Accounting.AbonmanSettings;
using System;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        #region ActivationAbonmanSettings

        public class ActivationAbonmanSettings
        {
            public const string KeyName = "Acc_AbonmanSettings";

            public System.DateTime Modified { get; set; }
            public int Version { get; set; }
            /// <summary>
            /// The three nested objects start as new instances, so a freshly built object never
            /// holds them as null.
            /// </summary>
            public PosAbonman PosAbonman { get; set; } = new PosAbonman();
            public TariffPackageSetting TariffPackageSetting { get; set; } = new TariffPackageSetting();
            public AbonmanPackageSetting AbonmanPackageSetting { get; set; } = new AbonmanPackageSetting();

            #region Methods

            public static ActivationAbonmanSettings FromString(string data)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.FromJson<ActivationAbonmanSettings>(data);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        // A bare throw keeps the original stack trace after the error has been
                        // logged.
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
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        return "";
                    }
                }
            }

            #endregion Methods
        }

        #endregion ActivationAbonmanSettings
    }
}
