/*
 * Puts a timing cache in front of a database repository for ViewCheckMBusiness cheque records and
 * passes almost every query and cheque operation straight to that repository. The one repository
 * object is given to the base class and also kept here, cast to the cheque-specific interface, and
 * to ISyncRepository or IRepository where a call needs it. Only ForceUpdateChecqueStatusAsync
 * works with the cache: after a successful database update it reloads the cheque from the database
 * and refreshes its cache entry. The constructor must build TimingCache with the shared mapper and
 * caching time, because that method uses it.
 */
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
using PacketParser.Filters.Configs;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    /// <summary>
    /// Both the cached-repository contract and the cheque-specific contract are met by one object,
    /// so callers can use it wherever either interface is expected.
    /// </summary>
    public class ViewCheckMCacheRepository : CacheRepository<ViewCheckMBusiness>, IViewCheckMRepository
    {
        #region FieldVariable
        /// <summary>
        /// This is the same object the constructor passes to the base class. It is stored under the
        /// richer interface so the cheque methods below can reach it without casting on each call.
        /// </summary>
        private IViewCheckMRepository DbRepository;
        #endregion

        #region Prop

        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion

        #region AddedField
        private ConcurrentDictionary<string, Guid> CacheName = new ConcurrentDictionary<string, Guid>();
        #endregion

        #region ConstructorDestructor

        /// <summary>
        /// The final true goes to the base constructor along with the repository and caching time.
        /// This constructor then sets up the cache this class owns.
        /// </summary>
        public ViewCheckMCacheRepository(IRepository<ViewCheckMBusiness> dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The explicit cast throws InvalidCastException when the given repository does not
            // implement IViewCheckMRepository, so a wrong repository type fails at construction
            // rather than on first use.
            this.DbRepository = (IViewCheckMRepository)dbRepository;

            // The cache is keyed by Guid and uses this repository's ContextGuid, the mapper below
            // and the same CachingTime given to the base.
            this.TimingCache = new TimingCache<Guid, ViewCheckMBusiness>(this.ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region CachingConfig
        protected override TimingCache<Guid, ViewCheckMBusiness> TimingCache { get; set; }

        #endregion

        #region Mapping

        /// <summary>
        /// Returns a single shared mapper instance. The constructor reads it when building
        /// TimingCache, so both use the same mapper.
        /// </summary>
        public override IItemAsyncMapper<ViewCheckMBusiness, ViewCheckMBusiness> Mapper => ViewChechMMapper.Instance;


        #endregion

        #region Dispose

        /// <summary>
        /// Returns early when already disposed, so a second Dispose does nothing. A failure in base
        /// disposal is logged and then rethrown with its original stack.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                base.Dispose();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        #endregion

        #region DBAccess

        /// <summary>
        /// Passes the status, processor and due-date range filters through unchanged. The database
        /// repository alone decides how null filters are treated.
        /// </summary>
        public Task<System.Collections.Generic.IEnumerable<ViewCheckMBusiness>> GetAllAsync(ENUMCheck? status, Guid? pardazandeGuid, DateTime? dateSarresid1, DateTime? dateSarresid2, CancellationToken token, string tranName)
        {
            return this.DbRepository.GetAllAsync(status, pardazandeGuid, dateSarresid1, dateSarresid2, token, tranName);
        }
        public Task<bool> CheckMA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName)
        {
            return this.DbRepository.CheckMA2re_ISEnteghaliAsync(guid, token, tranName);
        }
        public Task<EntityCache.Business.Accounting.Cheque.Receptioncheque.ReceptionChequeMA2reBusiness> GetByGuidChequeAsync(Guid guidCheque, string tranName)
            => this.DbRepository.GetByGuidChequeAsync(guidCheque, tranName);
        public Task<ReturnedSaveFuncInfo> SaveA2reAsync(EntityCache.Business.Accounting.Cheque.Receptioncheque.ReceptionChequeMA2reBusiness item, short tryCount, string tranName)
            => this.DbRepository.SaveA2reAsync(item, tryCount, tranName);
        /// <summary>
        /// This and the list-based methods below each pass a batch of cheques, and where present a
        /// date and sanadNo, to the database in one call. None of them reads or updates the timing
        /// cache.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<int>> VagozarKardanAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.VagozarKardanAsync(checkList, guid, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfoWithValue<int>> BargashtZadanAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.BargashtZadanAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> NaghdKardanAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.NaghdKardanAsync(checkList, guid, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> EbtalAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName)
        {
            return DbRepository.EbtalAsync(checkList, token, tranName);
        }
        public Task<ReturnedSaveFuncInfoWithValue<int>> VosolKardanAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.VosolKardanAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> OdatBargashtiAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.OdatBargashtiAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfoWithValue<int>> Bargashty2GhablAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.Bargashty2GhablAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfoWithValue<int>> Vagozar2MojoodAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.Vagozar2MojoodAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfoWithValue<int>> Naghd2MojoodAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.Naghd2MojoodAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> Batel2MojoodAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName)
        {
            return DbRepository.Batel2MojoodAsync(checkList, token, tranName);
        }
        public Task<ReturnedSaveFuncInfoWithValue<int>> Vosol2VagozarAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            return DbRepository.Vosol2VagozarAsync(checkList, dateM, sanadNo, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> ElamTahvilAsync(System.Collections.Generic.List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName)
        {
            return DbRepository.ElamTahvilAsync(checkList, token, tranName);
        }



        /// <summary>
        /// When tranName is left out, the compiler fills in the caller's member name. tryCount
        /// defaults to 10.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, [CallerMemberName] string tranName = "")
        {
            return DbRepository.SetDeliveryAsync(del, token, tryCount, tranName);
        }
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            // The cast to ISyncRepository throws InvalidCastException if the database repository
            // lacks the sync contract. SetSaveResult and UpdateServerStatusAsync make the same
            // cast.
            return ((ISyncRepository<ViewCheckMBusiness>)DbRepository).GetAllNotSentAsync(token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            return ((ISyncRepository<ViewCheckMBusiness>)DbRepository).SetSaveResult(item, token, tryCount, tranName);
        }
        /// <summary>
        /// This override reads straight from the database repository and bypasses the timing cache,
        /// so ForceUpdateChecqueStatusAsync gets the row as it stands after its update.
        /// </summary>
        public override Task<ViewCheckMBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return ((IRepository<ViewCheckMBusiness>)DbRepository).GetAsync(guid, token, tranName);
        }

        public Task<Guid> GetBankVagozarGuidAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            return this.DbRepository.GetBankVagozarGuidAsync(chequeGuid, token, tranName);
        }

        /// <summary>
        /// The disposed check sits outside the try block, so ObjectDisposedException reaches the
        /// caller. Failures inside the block are returned as a result instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(ViewChequeMForceUpdateConfig config, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The monitor is disposed when the block ends, on success, early return or exception.
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = await this.DbRepository.ForceUpdateChecqueStatusAsync(config, token, tranName);
                    // When the database reports an error, the result is returned as is and the
                    // cache is left untouched.
                    if (ret.HasError)
                        return ret;

                    // Goes through the overridden GetAsync, so the value comes from the database
                    // and not from a possibly stale cache entry.
                    var c = await this.GetAsync(config.ChequeGuid, token, tranName);

                    // A null result, meaning the cheque was not found, skips the cache refresh.
                    // The successful update result is still returned.
                    if (c != null)
                        await TimingCache.UpdateTimeAsync(c.Guid, c, tranName);

                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    // Any other exception is logged and wrapped in a ReturnedSaveFuncInfo, so
                    // callers check HasError instead of catching.
                    Log.Error(exc, "");
                    return new ReturnedSaveFuncInfo(exc);
                }
            }
        }

        /// <summary>
        /// The summary for the optional date range comes straight from the database. Nothing is
        /// cached.
        /// </summary>
        public Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            return this.DbRepository.GetSummaryAsync(date1, date2, token, tranName);
        }
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            return ((ISyncRepository<ViewCheckMBusiness>)DbRepository).UpdateServerStatusAsync(guid, status, token, tranName);
        }
        #endregion
    }
}
