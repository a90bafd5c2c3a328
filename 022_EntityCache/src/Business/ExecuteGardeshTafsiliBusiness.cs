/*
 * Runs the GardeshTafsili query for a filter and turns the reply into business rows. The filter
 * becomes a request packet, which GetQueryResponseAsync sends and waits on. The reply's JSON is
 * mapped to business objects, and each object then runs SetPrdAsync for the given system. The list
 * comes back ordered by descending row index.
 */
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


        internal static async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsilBusiness>>> GetGardehHesabAsync(string contextGuid, GardeshTafsiliFilter filter, EnSystem system, CancellationToken token, int timeOutMiliSeconds = 30000)
        {
            var SaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsilBusiness>>();

            var executeQueryRequestEventArgs = GardeshTafsiliFilter.GetPacket(filter);
            var result = await GetQueryResponseAsync(contextGuid, executeQueryRequestEventArgs, token, timeOutMiliSeconds);

            // On an error reply, the messages are returned with no value, and mapping and
            // SetPrdAsync are skipped.
            if (result.Messages.HasError)
                return SaveFuncInfoWithValue.AddReturnedValue(result.Messages);

            // The answer is the JSON list of compact rows the accounting side sends; an empty
            // answer gives an empty list.
            var lstGardeshTafsil = await Mapping.BusinessMappers.GardeshTafsilMapper.Instance.MapListAsync(contextGuid, PacketParser.Json.FromJson<List<WebGardeshTafsiliCompact>>(result.JsonResult) ?? new List<WebGardeshTafsiliCompact>(), new List<GardeshTafsilBusiness>());
            // The SetPrdAsync calls for all rows run at the same time, and every one of them must
            // finish before the list is ordered.
            await Task.WhenAll(lstGardeshTafsil.Select(p => p.SetPrdAsync(system)));

            // OrderByDescending is lazy, so the sort runs only when the caller enumerates value.
            // For example, row indexes 1, 3, 2 come out as 3, 2, 1.
            SaveFuncInfoWithValue.value = lstGardeshTafsil.OrderByDescending(p => p.RowIndex);

            return SaveFuncInfoWithValue;
        }
    }
}
