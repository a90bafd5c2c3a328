/*
 * Produces licence activation codes asynchronously, each returned as a string inside a save
 * result. The accounting tiers (Sade, Motevaset, Pishrafte, Jame, Educational, Special) and
 * renewal share one parameter list: serials, an AccountingPackage, days, client net number and
 * expiry date. Attendance codes come either from one method that takes the level as a short or
 * from per-level methods; Level4 and Level5 add an extra device count. Every method takes a
 * CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface IActivationCodeService
    {
        /// <summary>
        /// This is the only method that takes just an existing code string, with no serials or
        /// package.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<string>> ReturnActiveCodeAsync(string activationCode, CancellationToken token);
        /// <summary>
        /// days and clientNetNumber are shorts, so values above 32767 cannot be passed. expiredDate
        /// travels as a separate field next to days.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSadeActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingMotevasetActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingPishrafteActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingJameActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingEducationalActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSpecialActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        /// <summary>
        /// Renewal uses the accounting parameter list, so it takes an AccountingPackage, not a
        /// HozoorPackage.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetTamdidActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        /// <summary>
        /// Here the level is a short argument, while the Level1 to Level5 methods below fix it by
        /// name. The short type does not limit the level to 1 through 5.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAttendanceActivationCodeAsync(short level, string softwareSerial, string lkSerial, HozoorPackage pack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel1(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel2(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel3(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        /// <summary>
        /// Only Level4 and Level5 take extraDeviceCount. It sits after lkSerial and before the
        /// package, so positional callers must keep that order.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel4(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel5(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
        /// <summary>
        /// The code of an add-on package (aghsat, barcode, scale, caller id, tax...), asked of the
        /// licence service by package name with the same fields as the accounting tiers.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetPackageActivationCodeAsync(Package package, string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, System.DateTime expiredDate, CancellationToken token);
    }
}
