/*
 * Adds the PlacementOrderRelation set to the context for querying and saving; this part of the
 * class configures no mapping for it.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Customer;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<PlacementOrderRelation> PlacementOrderRelation { get; set; }

        #region constructor
        #endregion

    }

}
