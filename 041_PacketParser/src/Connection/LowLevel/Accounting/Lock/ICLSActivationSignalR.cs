/*
 * SignalR client contract for reading and writing licence state: client net number, active date,
 * application and attendance levels, LK serial and per-module activation codes. No method takes a
 * CancellationToken, and results come back wrapped in save-result types.
 */
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface ICLSActivationSignalR : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<string>> GetClientNetNumberAsync(Package package);
        Task<ReturnedSaveFuncInfo> SetActiveDateAsync(System.DateTime value, Package package);
        /// <summary>
        /// ApplicationTypeAsync takes only an ignoreHttpExceptions flag. SourceTypeAsync instead
        /// asks for the level from an explicit software serial, hardware serial and activation
        /// code.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> ApplicationTypeAsync(bool ignoreHttpExceptions);
        Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> SourceTypeAsync(string SoftwareSerial, string HardwareSerial, string ActivationCode);

        Task<ReturnedSaveFuncInfoWithValue<LevelHozor>> ApplicationHozorTypeAsync(bool ignoreHttpExceptions);

        Task<ReturnedSaveFuncInfoWithValue<string>> RemoveScaleNoAndDaysAsync(string ActivationCode);
        Task<ReturnedSaveFuncInfoWithValue<string>> RemoveDaysAsync(string activationCode, Package package);
        /// <summary>
        /// The LK serial travels as a long, whereas GetClientNetNumberAsync returns its number as a
        /// string.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<long>> GetLKSerialAsync(Package package);
        Task<ReturnedSaveFuncInfo> SetLKSerialAsync(Package package, long value, bool ignoreHttpExceptions);
        /// <summary>
        /// The getters here take no Package. Among the setters, the accounting, caller ID and
        /// Hoghogh ones take a Package, while the Tolid, BarCode, Scale and Special ones do not.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingActivationCodeAsync();
        Task<ReturnedSaveFuncInfo> SetAccountingActivationCodeAsync(string value, Package package);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetTolidActivationCodeAsync();
        Task<ReturnedSaveFuncInfo> SetTolidActivationCodeAsync(string value);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetBarCodeActivationCodeAsync();
        Task<ReturnedSaveFuncInfo> SetBarCodeActivationCodeAsync(string value);
        Task<ReturnedSaveFuncInfoWithValue<string>> GetScaleActivationCodeAsync();
        Task<ReturnedSaveFuncInfo> SetScaleActivationCodeAsync(string value);
        Task<ReturnedSaveFuncInfo> SetCallerIDActivationCodeAsync(string value, Package package);

        Task<ReturnedSaveFuncInfoWithValue<string>> GetSpecialActivationCodeAsync();
        Task<ReturnedSaveFuncInfo> SetSpecialActivationCodeAsync(string value);
        Task<ReturnedSaveFuncInfo> SetHoghoghActivationCodeAsync(string value, Package package);

    }

}
