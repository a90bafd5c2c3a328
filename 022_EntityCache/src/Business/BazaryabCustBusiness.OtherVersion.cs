/*
 * Holds plain data tying a customer to a Bazaryab and a Mantaghe by GUID, plus a description. Its
 * constructor records the cache context key, and the class adds no behavior beyond storing these
 * properties.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;

namespace EntityCache.Business
{
    public class BazaryabCustBusiness : Serializable<BazaryabCustBusiness>, IBazaryabCust, IHasContext
    {
        #region Props
        public Guid BazaryabGuid { get; set; }
        public Guid CustGuid { get; set; }
        public string Description { get; set; }
        public Guid Guid { get; set; }
        public Guid MantagheGuid { get; set; }
        public string ContextGuid { get; set; }
        #endregion
        #region Comands
        /// <summary>
        /// Only ContextGuid is set; every GUID property keeps Guid.Empty until assigned.
        /// </summary>
        public BazaryabCustBusiness(string contextGuid) : base()
        {
            ContextGuid = contextGuid;
        }

        #endregion
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
