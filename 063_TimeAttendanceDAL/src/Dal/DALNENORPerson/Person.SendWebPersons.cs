
/*
 * Sends attendance persons that have not yet gone to a web API and marks each successful one as
 * sent. SendWebPersonsToServerAsync reads the API credentials from the context's settings, waits a
 * random delay and loads persons whose server status is None. It passes each one that has a login
 * to SendWebPersonToServerAsync. That method builds the person's full record for a date window,
 * posts it, and on success calls SetServerStatusAsync, which stores the Sent status and raises
 * OnServerStatusChanged. Only None persons are loaded, so a person whose post failed stays None
 * and is picked up again on a later run.
 */
using Newtonsoft.Json;

using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;

using Serilog;

using SmartAssembly.Attributes;

using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable]
    [DoNotPruneType]
    public partial class  Person : PersonBase
    {
        #region Server

        #region  private static async Task SendWebPersonToServerAsync(StringBuilder sb, string npUserName, string npPassword, Guid contextGuid, Person person, DateTime dateStart, DateTime dateEnd, CancellationToken token = default)
        private static async Task SendWebPersonToServerAsync(StringBuilder sb, string npUserName, string npPassword, Guid contextGuid, Person person, DateTime dateStart, DateTime dateEnd, CancellationToken token = default)
        {
            sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync");
#pragma warning disable CA1031
            try
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // The record covers dateStart to dateEnd from the batch method, so every person in
                // one run shares the same window.
                var emp = await GetFullWebPersonInfoWithTaradodsAsync(sb, contextGuid, person.Id, dateStart, dateEnd, token: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                var result = await WebAttPerson.PostToApiAsync(npUserName, npPassword, emp, token);

                // A failed post is only logged and the status is left unchanged, so the person is
                // tried again on the next run.
                if (result.HasError)
                {
                    Log.Error($"SendWebPersonToServerAsync\r\n error:{result.ErrorMessage}");
                }
                else
                {
                    await person.SetServerStatusAsync(ServerStatusForClient.Sent, token: token);
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrowing ends the caller's loop, so persons after a failing one wait for the
                // next run.
                throw;
            }
#pragma warning restore CA1031
        }

        #endregion

        #region public static async Task SendWebPersonsToServerAsync(Guid contextGuid, CancellationToken token = default)

        public static async Task SendWebPersonsToServerAsync(Guid contextGuid, CancellationToken token = default)
        {
            StringBuilder sb = new();
            sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync ");
#pragma warning disable CA1031
            try
            {
                // The window runs from three months before now to seven days after now, and both
                // ends are computed once per run.
                var dateStart = DateTime.Now.AddMonths(-3);
                var dateEnd = DateTime.Now.AddDays(7);

                var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

                var npUserName = setting?.WebServiceKey?.IXRIVANUserName;
                var npPassword = setting?.WebServiceKey?.IXRIVANPassword;
                // If either credential is missing, nothing is sent and the method returns without
                // an error.
                if (string.IsNullOrEmpty(npUserName) || string.IsNullOrEmpty(npPassword))
                {
                    return;
                }

                // Random.Next(60_000) gives 0 to 59,999 ms, so the wait is just under a minute at
                // most. Cancelling during the wait throws OperationCanceledException, which the
                // catch below rethrows.
                await Task.Delay(new Random().Next(60_000), token);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                var persons = await GetAllBySentToServerStatusAsync(contextGuid, ServerStatusForClient.None, token);

                foreach (var person in persons)
                {
                    // Cancellation between persons throws rather than returning, so persons
                    // already sent keep status Sent and the rest stay None.
                    token.ThrowIfCancellationRequested();
                    // Only persons with a HashPassword longer than one character and a non-empty
                    // UserName are sent. The others keep status None and are loaded again on each
                    // run.
                    if (person.HashPassword  != null && person.HashPassword.Length > 1 && !string.IsNullOrEmpty(person.UserName))
                    {
                      await SendWebPersonToServerAsync(sb,npUserName, npPassword, contextGuid, person, dateStart, dateEnd, token);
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
#pragma warning restore CA1031
        }

        #endregion 

        #region public async Task SetServerStatusAsync(ServerStatusForClient sent, CancellationToken token = default)
        public async Task SetServerStatusAsync( ServerStatusForClient sent, CancellationToken token = default)
        {
#pragma warning disable CA1031
            // Cancellation during the save is swallowed, so the caller goes on and
            // OnServerStatusChanged is not raised. Other errors are logged and rethrown.
            try
            {
                // The field is set before saving, and the event is raised only after SaveAsync
                // completes.
                sentToServerStatus = sent;
                await SaveAsync(token: token);
                OnServerStatusChanged?.Invoke();

                await Task.CompletedTask;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
#pragma warning restore CA1031
        }

        #endregion 
        #endregion

       

    }
}
