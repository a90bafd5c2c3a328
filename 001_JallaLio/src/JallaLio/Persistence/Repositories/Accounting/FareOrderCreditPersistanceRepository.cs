/*
 * Persists FareOrderCredit rows, each linking a TafsilGuid and a MoeinGuid with a ViewOrder,
 * through the generic PersistenceRepository, and adds no queries of its own. The nested mapper
 * copies Guid, TafsilGuid, MoeinGuid, Status, ViewOrder and Modified in both directions. The same
 * mapper instance is exposed as MapFromDatabase and MapToDatabase until Dispose sets it to null.
 * Mapping runs inside a JaegerMonitor scope and lets cancellation through. It turns two known
 * error texts into OperationCanceledException and logs and rethrows anything else.
 */
using JallaLio.Model;
using PacketParser.Mapping;
using EntityCache.Business;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class FareOrderCreditPersistanceRepository : PersistenceRepository<FareOrderCreditBusiness, FareOrderCredit>, IFareOrderCredit
    {
        /// <summary>
        /// Both flags are true, and the mapper carries Status and Modified across in each
        /// direction.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        private mapper Mapper { get; set; } = new mapper();
        public FareOrderCreditPersistanceRepository(ContextHolder db) : base(db)
        {
        }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeat calls return early once IsDisposed is set, and exceptions are logged rather than
        /// rethrown. Because Mapper is cleared, MapFromDatabase and MapToDatabase return null from
        /// then on.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;


                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }

        }
        public override IItemAsyncMapper<FareOrderCredit, FareOrderCreditBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<FareOrderCreditBusiness, FareOrderCredit> MapToDatabase => Mapper;
        class mapper : IItemAsyncMapper<FareOrderCreditBusiness, FareOrderCredit>, IItemAsyncMapper<FareOrderCredit, FareOrderCreditBusiness>
        {
            /// <summary>
            /// Business-to-entity direction: fills the supplied FareOrderCredit in place or a new
            /// one, and yields null whenever source is null. Because this method is not async, its
            /// exceptions are thrown directly to the caller rather than through the returned task.
            /// </summary>
            public Task<FareOrderCredit> MapAsync(string contextGuid, FareOrderCreditBusiness source, FareOrderCredit destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new FareOrderCredit();
                        destination.Guid = source.Guid;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.Status = source.Status;
                        destination.ViewOrder = source.ViewOrder;
                        destination.Modified = source.Modified;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // These two message texts are treated as cancellation; the replacement
                        // exception keeps no inner exception, and nothing is logged for it.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Entity-to-business direction. Because this method is async, both the result and any
            /// exception reach the caller through the returned task. A new object is built with
            /// contextGuid, and ContextGuid is set again so that a reused destination also carries
            /// the current value.
            /// </summary>
            public async Task<FareOrderCreditBusiness> MapAsync(string contextGuid, FareOrderCredit source, FareOrderCreditBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                using (new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }
                        if (destination == null)
                            destination = new FareOrderCreditBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        // The business object resolves its Tafsil and Moein from these guids.
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.Status = source.Status;
                        destination.ViewOrder = source.ViewOrder;
                        destination.Modified = source.Modified;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return destination;
                }
            }

            /// <summary>
            /// The list overloads pass each sequence to MapperUtilities.MapListAsync, with this
            /// mapper as the element mapper and the same contextGuid and tranName.
            /// </summary>
            public Task<List<FareOrderCredit>> MapListAsync(string contextGuid, IEnumerable<FareOrderCreditBusiness> source, List<FareOrderCredit> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<FareOrderCreditBusiness>> MapListAsync(string contextGuid, IEnumerable<FareOrderCredit> source, List<FareOrderCreditBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
