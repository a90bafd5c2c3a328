/*
 * Stores a tax currency list under a fixed key and converts it to and from JSON text. Reading
 * rethrows an error after logging it, while writing logs the error and yields an empty string.
 */
using PacketParser.Entities;
using PacketParser.Entities.Accounting.TaxService;
using System.Collections.Generic;
using System;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        #region TaxCurrency

        public class TaxCurrency
        {
            public const string KeyName = "Acc_TaxCurrency";
            /// <summary>
            /// Has no initializer, so it stays null until assigned or deserialized.
            /// </summary>
            public List<WebTaxCurrency> Data { get; set; }

            public static TaxCurrency FromString(string data)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.FromJson<TaxCurrency>(data);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// An empty return value means serialization failed, because the error is swallowed
            /// after being logged.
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
        }

        #endregion TaxCurrency
    }
}
