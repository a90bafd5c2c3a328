/*
 * Serves PrdAnbarGardaniBusiness through CacheEntityRepository, with PrdAnbarGardaniReportBusiness
 * as its report type. It also implements IEditableDelivery through UpdateTypeAsync. The
 * constructor keeps a typed repository reference and builds a Guid-keyed TimingCache. Lookups by
 * number, the next number, detail and report lists, and depot lookups are all forwarded to the
 * database repository. The Guid GetAsync override is also forwarded, to GetFromDbAsync. Most
 * methods throw ObjectDisposedException once disposed. Dispose clears the typed reference before
 * handing off to the base class.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Accounting.Repository;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.EventArgs;
using PacketParser.BusinessLayer.Models;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Filters;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Cache.Repository
{
    public class PrdAnbarGardaniCacheRepository : CacheEntityRepository<PrdAnbarGardaniBusiness, PrdAnbarGardaniReportBusiness>, IPrdAnbarGardaniRepository, IEditableDelivery
    {
        IPrdAnbarGardaniRepository dbRepository;

        /// <summary>
        /// These are plain public properties here, not overrides, and both always return true.
        /// </summary>
        public bool HasStatus
        {
            get { return true; }
        }
        public bool HasModified
        {
            get { return true; }
        }
        public override IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardaniBusiness> Mapper { get { return PrdAnbarGardaniMapper.Instance; } }


        /// <summary>
        /// TimingCache is declared below the constructor but is an auto-property, so the assignment
        /// here is its first value. Its lifetime comes from the same CachingTime passed to the
        /// base.
        /// </summary>
        public PrdAnbarGardaniCacheRepository(IPrdAnbarGardaniRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            this.dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, PrdAnbarGardaniBusiness>(this.ContextGuid, this.Mapper, CachingTime);
        }

        protected TimingCache<Guid, PrdAnbarGardaniBusiness> TimingCache
        {
            get;
            set;
        }
        public Task<PrdAnbarGardaniBusiness> GetByNumberAsync(int number, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetByNumberAsync(number, token, tranName);
        }

        /// <summary>
        /// sanadNumber is an integer key, so this overload sits alongside the Guid-based GetAsync
        /// and goes to the database.
        /// </summary>
        public Task<PrdAnbarGardaniBusiness> GetAsync(int sanadNumber, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetAsync(sanadNumber, token, tranName);
        }

        /// <summary>
        /// Forwarded unchanged. The number is produced by the database repository, not computed
        /// from cached items.
        /// </summary>
        public Task<int> NextNumberAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.NextNumberAsync(token, tranName);
        }

        /// <summary>
        /// Returns detail rows for one master, narrowed by the AnbarGardaniFilter. The same filter
        /// type is reused by the report overload below.
        /// </summary>
        public Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master, AnbarGardaniFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetAllAsync(master, filter, token, tranName);
        }

        public Task<PrdAnbarGardaniBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetFromDbAsync(guid, token, tranName);
        }

        /// <summary>
        /// Overrides the base Guid lookup and calls dbRepository.GetFromDbAsync. It returns the
        /// same task as GetFromDbAsync above, so the base class's own GetAsync logic is not used
        /// for this entity.
        /// </summary>
        public override Task<PrdAnbarGardaniBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetFromDbAsync(guid, token, tranName);
        }

        public Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(AnbarGardaniFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetAllAsync(filter, token, tranName);
        }
        /// <summary>
        /// Maps a detail Guid to the Guid of its depot through the database repository. Unlike the
        /// methods above, it does no disposal check before the call.
        /// </summary>
        public Task<Guid> GetDepotGuidAsync(Guid detailGuid, CancellationToken token, string tranName)
        {
            return dbRepository.GetDepotGuidAsync(detailGuid, token, tranName);
        }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Implements the type change used by IEditableDelivery. The tryCount is passed through for
        /// the database layer to use, and no disposal check runs first.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateTypeAsync(Guid guid, SanadType type, CancellationToken token, short tryCount, string tranName)
        {
            return dbRepository.UpdateTypeAsync(guid, type, token, tryCount, tranName);
        }
    }
}
