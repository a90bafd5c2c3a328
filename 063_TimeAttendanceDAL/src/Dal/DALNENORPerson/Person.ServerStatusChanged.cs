/*
 * Sends attendance persons that have not yet been sent to a web API and records the result.
 * StartSendAndUpdateStatusAsync reads the API credentials from the attendance settings and waits a
 * random delay. It then loads every person whose server status is None and passes each one that
 * has login data to SendWebPersonToServerAsync. That method builds the person's full web record
 * with attendance entries for a date window, posts it, and on success sets the status to Sent.
 * OnServerStatusChangedAsync stores a new status, saves the person and raises
 * OnServerStatusChanged.
 */
using PacketParser.Attendance.Entities;
using System.Windows.Forms;
using TimeAttendanceDAL.Settings;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System.Drawing;
using Font = System.Drawing.Font;
using PacketParser.BusinessLayer;
using System.Text;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using SmartAssembly.Attributes;
using System;
using Serilog;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable]
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
        /// <summary>
        /// The trace builder sb may be null, in which case nothing is appended.
        /// </summary>
        private static async Task SendWebPersonToServerAsync(StringBuilder sb, string npUserName, string npPassword,
            Guid contextGuid, Dal.DALNENORPerson.Person person, DateTime dateStart, DateTime dateEnd,
            System.Threading.CancellationToken token)
        {
            if (sb != null)
                sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync");

            try
            {
                if (token.IsCancellationRequested)
                    return;

                var wPerson = await Entities.Attendance.WebAttPerson.GetFullWebPersonInfoWithTaradodsAsync(sb, contextGuid, person.Id, dateStart, dateEnd, token);

                if (token.IsCancellationRequested)
                    return;

                var saveFuncInfo = await wPerson.PostToApiAsync(npUserName, npPassword, token);

                // On an API error the failure is only logged, so the status stays None and the
                // person is picked up again on a later run.
                if (!saveFuncInfo.HasError)
                {
                    await person.SetServerStatusAsync(ServerStatusForClient.Sent, token);
                }
                else
                {
                    Log.Error($"SendWebPersonToServerAsync\r\n error:{saveFuncInfo.ErrorMessage}");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, so callers can tell it apart from real
                // failures.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task StartSendAndUpdateStatusAsync(Guid contextGuid, System.Threading.CancellationToken token)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync " );

            try
            {
                // The window runs from three months back to seven days ahead, so a run on 10 June
                // covers 10 March to 17 June.
                var dateStart = DateTime.Now.AddMonths(-3);
                var dateEnd = DateTime.Now.AddDays(7);
                var timeSetting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
                var npUserName = timeSetting?.WebServiceKey?.IXRIVANUserName;
                var npPassword = timeSetting?.WebServiceKey?.IXRIVANPassword;

                // If either credential is missing, nothing is sent at all.
                if (string.IsNullOrEmpty(npUserName) || string.IsNullOrEmpty(npPassword))
                    return;

                // Waits between 0 and 59,999 ms. Cancelling the token during the wait throws
                // TaskCanceledException, which the OperationCanceledException catch below
                // rethrows.
                await Task.Delay(new Random().Next(60000), token);

                if (token.IsCancellationRequested)
                    return;

                var fplist = await Dal.DALNENORPerson.Person.GetAllBySentToServerStatusAsync(contextGuid, ServerStatusForClient.None, token);

                foreach (var fp in fplist)
                {
                    token.ThrowIfCancellationRequested();

                    // Persons without a user name, or with a hash password of one character or
                    // less, are skipped and keep the None status.
                    if ((fp.HashPassword != null && fp.HashPassword.Length > 1) && !string.IsNullOrEmpty(fp.UserName))
                    {
                        // Persons are sent one after another. An exception for any person ends the
                        // loop and is rethrown after logging.
                        await SendWebPersonToServerAsync(sb, npUserName, npPassword, contextGuid, fp, dateStart, dateEnd, token);
                    }

                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task OnServerStatusChangedAsync(Guid contextGuid, ServerStatusForClient sent, System.Threading.CancellationToken token)
        {
            try
            {
                // The field is set before saving so the stored record carries the new status. The
                // event fires only after the save completes.
                sentToServerStatus = sent;
                // If the save is cancelled, the exception is swallowed below, so the event is not
                // raised and the caller sees a normal completion.
                _ = await this.SaveAsync(token);

                OnServerStatusChanged?.Invoke();
            }
            catch (OperationCanceledException)
            {
                //ignore
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

    }
}
