/*
 * Holds one customer-to-group link with an ordinal, tagged with the context GUID supplied at
 * construction, which is the only value the constructor sets.
 */
using System;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Customers;

namespace EntityCache.Business.Customers
{
    public class CustomerGroupRelationBusiness : ICustomerGroupRelation, IHasContext
    {
        public Guid CustomerGuid { get; set; }
        public Guid GroupGuid { get; set; }
        public short Ordinal { get; set; }
        public string ContextGuid { get; set; }

        public CustomerGroupRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
