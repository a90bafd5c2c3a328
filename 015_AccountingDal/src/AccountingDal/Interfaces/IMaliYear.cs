/*
 * Runs one asynchronous initialization from an InitializerObject filter, cancellable through a
 * token.
 */
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.Interfaces
{
    public interface IMaliYear
    {
        Task<ReturnedSaveFuncInfo> InitAsync(InitializerObject filter, CancellationToken token);
    }
}
