/*
 * Requests activation-code strings from a remote SignalR hub on behalf of the client. Each public
 * request method follows the same pattern. It awaits CheckConnectionAsync and stops early if the
 * combined result reports an error. It then invokes the hub method whose name matches its own,
 * passing its arguments in the same order. Finally it merges the hub's reply and copies the hub's
 * value out only when that reply has no error. Failures, including thrown exceptions, come back
 * inside the returned ReturnedSaveFuncInfoWithValue<string> rather than escaping to the caller, so
 * callers must check HasError instead of relying on try/catch.
 */
using PacketParser.BusinessLayer;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Connection.LowLevel.Accounting.Lock;

using PacketParser.Entities;

namespace ClientHub.ObdaDex.LockHub
{
    public partial class LkActivationCodeHub : RetriableHubConnection, IActivationCodeSignalR
    {
        /// <summary>
        /// Taken from the constructor and publicly settable, but none of the hub calls below send
        /// it, so changing it has no effect on their arguments.
        /// </summary>
        public string ContextGuid { get; set; }


        /// <summary>
        /// The endpoint URL and logger go only to the RetriableHubConnection base. The logger is
        /// not used by the methods shown here, which log through Serilog's static Log instead.
        /// </summary>
        public LkActivationCodeHub(
            string contextGuid,
            string endPointUrl,
            ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Overrides the base hook with no setup of its own and completes at once. Any handler
        /// registration would have to be added here.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The connection check, the remote call and any exception are all folded into res, so the
        /// returned object carries every message gathered along the way. The hub is addressed as
        /// ReturnActiveCodeAsync because of nameof, so renaming this method also renames the remote
        /// call.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> ReturnActiveCodeAsync(string activationCode, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // The connection check runs before every invocation, so Connection is only used
                // after its result has been merged without an error.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // SignalR sends the arguments positionally, and the token is not sent; it only
                // cancels the wait on the client side. The server hub method must take a single
                // string argument.
                ReturnedSaveFuncInfoWithValue<string> activation = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(ReturnActiveCodeAsync), activationCode, token);
                res.AddReturnedValue(activation);
                // Checking the hub's own reply rather than res ignores errors that may already
                // have been in res before this call. On error, res.value keeps whatever the
                // constructor gave it.
                if (activation.HasError)
                    return res;

                // The code is copied only on success, so a caller that reads value after an error
                // gets the default rather than a partial code.
                res.value = activation.value;
            }
            catch (Exception exception)
            {
                // A cancelled token or a broken connection makes InvokeAsync throw. That exception
                // lands here, so cancellation reaches the caller as an error result rather than an
                // OperationCanceledException.
                Log.Error(exception, string.Empty);
                // Unlike the other methods, this one passes an explicit empty message alongside
                // the exception.
                res.AddReturnedValue(exception, string.Empty);
            }

