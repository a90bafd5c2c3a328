/*
 * Reads a department's WebLinkGenerator by depId and saves an item whole, reporting through
 * ReturnedSaveFuncInfo.
 */
using PacketParser.Entities;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalLinkGenerator
    {
        Task<WebLinkGenerator> GetAsync(short depId);
        Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(WebLinkGenerator item);

    }
}
