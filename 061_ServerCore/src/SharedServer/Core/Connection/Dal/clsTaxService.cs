/*
 * Manages tax-service connections. A background loop keeps connecting every tax-service user
 * through the injected connection manager, and a login handler checks that the requested tax
 * client belongs to the requesting department before connecting it. A pending-delivery method
 * returns a result object. Errors in the loop and the login handler are logged, not thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TaxService;
using Server.Core.Assistance;
using Server.Core.Connection;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SharedServer.Core.Connection.Dal
{
    public class clsTaxService
    {
        public ITaxConnectionManager TaxConnectionManager { get; private set; }

        public clsTaxService(ITaxConnectionManager taxManager)
        {
            TaxConnectionManager = taxManager;
        }

        public async Task HandleTaxClientConnectionAsync()
        {
            // Runs forever; a failed pass is logged and the loop waits 60 seconds before trying
            // again.
            while (true)
            {
                try
                {
                    var users = await Initializer.Dal.User.GetAllAsync(ENSource.TaxService);
                    if (users != null && users.Any())
                    {
                        // Ordering by fresh GUIDs shuffles the users, and each connect is followed
                        // by a random pause under 60 seconds. Three users therefore take up to
                        // about three minutes per pass, plus the final 60-second wait.
                        foreach (var user in users.OrderBy(p => Guid.NewGuid()).ToList())
                        {
                            await TaxConnectionManager.GetOrHandleConnectionAsync("", user, "", true, default);
                            await Task.Delay(new Random().Next(60_000));
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                finally
                {
                    await Task.Delay(60_000);
                }
            }
        }

        internal async Task TaxInstance_OnLoginRequestAsync(object sender, ConnectionEventArgs<WebTaxLogin> config)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Single throws unless exactly one login entry arrived; that exception is caught
                // and logged below.
                var clientId = config.ConnectionData.Single().ClientId;
                var user = await Initializer.Dal.User.LoadDataByTaxClientIdAsync(config.ConnectionData.Single().ClientId);
                // Refuses a tax client that is assigned to a department other than the one on this
                // connection.
                if (user.DepId != config.Connection.DepId)
                    throw new InvalidOperationException($"tax clientId({clientId}) is not assinged to this department({config.Connection.DepId}) and assigned to another department({user.DepId})!");

                await TaxConnectionManager.GetOrHandleConnectionAsync(config, true, config.Connection.cancellationToken);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
        }

        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection)
        {
            if (connection == null)
                throw new NullReferenceException(nameof(connection));

            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                var line = 0;
                var depId = connection.DepId;
                try
                {
                    // From January through April, by the server's local clock, the method returns
                    // the empty result immediately.
                    if (DateTime.Now.Month <= 4)
                        return ret;
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex, $"#Line_{line}\r\n" + $"#depId:{depId}");
                }
                return ret;
            }
        }
    }
}
