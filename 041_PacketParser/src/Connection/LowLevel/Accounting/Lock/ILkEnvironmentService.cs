/*
 * Reads and writes the licence environment asynchronously: the whole WebLkInfo, its serial,
 * per-package LockInformation and serial number. It can also clear a package's activation codes.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface ILkEnvironmentService
    {
        Task<ReturnedSaveFuncInfoWithValue<WebLkInfo>> GetLkInfoAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfo> SetLkInfoAsync(WebLkInfo lk, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<long>> GetLkSerialAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<LockInformation>> GetLockInformationAsync(Package package, CancellationToken token);
        Task<ReturnedSaveFuncInfo> SetLockInformationAsync(LockInformation lk, Package package, CancellationToken token);
        Task<ReturnedSaveFuncInfo> CleanActivationCodesAsync(Package package, CancellationToken token);
        /// <summary>
        /// SetLkSerialAsync sets one serial with no package, while SetSerialNumberAsync sets a
        /// serial per package. The two are separate calls.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetLkSerialAsync(long value, CancellationToken token);
        Task<ReturnedSaveFuncInfo> SetSerialNumberAsync(long value, Package package, CancellationToken token);
    }
}
