/*
 * Holds one relation between a SarNakh Guid and a cashier Guid, tagged with a context string that
 * the constructor sets and the mapper copies over.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tasks;

namespace EntityCache.Business.Global.Tasks
{
    public class SarNakhCashierRelationBusiness : Serializable<SarNakhCashierRelationBusiness>, ISarNakhCashierRelation, IHasContext
    {
        public Guid SarNakhGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Only the context is required up front; the two Guids are filled in afterwards, as the
        /// mapper does.
        /// </summary>
        public SarNakhCashierRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
