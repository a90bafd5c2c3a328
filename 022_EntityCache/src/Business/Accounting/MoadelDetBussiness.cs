/*
 * Holds one dated accounting entry with its debit, credit and remaining balance. MoadelBusiness
 * groups these entries by DateSH for each day and uses Remain as that day's value.
 */
using System;
using System.Threading;
using PacketParser;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting
{
    public class MoadelDetBussiness : IHasContext
    {
        public DateTime DateM { get; set; }

        public decimal Debit { get; set; }

        public decimal Credit { get; set; }

        public decimal Remain { get; set; }

        /// <summary>
        /// Computed from DateM on every read, so it follows any later change to DateM.
        /// </summary>
        public string DateSH
        {
            get
            {
                return Calendar.MiladiToShamsi(DateM);
            }
        }

        public string Desc { get; set; }

        public string ContextGuid { get; set; }

        public MoadelDetBussiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
