/*
 * Forwards activation and licensing requests to a SignalR hub, one remote call per method, and
 * hands the server's ReturnedSaveFuncInfo result back to the caller. CheckActivationHub gets its
 * connection handling from RetriableHubConnection and adds no client-side handlers. Every call
 * runs the same steps. It merges the result of CheckConnectionAsync into a fresh result object and
 * stops if that reports an error. Otherwise it invokes the hub method, usually named after the C#
 * method, and merges the server's reply. Exceptions raised inside those steps are logged and
 * folded into the returned object, so callers check HasError instead of catching.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace ClientHub.ObdaDex
{
    /// <summary>
    /// Implements ICheckActivationSignalR so callers can depend on the interface. The Connection
    /// used by every method comes from the base class and is shared by all calls made on one
    /// instance.
    /// </summary>
    public class CheckActivationHub : RetriableHubConnection, PacketParser.Connection.LowLevel.Accounting.Lock.ICheckActivationSignalR
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Passes endPointUrl and logger to the base class, which owns the connection. Only
        /// contextGuid is stored here, and none of the hub calls below send it.
        /// </summary>
        public CheckActivationHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Registers no handlers and returns an already completed task, so this class only makes
        /// outbound invocations and reacts to no server-to-client messages.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// Unlike every other method here, the token is optional and defaults to none, so a caller
        /// may omit it.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> CheckLKWithWebServiceAsync(PacketParser.Entities.Package package, CancellationToken token = default)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                // The connection check runs first. If its merged result reports an error, the
                // method returns at once and InvokeAsync is not attempted.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // InvokeAsync<T> waits for the server's reply and deserializes it into T. The
                // token passed last cancels the wait rather than being sent as a hub argument.
                PacketParser.BusinessLayer.ReturnedSaveFuncInfo saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(nameof(CheckLKWithWebServiceAsync), package, token);

                // Merging the server's reply into res means a server-side error shows up in
                // res.HasError for the caller.
                res.AddReturnedValue(saveFuncInfo);
            }
            catch (Exception ex)
            {
                // Logs through the static Serilog.Log with an empty message template, not through
                // the logger given to the constructor. Recording the exception on res lets the
                // method return normally instead of throwing.
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetActivationCodeAsync(string value, PacketParser.Entities.Package package, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // Arguments reach the server in the order value, package. SignalR binds invocation
                // arguments by position, so this order must match the hub method's parameters.
                PacketParser.BusinessLayer.ReturnedSaveFuncInfo saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(nameof(SetActivationCodeAsync), value, package, token);

                res.AddReturnedValue(saveFuncInfo);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>> GetActivationCodeAsync(PacketParser.Entities.Package package, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>>(nameof(GetActivationCodeAsync), package, token);

                // The value is copied only after this second HasError check. A failed connection
                // check or a server error leaves value unassigned by this method.
                res.AddReturnedValue(saveFuncInfo);
                if (res.HasError) return res;

                // Copies the activation code string from the server's reply into the result the
                // caller receives.
                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>> RemoveScaleNoAndDaysAsync(string activationCode, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // This call takes only the activation code; no Package is sent.
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>>(nameof(RemoveScaleNoAndDaysAsync), activationCode, token);

                res.AddReturnedValue(saveFuncInfo);

                // Here value is copied without a HasError check, so a server reply that carries an
                // error still passes its value through to the caller.
                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>> SetRemoveDaysAsync(string activationCode, PacketParser.Entities.Package package, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>>(nameof(SetRemoveDaysAsync), activationCode, package, token);

                res.AddReturnedValue(saveFuncInfo);

                // As in RemoveScaleNoAndDaysAsync, value is copied whether or not the merged reply
                // reported an error.
                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// This is the first of two SetClientSetAsync overloads. This one sends package before
        /// value, while the later one sends value before package. Both target the same hub method
        /// name, so the argument order the server receives depends on which overload the caller
        /// picks.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetClientSetAsync(PacketParser.Entities.Package package, string value, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                PacketParser.BusinessLayer.ReturnedSaveFuncInfo saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(nameof(SetClientSetAsync), package, value, token);

                res.AddReturnedValue(saveFuncInfo);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetLkSerialAsync(string version, PacketParser.Entities.Package package, long value, bool isDemo, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // Sends four data arguments in this positional order: version, package, value,
                // isDemo. The server's parameter list must match that order and those types.
                PacketParser.BusinessLayer.ReturnedSaveFuncInfo saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(nameof(SetLkSerialAsync), version, package, value, isDemo, token);

                res.AddReturnedValue(saveFuncInfo);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetHoghoghActivationCodeAsync(PacketParser.Entities.Package package, string value, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // Same order as the first SetClientSetAsync overload: package, then value.
                PacketParser.BusinessLayer.ReturnedSaveFuncInfo saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(nameof(SetHoghoghActivationCodeAsync), package, value, token);

                res.AddReturnedValue(saveFuncInfo);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetActivateDateAsync(DateTime value, PacketParser.Entities.Package package, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // The hub method name is a string literal, not nameof. Renaming this C# method
                // leaves the remote target unchanged, and the literal must match the server's
                // method name exactly.
                PacketParser.BusinessLayer.ReturnedSaveFuncInfo saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>("SetActivaDateAsync", value, package, token);

                res.AddReturnedValue(saveFuncInfo);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Returns the activation date the server reports for the package, wrapped with any error
        /// information.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime>> GetActiveDateAsync(PacketParser.Entities.Package package, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime>>(nameof(GetActiveDateAsync), package, token);

                res.AddReturnedValue(saveFuncInfo);
                // On a server error, value is left unassigned by this method, so a caller must
                // check HasError before trusting the date.
                if (res.HasError) return res;

                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Identifies the client by software serial, hardware serial and activation code rather
        /// than by a Package. The server's Level_Accounting reply is copied into value only when no
        /// error was merged.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.Level_Accounting>> GetApplicationTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.Level_Accounting> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.Level_Accounting>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.Level_Accounting> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.Level_Accounting>>(nameof(GetApplicationTypeAsync), softwareSerial, hardwareSerial, activationCode, token);

                res.AddReturnedValue(saveFuncInfo);
                if (res.HasError) return res;

                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.LevelHozor>> GetHozorTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, bool isDemo, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.LevelHozor> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.LevelHozor>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // isDemo is forwarded as the fourth positional argument, after the three
                // identifying strings.
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.LevelHozor> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Entities.LevelHozor>>(nameof(GetHozorTypeAsync), softwareSerial, hardwareSerial, activationCode, isDemo, token);

                res.AddReturnedValue(saveFuncInfo);
                // On error, value keeps the default of LevelHozor.
                if (res.HasError) return res;

                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>> GetClientSetAsync(PacketParser.Entities.Package package, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // Reads back the client setting stored for the package. This is the getter
                // counterpart of the SetClientSetAsync overloads.
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>>(nameof(GetClientSetAsync), package, token);

                res.AddReturnedValue(saveFuncInfo);
                if (res.HasError) return res;

                // The value is copied only when neither the connection check nor the server
                // reported an error.
                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// This is the second overload, with value before package. It differs from the first only
        /// in parameter order, and that order is forwarded unchanged to the same hub method.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetClientSetAsync(string value, PacketParser.Entities.Package package, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // Passes the server's reply straight into AddReturnedValue without holding it in a
                // local, since no value needs to be copied out.
                res.AddReturnedValue(await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(nameof(SetClientSetAsync), value, package, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// The day count arrives as a short. Any conversion from the server's number happens when
        /// SignalR deserializes the reply into ReturnedSaveFuncInfoWithValue&lt;short&gt;.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<short>> GetNumberOfDaysAsync(PacketParser.Entities.Package package, CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<short> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<short>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<short> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<short>>(nameof(GetNumberOfDaysAsync), package, token);

                res.AddReturnedValue(saveFuncInfo);
                // After an error, value is not assigned here, so a caller must check HasError
                // before reading the day count.
                if (res.HasError) return res;

                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// The only call that sends no data arguments; just the cancellation token is passed with
        /// the invocation.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>> GetScaleNoAsync(CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string> saveFuncInfo = await Connection.InvokeAsync<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>>(nameof(GetScaleNoAsync), token);

                res.AddReturnedValue(saveFuncInfo);
                if (res.HasError) return res;

                // The scale number string is copied only after both merged results are free of
                // errors, matching the other getters.
                res.value = saveFuncInfo.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }

}
