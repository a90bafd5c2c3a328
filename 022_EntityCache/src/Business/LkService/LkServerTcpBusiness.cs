/*
 * Runs a TCP license service on port 9090 that admits network clients up to a stored per-package
 * limit. StartServer launches ServerAsync in the background, which binds the listener, accepts
 * connections one at a time and hands each socket to AcceptClientAsync on the thread pool.
 * AcceptClientAsync reads one encrypted request. ServerResponseFuncAsync then either answers a
 * client-count query or registers the client GUID through Add2ListAsync and has
 * AddSecurityOptionAsync prefix the lock record's activation data to the request. The reply is
 * encrypted and written back before the socket closes, and StartServer and StopServer share the
 * static cancellation source.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.LockService;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Business.LkService
{
    public class LkServerTcpBusiness
    {
        #region Fields

        /// <summary>
        /// Shared by StartServer and StopServer; StartServer replaces it, so StopServer cancels
        /// only the most recently started server loop.
        /// </summary>
        static CancellationTokenSource token = new CancellationTokenSource();
        /// <summary>
        /// Key passed to Encryption.DecryptString for every incoming request.
        /// </summary>
        static string Xpass = "<request-decryption-key>";
        /// <summary>
        /// Key passed to Encryption.EncryptData for every outgoing reply.
        /// </summary>
        static string Ypass = "<response-encryption-key>";

        #endregion

        #region Server

        /// <summary>
        /// Cancels any running server before creating a fresh source, then starts ServerAsync
        /// without awaiting it, so this returns at once and the caller never sees the loop's result
        /// or exceptions.
        /// </summary>
        public static void StartServer(string contextGuid, Package package)
        {
            token?.Cancel();
            token = new CancellationTokenSource();
            CancellationToken tkn = token.Token;
            Task
                .Run(() => ServerAsync(contextGuid, package, tkn));
        }

        /// <summary>
        /// Cancellation is noticed at the token checks and cancellable delays in ServerAsync and
        /// AcceptClientAsync.
        /// </summary>
        public static void StopServer()
        {
            token?.Cancel();
        }

        /// <summary>
        /// Outer loop that retries binding every minute while the port cannot be opened; once
        /// bound, it serves until an exception ends the accept loop, and every catch below leaves
        /// the outer loop, so the server does not restart itself after that.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ServerAsync(string contextGuid, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            while (true)
            {
                try
                {
                    // The five-second wait is cancellable, so a StopServer during it throws
                    // TaskCanceledException, caught below as OperationCanceledException, ending
                    // the loop.
                    await Task.Delay(5000, token);
                    ObdaDexInstances instance = ObdaDexInstances.GetInstance(contextGuid);
                    // Listens on all local interfaces at the fixed port 9090.
                    TcpListener serverSocket = new TcpListener(IPAddress.Any, 9090);
                    bool hasError = false;

                    #region Accepting New Client

                    try
                    {
                        serverSocket.Start();
                    }
                    catch (Exception ex)              // port is in use
                    {
                        hasError = true;
                    }

                    // A failed Start waits one minute, cancellably, and goes back to the top of
                    // the outer loop to try again.
                    if (hasError)
                    {
                        await Task.Delay(1000 * 60, token);
                        continue;
                    }

                    #region Core

                    token.ThrowIfCancellationRequested();
                    try
                    {
                        while (true)
                        {
                            TcpClient clientSocket = null;
                            // AcceptTcpClient blocks this thread until a client connects; each
                            // client is then served on its own pool task, so a slow client does
                            // not hold up the next accept.
                            clientSocket = serverSocket.AcceptTcpClient();
                            Task
                                .Run(() => AcceptClientAsync(instance, clientSocket, token, package));
                        }
                    }
                    #region Exceptions

                    catch (SocketException ex)
                    {
                        // The break leaves the outer while loop as well, so a socket error here
                        // ends the server.
                        ret.AddReturnedValue(ex, "", "ServerAsync");
                        break;
                    }
                    catch (OperationCanceledException ex)
                    {
                        ret.AddReturnedValue(ex, "", "ServerAsync");
                        // Rethrown to the outer OperationCanceledException catch, which also
                        // breaks out.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        ret.AddReturnedValue(ex, "", "ServerAsync");
                        Log.Error(ex, "");
                        // If cancellation was requested the throw reaches the outer catch;
                        // otherwise the break ends the server after logging.
                        token.ThrowIfCancellationRequested();
                        break;
                    }
                    #endregion
                    #endregion

                    #endregion
                }
                #region Exceptions

                catch (SocketException ex)
                {
                    ret.AddReturnedValue(ex, "", "ServerAsync");
                    break;
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex, "", "ServerAsync");
                    break;
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex, "", "ServerAsync");
                    Log.Error(ex, "");
                    break;
                }

                #endregion
            }



            return ret;
        }

        /// <summary>
        /// Handles exactly one request per connection: one read, one reply, then close.
        /// </summary>
        private static async Task AcceptClientAsync(ObdaDexInstances instance, TcpClient clientSocket, CancellationToken token, Package package)
        {
            try
            {
                NetworkStream networkStream = clientSocket.GetStream();
                // A client that sends nothing within 10 seconds makes Read throw an IOException,
                // which is logged below and closes the socket.
                networkStream.ReadTimeout = 1000 * 10;
                byte[] bytesFrom = new byte[1025];
                // Takes only what a single Read returns, up to 1024 bytes; a request split across
                // several TCP packets is read only in part.
                int noOfByteReceived = networkStream.Read(bytesFrom, 0, (int) 1024);
                token.ThrowIfCancellationRequested();
                if (noOfByteReceived == 0)
                {
                    networkStream.Dispose();
                    clientSocket.Close();
                    return;
                }
                token.ThrowIfCancellationRequested();
                string dataFromClient = Encoding.ASCII.GetString(bytesFrom);
                // ASCII decodes one byte per character, so cutting to noOfByteReceived drops the
                // unused zero bytes at the end of the buffer.
                dataFromClient = dataFromClient.Substring(0, noOfByteReceived);
                dataFromClient = Encryption.DecryptString(dataFromClient, Xpass);

                Tuple<string, LkClientServerErrors> value = (await ServerResponseFuncAsync(instance, dataFromClient, package)).value;
                string serverResponse = "";

                // Error replies take the form ERROR, the numeric error code, @, then the text; for
                // example code 3 with text X gives ERROR3@X.
                if (value.Item2 != LkClientServerErrors.None)
                {
                    serverResponse = "ERROR" + (int)value.Item2 + "@" + value.Item1;
                }
                else
                {
                    serverResponse = value.Item1;
                }

                serverResponse = Encryption.EncryptData(serverResponse, Ypass);
                byte[] sendBytes = Encoding.ASCII.GetBytes(serverResponse);
                token.ThrowIfCancellationRequested();
                networkStream.Write(sendBytes, 0, sendBytes.Length);
                networkStream.Flush();
                clientSocket.Close();
                networkStream.Dispose();
                token.ThrowIfCancellationRequested();
            }
            catch (Exception e)
            {
                // Cancellation exceptions of type TaskCanceledException are dropped silently;
                // socket errors close without logging, and any other exception is logged first.
                if(!(e is TaskCanceledException))
                {
                    if(e is SocketException)
                    {
                        clientSocket.Close();
                        token.ThrowIfCancellationRequested();
                    }
                    else
                    {
                        Log.Error(e, "");
                        clientSocket.Close();
                        token.ThrowIfCancellationRequested();
                    }
                }
            }
        }

        /// <summary>
        /// Expects a decrypted message of the form type@guid@rest, or type@**##** for a count
        /// query, and returns the reply text paired with an error code.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<Tuple<string, LkClientServerErrors>>> ServerResponseFuncAsync(ObdaDexInstances instance, string Message, Package package, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<Tuple<string, LkClientServerErrors>> ret = new ReturnedSaveFuncInfoWithValue<Tuple<string, LkClientServerErrors>>();
            try
            {
                string temp = Message;
                // Everything before the first @ is the package type; a message with no @ makes
                // Substring throw, which the catch turns into an UnKnown error carrying the
                // exception text.
                string type = Message.Substring(0, Message.IndexOf("@"));
                Message = Message.Remove(0, Message.IndexOf("@") + 1);
                // The exact remainder **##** asks for the client count of that package instead of
                // registering a client.
                if(Message =="**##**")
                {
                    var value2=await NumberOfClientRedirectAsync(instance,type, token);
                    ret.value =new Tuple<string, LkClientServerErrors>(value2, LkClientServerErrors.None);
                    return ret;
                }
                // The GUID is the text up to the next @; for Scale@guid@data, type is Scale and
                // the GUID is parsed from guid.
                bool isValid = Guid.TryParse(Message.Substring(0, Message.IndexOf("@")), out Guid ClientGuid);
                if (!isValid)
                {
                    ret.value = new Tuple<string, LkClientServerErrors>("",LkClientServerErrors.CanNotParseGuidClient); 
                    return ret;
                }
                // Registration checks the lock record of the package given to StartServer, while
                // the reply content below uses the package named in the message.
                ReturnedSaveFuncInfoWithValue <PacketParser.BusinessLayer.Models.LkService.clsLkError> arswer=await Add2ListAsync(instance,ClientGuid,type,package);
                ret.AddReturnedValue(arswer, ReturnedState.NoError);
                clsLkError value = arswer.value;

                // Add2ListAsync sets this flag to true when the client is admitted, so this branch
                // is the success path.
                if (value.HasError)
                {
                    // Passes the full original message, type prefix included, so the reply echoes
                    // the request after the activation data.
                    temp = (await AddSecurityOptionAsync(instance,temp, type,token)).value;
                    if (!temp.Contains("ERROR"))
                        ret.value = new Tuple<string, LkClientServerErrors>(temp, LkClientServerErrors.None);
                    else
                        ret.value = new Tuple<string, LkClientServerErrors>(temp, LkClientServerErrors.UnKnown);
                    return ret;
                }

                // A refused client gets the display text of the refusal code, which
                // AcceptClientAsync then wraps as an ERROR reply.
                string ServerResponse = PacketParser.Utilities.GetDisplay(value.Error);
                ret.value = new Tuple<string, LkClientServerErrors>(ServerResponse, value.Error);

            }
            catch (Exception ex)
            {
                ret.value = new Tuple<string, LkClientServerErrors>(ex.Message, LkClientServerErrors.UnKnown);
                ret.AddReturnedValue(ex, "", "ServerResponseFuncAsync");
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Admits a client GUID against the package's ClientNetNumber limit, storing new GUIDs in
        /// the lock record's ListOfClient.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<clsLkError>> Add2ListAsync(ObdaDexInstances instance,Guid clientGuid, string type,Package package, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<clsLkError> ret = new ReturnedSaveFuncInfoWithValue<clsLkError>();
            try
            {
                //<constant>
                if (package == Package.BarCode || package == Package.Tolid || package == Package.Special)
                {
                    // These three packages are admitted without consulting or changing the client
                    // list.
                    ret.value = new clsLkError( true,LkClientServerErrors.None);
                    return ret;
                }
                //</constant>


                var returnValue = await instance.Environment.GetLockInformationAsync(package, token);
                // No lock record for the package means the server is treated as not active.
                if (returnValue?.value == null)
                {
                    ret.value=new clsLkError(false,LkClientServerErrors.ServerNotActive);
                    return ret;
                }

                // A limit that parses to zero or less, with 0 given as the default, is treated as
                // not configured.
                if (PacketParser.Utilities.ParseToInt(returnValue.value.ClientNetNumber, 0) <= 0)
                {
                    ret.value = new clsLkError(false, LkClientServerErrors.ClientNumberNotSet);
                    return ret;
                }

                // A GUID already in the list is admitted again without being added twice, so a
                // reconnecting client does not use up another slot.
                if (returnValue.value.ListOfClient?.Contains(clientGuid.ToString()) ?? false)
                {
                    ret.value = new clsLkError(true, LkClientServerErrors.None);
                    return ret;
                }

                // A new GUID is admitted only while the list is below the limit; with a limit of 3
                // and three stored GUIDs, a fourth gets ClientListIsFull while the three known
                // ones are still admitted.
                if ((returnValue.value.ListOfClient?.Count ?? 0) < PacketParser.Utilities.ParseToInt(returnValue.value.ClientNetNumber, 0))
                {
                    returnValue.value.ListOfClient ??= new System.Collections.Generic.List<string>();
                    returnValue.value.ListOfClient.Add(clientGuid.ToString());
                    // Writes the enlarged list back so the slot stays taken for later requests.
                    await instance.Environment.SetLockInformationAsync(returnValue.value, package, token);
                    ret.value = new clsLkError(true, LkClientServerErrors.None);
                    return ret;
                }

                ret.value = new clsLkError(false, LkClientServerErrors.ClientListIsFull);
                return ret;
            }
            catch (Exception ex)
            {
                // Any failure, including a failed save, refuses the client with UnKnown.
                Log.Error(ex, "");
                ret.value = new clsLkError(false, LkClientServerErrors.UnKnown);
                return ret;
            }

        }

        /// <summary>
        /// Builds the success reply: comma-separated activation fields for the named package, then
        /// $ and the original message. If the type is unknown, the value is left unset.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<string>> AddSecurityOptionAsync(ObdaDexInstances instance,string message, string type, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                Package package = GetPackage(type);
                if (package == Package.None)
                {
                    return ret;
                }
                var returnValue = await instance.Environment.GetLockInformationAsync(package, token);
                // BarCode, Special and Tolid each pair their own activation code with
                // SoftwareSerialAccounting; Accounting also carries the Tolid, Barcode and Special
                // codes.
                switch (package)
                {
                    case Package.HoghoghVaDastmozd:
                        message = returnValue.value.HoghoghActivationCode + "," + returnValue.value.LkSerial + "," + returnValue.value.SoftwareSerialHozor + "$" + message;
                        break;

                    case Package.Accounting:
                        message = returnValue.value.AccountingActivationCode + "," + returnValue.value.LkSerial + "," + returnValue.value.SoftwareSerialAccounting + "," +
                                  returnValue.value.TolidActivationCode + "," + returnValue.value.BarcodeActivationCode + "," + returnValue.value.SpecialActivationCode + "$" + message;
                        break;

                    case Package.Scale:
                        // For Scale the reply is
                        // ScaleActivationCode,LkSerial,SoftwareSerialScale,ScaleNo$ followed by
                        // the message.
                        message = returnValue.value.ScaleActivationCode + "," + returnValue.value.LkSerial + "," + returnValue.value.SoftwareSerialScale + "," + returnValue.value.ScaleNo + "$" + message;
                        break;

                    case Package.BarCode:
                        message = returnValue.value.BarcodeActivationCode + "," + returnValue.value.LkSerial + "," + returnValue.value.SoftwareSerialAccounting + "$" + message;
                        break;

                    case Package.Special:
                        message = returnValue.value.SpecialActivationCode + "," + returnValue.value.LkSerial + "," + returnValue.value.SoftwareSerialAccounting + "$" + message;
                        break;

                    case Package.Tolid:
                        message = returnValue.value.TolidActivationCode + "," + returnValue.value.LkSerial + "," + returnValue.value.SoftwareSerialAccounting + "$" + message;
                        break;

                    default:

                        // The caller treats any result containing the text ERROR as a failure and
                        // sends it with the UnKnown code.
                        ret.value = "ERROR" + PacketParser.Utilities.GetDisplay(LkClientServerErrors.TypeUnknown) + "$" + message;
                        return ret;
                }
                ret.value = message;
                return ret;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "", "AddSecurityOptionAsync");
                Log.Error(ex, "");
                // An exception, such as a missing lock record, is reported inside the text in the
                // same ERROR...$message form.
                ret.value = "ERROR" + ex.Message + "$" + message;
                return ret;
            }
        }

        /// <summary>
        /// Answers the **##** query with the configured ClientSet and the current list size
        /// separated by a backslash, for example 5\2 for five allowed and two registered.
        /// </summary>
        private static async Task<string> NumberOfClientRedirectAsync(ObdaDexInstances instance, string type, CancellationToken token)
        {
            try
            {
                Package package = GetPackage(type);
                if (package == Package.None)
                {
                    return "";
                }
                var value =await instance.Environment.GetLockInformationAsync(package, token);
                return $"{value.value.ClientSet}\\" + value.value.ListOfClient.Count;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // An unknown type or any failure, such as a missing record or list, yields an
                // empty reply that is sent with no error code.
                return "";
            }
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Matches the type text exactly and case-sensitively against six package names; any other
        /// text maps to Package.None.
        /// </summary>
        private static Package GetPackage(string type)
        {
            switch (type)
            {

                case "HoghoghVaDastmozd":
                    return Package.HoghoghVaDastmozd;
                

                case "Accounting":
                    return Package.Accounting;
              

                case "Scale":
                    return Package.Scale;
                

                case "BarCode":
                    return Package.BarCode;
                

                case "Special":
                    return Package.Special;
                

                case "Tolid":
                    return Package.Tolid;
                

                default:
                    return Package.None;
            }
        }
        #endregion
    }
}
