/*
 * Converts AccountLog records both ways between the business object and the persistence entity.
 * Each direction returns null for a null source. Otherwise it fills the destination the caller
 * passed in, or creates a new one, and copies the same eleven fields: Guid, MoeinGuid, TafsilGuid,
 * Date, NewAccount, OldAccount, DebuggerInfo, Action, Modified, AsGuid and AsType. The business
 * side is also stamped with the context guid given to the call. Errors in either direction are
 * logged but not thrown, so the caller gets back whatever destination object existed when the
 * failure happened.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.Coding;
using EntityCache.Entities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Persistence;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding
{
    internal class AccountLogPersistenceRepository : JallaLio.Persistence.PersistenceRepository<AccountLogBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountLog>, IAccountLogRepository
    {
        #region Mapping
        /// <summary>
        /// One instance implements both mapping interfaces, so it serves reads and writes. The two
        /// MapAsync overloads differ only in their parameter types.
        /// </summary>
        private class mapper : IItemAsyncMapper<AccountLogBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountLog>,
                               IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountLog, AccountLogBusiness>
        {
            /// <summary>
            /// Business to entity. The work runs synchronously and the result is wrapped in a
            /// completed task, so awaiting it never yields.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountLog> MapAsync(string contextGuid, AccountLogBusiness source,
                SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountLog destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // Null is returned even when a destination was passed in, and that object
                        // is left untouched.
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountLog();
                    }
                    // On a reused destination only these properties are overwritten; every other
                    // property keeps its current value.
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
                catch (Exception exp)
                {
                    // The exception is not rethrown, so the method returns normally with a
                    // possibly partial destination. For example, if reading Action threw, Guid
                    // through DebuggerInfo would already be copied and Action, Modified, AsGuid
                    // and AsType would not.
                    WebErrorLog.Instance.StartLog(exp);
                }
                return Task.FromResult(destination);
            }

            #region Map Entity

            /// <summary>
            /// Entity to business. Like the opposite direction, it completes synchronously inside a
            /// finished task.
            /// </summary>
            public Task<AccountLogBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountLog source,
                AccountLogBusiness destination = default, string tranName = "", CancellationToken token = default)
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
                        // A new business object receives contextGuid through its constructor, and
                        // it is assigned again just below.
                        destination = new AccountLogBusiness(contextGuid);
                    }
                    // This is also set on a destination the caller supplied, so a reused object is
                    // moved into the calling context.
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
                catch (Exception exp)
                {
                    // Swallowed here as well: the caller cannot tell a failed copy from a finished
                    // one by the return value.
                    WebErrorLog.Instance.StartLog(exp);
                }
                return Task.FromResult(destination);
            }

            #endregion
        }
        #endregion

    }
}
