/*
 * Turns real-time log events from an AxRealSvrOcxTcp control into AttendanceRecord objects and
 * queues them on AttendanceRecord._bufferBlock for saving. Start stores the context GUID in a
 * static field and subscribes the handlers, so every record built afterwards carries that GUID.
 * The two JSON handlers parse the log text, acknowledge the log to the device and only then post
 * the record. The GLogData handler posts straight from the event arguments without any
 * acknowledgment. Each handler catches and logs its own exceptions, so a malformed log is dropped
 * instead of reaching the control.
 */
using AxRealSvrOcxTcpLib;
using Newtonsoft.Json.Linq;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks.Dataflow;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.ObsalorRealTime
{
    public static class SybenixRealTimeProcess
    {
        private static CancellationTokenSource _tokenSourceCalcTaradods;
        private static CancellationTokenSource _tokenOnTimeLog;
        private static string ContextGuid;

        /// <summary>
        /// Handles the JSON log format and tags its records NP587_N; a log without io_time is
        /// ignored.
        /// </summary>
        public static void AxRealSvrOcxTcp1_OnReceiveGLogTextAndImage(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEvent e)
        {
            try
            {
                // NP587
                var textReceived = e.astrLogText;
                JObject jObject = JObject.Parse(textReceived);
                if (jObject["io_time"]?.ToString() == null)
                {
                    return;
                }
                var tmp_io_time = jObject["io_time"]?.ToString(); // YmdHis
                // The serial comes from serial_number, or else SerialNo, or else the fixed
                // fallback below.
                var serialNumber = jObject["serial_number"]?.ToString();
                if (string.IsNullOrEmpty(serialNumber))
                    serialNumber = jObject["SerialNo"]?.ToString();
                if (string.IsNullOrEmpty(serialNumber))
                    serialNumber = "111111111111";
                // io_time is yyyyMMddHHmmss, so 20240112094214 becomes "2024-01-12 09:42:14"
                // before parsing. A shorter string makes Substring throw, and the catch drops the
                // log.
                DateTime logTime = DateTime.Parse(tmp_io_time.Substring(0, 4) + "-" + tmp_io_time.Substring(4, 2) + "-" +
                                                  tmp_io_time.Substring(6, 2) + " " + tmp_io_time.Substring(8, 2) + ":" +
                                                  tmp_io_time.Substring(10, 2) +
                                                  ":" + tmp_io_time.Substring(12, 2));
                // A missing log_id, user_id or fk_device_id means an empty string is parsed, which
                // throws FormatException. The log is then dropped before any response goes to the
                // device.
                AttendanceRecord attendanceRecord = new AttendanceRecord(ContextGuid)
                {
                    transId = long.Parse(jObject["log_id"]?.ToString() ?? string.Empty),
                    personNo = int.Parse(jObject["user_id"]?.ToString() ?? string.Empty),
                    deviceNo = int.Parse(jObject["fk_device_id"]?.ToString() ?? string.Empty),
                    ioMode = jObject["io_mode"]?.ToString(),
                    logTime = logTime,
                    serialNumber = serialNumber,
                    deviceType = "NP587_N",
                    deviceIp = e.astrClientIP,
                    devicePort = e.anClientPort,
                    Sender = sender
                };
                JObject jsonResponse = new JObject();
                jsonResponse.Add("log_id", attendanceRecord.transId.ToString());
                jsonResponse.Add("result", "OK");
                // The acknowledgment echoes log_id. A nonzero code from SendResponse throws, so a
                // record whose acknowledgment failed is never queued.
                var responseCode =
                ((AxRealSvrOcxTcp)sender).SendResponse(e.astrClientIP, e.anClientPort, jsonResponse.ToString());
                if (responseCode != 0)
                {
                    throw new InvalidOperationException($"device response({responseCode}) not valid.");
                }
                // Post returns false if the block declines the record, and that result is
                // discarded here.
                _ = DataflowBlock.Post(AttendanceRecord._bufferBlock, attendanceRecord);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public static void AxRealSvrOcxTcp1_OnReceiveGLogDataExtend(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEvent e)
        {
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Binary event path: every field comes straight from the event arguments, and no
        /// acknowledgment is sent back to the device.
        /// </summary>
        public static void AxRealSvrOcxTcp1_OnReceiveGLogData(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogDataEvent e)
        {
            try
            {
                AttendanceRecord attendanceRecord = new AttendanceRecord(ContextGuid)
                {
                    transId = 0,// این اطلاعات در پروتکل آن وجود ندارد
                    personNo = e.anSEnrollNumber,
                    deviceNo = e.anDeviceID,
                    ioMode = e.anInOutMode.ToString(),
                    logTime = e.anLogDate,
                    serialNumber = e.astrSerialNo,
                    deviceType = "NP587_O",
                    deviceIp = e.astrDeviceIP,
                    devicePort = e.anDevicePort,
                    Sender = sender,
                    VerifyMode = e.anVerifyMode
                };

                _ = DataflowBlock.Post(AttendanceRecord._bufferBlock, attendanceRecord);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Plain-text logs are not parsed; the raw text is only shown in a notification.
        /// </summary>
        public static void AxRealSvrOcxTcp1_OnReceiveGLogText(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogTextEvent e)
        {
            Utility.MessageBoxShowByNotif(true, NotificationEnum.ReceiveTaradodd,
                "تردد دریافت شده از سمت دستگاه ، پردازش نشد" + e.astrLogText);
        }

        /// <summary>
        /// Handles the JSON log format that arrives with door-open events. The device type defaults
        /// to NP395 and the serial defaults to the device number.
        /// </summary>
        public static void AxRealSvrOcxTcp1_OnReceiveGLogTextOnDoorOpen(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEvent e)
        {
            try
            {
                //text is :
                //{"log_id":1405991117792771,"user_id":2,"verify_mode":"fp","io_mode":"in","fk_device_id":27178,"io_time":"20240112094214","is_support_string_id":0}
                var textReceived = e.astrLogText;
                JObject jObject = JObject.Parse(textReceived);
                var deviceNo = int.Parse(jObject["fk_device_id"]?.ToString() ?? string.Empty);
                var ioMode = jObject["io_mode"]?.ToString();
                var tmp_io_time = jObject["io_time"]?.ToString(); // YmdHis
                var tmpIsSupportStringId = jObject["is_support_string_id"]?.ToString();

                // fk_device_id is parsed before this check, so a log missing the device id throws
                // even when it also lacks io_time.
                if (tmp_io_time == null)
                {
                    return;
                }
                DateTime logTime = DateTime.Parse(tmp_io_time.Substring(0, 4) + "-" + tmp_io_time.Substring(4, 2) + "-" +
                                                  tmp_io_time.Substring(6, 2) + " " + tmp_io_time.Substring(8, 2) + ":" +
                                                  tmp_io_time.Substring(10, 2) +
                                                  ":" + tmp_io_time.Substring(12, 2));

                var transId = long.Parse(jObject["log_id"]?.ToString() ?? string.Empty);
                string deviceType = "NP395";
                string serialNumber = deviceNo.ToString();
                // A non-empty serial_number replaces the default serial and changes the type to
                // 756PLUS. With fk_device_id 27178 and no serial_number, the record keeps serial
                // "27178" and type NP395.
                try
                {
                    var tmpSerialNumber = jObject["serial_number"]?.ToString() ?? string.Empty;
                    if (!string.IsNullOrEmpty(tmpSerialNumber))
                    {
                        serialNumber = tmpSerialNumber;
                        deviceType = "756PLUS";
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }

                var personNo = int.Parse(jObject["user_id"]?.ToString() ?? string.Empty);
                var verifyMode = 0;
                // verify_mode is read without a null check, so a log lacking it throws here and is
                // dropped before acknowledgment. The mapping is fp to 1, password to 2, face to 3,
                // and anything else stays 0.
                var tmpVerifyMode = jObject["verify_mode"].ToString();
                switch (tmpVerifyMode)
                {
                    case "fp":
                        verifyMode = 1;
                        break;

                    case "password":
                        verifyMode = 2;
                        break;

                    case "face":
                        verifyMode = 3;
                        break;
                }
                var deviceIp = e.astrClientIP;
                var devicePort = e.anClientPort;
                AttendanceRecord attendanceRecord = new AttendanceRecord(ContextGuid)
                {
                    transId = transId,
                    personNo = personNo,
                    deviceNo = deviceNo,
                    ioMode = ioMode,
                    logTime = logTime,
                    serialNumber = serialNumber,
                    deviceType = deviceType,
                    deviceIp = deviceIp,
                    devicePort = devicePort,
                    Sender = sender,
                    VerifyMode = verifyMode
                };
                // The V3 acknowledgment adds mode "nothing" to the log_id and result fields. As
                // above, a nonzero return code throws and the record is not queued.
                JObject jsonResponse = new JObject();
                jsonResponse.Add("log_id", attendanceRecord.transId.ToString());
                jsonResponse.Add("result", "OK");
                jsonResponse.Add("mode", "nothing");
                var responseCode =
                        ((AxRealSvrOcxTcp)sender).SendRtLogResponseV3(e.astrClientIP, e.anClientPort, jsonResponse.ToString());
                if (responseCode != 0)
                {
                    throw new InvalidOperationException($"device response({responseCode}) not valid.");
                }
                _ = DataflowBlock.Post(AttendanceRecord._bufferBlock, attendanceRecord);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each call subscribes the handlers again, so starting one control twice makes every event
        /// run each handler twice. It also overwrites ContextGuid for every handler, including
        /// those on other controls.
        /// </summary>
        public static void Start(string contextGuid, AxRealSvrOcxTcp ocx)
        {
            try
            {
                ContextGuid = contextGuid;
                ocx.OnReceiveGLogData += AxRealSvrOcxTcp1_OnReceiveGLogData;
                ocx.OnReceiveGLogDataExtend += AxRealSvrOcxTcp1_OnReceiveGLogDataExtend;
                ocx.OnReceiveGLogTextAndImage += AxRealSvrOcxTcp1_OnReceiveGLogTextAndImage;
                ocx.OnReceiveGLogText += AxRealSvrOcxTcp1_OnReceiveGLogText;
                ocx.OnReceiveGLogTextOnDoorOpen += AxRealSvrOcxTcp1_OnReceiveGLogTextOnDoorOpen;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Cancels, disposes and clears both token sources; the null-conditional calls let repeated
        /// calls pass without error.
        /// </summary>
        public static void Dispose()
        {
            try
            {
                _tokenSourceCalcTaradods?.Cancel();
                _tokenSourceCalcTaradods?.Dispose();
                _tokenSourceCalcTaradods = null;

                _tokenOnTimeLog?.Cancel();
                _tokenOnTimeLog?.Dispose();
                _tokenOnTimeLog = null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
