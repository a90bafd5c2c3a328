using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class ExecuteGardeshTafsiliBusiness : ExecuteQueryBusiness
    {
        public ExecuteGardeshTafsiliBusiness(string contextGuid) : base(contextGuid)
        {
        }


        /// <summary>
        /// Any failure reported by the query round trip is returned as messages on the result;
        /// Value stays unset in that case.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsilBusiness>>> GetGardehHesabAsync(string contextGuid, GardeshTafsiliFilter filter, EnSystem system, CancellationToken token, int timeOutMiliSeconds = 30000)
        {
            var SaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsilBusiness>>(EnHasError.No);

            var executeQueryRequestEventArgs = GardeshTafsiliFilter.GetPacket(filter);
            var result = await GetQueryResponseAsync(contextGuid, executeQueryRequestEventArgs, token, timeOutMiliSeconds);

            if (result.Messages.HasError)
                return SaveFuncInfoWithValue.CloneMessage(result.Messages);

            // Cast throws if the response holds an item of another type; that exception is not
            // caught here.
            var lstGardeshTafsil = result.Response.Cast<GardeshTafsilBusiness>().ToList();
            // All SetPrdAsync calls run concurrently and must all finish before ordering, so every
            // item is complete when returned.
            await Task.WhenAll(lstGardeshTafsil.Select(p => p.SetPrdAsync(system)));

            // Ordering is deferred: the returned sequence sorts highest RowIndex first each time
            // it is enumerated.
            SaveFuncInfoWithValue.Value = lstGardeshTafsil.OrderByDescending(p => p.RowIndex);

            return SaveFuncInfoWithValue;
        }
    }
}
