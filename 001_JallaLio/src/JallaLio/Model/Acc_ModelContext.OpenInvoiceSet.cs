/*
 * Adds the OpenInvoice set to the context for querying and saving; this part of the class
 * configures no mapping.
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
        public virtual DbSet<OpenInvoice> OpenInvoice { get; set; }

        #region constructor
        #endregion

    }

}
