using EntityCache.Business.Crm;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Crm
{
    /// <summary>
    /// The Guid-keyed members of EntityCache's call log interface. The call log table is keyed by the
    /// call's Uuid (DeleteGuidFromCallingLogAndDetaile dropped its Guid), so a call is read by
    /// GetAsync(uuid), listed by GetAllAsync, and sent by GetAllNotSentAsync(count); reads by Guid are
    /// refused, writes by Guid return an error, and the Guid list of unsent rows is empty.
    /// </summary>
    internal abstract partial class CallingLogPersistenceRepositoryBase
    {
        private static NotSupportedException KeyedByUuid() => new NotSupportedException("CallingLog is keyed by Uuid");
        private static Task<ReturnedSaveFuncInfo> KeyedByUuidResult() => Task.FromResult(new ReturnedSaveFuncInfo().AddError("CallingLog is keyed by Uuid"));

        public Task<CallingLogBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) => throw KeyedByUuid();
        public CallingLogBusiness Get(Guid guid, CancellationToken token, string tranName = null) => throw KeyedByUuid();
        public Task<CallingLogBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null) => throw KeyedByUuid();

        /// <summary>
        /// Every stored call; the log has no status column, so the status argument selects nothing.
        /// </summary>
        public Task<IEnumerable<CallingLogBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
            => GetAllAsync(token, tranName);

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null) => KeyedByUuidResult();
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeyedByUuidResult();
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeyedByUuidResult();

        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "") => Task.FromResult(new List<Guid>());
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "") => KeyedByUuidResult();
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "") => KeyedByUuidResult();
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "") => KeyedByUuidResult();
    }
}
