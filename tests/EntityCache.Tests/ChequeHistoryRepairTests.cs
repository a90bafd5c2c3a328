using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The transfer of received-cheque operations (clsChequeMOperation.TransferAsync) hands each
    /// cheque's history to ChequeMOperationBusiness.SaveRangeAsync, which repairs and checks it and
    /// then replays it from a reset cheque. The local store does not do that reset
    /// (ForceUpdateChecqueStatusAsync is SQL Server's), so here the save ends there.
    /// </summary>
    public class ChequeHistoryRepairTests
    {
        [Fact]
        public async Task HistoryWhoseEveryRefusalWasLeftReachesTheReplayAsItIs()
        {
            var cache = await LocalStore.OpenAsync();
            var cheque = new ReceptionCheckBusiness(cache.ContextGuid) { Status = ENUMCheck.WaitToDeliverySepordnToOther };
            Assert.False((await cheque.SaveAsync(EnSystem.Reception)).HasError);
            var start = new DateTime(2024, 3, 1, 10, 0, 0);
            var states = new[] { ENUMCheck.None, ENUMCheck.WaitToDeliverySepordnToOther, ENUMCheck.Refused_WaitToAccept,
                ENUMCheck.WaitToDeliverySepordnToOther, ENUMCheck.Refused_WaitToAccept, ENUMCheck.WaitToDeliverySepordnToOther };
            var lst = Enumerable.Range(1, states.Length - 1).Select(i => new ChequeMOperationVersion5
            {
                Guid = Guid.NewGuid(), ChequeGuid = cheque.Guid, Ordinal = (short)i, DateM = start.AddMinutes(i),
                OldState = states[i - 1], NewState = states[i],
            }).ToList();

            var res = await ChequeMOperationBusiness.SaveRangeAsync(cache.ContextGuid, lst, EnSystem.Sepidar, default);

            Assert.Equal(new[] { new NotSupportedException().Message }, res.ErrorList);
            Assert.Equal(states.Zip(states.Skip(1)).Select((s, i) => (i + 1, s.First, s.Second)),
                lst.Select(q => ((int)q.Ordinal, q.OldState, q.NewState)));
        }
    }
}
