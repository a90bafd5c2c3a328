using System;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Customer
{
    /// <summary>
    /// A customer in a customer group (Acc_CustomerGroupRelation); the key is (CustomerGuid,
    /// GroupGuid), Ordinal orders the customer's groups (Acc_ModelContext.OnModelCreatingCustomerGroupRelation).
    /// </summary>
    [Table("Acc_CustomerGroupRelation")]
    public class CustomerGroupRelation
    {
        public Guid CustomerGuid { get; set; }
        public Guid GroupGuid { get; set; }
        public short Ordinal { get; set; }

        public CustomerGroup Group { get; set; }
    }
}
