/*
 * Lists status report rows; both filters are optional, a nullable Document type and a nullable
 * status.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ISanadStatusReportSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebSanadStatusReport>>> GetAllAsync(
            Document? asType, bool? status, CancellationToken token, string tranName);
    }
}
