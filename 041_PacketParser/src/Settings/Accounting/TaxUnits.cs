/*
 * Wraps a list of WebTaxUnit, with a KeyName constant and a JSON round-trip through the Json
 * helper.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;

namespace PacketParser.Settings.Accounting
{
    public class TaxUnits
    {
        public const string KeyName = "Acc_TaxUnits";

        /// <summary>
        /// Stays null unless it is set directly or filled in by parsing.
        /// </summary>
        public List<WebTaxUnit> UnitList { get; set; }

        public static TaxUnits FromString(string data)
        {
            // Parsing runs inside a JaegerMonitor scope that has a 60000 ms timeout.
            using (var m = new JaegerMonitor(timeout: 60000))
            {
                try
                {
                    return Json.FromJson<TaxUnits>(data);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Parse failures are logged and rethrown, so the caller still sees them.
                    throw;
                }
            }
        }

        public override string ToString()
        {
            using (var m = new JaegerMonitor(timeout: 60000))
            {
                try
                {
                    return
                Json.ToStringJson(this);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // A serialization failure produces an empty string instead of an exception.
                    return "";
                }
            }
        }
    }
}
