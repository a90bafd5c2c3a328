/*
 * Reads either attendance records or super-log records from the device and converts them into
 * RecordAllDevice entries. Both methods follow the same path: open the device, get a connection,
 * request one property into the shared _currentDevice and _extraData fields, close the device in a
 * finally block, then convert. The open, connection and close results are added to the returned
 * info object as they occur, along with any exception. On an exception the value is an empty list
 * and the error is logged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Riss.Devices;           // Thư viện RALTENIX

namespace TimeAttendanceDevices.Raltenix {
    public partial class ClsRaltenix {
        /// <summary>
        /// هدایت عملیات گرفتن همه گزارش حضور و غیاب
        /// Authorisational မှတ်တမ်းယူနိုင်ရန် လမ်းညွှန်သည်
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfoWithValue<List<RecordAllDevice>>> GetAllAttendanceRecordAsync ( ) {
            var saveFuncInfo = new ReturnedSaveFuncInfoWithValue<List<RecordAllDevice>> ();
            // چک میکنیم که از قبل باز نشده باشد
            bool primaryCheckToOpen = false;
            // Starting with an empty list means conversion still gets a list, not null, when
            // opening fails or GetProperty returns false.
            var records = new List<Record> ();
            try {
                // باز کردن دستگاه مورد نظر
                var openFuncInfo = await OpenDeviceAsync ();
                saveFuncInfo.AddReturnedValue (openFuncInfo);
                // If opening fails, no connection is requested and no close is attempted; control
                // goes straight to converting the empty list.
                if (openFuncInfo.value) {
                    try {
                    var deviceConnectionInfo = await GetRaltenixDeviceConnection ();
                    saveFuncInfo.AddReturnedValue (deviceConnectionInfo);
                    var deviceConnection = deviceConnectionInfo.value;
                    // گرفتن رکوردهای حضور و غیاب
                    if (deviceConnection.GetProperty (DeviceProperty.Records, primaryCheckToOpen, ref _currentDevice, ref _extraData)) {
                        records = (List<Record>) _extraData;
                    }
                    } finally {
                    // بستن دستگاه
                    // Raltenix ပိတ်ပါ
                    var closeFuncInfo = await CloseDeviceAsync ();
                    saveFuncInfo.AddReturnedValue (closeFuncInfo);
                    }
                }
                // تبدیل به خروجی مورد نظر
                // Output လိုချင်တယ် 
                saveFuncInfo.value = RecordAllDevice.GetAllFromRiss (this.ContextGuid, records);
            } catch (Exception ex) {
                // Any earlier value is replaced, so callers get an empty list rather than null on
                // failure.
                saveFuncInfo.value = new List<RecordAllDevice> ();
                saveFuncInfo.AddReturnedValue (ex);
                WebErrorLog.ErrorLogInstance.StartLog (ex);
            }
            return saveFuncInfo;
        }

        /// <summary>
        /// گرفتن همه سوپر لاگ های دستگاه
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfoWithValue<List<RecordAllDevice>>> GetAllSuperLogAsync ( ) {
            // This follows the same open, read, close and convert sequence as the attendance
            // method, but requests SuperLogData, which is still cast to List<Record>.
            var saveFuncInfo = new ReturnedSaveFuncInfoWithValue<List<RecordAllDevice>> ();
            // چک میکنیم که از قبل باز نشده باشد
            var primaryCheckToOpen = false;
            var records = new List<Record> ();
            try {
                var openFuncInfo = await OpenDeviceAsync ();
                saveFuncInfo.AddReturnedValue (openFuncInfo);
                if (openFuncInfo.value) {
                    try {
                    var deviceConnectionInfo = await GetRaltenixDeviceConnection ();
                    saveFuncInfo.AddReturnedValue (deviceConnectionInfo);
                    var deviceConnection = deviceConnectionInfo.value;
                    if (deviceConnection.GetProperty (DeviceProperty.SuperLogData, primaryCheckToOpen, ref _currentDevice, ref _extraData)) {
                        records = (List<Record>) _extraData;
                    }
                    } finally {
                        var closeFuncInfo = await CloseDeviceAsync ();
                        saveFuncInfo.AddReturnedValue (closeFuncInfo);
                    }
                }
                // The conversion runs even when nothing was read, and then yields the result for
                // an empty record list.
                saveFuncInfo.value = RecordAllDevice.GetAllFromRiss (this.ContextGuid, records);
            } catch (Exception ex) {
                saveFuncInfo.value = new List<RecordAllDevice> ();
                saveFuncInfo.AddReturnedValue (ex);
                WebErrorLog.ErrorLogInstance.StartLog (ex);
            }
            return saveFuncInfo;
        }
    }
}
