/*
 * Persists production-summary detail rows by converting between `TolidSummaryDetailBusiness`
 * objects and `TolidSummaryDetail` database entities through one nested mapper that handles both
 * directions. Both mapping properties hand out that same mapper instance. Each single-item map
 * copies the same nine fields and reports failures to `WebErrorLog`. Disposal clears the mapper
 * before disposing the base repository.
 */
using JallaLio.Entities.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Summary;
using EntityCache.Core.Repository.Accounting.Tolid;
using Newtonsoft.Json.Linq;
using PacketParser.Mapping;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
    internal class TolidSummaryDetailPersistenceRepository : PersistenceMasterRepository<TolidSummaryDetailBusiness, TolidSummaryDetail>, ITolidSummaryDetailRepository
    {
        /// <summary>
        /// Returns the same `Mapper` instance as `MapToDatabase`, since the nested class implements
        /// both mapping directions.
        /// </summary>
        public override IItemAsyncMapper<TolidSummaryDetail, TolidSummaryDetailBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<TolidSummaryDetailBusiness, TolidSummaryDetail> MapToDatabase
        {
            get { return Mapper; }
        }

        /// <summary>
        /// Set to null by `Dispose`, so after disposal both mapping properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();



        /// <summary>
        /// Guards `Dispose` so its body runs at most once; a second call returns at the first
        /// check.
        /// </summary>
        private bool _isDisposed;
        public TolidSummaryDetailPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {

        }
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                // The flag is set before the teardown steps, so a call after a failed teardown
                // still returns early instead of retrying.
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {

                // Errors from teardown are logged and not rethrown, so `Dispose` does not pass
                // them to the caller.
                WebErrorLog.Instance.StartLog(e);
            }
        }

        private class mapper : IItemAsyncMapper<TolidSummaryDetailBusiness, TolidSummaryDetail>, IItemAsyncMapper<TolidSummaryDetail, TolidSummaryDetailBusiness>
        {
            /// <summary>
            /// Maps business to entity: a null source gives a completed task holding null, and a
            /// supplied destination is reused with its fields overwritten rather than replaced.
            /// </summary>
            public Task<TolidSummaryDetail> MapAsync(string contextGuid, TolidSummaryDetailBusiness source, TolidSummaryDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new TolidSummaryDetail();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DepotGuid = source.DepotGuid;
                    destination.TolidGuid = source.TolidGuid;
                    destination.RealAmount = source.RealAmount;
                    destination.AvailableAmount = source.AvailableAmount;
                    destination.ProducedAmount = source.ProducedAmount;
                    destination.MasterGuid = source.MasterGuid;

                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Exceptions whose message contains either of these texts are rethrown as
                    // `OperationCanceledException`, joining the cancellation path above; any other
                    // exception is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }

            /// <summary>
            /// Maps entity to business, copying the same nine fields as the other direction, so a
            /// round trip keeps each copied value.
            /// </summary>
            public Task<TolidSummaryDetailBusiness> MapAsync(string contextGuid, TolidSummaryDetail source, TolidSummaryDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // New business objects are built with the caller's `contextGuid`; a supplied
                    // destination keeps the context it already has.
                    if (destination == null)
                        destination = new TolidSummaryDetailBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DepotGuid = source.DepotGuid;
                    destination.TolidGuid = source.TolidGuid;
                    destination.RealAmount = source.RealAmount;
                    destination.AvailableAmount = source.AvailableAmount;
                    destination.ProducedAmount = source.ProducedAmount;
                    destination.MasterGuid = source.MasterGuid;


                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<TolidSummaryDetail>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryDetailBusiness> source, List<TolidSummaryDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Passes this mapper and the context to `MapperUtilities`, which works out the
                // list result.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TolidSummaryDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryDetail> source, List<TolidSummaryDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
