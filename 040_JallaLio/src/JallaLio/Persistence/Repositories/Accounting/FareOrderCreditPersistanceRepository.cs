/*
 * Converts FareOrderCredit records between the business type and the database entity for the
 * persistence layer. A single nested mapper instance serves both directions through
 * MapFromDatabase and MapToDatabase. Both directions copy the same six fields: Guid, TafsilGuid,
 * MoeinGuid, Status, ViewOrder and Modified. Dispose is guarded by a flag so it runs once, and
 * afterwards Mapper is null, so both mapping properties then return null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Core.Ef6;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class FareOrderCreditPersistanceRepository : PersistenceRepository<FareOrderCreditBusiness, Entities.Accounting.FareOrderCredit>, IFareOrderCredit
    {
        /// <summary>
        /// Returned by both mapping properties and cleared on Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public FareOrderCreditPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns true, and the mapper copies Status in both directions.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Returns true, and the mapper copies Modified in both directions.
        /// </summary>
        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Runs once. Any exception is logged and not rethrown, so callers cannot observe a failed
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is set before the base disposal, so a second call returns early even
                // when the first one threw inside base.Dispose.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public override IItemAsyncMapper<Entities.Accounting.FareOrderCredit, FareOrderCreditBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<FareOrderCreditBusiness, Entities.Accounting.FareOrderCredit> MapToDatabase => Mapper;

        /// <summary>
        /// There is no synchronous mapper; reading this property throws NotImplementedException.
        /// </summary>
        public override IItemMapper<Entities.Accounting.FareOrderCredit, FareOrderCreditBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        /// <summary>
        /// Keeps no state of its own, which lets one instance handle every conversion in either
        /// direction.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<FareOrderCreditBusiness, Entities.Accounting.FareOrderCredit>,
            IItemAsyncMapper<Entities.Accounting.FareOrderCredit, FareOrderCreditBusiness>
        {
            /// <summary>
            /// Maps business to entity and completes synchronously with Task.FromResult. A null
            /// source gives null, discarding any destination passed in. Otherwise it fills the
            /// supplied destination, or a fresh entity when none is given.
            /// </summary>
            public Task<Entities.Accounting.FareOrderCredit> MapAsync(string contextGuid, FareOrderCreditBusiness source, Entities.Accounting.FareOrderCredit destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new Entities.Accounting.FareOrderCredit();
                    destination.Guid = source.Guid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Status = source.Status;
                    destination.ViewOrder = source.ViewOrder;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps entity to business. A new destination is constructed with contextGuid.
            /// ContextGuid is also set explicitly, so a destination passed in is rebound to the
            /// current context.
            /// </summary>
            public Task<FareOrderCreditBusiness> MapAsync(string contextGuid, Entities.Accounting.FareOrderCredit source, FareOrderCreditBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new FareOrderCreditBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Status = source.Status;
                    destination.ViewOrder = source.ViewOrder;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Hands the list to the MapListAsync extension, with this mapper converting each item
            /// from business to entity.
            /// </summary>
            public Task<List<Entities.Accounting.FareOrderCredit>> MapListAsync(string contextGuid, IEnumerable<FareOrderCreditBusiness> source, List<Entities.Accounting.FareOrderCredit> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// The same delegation from entity to business.
            /// </summary>
            public Task<List<FareOrderCreditBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.FareOrderCredit> source, List<FareOrderCreditBusiness> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
