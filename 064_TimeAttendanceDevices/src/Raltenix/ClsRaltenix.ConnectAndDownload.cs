/*
 * Part of the Raltenix device class: it connects to an attendance device, writes users to it,
 * downloads and clears attendance records, and reads or sets the device clock. Most methods
 * forward to the shared singleton spClsBzRaltenixOperation.Inst, passing this object as the device
 * context, and turn the returned result objects into logs or simple return values. The download
 * job needs a set call order: real-time receiving is stopped, records are read and saved, the
 * device is cleared, and then real-time receiving is started again.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using Riss.Devices;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
    namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix : PacketParser.Entities.Interfaces.IHasContext
    {
        public async Task<ReturnedSaveFuncInfo> SetUserInfo(UserInfo userInfo)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            // The user write is attempted only when the connection check returns true; otherwise
            // the check's message becomes the returned failure message.
            ReturnedSaveFuncInfoWithValue<bool> isConnect = await spClsBzRaltenixOperation.Inst.IsConnected(this);
            if (isConnect.TheValue == true)
            {
                ReturnedSaveFuncInfoWithValue<bool> isSetUserSuccess = await spClsBzRaltenixOperation.Inst.DevSetUserInfo(userInfo, this);
                if (isSetUserSuccess.TheValue == true)
                {
                    result.Succeed = true;
                }
                else
                {
                    result.Succeed = false;
                    result.Message = isSetUserSuccess.Message;
                }
                // This runs on every connected path, after the user write, whether or not that
                // write succeeded. It passes the raw CardData bytes along with the card and user
                // numbers.
                ReturnedSaveFuncInfo updateCardRes = await spClsBzRaltenixOperation.Inst.SetUserNameAndCard(userInfo.CardNo, userInfo.UserNo, this, cardInfo: userInfo.CardData);
            }
            else
            {
                result.Succeed = false;
                result.Message = isConnect.Message;
            }
            return result;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<DeviceConnection>> Connect(DbDeviceInfo dbDeviceInfo)
        {
            // The outcome of the mask mode step below only produces a log entry. The caller gets
            // resCon unchanged, so a connection reports success even if setting that mode fails.
            ReturnedSaveFuncInfoWithValue<DeviceConnection> resCon = await spClsBzRaltenixOperation.Inst.Connect(dbDeviceInfo, this);
            if (resCon.Succeed == true)
            {
                //設置啞塵辨識模式
                ReturnedSaveFuncInfoWithValue<bool> setStr = await spClsBzRaltenixOperation.Inst.SetMaskRecognitionMode(dbDeviceInfo.DevNo.ToString());
                if (!setStr.Succeed)
                {
                    Loger.Inst.Log($"{dbDeviceInfo.DevIp}设置啞塵辨識模式失败：{setStr.Message}");
                }
                else
                {
                    Loger.Inst.Log($"{dbDeviceInfo.DevIp}设置啞塵辨識模式成功");
                }
                Loger.Inst.Log($"{dbDeviceInfo.DevIp}连接设备成功");
            }
            else
            {
                Loger.Inst.Log($"{dbDeviceInfo.DevIp}连接设备失败{resCon.Message}");
            }
            return resCon;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<DeviceConnection>> ConnectWithCenter(DbDeviceInfo dbDeviceInfo)
        {
            // Same flow as Connect, but the link is opened through ConnectWithCenter. A mask mode
            // failure is again only logged.
            ReturnedSaveFuncInfoWithValue<DeviceConnection> resCon = await spClsBzRaltenixOperation.Inst.ConnectWithCenter(dbDeviceInfo, this);
            if (resCon.Succeed == true)
            {
                //設置啞塵辨識模式
                ReturnedSaveFuncInfoWithValue<bool> setStr = await spClsBzRaltenixOperation.Inst.SetMaskRecognitionMode(dbDeviceInfo.DevNo.ToString());
                if (!setStr.Succeed)
                {
                    Loger.Inst.Log($"{dbDeviceInfo.DevIp}设置啞塵辨識模式失败：{setStr.Message}");
                }
                else
                {
                    Loger.Inst.Log($"{dbDeviceInfo.DevIp}设置啞塵辨識模式成功");
                }
                Loger.Inst.Log($"{dbDeviceInfo.DevIp}连接设备成功");
            }
            else
            {
                Loger.Inst.Log($"{dbDeviceInfo.DevIp}连接设备失败{resCon.Message}");
            }
            return resCon;
        }
        /// <summary>
        /// In the returned tuple, Item1 is treated by DownloadJob as the read-succeeded flag and
        /// Item2 as the number of records.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Tuple<bool, ulong>>> DownloadAttFun()
        {
            ReturnedSaveFuncInfoWithValue<Tuple<bool, ulong>> resBtre = await spClsBzRaltenixOperation.Inst.DownloadAttFun(this);
            return resBtre;
        }
        public async Task<ReturnedSaveFuncInfo> BeginNewInvocation(bool raiseIfDisconnected = true)
        {
            // The flag is passed through unchanged and defaults to true.
            return await spClsBzRaltenixOperation.Inst.BeginNewInvocation(this,raiseIfDisconnected);
        }
        public async Task<ReturnedSaveFuncInfo> BeginLastInvocation()
        {
            return await spClsBzRaltenixOperation.Inst.BeginLastInvocation(this);
        }
        public CancellationTokenSource DownloadJobToken { get; set; } = new CancellationTokenSource();
        private CancellationToken _downloadJobCancelToken = new CancellationToken(false);
        private Task _downloadJob;
        public class UserPrivilege
        {
            /// <summary>
            /// The admin and operator levels are 1 and 2, matching the byte Privilege field of
            /// UserInfo.
            /// </summary>
            public const int ConstPri_Admin = 1;
            public const int ConstPri_OPERATOR = 2;
        }
        public class UserInfo
        {
            public const int ConstMaxNameLen = 8;
            /// <summary>
            /// UInt16 limits user numbers to 0–65535. UserNo and CardNo both default to 0.
            /// </summary>
            public UInt16 UserNo { get; set; } = 0;
            public UInt32 CardNo { get; set; } = 0;
            public string UserId { get; set; }
            public byte Privilege { get; set; }
            public string Password { get; set; } = "";
            public string CardHex { get; set; }
            /// <summary>
            /// SetUserInfo passes this as the cardInfo argument of SetUserNameAndCard. It defaults
            /// to null.
            /// </summary>
            public byte[] CardData { get; set; } = null;

        }
        /// <summary>
        /// Always returns true, so callers learn of failures only from the log. Real-time receiving
        /// is restarted at the end on every path, including failed downloads.
        /// </summary>
        private async Task<bool> DownloadJob(CancellationToken cancelToken)
        {
            // Real-time receiving is stopped first, presumably so the record read does not overlap
            // with it. A failure here is only logged, and the download still proceeds.
            ReturnedSaveFuncInfo resBtre = await spClsBzRaltenixOperation.Inst.DeviceStopRealtimeReceive(this);
            if (resBtre.Succeed == false)
            {
                Loger.Inst.Log($"下载记录:停止实时监控失败,原因:{resBtre.Message}");
            }
            ReturnedSaveFuncInfoWithValue<Tuple<bool, ulong>> resBtreWithRecordId = await DownloadAttFun();
            if (resBtreWithRecordId.Succeed == true)
            {
                // A count above 5000 clears the device without saving anything. For example, a
                // count of 6000 is wiped, while a count of 120 with Item1 true goes on to
                // GetDataRowList(120) and the insert.
                if(resBtreWithRecordId.TheValue.Item2 > 5000)
                {
                    await spClsBzRaltenixOperation.Inst.ClearOnlyRecord(this);
                    Loger.Inst.Log($"下载记录:记录超过5000条，清除",Serilog.Events.LogEventLevel.Warning);
                }
                else if (resBtreWithRecordId.TheValue.Item1 == true)
                {
                    Loger.Inst.Log($"下载记录:读取记录成功,记录数:{resBtreWithRecordId.TheValue.Item2}");
                    List<System.Data.DataRow> dataRows = await GetDataRowList(resBtreWithRecordId.TheValue.Item2);
                    ReturnedSaveFuncInfoWithValue<int> resInsert = await spClsBzRaltenixOperation.Inst.InsertAttRecordNew(dataRows);
                    if (resInsert.Succeed == true)
                    {
                        Loger.Inst.Log($"下载记录:保存记录成功{resInsert.Message}");
                        // The device is cleared only after the insert succeeds, so a failed save
                        // leaves the records on the device for the next run.
                        ReturnedSaveFuncInfo resClear = await spClsBzRaltenixOperation.Inst.ClearOnlyRecord(this);
                        if (resClear.Succeed == true)
                        {
                            Loger.Inst.Log($"下载记录:清除记录成功");
                        }
                        else
                        {
                            Loger.Inst.Log($"下载记录:清除记录失败,原因:{resClear.Message}");
                        }

                    }
                    else
                    {
                        Loger.Inst.Log($"下载记录:保存记录失败,原因:{resInsert.Message}");
                    }
                }
                else
                {
                    Loger.Inst.Log($"下载记录:读取记录失败");
                }
            }
            else
            {
                Loger.Inst.Log($"下载记录:下载记录失败,原因{resBtreWithRecordId.Message}");
            }
            // The restart goes through the variant without data receive, and its failure is only
            // logged.
            resBtre = await spClsBzRaltenixOperation.Inst.DeviceBeginRealtime2ReceiveWithOutDataReceive(this);
            if (resBtre.Succeed == false)
            {
                Loger.Inst.Log($"下载记录:启动实时监控失败,原因:{resBtre.Message}");
            }
            return true;
        }

        public async Task<String> GetDeviceTime()
        {
            ReturnedSaveFuncInfoWithValue<long> resWithTime = await spClsBzRaltenixOperation.Inst.GetDeviceTimeWithTotalSeconds(this);
            // An empty string is returned when the device time cannot be read. On success the
            // string holds 14 digits in yyyyMMddHHmmss order.
            String curDateTimeStr = "";
            if (resWithTime.Succeed == true)
            {
                // ClsTimeHelper is built from the local current time and converts the device's
                // total-seconds value to a DateTime.
                curDateTimeStr = new ClsTimeHelper(DateTime.Now).TotalSecondsToDateTime(resWithTime.TheValue).ToString("yyyyMMddHHmmss");
            }
            return curDateTimeStr;
        }
        public async Task<DateTime> GetDeviceDateTime()
        {
            ReturnedSaveFuncInfoWithValue<long> resWithTime = await spClsBzRaltenixOperation.Inst.GetDeviceTimeWithTotalSeconds(this);
            // DateTime.MinValue marks a failed read, so callers should compare against it rather
            // than expect an exception.
            DateTime curDateTime = DateTime.MinValue;
            if (resWithTime.Succeed == true)
            {
                curDateTime = new ClsTimeHelper(DateTime.Now).TotalSecondsToDateTime(resWithTime.TheValue);
            }
            return curDateTime;
        }
        public async Task<bool> GetSetDateTime(string yyyyMMddHHmmss)
        {
            // The string is handed on without any parsing here. Only the success flag is returned,
            // and the message is dropped.
            ReturnedSaveFuncInfo setTimeRes = await spClsBzRaltenixOperation.Inst.SetDeviceTimeNow(yyyyMMddHHmmss,this);
            return setTimeRes.Succeed;
        }
    }
}
