/*
 * Puts ChequeMOperationBusiness items behind the synchronized cache base by giving that base a
 * mapper and a TimingCache keyed by Guid. The same database repository goes to the base
 * constructor and is also kept in a private field. Every IChequeMOperationRepository method calls
 * that field directly and passes its arguments unchanged, so none of these calls reads or fills
 * the TimingCache within this class.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Cheque
{
    public class ChequeMOperationCacheRepository : SyncCacheRepository<ChequeMOperationBusiness>, IChequeMOperationRepository
    {
        /// <summary>
        /// Returns the shared mapper instance on every read; the TimingCache built in the
        /// constructor receives this same instance.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<ChequeMOperationBusiness, ChequeMOperationBusiness> Mapper { get => ChequeMOperationMapper.Instance; }
        /// <summary>
        /// Holds the same object handed to the base constructor; all the forwarding methods below
        /// use it directly.
        /// </summary>
        private IChequeMOperationRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, ChequeMOperationBusiness> TimingCache { get; set; }

        /// <summary>
        /// Caching is always switched on here, because the base receives a fixed true as its third
        /// argument rather than a caller-supplied flag.
        /// </summary>
        public ChequeMOperationCacheRepository(IChequeMOperationRepository dbRepository, int CachingTime) :
            base(dbRepository, CachingTime, true)
        {
            // The cache is assigned in the constructor body, so this property is still null while
            // the base constructor runs; it gets the same CachingTime value the base receives.
            TimingCache = new TimingCache<Guid, ChequeMOperationBusiness>(ContextGuid, Mapper, CachingTime);

            this.dbRepository = dbRepository;
        }

        public Task<IEnumerable<ChequeMOperationBusiness>> GetAllAsync(
            ChequeMOperationFilter filter, CancellationToken token, string tranName = null) =>
            dbRepository.GetAllAsync(filter, token, tranName);

        public Task<List<MoghayeratChequeAvalDoreModel>> GetAllAvalDoreMoghyerat(Guid chequeMojodGuid,
            Guid chequeVagozarGuid, CancellationToken token, string tranName = null) =>
            dbRepository.GetAllAvalDoreMoghyerat(chequeMojodGuid, chequeVagozarGuid, token, tranName);

        public Task<List<ChequeMInstantModel>> GetAllChequeMInstantAsync(
            DateTime dateM, CancellationToken token, string tranName = null) =>
            dbRepository.GetAllChequeMInstantAsync(dateM, token, tranName);

        public Task<IEnumerable<ChequeMOperationReportBusiness>> GetAllReportAsync(
            Guid chequeGuid, CancellationToken token, string tranName = null) =>
            dbRepository.GetAllReportAsync(chequeGuid, token, tranName);

        /// <summary>
        /// The next ordinal comes from the database repository on every call; nothing cached is
        /// consulted.
        /// </summary>
        public Task<short> GetNextOrdinalAsync(Guid chequeGuid, CancellationToken token, string tranName = null) =>
            dbRepository.GetNextOrdinalAsync(chequeGuid, token, tranName);

        public Task<ReturnedSaveFuncInfo> IncreaseOrinalAsync(Guid chequeGuid,
            short orinal, CancellationToken token, string tranName = null) =>
            dbRepository.IncreaseOrinalAsync(chequeGuid, orinal, token, tranName);

        public Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(Guid chequeGuid,
            short tryCount, CancellationToken token, string tranName = null) =>
            dbRepository.RemoveByChequeGuidAsync(chequeGuid, tryCount, token, tranName);

        public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo,
            CancellationToken token, string tranName = null) =>
            dbRepository.SetSanadNoAsync(guid, sanadNo, token, tranName);

        /// <summary>
        /// Each tuple pairs a Guid with a short, and the whole list is passed on as given; no
        /// cached entry is changed here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateDataBaseOperationsAsync(List<Tuple<Guid, short>> tuples,
            CancellationToken token, string tranName = null) =>
            dbRepository.UpdateDataBaseOperationsAsync(tuples, token, tranName);
    }
}
