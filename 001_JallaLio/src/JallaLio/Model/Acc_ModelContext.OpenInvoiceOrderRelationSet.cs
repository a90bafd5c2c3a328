/*
 * Adds the OpenInvoiceOrderRelation set to the context for querying and saving; this part of the
 * class configures no mapping for it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Customer;
using JallaLio.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<OpenInvoiceOrderRelation> OpenInvoiceOrderRelation { get; set; }

        #region constructor
        #endregion

    }

}
