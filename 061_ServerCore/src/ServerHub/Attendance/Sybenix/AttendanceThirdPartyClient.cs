/*
 * Posts one attendance record, with its device info attached, to an external endpoint and reports
 * each attempt's outcome as a text message through the given bot object. Only an exception
 * triggers a retry: the call waits 30 seconds, then starts a new detached call with the count
 * lowered by one. With the default of 100, a send that keeps throwing makes 101 attempts, each
 * reporting separately.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Text;
using System.Threading.Tasks;

namespace ServerHub.Attendance.Sybenix
{
    public static class AttendanceThirdPartyClient
    {
        internal static async Task SendAttendanceLogAsync(WebAttendanceLogOnPerson attRecord
           , WebAttendanceDeviceInfo device, WebTelegramMessage bot, string endPoinUrl, short tryCount = 100)
        {
            StringBuilder sb = new StringBuilder(100_000);

            try
            {
                try
                {
                    attRecord.DeviceInfo = device;
                    var requestJson = attRecord.ToStringJson();
                    sb.AppendLine(requestJson);

                    var response = await HttpHelpers.PostToApi(attRecord, endPoinUrl);
                    if (response.HasError)
                    {
                        sb.AppendLine("➡️#SendResult_HasError:" + response.GetErrorMessage());

                    }
                    else
                        sb.AppendLine("✅#SendSuccessFully");
                }
                catch (Exception ex)
                {
                    sb.AppendLine("❌#SendError");
                    sb.AppendLine($"RemTryCount:{tryCount}");
                    sb.AppendLine(ex.Message);
                    WebErrorLog.Instance.StartLog(ex);

                    if (tryCount > 0)
                    {
                        await Task.Delay(30_000);
                        // Not awaited, so this attempt's finally block posts its own report right
                        // after the delay while the retry runs on its own.
                        _ = Task.Run(() => SendAttendanceLogAsync(attRecord, device, bot, endPoinUrl, --tryCount));
                    }
                }
            }
            finally
            {
                bot.Message = sb.ToString();
                bot.Sent2web();
            }
        }
    }
}
