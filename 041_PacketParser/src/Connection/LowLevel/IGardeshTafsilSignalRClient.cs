/*
 * Lists WebGardeshTafsili rows by filter and system; unlike the other clients here, tranName comes
 * before the token, so positional callers must follow this order.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface IGardeshTafsilSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebGardeshTafsili>>> GetAllAsync(
            GardeshTafsiliFilter filter, EnSystem system, string tranName, CancellationToken token);
    }
}
