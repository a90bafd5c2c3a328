/*
 * Declares the attendance department repository on ISyncRepository and IEditableDelivery, with a
 * lookup by name.
 */
using EntityCache.Business.Attendance;
using PacketParser.Entities.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Attendance
{
    public interface IAttDepartmentRepository:ISyncRepository<AttDepartmentBusiness>,IEditableDelivery
    {
        Task<AttDepartmentBusiness> GetAsync(string name, CancellationToken token, string tranName=null);
    }
}
