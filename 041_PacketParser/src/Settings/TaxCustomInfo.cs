/*
 * Stores a list of tax custom info entries under a fixed key and converts it to and from JSON
 * text. Reading rethrows an error after logging it, while writing logs the error and yields an
 * empty string.
 */
using PacketParser.Entities;
using PacketParser.Entities.Accounting.TaxService;
using System.Collections.Generic;
using System;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        #region TaxCustomInfo

        public class TaxCustomInfo
        {
            public const string KeyName = "Acc_TaxCustomInfo";
            /// <summary>
            /// Has no initializer, so it stays null until assigned or deserialized.
            /// </summary>
            public List<WebTaxCustomInfo> Data { get; set; }

            #region Methods
            public static TaxCustomInfo FromString(string data)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.FromJson<TaxCustomInfo>(data);
                    }
                    catch (System.Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        // Rethrowing with a bare throw keeps the stack trace, so callers still see
                        // the original parse failure.
                        throw;
                    }
                }
            }

            /// <summary>
            /// An empty string from here signals a failed write, not an empty list.
            /// </summary>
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
            #endregion
        }
        #endregion TaxCustomInfo
    }
}
