/*
 * Contract for saving a department's list of attendance departments in one cancellable call that
 * returns SaveResponse values.
 */
using PacketParser.Entities.Attendance;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using System.Threading;

namespace Server.Core.Attendance
{
    public interface IDalAttDepartment
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, List<WebAttDepartment> lst, CancellationToken token);
    }
}
