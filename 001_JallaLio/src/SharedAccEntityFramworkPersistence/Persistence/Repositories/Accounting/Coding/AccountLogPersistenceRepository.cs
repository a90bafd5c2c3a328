/*
 * Persists account log entries through the shared base repository and supplies it with a private
 * two-way mapper between the business type and the database entity. Both MapFromDatabase and
 * MapToDatabase return the same mapper instance, which copies a fixed set of fields either way.
 * The repository reports to the base class that entries have a modified value but no status.
 * Dispose clears the mapper before disposing the base, and any exception there is logged rather
 * than thrown.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Coding;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding
{
    internal class AccountLogPersistenceRepository : PersistenceRepository<AccountLogBusiness, AccountLog>, IAccountLogRepository
    {
        /// <summary>
        /// One instance serves both directions because the class implements both mapper interfaces;
        /// after Dispose it is null, so both mapping properties then return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public AccountLogPersistenceRepository(ContextHolder db)
        : base(db)
        {
        }

        /// <summary>
        /// Makes Dispose idempotent: a second call returns before touching the mapper or calling
        /// base.Dispose again.
        /// </summary>
        private bool _isDisposed;

        public override IItemAsyncMapper<AccountLog, AccountLogBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<AccountLogBusiness, AccountLog> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override bool HasStatus
        {
            get
            {
                return false;
            }
        }

        public override bool HasModified
        {
            get
            {
                // Matches the mapper, which copies Modified in both directions.
                return true;
            }
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // The flag is set before base.Dispose, so if the base throws, the exception is
                // logged and later calls still return early.
                _isDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Mapping is synchronous and wrapped in completed tasks; tranName and token are ignored by
        /// the single-item methods.
        /// </summary>
        private class mapper : IItemAsyncMapper<AccountLogBusiness, AccountLog>, IItemAsyncMapper<AccountLog, AccountLogBusiness>
        {
            public Task<AccountLog> MapAsync(string contextGuid, AccountLogBusiness source, AccountLog destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result even when the caller passed a destination
                    // to fill.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else
                    {
                        // A supplied destination is updated in place; otherwise a new entity is
                        // created.
                        if (destination == null)
                            destination = new AccountLog();

                        destination.Guid = source.Guid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.Date = source.Date;
                        destination.NewAccount = source.NewAccount;
                        destination.OldAccount = source.OldAccount;
                        destination.DebuggerInfo = source.DebuggerInfo;
                        destination.Action = source.Action;
                        destination.Modified = source.Modified;
                        destination.AsGuid = source.AsGuid;
                        destination.AsType = source.AsType;
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the partly filled destination is still returned, so callers
                    // get no faulted task.
                    WebErrorLog.Instance.StartLog(ex);
                }

                return Task.FromResult(destination);
            }

            public Task<AccountLogBusiness> MapAsync(string contextGuid, AccountLog source, AccountLogBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else
                    {
                        // The context is assigned again below so a caller-supplied destination
                        // also takes this call's contextGuid.
                        if (destination == null)
                            destination = new AccountLogBusiness(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.Date = source.Date;
                        destination.NewAccount = source.NewAccount;
                        destination.OldAccount = source.OldAccount;
                        destination.DebuggerInfo = source.DebuggerInfo;
                        destination.Action = source.Action;
                        destination.Modified = source.Modified;
                        destination.AsGuid = source.AsGuid;
                        destination.AsType = source.AsType;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }

                return Task.FromResult(destination);
            }

            public Task<List<AccountLog>> MapListAsync(string contextGuid, IEnumerable<AccountLogBusiness> source, List<AccountLog> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast selects the business-to-entity mapper, since this class implements both
                // directions and the item mapping would otherwise be ambiguous; the token is not
                // passed on.
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<AccountLogBusiness, AccountLog>)this, destination, tranName, 20);
            }

            public Task<List<AccountLogBusiness>> MapListAsync(string contextGuid, IEnumerable<AccountLog> source, List<AccountLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation in the entity-to-business direction, where each item gets the
                // contextGuid through the single-item method above.
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<AccountLog, AccountLogBusiness>)this, destination, tranName, 20);
            }
        }
    }
}
