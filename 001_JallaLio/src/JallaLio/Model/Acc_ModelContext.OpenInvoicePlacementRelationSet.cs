/*
 * Adds the OpenInvoicePlacementRelation set to the context for querying and saving, with no
 * mapping configured in this part.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<OpenInvoicePlacementRelation> OpenInvoicePlacementRelation { get; set; }

        #region constructor
        #endregion
    }

}
