using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.EventArgs.TaxService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// The login settings of a station for the tax service (the key pair, client id and service
    /// address). A station sends them in a login request; the answer comes back as a
    /// TaxLoginEventArgs. The same object is the receiver of those packets.
    /// </summary>
    [Serializable]
    public class WebTaxLogin : Serializable<WebTaxLogin>, IReceiver
    {
        public string ApiVersion { get; set; }
        public string BaseUrl { get; set; }
        public string ClientId { get; set; }
        public string PrivateKey { get; set; }
        public string PublicKey { get; set; }
        public EnTaxTokenType TokenType { get; set; }

        #region Events

        public event Func<object, ConnectionEventArgs<WebTaxLogin>, Task> OnLoginRequest;
        public event Func<object, TaxLoginEventArgs, Task> OnLoginResponse;

        #endregion Events

        #region Generate

        /// <summary>
        /// One packet that asks the server to log in to the tax service with this configuration.
        /// </summary>
        public static Packet GenerateLoginRequest(WebTaxLogin config)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (config == null)
                    throw new ArgumentNullException(nameof(config));

                return new List<WebTaxLogin> { config }.GeneratePackets(PacketType.TaxLogin, (short)TaxLoginActions.LoginRequest).Single();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// One packet that gives the station the result of its login: the token and when it expires.
        /// </summary>
        public static Packet GenerateLoginResponse(TaxLoginEventArgs response)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (response == null)
                    throw new ArgumentNullException(nameof(response));

                var args = new List<string> { ((short)TaxLoginActions.LoginResponse).ToString(), "" };
                return new Packet(PacketType.TaxLogin, (short)TaxLoginActions.LoginResponse, Json.ToBytesJson(response), args.ToArray(), 0, 1, Guid.NewGuid());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        #endregion Generate

        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay((TaxLoginActions)action);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // An undefined number gives the number itself as text.
                return ((TaxLoginActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises the event that matches the packet action; actions without an event are ignored.
        /// A disposed receiver refuses packets.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((TaxLoginActions)pack.PacketActions)
                {
                    case TaxLoginActions.LoginRequest:
                        await Utilities.RaiseEvent(OnLoginRequest, this, new ConnectionEventArgs<WebTaxLogin>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case TaxLoginActions.LoginResponse:
                        // The body is the TaxLoginEventArgs written by GenerateLoginResponse.
                        var loginResult = Json.FromJson<TaxLoginEventArgs>(pack.PacketContents) ?? new TaxLoginEventArgs();
                        await Utilities.RaiseEvent(OnLoginResponse, this, loginResult, connection.cancellationToken);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Drops every event handler, so a disposed receiver keeps no subscriber alive.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                OnLoginRequest = null;
                OnLoginResponse = null;
            }

            base.Dispose(disposing);
        }
    }
}
