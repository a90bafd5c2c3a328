using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace PacketParser.Entities.Department
{
    /// <summary>
    /// The lock record the licence server keeps for a lock serial (expiry, add-ons, customer), read
    /// from Url. With ignoreHttpExceptions a server that cannot be reached gives a warning and no
    /// record instead of an error; the callers treat a missing record as an expired lock.
    /// </summary>
    public partial class LkClient
    {
        public static async Task<ReturnedSaveFuncInfoWithValue<LKInfo>> GetLkAsync(long lkSerial, bool ignoreHttpExceptions)
            => Unwrap(await HttpHelpers.GetFromApi<LKInfo>(Url + lkSerial).ConfigureAwait(false), ignoreHttpExceptions);

        public static async Task<ReturnedSaveFuncInfoWithValue<WebLkInfo>> GetLkAsync(long lkSerial, bool ignoreHttpExceptions, CancellationToken token)
            => Unwrap(await HttpHelpers.GetFromApi<WebLkInfo>(Url + lkSerial, token).ConfigureAwait(false), ignoreHttpExceptions);

        private static ReturnedSaveFuncInfoWithValue<T> Unwrap<T>(ReturnedSaveFuncInfoWithValue<WebResponse<T>> res, bool ignoreHttpExceptions)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<T>();
            if (res.HasError && ignoreHttpExceptions)
            {
                ret.AddWarning(res.GetErrorMessage());
                return ret;
            }
            ret.AddReturnedValue(res);
            if (!res.HasError && res.value != null)
                ret.value = res.value.Data;
            return ret;
        }
    }
}
