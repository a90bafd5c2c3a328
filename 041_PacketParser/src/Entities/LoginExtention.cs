using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using PacketParser.Entities.DepartmentEntitySummery;
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// A login: what the client says about itself (credentials, program, machine and database) and,
    /// once the server has checked it, the result with the user information. The same object is the
    /// receiver of the Login packets of a context and raises one event per LoginActions step.
    /// </summary>
    [Serializable]
    public class LoginExtention : Serializable<LoginExtention>, ILoginExtention
    {
        public LoginExtention()
        {
        }

        /// <summary>
        /// A checked login: the result and its message, the user information (null when refused)
        /// and the customer credentials the client sent.
        /// </summary>
        public LoginExtention(EnLoginResult status, string loginResultMessage, WebUserInformation userInfo, string customerUsername, string customerPassword)
        {
            Status = status;
            LoginResultMessage = loginResultMessage;
            UserInfo = userInfo;
            CustomerUsername = customerUsername;
            CustomerPassword = customerPassword;
        }

        /// <summary>
        /// As above, keeping also the cashier and the client context the login was made for.
        /// </summary>
        public LoginExtention(EnLoginResult status, string loginResultMessage, WebUserInformation userInfo, string customerUsername, string customerPassword, Guid cashierGuid, string clientContextGuid)
            : this(status, loginResultMessage, userInfo, customerUsername, customerPassword)
        {
            CashierGuid = cashierGuid;
            ClientContextGuid = clientContextGuid;
        }

        #region Request

        public string Username { get; set; }
        public string Password { get; set; }
        public string CustomerUsername { get; set; }
        public string CustomerPassword { get; set; }
        public ENSource Source { get; set; }
        public Guid DbGuid { get; set; }
        public long LkSerial { get; set; }
        public long AndroidIme { get; set; }
        public string CpuSerial { get; set; }
        public string HardSerial { get; set; }
        /// <summary>
        /// The program version as text, for example "6.4.8".
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// The protocol version of the client; the server adapts what it sends to it.
        /// </summary>
        public short ClientVersion { get; set; }
        /// <summary>
        /// The clock of the client when it logged in, so the server can tell a wrong clock.
        /// </summary>
        public DateTime? ClientTime { get; set; }
        public ENCompressedMode CompressedMode { get; set; }
        /// <summary>
        /// Asks the server to start syncing once the login succeeded.
        /// </summary>
        public bool SyncRequested { get; set; }
        public Guid CashierGuid { get; set; }
        public string ClientContextGuid { get; set; }
        public WebDepartmentEntitySummery DepartmentEntitySummery { get; set; }

        #endregion Request

        #region Result

        public EnLoginResult Status { get; set; }
        public string LoginResultMessage { get; set; }
        public WebUserInformation UserInfo { get; set; }
        /// <summary>
        /// The lowest level the client should report to the server.
        /// </summary>
        public LogLevel MinLogLevel { get; set; } = LogLevel.Warning;

        #endregion Result

        #region Events

        /// <summary>Server side: a client asks to log in.</summary>
        public event Func<object, LoginRequestEventArgs, Task> OnLoginRequest;
        /// <summary>Client side: the server answered a login.</summary>
        public event Func<object, LoginResponseEventArgs, Task> OnLoginResponse;
        /// <summary>Server side: the client has taken in the answer to its login.</summary>
        public event Func<object, LoginResponseProcessedEventArgs, Task> OnLoginResponseProcessed;

        #endregion Events

        /// <summary>
        /// The answer to this login, as the packet the server sends to the client: the result, its
        /// message and the user information. The client fills in its own context on receipt.
        /// </summary>
        public Packet GenerateLoginStatusPacket(WebContextHolder context)
        {
            using var monitor = new JaegerMonitor(nameof(GenerateLoginStatusPacket));
            try
            {
                var response = new LoginResponseEventArgs
                {
                    Status = Status,
                    LoginResultMessage = LoginResultMessage,
                    UserInfo = UserInfo,
                    WebContextGuid = context?.Guid
                };
                return Utilities.GeneratePacket(response, PacketType.Login, (short)LoginActions.LoginResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((LoginActions)action).GetDisplay();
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
                return ((LoginActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises the event of the packet's login step; the context is the one the packet came in
        /// on, and is handed to the handlers.
        /// </summary>
        public async Task DataReceived(Packet pack, WebContextHolder context, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using var monitor = new JaegerMonitor();
            var token = connection?.cancellationToken ?? default;
            try
            {
                switch ((LoginActions)pack.PacketActions)
                {
                    case LoginActions.LoginRequest:
                        {
                            var request = new ConnectionEventArgs<LoginExtention>(pack, connectionUniqueId, connection).ConnectionData?.FirstOrDefault();
                            var args = new LoginRequestEventArgs
                            {
                                ConnectionData = request,
                                Context = context,
                                ConnectionUniqueId = connectionUniqueId,
                                Connection = connection,
                                Ip = connection?.Ip,
                                PacketReferenceId = pack.PacketReferenceId
                            };
                            await Utilities.RaiseEvent(OnLoginRequest, this, args, token);
                            break;
                        }
                    case LoginActions.LoginResponse:
                        {
                            var response = new ConnectionEventArgs<LoginResponseEventArgs>(pack, connectionUniqueId, connection).ConnectionData?.FirstOrDefault()
                                           ?? new LoginResponseEventArgs { Status = EnLoginResult.Unknown };
                            response.WebContextGuid = context?.Guid;
                            response.ConnectionUniqueId = connectionUniqueId;
                            response.Connection = connection;
                            response.PacketReferenceId = pack.PacketReferenceId;
                            await Utilities.RaiseEvent(OnLoginResponse, this, response, token);
                            break;
                        }
                    case LoginActions.LoginResponseProcessed:
                        {
                            var args = new LoginResponseProcessedEventArgs
                            {
                                ConnectionUniqueId = connectionUniqueId,
                                Connection = connection,
                                PacketReferenceId = pack.PacketReferenceId
                            };
                            await Utilities.RaiseEvent(OnLoginResponseProcessed, this, args, token);
                            break;
                        }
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
                OnLoginResponseProcessed = null;
            }

            base.Dispose(disposing);
        }
    }
}
