/*
 * Puts ChequeShOperationBusiness items behind the synchronized cache base by giving it a mapper
 * and a TimingCache keyed by Guid. The constructor passes the database repository to the base and
 * keeps it in a field. Every IChequeShOperationRepository method calls that field with its
 * arguments unchanged, so the deposit, report and status queries always reach the database
 * repository and never touch the TimingCache in this class.
 */
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Cheque
{
    public class ChequeShOperationCacheRepository : SyncCacheRepository<ChequeShOperationBusiness>, IChequeShOperationRepository
    {
        /// <summary>
        /// Each read yields the shared mapper instance that the constructor also hands to the
        /// TimingCache.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<ChequeShOperationBusiness, ChequeShOperationBusiness> Mapper => ChequeShOperationMapper.Instance;

        /// <summary>
        /// Holds the same object given to the base constructor.
        /// </summary>
        private IChequeShOperationRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, ChequeShOperationBusiness> TimingCache { get; set; }

        /// <summary>
        /// The base always receives true as its third argument, so callers cannot turn caching off
        /// for this repository.
        /// </summary>
        public ChequeShOperationCacheRepository(IChequeShOperationRepository dbRepository, int CachingTime) :
            base(dbRepository, CachingTime, true)
        {
            // This runs after the base constructor has finished, so the cache property is null for
            // the whole of the base constructor.
            TimingCache = new TimingCache<Guid, ChequeShOperationBusiness>(ContextGuid, Mapper, CachingTime);
            this.dbRepository = dbRepository;
        }

        public Task<IEnumerable<ChequeShOperationBusiness>> GetAllAsync(ChequeShOperationFilter filter,
            CancellationToken token, string tranName = null) =>
            dbRepository.GetAllAsync(filter, token, tranName);

        public Task<ReturnedSaveFuncInfo>
            RemoveByChequeGuidAsync(Guid chequeGuid, short tryCount, CancellationToken token, string tranName = null) =>
          dbRepository.RemoveByChequeGuidAsync(chequeGuid, tryCount, token, tranName);

        public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName = null) =>
            dbRepository.SetSanadNoAsync(guid, sanadNo, token, tranName);

        public Task<List<ChequeShInstantModel>> GetAllChequeShInstantAsync(
            DateTime dateM, CancellationToken token, string tranName = null) =>
                 dbRepository.GetAllChequeShInstantAsync(dateM, token, tranName);

        public Task<IEnumerable<ChequeShOperationReportBusiness>> GetAllReportAsync(
             Guid chequeGuid, CancellationToken token, string tranName = null) =>
                  dbRepository.GetAllReportAsync(chequeGuid, token, tranName);

        /// <summary>
        /// Unlike most forwarders here, tranName has no default value and comes before dateChange,
        /// so callers must pass it explicitly.
        /// </summary>
        public Task<IEnumerable<ChequeShOperationBusiness>> GetDepositsAsync(long code, CancellationToken token, string tranName, DateTime dateChange) =>
            dbRepository.GetDepositsAsync(code, token, tranName, dateChange);

        public Task<IEnumerable<ChequeShOperationBusiness>> GetVosooliesAsync(long code, CancellationToken token, string tranName) =>
            dbRepository.GetVosooliesAsync(code, token, tranName);

        public Task<IEnumerable<ChequeShOperationBusiness>> GetBargashtiesAsync(long code, CancellationToken token, string tranName) =>
            dbRepository.GetBargashtiesAsync(code, token, tranName);

        /// <summary>
        /// The ENCheckSHStatus value is passed through as given; this class does no filtering of
        /// its own.
        /// </summary>
        public Task<IEnumerable<ChequeShOperationBusiness>> GetPardakhtiByStatusAsync(long code, ENCheckSHStatus status, CancellationToken token, string tranName) =>
            dbRepository.GetPardakhtiByStatusAsync(code, status, token, tranName);
    }
}
