/*
 * Serves Sanad_DetBusiness lines through CacheRepository with a Guid-keyed TimingCache built from
 * the SanadDetMapper singleton. It forwards every operation defined by ISanad_DetRepository to the
 * database repository. These cover saving and removing ranges tied to a master or a Document type,
 * filtered reads, list saves and deletion by number. Every forwarded method first checks
 * IsDisposed. HasStatus and HasModified have no setter or initializer, so both stay false.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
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
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Filters;
using EntityCache.Mapping.BusinessMappers.Attendance;
using EntityCache.Mapping.BusinessMappers.Sanad;

namespace EntityCache.Cache.Repository
{
    public class Sanad_DetCacheRepository : CacheRepository<Sanad_DetBusiness>, ISanad_DetRepository
    {
        ISanad_DetRepository dbRepository;


        /// <summary>
        /// The typed reference is stored before TimingCache is built. Mapper is a property
        /// returning a singleton, so it is usable here even though it is declared below.
        /// </summary>
        public Sanad_DetCacheRepository(ISanad_DetRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            this.dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, Sanad_DetBusiness>(this.ContextGuid, this.Mapper, CachingTime);
        }

        protected override TimingCache<Guid, Sanad_DetBusiness> TimingCache
        {
            get;
            set;
        }

        public override IItemAsyncMapper<Sanad_DetBusiness, Sanad_DetBusiness> Mapper { get { return SanadDetMapper.Instance; } }


        /// <summary>
        /// Get-only auto-properties with no initializer keep the bool default, so both report false
        /// for these lines.
        /// </summary>
        public override bool HasStatus { get; }

        public override bool HasModified { get; }

        /// <summary>
        /// Unlike the sibling repositories, there is no early return on IsDisposed. Each call nulls
        /// the reference and calls the base Dispose(true) overload. Exceptions are logged and
        /// rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                dbRepository = null;
                base.Dispose(true);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Saves the items together with their SanadBusiness master in one database call. Nothing
        /// is written into the TimingCache here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, SanadBusiness master, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return dbRepository.SaveRangeAsync(items, master, token, tranName);
        }

        /// <summary>
        /// Removes all lines tied to one Guid of the given Document type.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return dbRepository.RemoveRangeAsync(asGuid, asType, token, tranName);
        }


        /// <summary>
        /// Lines of one voucher, optionally of one moein and/or tafsil, from the database.
        /// </summary>
        public Task<List<Sanad_DetBusiness>> GetAllAsync(Guid SanadGuid, Document SanadType, Guid? MoeinGuid, Guid? TafsilGuid, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return dbRepository.GetAllAsync(SanadGuid, SanadType, MoeinGuid, TafsilGuid, token, tranName);
        }

        /// <summary>
        /// SanadGuid is an int here, unlike the Guid used in GetAllAsync. The moein and tafsil
        /// Guids and tryCount are passed to the database repository unchanged.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveListToSanadDetAsync(int SanadGuid, Document SanadType, List<Sanad_DetBusiness> lst, Guid SanadMoeinGuid, Guid SanadTafsilGuid, short tryCount, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return dbRepository.SaveListToSanadDetAsync(SanadGuid, SanadType, lst, SanadMoeinGuid, SanadTafsilGuid, tryCount, token, tranName);
        }

        /// <summary>
        /// Passes both the number and the Guid, plus a retry count, to the database delete.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> DeleteBySanadNoAsync(int SanadNo, Guid SanadGuid, short tryCount, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return dbRepository.DeleteBySanadNoAsync(SanadNo, SanadGuid, tryCount, token, tranName);
        }
    }
}
