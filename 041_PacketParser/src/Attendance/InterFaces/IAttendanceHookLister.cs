/*
 * Returns the WebLogonPersonelCompact records not yet acknowledged as an IEnumerable, with a token
 * to cancel the read.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Attendance;


namespace PacketParser.Attendance.InterFaces
{
    /// <summary>
    /// لیست را از دیتابیس میگیرد
    /// </summary>
    public interface IAttendanceHookLister
    {
        Task<IEnumerable<WebLogonPersonelCompact>> GetAllNotAcknowledged(CancellationToken token);
    }
}
