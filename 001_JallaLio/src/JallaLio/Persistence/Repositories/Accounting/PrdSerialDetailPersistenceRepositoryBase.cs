/*
 * Converts serial-detail records between the business type and the database entity, and supplies
 * that conversion to the base persistence repository in both directions. One private mapper
 * instance serves as both MapFromDatabase and MapToDatabase, so both properties return the same
 * object and share its lifetime. Dispose clears that instance, after which both properties return
 * null. Subclasses must supply UpdateDepotGuidAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache.Persistence;
using EntityCache.Core;
using EntityCache.Entities;
using PacketParser.Mapping;
using System.Runtime.CompilerServices;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Abstract, so it is used only through a subclass; the generic base gets its mapping through
    /// the two overridden mapper properties.
    /// </summary>
    internal abstract class PrdSerialDetailPersistenceRepositoryBase : PersistenceMasterRepository<PrdSerialDetailBusiness, PrdSerialDetails>, IPrdSerialDetailRepository, IPersistenceMasterRepository<PrdSerialDetailBusiness>, IDisposable
    {
        private bool _disposed;
        /// <summary>
        /// True once either this class or the base has been disposed, so callers see disposal from
        /// either layer.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _disposed || base.IsDisposed;
            }
        }
        public override IItemAsyncMapper<PrdSerialDetails, PrdSerialDetailBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<PrdSerialDetailBusiness, PrdSerialDetails> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// Holds no state of its own; one instance handles both directions, is created with the
        /// repository and is set to null by Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #region constructors

        public PrdSerialDetailPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                if (_disposed)
                    return;
                // The flag is set before teardown, so a second call returns at the guard even if
                // base.Dispose throws.
                _disposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Teardown failures are logged and swallowed, so Dispose does not throw to its
                // caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        public abstract Task<ReturnedSaveFuncInfo> UpdateDepotGuidAsync(CancellationToken token, string tranName);

        private class mapper : IItemAsyncMapper<PrdSerialDetailBusiness, PrdSerialDetails>, IItemAsyncMapper<PrdSerialDetails, PrdSerialDetailBusiness>
        {
            #region IItemAsyncMapper<PrdSerialDetailBusiness, PrdSerialDetails>
            /// <summary>
            /// Business-to-database copy: nine fields are copied one by one, and a supplied
            /// destination is reused, so an existing entity is updated in place rather than
            /// replaced. The work is synchronous, so the returned task is already completed.
            /// </summary>
            public Task<PrdSerialDetails> MapAsync(string contextGuid, PrdSerialDetailBusiness source, PrdSerialDetails destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            // A null source yields a completed task holding null, whatever
                            // destination was passed.
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                        {
                            destination = new PrdSerialDetails();
                        }

                        destination.Guid = source.Guid;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Modified = source.Modified;
                        destination.DetailGuid = source.DetailGuid;
                        destination.AsType = source.AsType;
                        destination.IsVorod = source.IsVorod;
                        destination.Ordinal = source.Ordinal;
                        destination.SanadDate = source.SanadDate;
                        destination.DepotGuid = source.DepotGuid;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // The check is on message text: errors with the cancellation or
                        // closed-connection wording become OperationCanceledException so callers
                        // treat them as cancellation, while any other wording is logged and
                        // rethrown unchanged.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }

            }

            /// <summary>
            /// Database-to-business copy mirroring the method above, with the same null-source and
            /// in-place update rules.
            /// </summary>
            public Task<PrdSerialDetailBusiness> MapAsync(string contextGuid, PrdSerialDetails source, PrdSerialDetailBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (var monitor = new JaegerMonitor())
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
                            // A new business object is built with the contextGuid passed to its
                            // constructor; a supplied destination keeps whatever it was built
                            // with.
                            destination = new PrdSerialDetailBusiness(contextGuid);
                        }

                        destination.Guid = source.Guid;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Modified = source.Modified;
                        destination.DetailGuid = source.DetailGuid;
                        destination.AsType = source.AsType;
                        destination.IsVorod = source.IsVorod;
                        destination.Ordinal = source.Ordinal;
                        destination.SanadDate = source.SanadDate;
                        destination.DepotGuid = source.DepotGuid;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // Same translation as the other direction: cancellation-like messages
                        // become OperationCanceledException, and everything else is logged before
                        // the rethrow.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }

            }

            /// <summary>
            /// List mapping is delegated to MapperUtilities, which receives the source, the
            /// contextGuid, this mapper, the destination list, the transaction name and the fixed
            /// value 20.
            /// </summary>
            public Task<List<PrdSerialDetails>> MapListAsync(string contextGuid, IEnumerable<PrdSerialDetailBusiness> source, List<PrdSerialDetails> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Same delegation for the database-to-business direction.
            /// </summary>
            public Task<List<PrdSerialDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSerialDetails> source, List<PrdSerialDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            #endregion
        }

    }
}
