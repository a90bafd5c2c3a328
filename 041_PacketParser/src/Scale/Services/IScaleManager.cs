/*
 * Declares an async Start taking a cancellation token and two synchronous calls that force receipt
 * reads and memory writes.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Scale.Services
{
    public interface IScaleManager
    {
        Task Start(CancellationToken token);
        void Force2ReadReceipt();
        void Force2WriteMemories();
    }
}
