/*
 * Copies one account log business object onto another of the same type, field by field. It also
 * exposes a shared instance and a list form. MapAsync never awaits anything: it fills the target
 * in place and wraps it in a completed task, so it fits the async mapper interface without extra
 * work.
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
    public class AccountLogMapper : IItemAsyncMapper<AccountLogBusiness, AccountLogBusiness>
    {
        public static AccountLogMapper Instance { get; private set; } = new AccountLogMapper();

        /// <summary>
        /// A null source gives a null result even when a destination was passed in. Otherwise the
        /// given destination is reused, or a new one is built for contextGuid. The token and
        /// tranName arguments are not read.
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
                if (destination == null)
                {
                    destination = new AccountLogBusiness(contextGuid);
                }
                // ContextGuid comes from the argument, not the source, so a copied log always
                // belongs to the caller's context.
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
                // The exception is logged with an empty message and then rethrown with a bare
                // throw, so the caller still sees the original stack trace.
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// The list form passes this mapper to MapperUtilities.MapListAsync as the per-item mapper.
        /// The token is not passed along.
        /// </summary>
        public Task<List<AccountLogBusiness>> MapListAsync(string contextGuid, IEnumerable<AccountLogBusiness> source, List<AccountLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
