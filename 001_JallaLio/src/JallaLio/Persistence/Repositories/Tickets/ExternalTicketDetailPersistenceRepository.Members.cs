using EntityCache.Business.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    /// <summary>
    /// ITicketDetRepository's remaining members for the ticket lines the server's ticket service keeps
    /// (TicketDetailClient). The service takes lines one by one and lists ticket reports; it reads no line
    /// back by its Guid or its ticket, so those reads are refused; it has no delete, so removals are
    /// refused with an error; sending and delivery state is the service's own, so there is nothing
    /// waiting to be sent here and nothing to record.
    /// </summary>
    partial class ExternalTicketDetailPersistenceRepository
    {
        private static NotSupportedException NoLineRead() => new NotSupportedException("سرویس تیکت سرور خواندن ردیف تیکت را نمی پذیرد");

        public Task<TicketDetBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) => throw NoLineRead();
        public TicketDetBusiness Get(Guid guid, CancellationToken token, string tranName = null) => throw NoLineRead();
        public Task<TicketDetBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null) => throw NoLineRead();
        public Task<IEnumerable<TicketDetBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName) => throw NoLineRead();
        public Task<IEnumerable<TicketDetBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName = null) => throw NoLineRead();
        public Task<IEnumerable<TicketDetBusiness>> GetAllAsync(CancellationToken token, string tranName = null) => throw NoLineRead();
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null) => throw NoLineRead();

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TicketDetBusiness> items, short tryCount, CancellationToken token, string tranName = null)
        {
            var res = new ReturnedSaveFuncInfo();
            foreach (var item in items ?? Enumerable.Empty<TicketDetBusiness>())
            {
                if (item == null) continue;
                res.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            }
            return res;
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null)
            => Task.FromResult(new ReturnedSaveFuncInfo().AddError("سرویس تیکت سرور حذف ردیف تیکت را نمی پذیرد"));

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
            => RemoveAsync(Guid.Empty, tryCount, token, tranName);

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
            => RemoveAsync(Guid.Empty, tryCount, token, tranName);

        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "")
            => Task.FromResult(new List<Guid>());

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());
    }
}
