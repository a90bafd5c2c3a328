using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.View.Shift;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    public partial class GharardadNew
    {
        /// <summary>The contract's shift as the sport club shows it (its package kind and sessions).</summary>
        public Task<ShiftViewModel> GetShiftViewModelAsync(CancellationToken token = default) =>
            ShiftViewModel.GetAsync(ContextGuid, ShiftId, token);
    }
}
