/*
 * Forwards one attendance record, with its device attached, to an external HTTP API, logs
 * failures, and retries after thrown exceptions.
 */
using PacketParser;
using PacketParser.Entities.Attendance;
using PacketParser.Enums;
using PacketParser.Extensions;
using PacketParser.HttpApiEntities;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Sybenix;
using Serilog;
using ServerHub.Connection;
using System;
using System.Text;
using System.Threading.Tasks;

namespace ServerHub.Attendance.Sybenix
{
    public static class AttendanceThirdPartyClient
    {

        /// <summary>
        /// An error result from the post is logged but not retried. Only a thrown exception
        /// triggers a retry, after 30000 ms, with the count lowered by one. With the default of
        /// 100, that allows up to 101 attempts.
        /// </summary>
        internal static async Task SendAttendanceLogAsync(WebAttendanceLogOnPerson attRecord, WebAttendanceDeviceInfo device, short tryCount = 100)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // Sets the device on the caller's own record so the device is included in the
                // posted body.
                attRecord.DeviceInfo = device;
                string jsonDataForSend = Json.ToStringJson(attRecord, true);
                sb.AppendLine(jsonDataForSend);

                var ret = await HttpHelpers.PostToApi(attRecord, "https://api.thirdparty.example/agency/api/np/index.php", null, false, 15000, 3);
                if (ret.HasError)
                {
                    sb.AppendLine("➡️#SendResult_HasError:" + ret.ErrorMessage);
                    Log.Error("{SendLog}", sb.ToString());
                }
                else
                    sb.AppendLine("✅#SendSuccessFully");
            }
            catch (Exception ex)
            {
                sb.AppendLine("❌#SendError");
                sb.AppendLine(string.Format("RemTryCount:{0}", tryCount));
                sb.AppendLine(ex.Message);
                Log.Error(ex, "");

                if (tryCount > 0)
                {
                    await Task.Delay(30000);
                    // Each retry runs as a new detached task, so this call completes after the
                    // first delay instead of waiting for every retry.
                    _ = Task.Run(() => SendAttendanceLogAsync(attRecord, device, --tryCount));
                }
            }

        }

    }
}
