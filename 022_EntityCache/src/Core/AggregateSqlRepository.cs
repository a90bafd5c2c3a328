using EntityCache.Uploader;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Core
{
    /// <summary>
    /// All the repositories of one company, one property per business area. A host fills it with
    /// its persistence repositories (see BaseAggregator); AggregatorManager.Initialize hands it the
    /// database managers and ClsCache keeps it as CacheRepository. Dispose releases every
    /// repository and database manager it holds.
    /// </summary>
    public partial class AggregateSqlRepository : IDisposable
    {
        public AggregateSqlRepository(WebContextHolder context)
        {
            Context = context;
        }

        public WebContextHolder Context { get; protected set; }
        public IEnumerable<IDatabaseManager> DatabaseManager { get; protected internal set; }
        public int CachingTimeSeconds { get; protected internal set; }
        public bool Initialized { get; protected internal set; }
        public bool IsDisposed { get; private set; }
        public Upload Upload { get; set; }

        public global::EntityCache.Core.Repository.IExecuteQueryRepository IExecuteQuery { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductAllFiels { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductNameFieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductCodeFieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductDescFieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductNameAndCodeFieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT1FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT2FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT3FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT4FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT5FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT6FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT7FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT8FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.ILocalSettingRepository ILocalSetting { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IHesabTypeRepository IHesabType { get; set; }
        public global::EntityCache.Core.Repository.IVisitRepository IVisit { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IAttPersonLeaveRepository IAttPersonLeave { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Selection.ProductGroup.IPrdGroupSelectedListRepository ProductGroupSelected { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque.ISandoghChequeRepository ISandoghCheque { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque.IBankChequeRepository IBankCheque { get; set; }
        public global::EntityCache.Core.Repository.IRasGiriRepository IRasGiri { get; set; }
        public global::EntityCache.Core.Repository.IBackupTimeRepository IBackupTime { get; set; }
        public global::EntityCache.Core.Repository.IBackupScheduleRepository IBackupSchedule { get; set; }
        public global::EntityCache.Core.Repository.IBackupSettingRepository IBackupSetting { get; set; }
        public global::EntityCache.Core.Repository.Advertise.ICategoryGroupRepository CategoryGroupRepository { get; set; }
        public global::EntityCache.Core.Repository.Global.IMenuRepository Menu { get; set; }
        public global::EntityCache.Core.Repository.Global.ICardRepository Card { get; set; }
        public global::EntityCache.Core.Repository.IReferencedDeletedRepository ReferencedDeleted { get; set; } = new global::EntityCache.Cache.Repository.ReferencedDeletedCacheRepository();

        public virtual void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            foreach (var p in GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0
                && p.Name != nameof(DatabaseManager) && p.Name != nameof(Upload) && typeof(IDisposable).IsAssignableFrom(p.PropertyType)))
            {
                try
                {
                    (p.GetValue(this) as IDisposable)?.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"disposing {p.Name}");
                }
            }
            foreach (var db in DatabaseManager ?? Enumerable.Empty<IDatabaseManager>())
            {
                try { db?.Dispose(); } catch (Exception ex) { Log.Error(ex, ""); }
            }
            Initialized = false;
        }
    }
}
