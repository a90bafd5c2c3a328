/*
 * Totals a list of HesabChanges into one signed balance per Tafsil and Moein pair, and exposes
 * each total as Debit or Credit according to its sign.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.BusinessLayer
{
    public class TafsilChanges
    {
        public Guid TafsilGuid { get; set; } = Guid.Empty;
        public Guid MoeinGuid { get; set; } = Guid.Empty;
        public decimal Account { get; set; }
        public decimal Debit
        {
            get
            {
                if (Account < 0)
                    return -Account;
                return 0;
            }
        }
        public decimal Credit
        {
            get
            {
                if (Account > 0)
                    return Account;
                return 0;
            }
        }


        /// <summary>
        /// Unlike MoeinChanges.Convert, no level filter is applied, so rows of every level are
        /// summed. Rows match only when both Guids agree. For example, (T1,M1,-40), (T1,M2,10) and
        /// (T1,M1,15) give T1/M1 -25 and T1/M2 10. Any exception is logged and null is returned.
        /// </summary>
        internal static List<TafsilChanges> Convert(List<HesabChanges> lst)
        {
            using (var _ = new JaegerMonitor())
            {
                try
                {
                    var result = new List<TafsilChanges>();
                    foreach (var item in lst)
                    {

                        TafsilChanges x = result?.FirstOrDefault(q => q.TafsilGuid == item.TafsilGuid && q.MoeinGuid == item.MoeinGuid);
                        if (x == null)
                        {
                            x = new TafsilChanges { Account = 0, TafsilGuid = item.TafsilGuid, MoeinGuid = item.MoeinGuid };
                            result.Add(x);
                        }

                        // Adds the signed value, so debit and credit changes on the same pair
                        // cancel.
                        x.Account += item.Account;

                    }
                    return result;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return null;
                }
            }
        }

    }
}
