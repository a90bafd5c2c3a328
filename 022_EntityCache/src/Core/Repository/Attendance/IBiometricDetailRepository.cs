using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;

namespace EntityCache.Core.Repository.Attendance
{
    /// <summary>
    /// The enrolment lines (finger, face, card...) of a biometric record: saved and removed by the record's Guid,
    /// and loaded into the record itself.
    /// </summary>
    public interface IBiometricDetailRepository : IPersistenceMasterRepository<BiometricDetailBusiness>
    {
        Task GetAllAsync(BiometricBusiness master, CancellationToken token, string tranName);
    }
}
