/*
 * Declares the async contract for reading and storing software serials in the _Hozor, _Accounting
 * and _Scale variants, and for activating an accounting or attendance serial with an activation
 * code. Every call takes a cancellation token and answers through a ReturnedSaveFuncInfo wrapper,
 * carrying a typed value where a serial or package comes back.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.LkService;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface ISoftwareSerialService
    {
        Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_HozorAsync(
            string version,
            CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_AccountingAsync(
            string version,
            CancellationToken token);

        Task<ReturnedSaveFuncInfo> SetSoftwareSerial_HozorAsync(
            string value,
            CancellationToken token);

        /// <summary>
        /// The scale's serial, and the plain store of the accounting serial (an empty value clears it).
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_ScaleAsync(
            string version,
            CancellationToken token);
        Task<ReturnedSaveFuncInfo> SetSoftwareSerial_AccountingAsync(
            string value,
            CancellationToken token);

        /// <summary>
        /// The serial, its activation code and the package container list go in together, and the
        /// resulting accounting package returns inside the wrapper's value.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> SetAccountingSoftwareSerial(
            string softwareSerial,
            string activationCode,
            List<PackageContainer> packages,
            CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<AttendancePackageClass>> SetAttendanceSoftwareSerialAsync(
            string softwareSerial,
            string activationCode,
            CancellationToken token);

    }
}
