/*
 * Contract that writes one server log line with IP, part, sub-part and description; tryCount
 * defaults to 10.
 */
using System.Threading.Tasks;
using System.Threading;
using PacketParser.BusinessLayer;
namespace Server.Core
{
    public interface IServerLog
    {
        Task<ReturnedSaveFuncInfo> InsertLogAsync(string ip, short part, short subPart, string description, CancellationToken token, short tryCount = 10);
    }
}
