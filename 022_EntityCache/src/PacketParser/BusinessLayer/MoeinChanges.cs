/*
 * Totals a list of HesabChanges into one signed balance per MoeinGuid, keeping only Moein-level
 * rows. Each total is then read as Debit or Credit according to its sign.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.BusinessLayer
{
    public class MoeinChanges
    {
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
        /// Merges rows by a linear search over result, so entries keep their first-seen order. For
        /// example, rows A -100, A +30 and B +50 give A -70 (Debit 70) and B 50 (Credit 50). Any
        /// exception is logged and null is returned.
        /// </summary>
        internal static List<MoeinChanges> Convert(List<HesabChanges> lst)
        {
            using (var _ = new JaegerMonitor())
            {
                try
                {
                    var result = new List<MoeinChanges>();
                    // Rows at any other level are dropped and add nothing to the totals.
                    var q = lst?.Where(q => q.Level == EnMoeinTafsilRelationLevel.MoeinLevel);
                    foreach (var item in q)
                    {
                        MoeinChanges x = result.FirstOrDefault(q => q.MoeinGuid == item.MoeinGuid);
                        if (x == null)
                        {
                            x = new MoeinChanges { Account = 0, MoeinGuid = item.MoeinGuid };
                            result.Add(x);
                        }

                        // Adds the signed value, so opposing changes to the same Moein cancel
                        // before Debit or Credit is read.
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
