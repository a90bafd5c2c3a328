/*
 * Maps an account log business object onto another of the same type by plain property copies. The
 * work is synchronous, and the result goes back as an already-completed task. A single shared
 * instance serves both the single-item and list entry points. The list entry point forwards to
 * MapperUtilities.MapListAsync with this mapper handling each item.
 */
using EntityCache.Business.Accounting.Coding;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Coding
{
    public class AccountLogMapper : IItemAsyncMapper
        <AccountLogBusiness, AccountLogBusiness>
    {
        public static AccountLogMapper Instance { get; private set; } = new AccountLogMapper();

        /// <summary>
        /// If source is null, the result is null whatever destination was given. If only
        /// destination is null, a new AccountLogBusiness is created for contextGuid. The
        /// cancellation token and transaction name play no part here.
        /// </summary>
        public Task<AccountLogBusiness> MapAsync(string contextGuid, AccountLogBusiness source, AccountLogBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new AccountLogBusiness(contextGuid);
                }

                // Every field is overwritten from source except ContextGuid, which always takes
                // the caller's contextGuid. Reusing a destination from another context therefore
                // moves it into this one.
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
                destination.AsType = source.AsType;
                destination.AsGuid = source.AsGuid;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                // Any failure during copying is logged and then rethrown unchanged, so callers
                // still have to handle it.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Each element goes through this mapper's MapAsync by way of MapperUtilities. The
        /// cancellation token is not part of that call.
        /// </summary>
        public Task<List<AccountLogBusiness>> MapListAsync(string contextGuid, IEnumerable<AccountLogBusiness> source, List<AccountLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
