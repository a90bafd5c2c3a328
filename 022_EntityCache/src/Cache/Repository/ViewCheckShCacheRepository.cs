/*
 * Caches ViewCheckShBusiness through CacheRepository with a Guid-keyed TimingCache built from
 * ViewCheckShMapper. Everything else is forwarded to the database repository: delivery marking,
 * sync bookkeeping, status-filtered and summary reads, and the cheque state changes. The state
 * changes take a cheque list, a date and a number. The constructor accepts IRepository and casts
 * it to IViewCheckShRepository. The sync methods then cast the same reference with `as` to
 * ISyncRepository, so the injected repository must implement all three interfaces. No forwarding
 * method checks IsDisposed.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class ViewCheckShCacheRepository : CacheRepository<ViewCheckShBusiness>, IViewCheckShRepository
    {
        IViewCheckShRepository Dbrepository;

        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        ConcurrentDictionary<string, Guid> CacheName = new ConcurrentDictionary<string, Guid>();
        /// <summary>
        /// The explicit cast throws InvalidCastException if dbRepository is not an
        /// IViewCheckShRepository. The IsDisposed check before it runs on a new instance.
        /// </summary>
        public ViewCheckShCacheRepository(IRepository<ViewCheckShBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            Dbrepository = (IViewCheckShRepository)dbRepository;
            TimingCache = new TimingCache<Guid, ViewCheckShBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }

        protected override TimingCache<Guid, ViewCheckShBusiness> TimingCache
        {
            get;
            set;
        }

        public override IItemAsyncMapper<ViewCheckShBusiness, ViewCheckShBusiness> Mapper { get { return ViewCheckShMapper.Instance; } }

        /// <summary>
        /// Returns early when already disposed, then calls base.Dispose. Dbrepository is left as it
        /// is. Exceptions are logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed) return;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// tryCount defaults to 10 and tranName defaults to empty when the caller leaves them out.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            return Dbrepository.SetDeliveryAsync(del, token, tryCount, tranName);
        }
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            // With `as`, the cast gives null when Dbrepository does not implement ISyncRepository,
            // and the call then throws NullReferenceException. SetSaveResult and
            // UpdateServerStatusAsync have the same requirement.
            return (Dbrepository as ISyncRepository<ViewCheckShBusiness>).GetAllNotSentAsync(token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            return (Dbrepository as ISyncRepository<ViewCheckShBusiness>).SetSaveResult(item, token, tryCount, tranName);
        }
        public Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(ENCheckSHStatus? status, DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            return Dbrepository.GetAllAsync(status, date1, date2, token, tranName);
        }

        public Task<bool> CheckSHA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName)
        {
            return Dbrepository.CheckSHA2re_ISEnteghaliAsync(guid, token, tranName);
        }
        /// <summary>
        /// Expression-bodied pass-through. Unlike the other reads, it takes no CancellationToken,
        /// so the call cannot be cancelled from here.
        /// </summary>
        public Task<EntityCache.Business.Accounting.Cheque.Pardakhtcheque.PardakhtChequeSHA2reBusiness> GetA2reAsync(Guid guid, string tranName = "")
            => Dbrepository.GetA2reAsync(guid, tranName);


        /// <summary>
        /// This method and the four that follow share one shape: a cheque list, dateM and sanadNo
        /// go to the matching database method, which decides the state change.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return Dbrepository.ElamPardakhtAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return Dbrepository.EbtalAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> BargashtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return Dbrepository.BargashtAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> PardakhtShode2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return Dbrepository.PardakhtShode2PardakhtaniAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> Bargashty2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return Dbrepository.Bargashty2PardakhtaniAsync(checkList, dateM, sanadNo, token, tranName);
        }
        /// <summary>
        /// The only state change without dateM and sanadNo. Only the cheque list and the
        /// transaction name are sent.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> Ebtal2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, CancellationToken token, string tranName)
        {
            return Dbrepository.Ebtal2PardakhtaniAsync(checkList, token, tranName);
        }

        /// <summary>
        /// Sets the status of one cheque by Guid directly. It is not tied to a date or number like
        /// the list-based changes above.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(Guid chequeGuid, ENCheckSHStatus status, CancellationToken token, string tranName)
        {
            return Dbrepository.ForceUpdateChecqueStatusAsync(chequeGuid, status, token, tranName);
        }

        /// <summary>
        /// Either date may be null. The summary rows come back as ChequeSHSummaryViewModel from the
        /// database repository.
        /// </summary>
        public Task<IEnumerable<ChequeSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            return Dbrepository.GetSummaryAsync(date1, date2, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            return (Dbrepository as ISyncRepository<ViewCheckShBusiness>).UpdateServerStatusAsync(guid, status, token, tranName);
        }
    }
}
