using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.LkService;

namespace PacketParser.Entities.Department
{
    /// <summary>
    /// Online activation: the licence server answers the lock and software serials of the model with the
    /// activation code, the level and the package codes (or a validation message), posted to LK. No
    /// licence server is on this machine; a failed request is returned as an error and nothing is made.
    /// </summary>
    public partial class LkClient
    {
        public static async Task<ReturnedSaveFuncInfoWithValue<AccountingActivationCode>> AccountingActivationCodeAsync(LkActivationCodeModel model, CancellationToken token)
            => Unwrap(await HttpHelpers.PostToApi<AccountingActivationCode, LkActivationCodeModel>(model, LK + "AccountingActivationCode").ConfigureAwait(false), false);

        public static async Task<ReturnedSaveFuncInfoWithValue<AttendanceActivationCode>> AttendanceActivationCodeAsync(LkActivationCodeModel model, CancellationToken token)
            => Unwrap(await HttpHelpers.PostToApi<AttendanceActivationCode, LkActivationCodeModel>(model, LK + "AttendanceActivationCode").ConfigureAwait(false), false);
    }
}
