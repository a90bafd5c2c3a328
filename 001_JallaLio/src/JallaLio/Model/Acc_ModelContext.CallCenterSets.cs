/*
 * Exposes four DbSet properties on Acc_ModelContext so CallingLine, CallingLog, CallingLogDetail
 * and CallCenterQueueLog rows can be queried and saved; no mapping is configured here.
 */
using JallaLio.Entities.Accounting.Crm;
using Microsoft.EntityFrameworkCore;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Crm;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<CallingLine> CallingLine { get; set; }
        public virtual DbSet<CallingLog> CallingLog { get; set; }
        public virtual DbSet<CallingLogDetail> CallingLogDetail { get; set; }
        public virtual DbSet<CallCenterQueueLog> CallCenterQueueLog { get; set; }
    }
}
