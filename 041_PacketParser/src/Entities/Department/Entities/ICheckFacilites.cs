/*
 * Contract for a cancellable asynchronous check on a number, returning a bool inside a save-result
 * wrapper.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace PacketParser.Entities.Department.Entities
{
    public interface ICheckFacilites
    {
        Task<ReturnedSaveFuncInfoWithValue<bool>> ChackFacilites(long number, CancellationToken token);
    }
}
