/*
 * Uploads people who are waiting to be synced to a web API, with their attendance records from the
 * last three months, and marks each one as sent. A background loop waits ten minutes, checks the
 * cached context for an enabled buffer and a successful login, and then runs a batch pass. The
 * pass reads the credentials from settings, waits a random delay, loads the persons in Wait status
 * in shuffled order, and sends each qualifying person. After a successful post, the person's
 * status is set to Sent and saved, and OnServerStatusChanged is raised. A static token source is
 * shared between calls, so starting the loop again cancels the loop that was already running.
 */
using EntityCache;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public partial class Person : PacketParser.Attendance.Entities.PersonBase
    {
        #region Public Methods

        /// <summary>
        /// Shared by every call of the loop method; only the most recently started loop holds the
        /// live source.
        /// </summary>
        private static CancellationTokenSource _sendPersonsTokenSource;
        private static async Task SendWebPersonToServerAsync_(Guid contextGuid, CancellationToken baseToken)
        {

            // Cancelling first ends any loop that is already running, because that loop's delays
            // and checks observe the old token.
            _sendPersonsTokenSource?.Cancel();
            // Linked, so cancelling either the caller's token or the source during a later restart
            // stops this loop.
            _sendPersonsTokenSource = CancellationTokenSource.CreateLinkedTokenSource(baseToken);
            var token = _sendPersonsTokenSource.Token;

            do
            {
                try
                {
                    // Each pass first waits 600,000 ms (ten minutes); a cancellation during this
                    // wait throws OperationCanceledException, which ends the loop.
                    await Task.Delay(1000 * 60 * 10, token);
                    var currentContext = ClsCache.GetCache(contextGuid);

                    // The batch runs with the context's BufferCancellationToken rather than this
                    // loop's token, so the batch stops when that context token is cancelled.
                    if (currentContext?.BufferEnable == true && currentContext.BufferLoginState?.Status == EnLoginResult.Success)
                    {
                        if (token.IsCancellationRequested) return;
                        await SendWebPersonToServerAsync(contextGuid, currentContext.BufferCancellationToken);
                    }
                    else
                    {
                        // In a do-while loop, continue jumps to the condition, but the five-minute
                        // finally delay runs first, so passes are roughly fifteen minutes apart.
                        continue;
                    }

                }
                catch (System.OperationCanceledException)
                {
                    // The finally delay takes no token, so even this return waits five more
                    // minutes before the task completes.
                    return;
                }
                catch (Exception ex)
                {
                    // An error whose message carries this text is treated as a cancellation and
                    // stops the loop quietly; any other error is logged and the loop tries again later.
                    if (ex.Message.Contains("Operation cancelled by user")) return;
                    Log.Error(ex, "");
                    continue;
                }
                finally
                { await Task.Delay(1000 * 60 * 5); }
            }
            while (!token.IsCancellationRequested);

        }



        internal static async Task SendWebPersonToServerAsync(StringBuilder sb, string npUserName, string npPassword, Guid contextGuid, Person person, DateTime dateStart, DateTime dateEnd, CancellationToken token)
        {
            sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync");
            try
            {
                if (token.IsCancellationRequested) return;

                // Loads the person's full record together with the attendance records between
                // dateStart and dateEnd.
                var fullWebPersonInfo = await GetFullWebPersonInfoWithTaradodsAsync(sb, contextGuid, person.Id, dateStart, dateEnd, token);

                var info = fullWebPersonInfo;
                fullWebPersonInfo = null;

                if (token.IsCancellationRequested) return;
                // On an error result, the status is left unchanged, so a person still in Wait is
                // picked up again on a later pass.
                var sendResult = await WebAttPerson.PostToApiAsync(npUserName, npPassword, info, token);
                if (!sendResult.HasError)
                {
                    await person.SetServerStatusAsync(ServerStatusForClient.Sent, token);
                }
                else
                {
                    Log.Error($"SendWebPersonToServerAsync\r\n error:{sendResult.ErrorMessage}");
                }

                info = null;
                sendResult = null;
            }
            catch (System.OperationCanceledException canceledException)
            {
                // Rethrown so that the calling batch stops instead of moving on to the next
                // person.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrowing also ends the batch for every person after this one in the shuffled
                // list.
                throw;
            }
        }

        internal static async Task SendWebPersonToServerAsync(Guid contextGuid, CancellationToken token)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"in {DateTime.Now} method SendWebPersonToServerAsync ");
            try
            {

                // The window runs from three calendar months before now up to now.
                var dateStart = DateTime.Now.AddMonths(-3);
                var dateEnd = DateTime.Now;


                var timeAttendanceSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

                var npuserName = timeAttendanceSettings?.WebServiceKey?.IXRIVANUserName;
                var npPassword = timeAttendanceSettings?.WebServiceKey?.IXRIVANPassword;

                // Nothing is sent unless both the user name and the password are present.
                if (string.IsNullOrEmpty(npuserName) || string.IsNullOrEmpty(npPassword)) return;

                // A random wait of 0 to 59,999 ms, which spreads out calls that start at the same
                // time.
                await Task.Delay((new Random()).Next(1000 * 60), token);
                if (token.IsCancellationRequested) return;
                // Only persons in Wait status are loaded; ordering by fresh GUIDs shuffles the
                // list, so the sending order differs on each pass.
                var allWebPersonList = (await GetAllAsync(contextGuid, (ServerStatusForClient?)ServerStatusForClient.Wait, token))?.OrderBy(p => Guid.NewGuid())?.ToList();
                foreach (var person in allWebPersonList)
                {
                    token.ThrowIfCancellationRequested();
                    // Only persons with a hash password longer than one character and a non-empty
                    // user name are sent; the others keep their status.
                    if (person.HashPassword != null && person.HashPassword.Length > 1 && !string.IsNullOrEmpty(person.UserName))
                    {

                        await SendWebPersonToServerAsync(sb, npuserName, npPassword, contextGuid, person, dateStart, dateEnd, token);

                    }

                }


            }
            catch (System.OperationCanceledException canceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }


        internal static async Task GetAndFillHardwareCodeAsync(Person person, CancellationToken token)
        {
            try
            {

                if (token.IsCancellationRequested) return;
                if (person.Id > 0)
                {

                    // The ??= operator fetches only when hardWareCodes is null, so later calls
                    // reuse the loaded codes; a person needs an Id above zero.
                    var hardWareCodes = (person.hardWareCodes ??= await HardwareCodeCus.GetAsync(person.ContextGuid, person.Id, token));
                }
            }
            catch (System.OperationCanceledException canceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // An error whose message carries this text is turned into
                // OperationCanceledException so that callers handle it as a cancellation.
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }

        }



        /// <summary>
        /// Raised after the server status has been changed and saved.
        /// </summary>
        public new static Action OnServerStatusChanged;

        internal async Task SetServerStatusAsync(ServerStatusForClient sent, CancellationToken token)
        {
            try
            {

                // The status is assigned before saving, and the event fires only after SaveAsync
                // completes; a cancellation is caught without rethrowing, so the event is not
                // raised.
                sentToServerStatus = sent;
                await SaveAsync(token);
                OnServerStatusChanged?.Invoke();
                await Task.CompletedTask;
            }
            catch (System.OperationCanceledException canceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }


        #endregion
    }
}
