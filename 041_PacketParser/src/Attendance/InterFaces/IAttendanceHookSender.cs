/*
 * Sends one WebLogonPersonelCompact record and returns true or false for the outcome; cancellable
 * by token.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Attendance;

namespace PacketParser.Attendance.InterFaces
{
    public interface IAttendanceHookSender
    {
        Task<bool> Send (WebLogonPersonelCompact personel,CancellationToken token);
    }
}
