/*
 * Converts report-generator detail records between the business type and the database entity type,
 * in both directions, for a repository built on PersistenceMasterRepository. One private mapper
 * instance serves as both MapFromDatabase and MapToDatabase. Its two single-item MapAsync methods
 * copy Guid, Modified, ParameterName, OrderIndex and Status, and its list methods pass the whole
 * collection, along with this mapper, to a MapListAsync extension. Dispose releases the mapper and
 * then disposes the base, running its body only on the first call.
 */
using JallaLio.Entities;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ejd = JallaLio.Entities;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class ReportGeneratorDetPersistenceRepository : PersistenceMasterRepository<ReportGeneratorDetBusiness, Entities.Accounting.ReportGeneratorDet>, IReportGeneratorDetRepository
    {
        /// <summary>
        /// A single instance implements both mapping directions, which is why both mapping
        /// properties below return the same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public ReportGeneratorDetPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// IsDisposed is set before any cleanup, so a repeated call returns at once. Exceptions are
        /// logged through StartLog and are not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {

                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;

                // After this, MapFromDatabase and MapToDatabase return null, so no mapping can run
                // on a disposed repository.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception e) { e.StartLog(); }
        }

        public override IItemAsyncMapper<Entities.Accounting.ReportGeneratorDet, ReportGeneratorDetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ReportGeneratorDetBusiness, Entities.Accounting.ReportGeneratorDet> MapToDatabase => Mapper;


        private class mapper : IItemAsyncMapper<ReportGeneratorDetBusiness, Entities.Accounting.ReportGeneratorDet>,
            IItemAsyncMapper<Entities.Accounting.ReportGeneratorDet, ReportGeneratorDetBusiness>
        {
            /// <summary>
            /// Maps business to entity. A null source yields a null result. With no destination a
            /// new entity is created; a supplied destination is overwritten in place and returned.
            /// The work is synchronous, and the result is wrapped in an already completed task.
            /// </summary>
            public Task<Entities.Accounting.ReportGeneratorDet> MapAsync(string contextGuid, ReportGeneratorDetBusiness source, Entities.Accounting.ReportGeneratorDet destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {


                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new Entities.Accounting.ReportGeneratorDet();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParameterName = source.ParameterName;
                    destination.OrderIndex = source.OrderIndex;
                    destination.Status = source.Status;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors whose message contains either text are rethrown as
                    // OperationCanceledException, so callers handle them the same way as a
                    // cancellation. Any other error is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    ex.StartLog();
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps entity to business, with the same null and destination rules as the opposite
            /// direction. A new business object is constructed with the caller's contextGuid.
            /// </summary>
            public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid, Entities.Accounting.ReportGeneratorDet source, ReportGeneratorDetBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new ReportGeneratorDetBusiness(contextGuid);
                    }


                    // This is also assigned when a destination was passed in, so a reused business
                    // object is moved into the current context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParameterName = source.ParameterName;
                    destination.OrderIndex = source.OrderIndex;
                    destination.Status = source.Status;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // This uses the same message checks as the entity direction, so failures in
                    // either direction surface alike.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    ex.StartLog();
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Entities.Accounting.ReportGeneratorDet>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorDetBusiness> source, List<Entities.Accounting.ReportGeneratorDet> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Each item is mapped by this mapper through the extension, with contextGuid,
                // destination and tranName passed along unchanged.
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// This is the list form of the entity-to-business direction and delegates the same way
            /// as the list method above.
            /// </summary>
            public Task<List<ReportGeneratorDetBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.ReportGeneratorDet> source, List<ReportGeneratorDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);

            }
        }
    }
}
