/*
 * Acknowledges one record by Guid and reports success as a bool; cancellable by token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Attendance.InterFaces
{
    public interface IAttendanceHookAcker
    {
        Task<bool> Acknowledge(Guid guid, CancellationToken token);
    }
}
