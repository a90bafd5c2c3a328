/*
 * Stores TTMS detail records by giving the shared PersistenceMasterRepository base a private
 * two-way mapper, exposed as both MapFromDatabase and MapToDatabase. The mapper copies the same
 * seven fields between TTMSDetBusiness and TTMSDetail in either direction. It fills a destination
 * passed in by the caller, or creates a new one when none is given. Dispose runs its teardown
 * once, drops the mapper, then disposes the base, and logs any error instead of rethrowing it.
 */
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.TTMS
{
    using EntityCache.Business.Accounting.TTMS;
    using EntityCache.Core;
    using EntityCache.Core.Repository.Accounting.TTMS;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using JallaLio;
    using JallaLio.Persistence;
    using SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    internal class TTMSDetailPersistenceRepository : PersistenceMasterRepository<TTMSDetBusiness, TTMSDetail>, ITTMSDetailBusiness
    {
        /// <summary>
        /// Set on the first Dispose so later calls return at once.
        /// </summary>
        private bool _isDisposed;

        public TTMSDetailPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Both directions hand back the same mapper instance, and both yield null once Dispose has
        /// cleared it.
        /// </summary>
        public override IItemAsyncMapper<TTMSDetail, TTMSDetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TTMSDetBusiness, TTMSDetail> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();

        public override void Dispose()
        {
            try
            {
                if (_isDisposed == true) return;
                // The flag is set before teardown, so a second call returns early even if
                // base.Dispose threw the first time.
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exception)
            {
                // Disposal errors are logged and swallowed, so a caller of Dispose never sees
                // them.
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// One nested class implements both directions, which lets a single instance serve both
        /// mapping properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<TTMSDetBusiness, TTMSDetail>, IItemAsyncMapper<TTMSDetail, TTMSDetBusiness>
        {
            public Task<TTMSDetail> MapAsync(string contextGuid, TTMSDetBusiness source,
                TTMSDetail destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields a completed task holding null, even when a destination
                    // was passed in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // When the caller passes a destination, it is filled in place and returned
                    // rather than replaced.
                    if (destination == null)
                        destination = new TTMSDetail();

                    // Only these seven fields are copied, so any other members of an existing
                    // destination keep their values.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Description = source.Description;
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    // Errors are matched by message text, so wording that differs from these two
                    // phrases falls through. A match is rethrown as OperationCanceledException
                    // without logging, and any other error is logged, then rethrown with its
                    // original stack.
                    if (exception.Message.Contains("Operation cancelled by user.") || exception.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<TTMSDetBusiness> MapAsync(string contextGuid, TTMSDetail source,
                TTMSDetBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                        destination = new TTMSDetBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Description = source.Description;
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    if (exception.Message.Contains("Operation cancelled by user.") || exception.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(exception);

                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<TTMSDetail>> MapListAsync(string contextGuid, IEnumerable<TTMSDetBusiness> source,
                List<TTMSDetail> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            /// <summary>
            /// This reverse list overload is picked by the element type of source.
            /// </summary>
            public Task<List<TTMSDetBusiness>> MapListAsync(string contextGuid, IEnumerable<TTMSDetail> source,
                List<TTMSDetBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
