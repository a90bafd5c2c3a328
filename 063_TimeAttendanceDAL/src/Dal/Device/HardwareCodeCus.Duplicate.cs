using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.Device
{
    public partial class HardwareCodeCus
    {
        /// <summary>
        /// The codes that stand more than once on the same device (the real-time save can tie such a code to no one
        /// person); every entry of each repeated code, which the rebuild reports.
        /// </summary>
        public static async Task<List<HardwareCodeCus>> GetDuplicateAsync(string contextGuid, CancellationToken token = default) =>
            (await GetAllAsync(contextGuid, token)).GroupBy(c => new { c.DeviceId, c.HardwareCode })
                .Where(g => g.Count() > 1).SelectMany(g => g).ToList();
    }
}
