/*
 * Exposes orders and order status log entries, stored as SanadStatusLog rows, as queryable sets on
 * the shared partial context.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<Order> Order { get; set; }
        public virtual DbSet<SanadStatusLog> OrderStatusLog { get; set; }
    }
}
