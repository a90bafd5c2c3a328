/*
 * Plain record linking a customer to a Bazaryab and a Mantaghe by GUID, with a description and the
 * cache context key that the constructor records.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading;


namespace EntityCache.Business
{
    public class BazaryabCustBusiness : Serializable<BazaryabCustBusiness>, IBazaryabCust, IHasContext
    {
        public Guid BazaryabGuid { get; set; }
        public Guid CustGuid { get; set; }
        public string Description { get; set; }
        public Guid Guid { get; set; }
        public Guid MantagheGuid { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Leaving out base() still runs the parameterless base constructor before ContextGuid is
        /// assigned; the other properties keep their defaults.
        /// </summary>
        public BazaryabCustBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
