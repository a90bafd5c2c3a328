/*
 * Requests activation codes from a remote SignalR hub, with one method for each kind of code.
 * Every request method follows the same path: start a 30-second timer, confirm the connection
 * through the inherited CheckConnectionAsync, then call the hub method whose name matches the C#
 * method, passing its arguments in declared order. Results from the check and from the hub call
 * are merged into one ReturnedSaveFuncInfoWithValue<string>, and the first error ends the method
 * and returns that object as it stands. Cancellation and all other exceptions are caught and
 * recorded on the result, so callers read success or failure from the returned object rather than
 * from thrown exceptions.
 */
using PacketParser;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Connection.LowLevel.Hozoor.Lock;
using Serilog;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.AccountClasses;

namespace ClientHub.ObdaDex.LockHub
{
    /// <summary>
    /// Gets Connection and CheckConnectionAsync from RetriableHubConnection and exposes the
    /// requests through both IActivationCodeSignalR and IActivationCodeService, so either interface
    /// reaches the same method bodies.
    /// </summary>
    public class LkActivationCodeHub : RetriableHubConnection, IActivationCodeSignalR, IActivationCodeService
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Expression-bodied, so a new ServiceInfo with the fixed label is built on every read
        /// rather than stored once.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("قفل");
        /// <summary>
        /// The endpoint URL and logger go straight to the base class, which owns the connection;
        /// this class keeps only the context GUID.
        /// </summary>
        public LkActivationCodeHub(
            string contextGuid,
            string endPointUrl,
            ILogger logger) :
            base(endPointUrl, logger)
        {
            // Stored in a public settable property, so callers can replace it after construction.
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Registers nothing on the connection and completes at once; each request method relies on
        /// CheckConnectionAsync before it uses Connection.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// Sends activationCode to the hub method named ReturnActiveCodeAsync and, on success,
        /// returns the hub's string in res.value; every failure comes back as an error on res
        /// instead of an exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> ReturnActiveCodeAsync(string activationCode, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // The 30-second timer starts here, before the connection check, but only the hub
                // call observes it. Example: if CheckConnectionAsync takes 12 seconds, the hub
                // call has about 18 seconds left before the linked token fires.
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                // The connection check is bound only by the caller's token, not by the timer. Its
                // result is merged into res with ReturnedState.SuccessToken, and HasError decides
                // whether to go on.
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                // Stops before touching Connection when the check reported an error, so res
                // carries only the connection failure.
                if (res.HasError)
                {
                    return res;
                }

                // The final CancellationToken is the one InvokeAsync observes. It is linked, so
                // the call ends when either the caller cancels or the 30-second timer runs out.
                // The values before it, including token, are sent to the hub as arguments, so
                // their count and order must match the server method's parameter list.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("ReturnActiveCodeAsync", activationCode, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                // The hub's WebResponseModel goes through the same AddReturnedValue merge as the
                // connection check, and HasError is read again right after.
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                // res.value is assigned only on this success path. On every early return or caught
                // exception it keeps its default.
                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                // Reached both when the caller cancels and when the 30-second timer fires, because
                // either one cancels the linked token. TaskCanceledException derives from
                // OperationCanceledException and also lands here. This clause has to stay above
                // the general catch, which would otherwise take these cases.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                // Any other failure, such as a hub-side error or a dropped connection during the
                // call, is logged first and then recorded on res. The method therefore still
                // returns normally.
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            // The single exit for the success path and both catch paths, so callers always receive
            // a result object.
            return res;
        }
        //Accounting
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSadeActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            // Accounting request with seven inputs besides the token: serials, package, day count,
            // client net number and expiry date. days and clientNetNumber are short, so callers
            // must fit them into -32768..32767 before calling. The body repeats the pattern of
            // ReturnActiveCodeAsync.
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                // A failed check returns before any hub traffic; the 30-second timer created above
                // is not consulted here.
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // Arguments are sent positionally as softwareSerial, lkSerial, accountingPack,
                // days, clientNetNumber, expiredDate, token. Reordering parameters here without
                // changing the server would silently swap values of the same type, such as the two
                // serial strings.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetAccountingSadeActivationCodeAsync",
                            softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                // Timeout and caller cancellation produce the same error here, so the result does
                // not tell which one happened.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Same parameters and steps as GetAccountingSadeActivationCodeAsync; only the hub method
        /// name string differs, and it must match the server's name exactly, since SignalR resolves
        /// hub methods by that string.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingMotevasetActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // The hub name is a literal rather than nameof, so renaming the C# method leaves
                // the call unchanged, and the reverse also holds.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetAccountingMotevasetActivationCodeAsync",
                            softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                // Copied only after both HasError checks pass.
                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Identical flow to the other accounting requests, addressed to the hub method
        /// GetAccountingPishrafteActivationCodeAsync with the same seven arguments in the same
        /// order.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingPishrafteActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // The linked token source is created inline for this single call; its token
                // cancels only the invocation, not the connection.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetAccountingPishrafteActivationCodeAsync",
                            softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Identical flow to the other accounting requests, addressed to
        /// GetAccountingJameActivationCodeAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingJameActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetAccountingJameActivationCodeAsync",
                            softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                // A hub reply that carries an error stops here and leaves res.value unset.
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                // Logging happens before recording, so a failure is logged even if the caller
                // ignores the returned object.
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Identical flow to the other accounting requests, addressed to
        /// GetAccountingSpecialActivationCodeAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSpecialActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // Sends the same argument list as the other accounting calls; only the method name
                // string tells the hub which code to produce.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetAccountingSpecialActivationCodeAsync",
                            softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Takes the accounting parameter set, including AccountingPackage, even though it sits
        /// apart from the accounting-level names. It calls the hub method
        /// GetTamdidActivationCodeAsync with the same argument order.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetTamdidActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // The argument order matches the other accounting calls, so a server signature
                // shared with them lines up position by position.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetTamdidActivationCodeAsync",
                            softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        //Hozoor
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAttendanceActivationCodeAsync(short level, string softwareSerial, string lkSerial, HozoorPackage pack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            // Attendance request that takes a HozoorPackage instead of an AccountingPackage and
            // adds a level value. level is sent first, ahead of the serials, unlike the per-level
            // methods below, which carry no level argument.
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // Argument order is level, softwareSerial, lkSerial, pack, days, clientNetNumber,
                // expiredDate, token. level is a short, as are days and clientNetNumber.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetAttendanceActivationCodeAsync", level,
                            softwareSerial, lkSerial, pack, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                // As elsewhere, the value is copied only when neither the connection check nor the
                // hub reply reported an error.
                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Per-level attendance request for level 1. The level is chosen by the hub method name
        /// instead of a parameter, and the arguments match GetAttendanceActivationCodeAsync minus
        /// level.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel1(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // Sends softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate,
                // token in that order to GetActivationAttendanceLevel1.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetActivationAttendanceLevel1",
                            softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Same arguments and flow as GetActivationAttendanceLevel1, sent to the hub method
        /// GetActivationAttendanceLevel2.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel2(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // Only the method name string separates this call from the level 1 and level 3
                // calls.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetActivationAttendanceLevel2",
                            softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Same arguments and flow as GetActivationAttendanceLevel1, sent to the hub method
        /// GetActivationAttendanceLevel3.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel3(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // The linked token still combines the caller's token with the 30-second timer
                // started before the connection check.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetActivationAttendanceLevel3",
                            softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Level 4 adds extraDeviceCount as the third parameter, between lkSerial and package, so
        /// its hub call carries eight values before the linked token instead of seven.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel4(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // extraDeviceCount travels third, matching its position in the C# signature; the
                // server method must expect it there.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetActivationAttendanceLevel4",
                            softwareSerial, lkSerial, extraDeviceCount, package, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                // Reached only when both the connection check and the hub reply came back without
                // error.
                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Same parameter list as GetActivationAttendanceLevel4, including extraDeviceCount, sent
        /// to the hub method GetActivationAttendanceLevel5.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel5(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = (new CancellationTokenSource(TimeSpan.FromSeconds(30))).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false), ReturnedState.SuccessToken);
                if (res.HasError)
                {
                    return res;
                }

                // Argument order is softwareSerial, lkSerial, extraDeviceCount, package, days,
                // clientNetNumber, expiredDate, token, followed by the linked cancellation token.
                var func =
                    await
                       Connection.InvokeAsync<WebResponseModel<string>>("GetActivationAttendanceLevel5",
                            softwareSerial, lkSerial, extraDeviceCount, package, days, clientNetNumber, expiredDate, token,
                           CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(func);
                if (res.HasError)
                {
                    return res;
                }

                res.value = func.Value;
            }
            catch (OperationCanceledException)
            {
                // The timer source created at the start of the method is not kept anywhere else,
                // so this catch is the only place its expiry shows up, as a cancelled-token error
                // on res.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            // Returns the same object built at the start of the method, whether it now holds the
            // activation code or an error.
            return res;
        }
    }
}
