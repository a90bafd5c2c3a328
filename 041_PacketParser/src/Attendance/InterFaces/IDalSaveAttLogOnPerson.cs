/*
 * Saves one WebAttLogOnPerson under a context identified by a string guid and returns the save
 * outcome; cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;

namespace PacketParser.Attendance.InterFaces
{
    public interface IDalSaveAttLogOnPerson
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, WebAttLogOnPerson logonPersonel, CancellationToken token);
    }
}