            return res;
        }

        // ثبت حسابداری سادی
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSadeActivationCodeAsync(
            string softwareSerial,
            string lkSerial,
            AccountingPackage accountingPack,
            short days, short clientNetNumber,
            DateTime expiredDate,
            CancellationToken token)
        {
            // Same flow as ReturnActiveCodeAsync, with six positional arguments sent to the hub.
            // The server method must accept softwareSerial, lkSerial, accountingPack, days,
            // clientNetNumber and expiredDate in exactly that order and with compatible types.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {                
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // days and clientNetNumber are short, so values up to 32767 fit. For example, days
                // = 365 is sent as 365, but 40000 could not be passed by the caller at all.
                // expiredDate is serialized by the hub protocol together with its DateTime kind.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetAccountingSadeActivationCodeAsync), softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                // Only the exception is recorded here, with no extra message, while the full
                // detail goes to the static Serilog log.
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حسابداری متوسط
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingMotevasetActivationCodeAsync(
             string softwareSerial,
             string lkSerial,
             AccountingPackage accountingPack,
             short days,short clientNetNumber,
             DateTime expiredDate,
             CancellationToken token)
        {
            // Shares its parameter list and flow with GetAccountingSadeActivationCodeAsync. Only
            // the hub method name differs, and that name comes from nameof of this method.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Because the remote name is taken from this method's own name, copying this block
                // into a new method without changing the nameof target would call the wrong hub
                // method.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetAccountingMotevasetActivationCodeAsync), softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حسابداری پیشرفته
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingPishrafteActivationCodeAsync(
            string softwareSerial,
            string lkSerial,
            AccountingPackage accountingPack,
            short days, short clientNetNumber,
            DateTime expiredDate,
            CancellationToken token)
        {
            // Another variant of the six-argument accounting request. The result holds a code only
            // when both the connection check and the hub reply are free of errors.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // The argument order must match the server method exactly. Swapping days and
                // clientNetNumber would still compile, since both are short, but would send each
                // value into the other's slot.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetAccountingPishrafteActivationCodeAsync), softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حسابداری جامع
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingJameActivationCodeAsync(
            string softwareSerial,
            string lkSerial,
            AccountingPackage accountingPack,
            short days, short clientNetNumber,
            DateTime expiredDate,
            CancellationToken token)
        {
            // Same six-argument request, addressed to the hub method named after this method.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // If the hub throws or the connection drops during the call, control jumps to the
                // catch block and res.value stays unset.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetAccountingJameActivationCodeAsync), softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حسابداری ویژه
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSpecialActivationCodeAsync(
            string softwareSerial,
            string lkSerial,
            AccountingPackage accountingPack,
            short days, short clientNetNumber,
            DateTime expiredDate,
            CancellationToken token)
        {
            // Same six-argument request and error handling as the other accounting variants.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // The token only stops the client from waiting. Whether the server finishes its
                // work after a cancellation is not controlled from here.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetAccountingSpecialActivationCodeAsync), softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // تمدید حسابداری
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetTamdidActivationCodeAsync(
            string softwareSerial,
            string lkSerial,
            AccountingPackage accountingPack,
            short days, short clientNetNumber,
            DateTime expiredDate,
            CancellationToken token)
        {
            // Uses the same argument list as the accounting requests, including accountingPack and
            // expiredDate, but sends it to a differently named hub method.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Arguments go in the same positional order as the other accounting requests, so
                // the server method must declare the same order.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetTamdidActivationCodeAsync), softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حضور و غیاب فارسی
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAttendanceActivationCodeAsync(short level,
            string softwareSerial,
            string lkSerial,
            HozoorPackage pack,
            short days, short clientNetNumber,
            DateTime expiredDate,
            CancellationToken token)
        {
            // Takes a HozoorPackage instead of an AccountingPackage, plus a leading level value
            // that is sent to the hub as the first argument.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // level travels ahead of softwareSerial, so the server signature must start with a
                // short parameter. Seven arguments are sent, and the token is not counted among
                // them.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetAttendanceActivationCodeAsync),level, softwareSerial, lkSerial, pack, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حضور و غیاب فارسی - سطح 1
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel1(
           string softwareSerial,
           string lkSerial,
           HozoorPackage package,
           short days, short clientNetNumber,
           DateTime expiredDate,
           CancellationToken token)
        {
            // Same as GetAttendanceActivationCodeAsync but without the level argument. The level
            // is implied by which hub method is called, here the one named
            // GetActivationAttendanceLevel1.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Sends six arguments, with package in third position, matching the accounting
                // requests apart from the package type.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetActivationAttendanceLevel1), softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حضور و غیاب فارسی - سطح 2
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel2(
           string softwareSerial,
           string lkSerial,
           HozoorPackage package,
           short days, short clientNetNumber,
           DateTime expiredDate,
           CancellationToken token)
        {
            // Identical to the level-1 request except for the hub method name.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Arguments are identical to level 1, so the server distinguishes the request only
                // by method name.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetActivationAttendanceLevel2), softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حضور و غیاب فارسی - سطح 3
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel3(
          string softwareSerial,
          string lkSerial,
          HozoorPackage package,
          short days, short clientNetNumber,
          DateTime expiredDate,
          CancellationToken token)
        {
            // Identical to the level-1 and level-2 requests except for the hub method name.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Each level has its own hub method, so adding a level means adding both a client
                // method and a matching server method with the same name.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetActivationAttendanceLevel3), softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حضور و غیاب فارسی - سطح 4
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel4(
          string softwareSerial,
          string lkSerial,
          short extraDeviceCount,
          HozoorPackage package,
          short days, short clientNetNumber,
          DateTime expiredDate,
          CancellationToken token)
        {
            // Adds extraDeviceCount, a short placed between lkSerial and package, so seven
            // arguments are sent instead of six.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // extraDeviceCount is fourth in the positional list. A server method that expects
                // it elsewhere would bind package or days to the wrong parameter, or fail to bind
                // at all.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetActivationAttendanceLevel4), softwareSerial, lkSerial, extraDeviceCount, package, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        // ثبت حضور و غیاب فارسی - سطح 5
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel5(
            string softwareSerial,
            string lkSerial,
            short extraDeviceCount,
            HozoorPackage package,
            short days, short clientNetNumber,
            DateTime expiredDate,
            CancellationToken token)
        {
            // Same seven-argument shape as level 4, addressed to the level-5 hub method.
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Argument order matches level 4 exactly, so only the nameof target separates the
                // two calls.
                ReturnedSaveFuncInfoWithValue<string> actCode = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>(
                    nameof(GetActivationAttendanceLevel5), softwareSerial, lkSerial, extraDeviceCount, package, days, clientNetNumber, expiredDate, token);
                res.AddReturnedValue(actCode);
                if (actCode.HasError)
                    return res;

                res.value = actCode.value;
            }
            catch (Exception exception)
            {
                // As in every method here, the error is logged with an empty message template, so
                // the log entry's text comes only from the exception.
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            // Always returns a result object and never throws an exception caught above. Callers
            // read value only after confirming HasError is false.
            return res;
        }
    }
}
