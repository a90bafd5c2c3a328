/*
 * Builds and saves a log record of a biometric write sent to an attendance device.
 * GenerateAndSaveLogAsync copies identifiers from a BioWriteDeviceBusiness and looks up the
 * biometric record, its person and the device to get display names. It then picks a description
 * from the result and message type and calls the private SaveAsync. SaveAsync runs under a
 * class-wide semaphore, opens its own transaction when no transaction name is given, and hands the
 * record to the context's cached repository. GetAllAsync reads records back through that same
 * repository.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using PacketParser.Filters.Attendance;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Attendance
{
    public class BioWriteDeviceLogBusiness : IBioWriteDeviceLog, PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid Guid { get; set; }
        /// <summary>
        /// Marked obsolete with error set to true, so any code that reads or writes this property
        /// fails to compile.
        /// </summary>
        [Obsolete("", true)]
        public bool Status { get; set; }
        /// <summary>
        /// Starts as the construction time, and GenerateAndSaveLogAsync overwrites it with its own
        /// timestamp.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        public Guid DeviceGuid { get; set; }
        public Guid? BioGuid { get; set; }
        public int HardwareCode { get; set; }
        public string HardwareName { get; set; }
        public ReturnedState Result { get; set; }
        public Guid? UserGuid { get; set; }
        public BiometricBusiness BioInfo { get; set; }
        public string ContextGuid { get; set; }

        public BioWriteDeviceLogBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Returns models rather than business objects, and passes the filter, token and
        /// transaction name unchanged to the context's repository.
        /// </summary>
        public static Task<IEnumerable<PacketParser.BusinessLayer.Models.Attendance.BioWriteDeviceLogModel>> GetAllAsync(string contextGuid, BioWriteDeviceLogFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioWriteDeviceLog.GetAllAsync(filter, token, tranName);
        }


        /// <summary>
        /// Failures from the lookups or the save are logged and added to the returned info instead
        /// of being thrown. Because SaveAsync rethrows, its errors also end up here. A null data
        /// argument returns null rather than an empty info.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> GenerateAndSaveLogAsync(string contextGuid, BioWriteDeviceBusiness data, ReturnedState result, string userDesc, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (data is null)
                {
                    return null;
                }

                BioWriteDeviceLogBusiness item = new BioWriteDeviceLogBusiness(contextGuid)
                {
                    BioGuid = data.BioGuid,
                    ContextGuid = contextGuid,
                    DateM = DateTime.Now,
                    DeviceGuid = data.DeviceGuid,
                    Guid = Guid.NewGuid(),
                    HardwareCode = data.HardwareCode,
                    HardwareName = data.HarwareName,
                    Modified = DateTime.Now,
                    Result = result,
                    UserGuid = data.UserGuid,
                };
                // These stay empty when no biometric record, person or device is named. A lookup
                // that returns null sets them to null, which interpolates as empty text.
                string personName = "";
                string deviceName = "";

                // /// اگر سری بیومتریک مشخص شده بود
                if ((data?.BioGuid ?? Guid.Empty) != Guid.Empty)
                {
                    // Loading BioInfo here means SaveAsync skips its own lookup, since it only
                    // fetches when BioInfo is still null.
                    item.BioInfo = await BiometricBusiness.GetAsync(contextGuid, data.BioGuid, token, tranName).ConfigureAwait(false);

                    // /// اگر کاربر معرفی شده بود
                    if ((item?.BioInfo?.PersonGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        var emp = await AttPersonBusiness.GetAsync(contextGuid, (Guid)item.BioInfo.PersonGuid, token, tranName).ConfigureAwait(false);
                        personName = emp?.FullName;
                    }
                }

                // /// اگر دستگاه مشخص شده بود

                if (item.DeviceGuid != Guid.Empty)
                {
                    var dev = await DeviceInfoBusiness.GetAsync(contextGuid, item.DeviceGuid, token, tranName).ConfigureAwait(false);
                    deviceName = (dev?.DeviceName);
                }

                // At most one of the six result and message-type pairs below can match. For any
                // other pair, Description stays null.
                if(result == ReturnedState.Success && data.MessageType == EnDeviceMessageType.UserInfo)
                {
                    item.Description = $"ارسال {personName} به دستگاه {deviceName}";
                }

                if (result == ReturnedState.Success && data.MessageType == EnDeviceMessageType.EmptyBufferRequest)
                {
                    item.Description = $"ارسال دستور تخلیه حافظه {item.HardwareCode} متعلق به {personName} در دستگاه {deviceName}";
                }

                if(result == ReturnedState.Answered && data.MessageType == EnDeviceMessageType.UserInfo)
                {
                    item.Description = $"تحویل موفق {personName} به دستگاه {deviceName}";
                }
                if(result == ReturnedState.Answered && data.MessageType == EnDeviceMessageType.EmptyBufferRequest)
                {
                    item.Description = $"تخلیه موفق حافظه {item.HardwareCode} متعلق به {item.HardwareName} در دستگاه {deviceName}";
                }

                if (result == ReturnedState.Failed && data.MessageType == EnDeviceMessageType.UserInfo)
                {
                    item.Description = $"تحویل ناموفق {personName} به دستگاه {deviceName}";
                }
                if (result == ReturnedState.Failed && data.MessageType == EnDeviceMessageType.EmptyBufferRequest)
                {
                    item.Description = $"تخلیه ناموفق حافظه {item.HardwareCode} متعلق به {item.HardwareName} در دستگاه {deviceName}";
                }


                // The user text goes on a new line. When no pair matched, concatenating null
                // yields just the line break, a space and the user text.
                if (!string.IsNullOrEmpty(userDesc))
                {
                    item.Description += "\r\n " + userDesc;
                }

                res.AddReturnedValue(await item.SaveAsync(token, tranName).ConfigureAwait(false));


            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// The semaphore is static with a count of one, so saves from every instance of this class
        /// share one guard.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        private async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, string tranName = "")
        {
            // An empty transaction name means this method owns the transaction: it makes a unique
            // name, begins the transaction and settles it in finally.
            var autoTran = (string.IsNullOrEmpty(tranName));
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();

            using (new JaegerMonitor("SaveAsync"))
            {
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

                bool transactionHasBeenCreated = false;
                try
                {

                    // The guard gets a limit of 60000 and the caller's token, and it is disposed
                    // when the try block ends, after the repository save.
                    using var dis = await _databaseSemaphore.GaurdAsync(true, "BioWriteDeviceLogBusiness/SaveAsync", 60000, token).ConfigureAwait(false);



                    // Returning here leaves transactionHasBeenCreated false, so finally does not
                    // try to settle a transaction that was never begun.
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName, memberName: "SaveAsync").ConfigureAwait(false));

                    // This flag is set even when the caller supplied the transaction, but finally
                    // also checks autoTran, so a caller's transaction is never settled here.
                    transactionHasBeenCreated = true;
                    // Fills BioInfo only when a biometric record is named and not yet loaded,
                    // before the record is handed to the repository.
                    if ((this.BioGuid ?? Guid.Empty) != Guid.Empty && BioInfo == null)
                    {
                        BioInfo = await BiometricBusiness.GetAsync(ContextGuid, (Guid)this.BioGuid, token, tranName).ConfigureAwait(false);
                    }


                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioWriteDeviceLog.SaveAsync(this, token, tranName).ConfigureAwait(false));

                }
                catch (Exception ex)
                {
                    // The exception is added to res before it is rethrown. Finally still runs and
                    // settles an owned transaction using res.HasError.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                    throw;
                }
                finally
                {
                    if (autoTran && transactionHasBeenCreated)
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true, "SaveAsync").ConfigureAwait(false));
                }
                return res;
            }
        }
    }
}
