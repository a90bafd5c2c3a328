/*
 * Runs the server side of a client connection: a key handshake, ping replies, decoding of incoming
 * bytes and encoding of outgoing packets. A client first sends its settings (CommSett). The server
 * stores them and replies with its RSA public key. The client then sends an RSA-encrypted AES key
 * and IV, which are stored per connection in the static keys table. Incoming fragments are
 * reassembled, decrypted, decompressed and parsed. Outgoing packets go the reverse way: serialize,
 * compress, encrypt and send through every registered server that holds the connection.
 * Disconnecting removes both per-connection entries before subscribers are notified.
 */
using PacketParser;
using PacketParser.EventArgs.Connection;
using PacketParser.Compression;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using PacketParser.TaxService;
using Server.Core.Assistance;

namespace Server.Core.Connection
{
    public class ServerFactory
    {
        #region members
        /// <summary>
        /// Per-connection AES key and IV, keyed by connection id; a connection without an entry
        /// here cannot send, and its incoming data is dropped once settings exist.
        /// </summary>
        public static ConcurrentDictionary<string, ConnectionKey> keys;
        #endregion

        #region properties
        /// <summary>
        /// Client settings from the CommSett message, keyed by connection id; their presence
        /// switches incoming data into the decrypt path.
        /// </summary>
        static ConcurrentDictionary<string, ClientConnectionSettings> dic_ConnectionSettings = new ConcurrentDictionary<string, ClientConnectionSettings>();
        /// <summary>
        /// One RSA key pair shared by every connection; its public half is sent in the handshake
        /// and its private half unwraps the client's symmetric key.
        /// </summary>
        private static RSACryptoServiceProvider encryptionProvider { get; set; }
        #endregion

        /// <summary>
        /// All registered servers, shared by every instance; lookups filter it by context Guid and
        /// by whether the server holds the connection.
        /// </summary>
        static HashSet<IServer> _Servers = new HashSet<IServer>();


        #region events
        public event Func<object, ConnectionDataEventArgs, Task> Disconnected;
        public event Func<object, ConnectionDataEventArgs, Task> Connected;
        public event Func<object, ConnectionDataEventArgs, Task> DataReceived;
        #endregion

        #region constructors

        /// <summary>
        /// Each construction replaces the static key table and generates a new 2048-bit RSA pair,
        /// so keys from earlier handshakes are dropped and clients must wrap their symmetric key
        /// with the public key of the current pair.
        /// </summary>
        public ServerFactory()
        {
            keys = new ConcurrentDictionary<string, ConnectionKey>();
            ServerFactory.encryptionProvider = new RSACryptoServiceProvider(2048);

        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Exports only the public RSA parameters (false) as a Base64 CSP blob and sends them with
        /// the given settings; failures are logged, not thrown.
        /// </summary>
        private async Task SendPublicKey(IServer server, string connectionId, ClientConnectionSettings sett)
        {
            try
            {
                String serverPublicKeyBlob = Convert.ToBase64String(encryptionProvider.ExportCspBlob(false));
                await server.SendAsync(connectionId, EnServerMessageInstruction.RecievePublicKey,
                    serverPublicKeyBlob, sett);
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Handles control messages by instruction; only AgreeToPing, RecieveSymmetricKey and
        /// CommSett act, the rest just set the breadcrumb that is logged with any exception.
        /// </summary>
        public async Task RecieveSystemMessagesAsync(IServer server, string connectionUniqueId,
            EnServerMessageInstruction instruction, string data)
        {
            // Breadcrumb recording which branch was reached, appended to the error log as
            // "Line:n".
            int line = 0;
            try
            {
                line = 1;
                // Settings may be absent (null) before CommSett has arrived; they are passed
                // through to the sends below.
                dic_ConnectionSettings.TryGetValue(connectionUniqueId, out var sett);
                line = 2;
                switch (instruction)
                {
                    case EnServerMessageInstruction.None:
                        line = 3;

                        break;
                    case EnServerMessageInstruction.AgreeToPing:
                        line = 5;
                        await Pong(server, connectionUniqueId);

                        break;
                    case EnServerMessageInstruction.RecievePong:
                        line = 10;
                        break;
                    case EnServerMessageInstruction.Pingback:
                        line = 15;
                        break;
                    case EnServerMessageInstruction.RecievePublicKey:
                        line = 20;
                        break;
                    case EnServerMessageInstruction.RecieveSymmetricKey:
                        line = 25;

                        var deserializedKey = data.FromJson<ConnectionKey>();
                        var connKey = new ConnectionKey();
                        // Key and IV arrive RSA-encrypted with OAEP padding (the true argument),
                        // so they decrypt only under the private key whose public half was sent by
                        // SendPublicKey.
                        connKey.SymmetricKey = encryptionProvider.Decrypt(deserializedKey.SymmetricKey, true);
                        connKey.SymmetricIv = encryptionProvider.Decrypt(deserializedKey.SymmetricIv, true);
                        using (var myAes = Aes.Create())
                        {
                            myAes.Key = connKey.SymmetricKey;
                            myAes.IV = connKey.SymmetricIv;
                        }

                        // Remove then add, so a repeated handshake replaces the previous key
                        // instead of failing TryAdd.
                        keys.TryRemove(connectionUniqueId, out var abc);
                        keys.TryAdd(connectionUniqueId, connKey);

                        WebErrorLog.Instance.Trace("Symmetric received");

                        // Empty-payload acknowledgement that tells the client the key is stored
                        // and encrypted traffic can begin.
                        await server.SendAsync(connectionUniqueId, EnServerMessageInstruction.RecieveSymmetricKeyResponse,
                            "", sett);
                        break;
                    case EnServerMessageInstruction.CommSett:
                        line = 40;

                        var settings = data.FromJson<ClientConnectionSettings>();
                        // Replace any earlier settings for this connection, then start the key
                        // exchange with the new settings.
                        dic_ConnectionSettings.TryRemove(connectionUniqueId, out var Xs);
                        dic_ConnectionSettings.TryAdd(connectionUniqueId, settings);
                        await SendPublicKey(server, connectionUniqueId, settings);

                        break;
                    case EnServerMessageInstruction.RecieveSymmetricKeyResponse:
                        line = 45;
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
            }

        }
        /// <summary>
        /// Fragment entry point: the connection buffers each piece by its group Guid and position
        /// (current of total), and only when ProgressReceived returns a non-empty full payload is
        /// it handed to the decoding overload below.
        /// </summary>
        public async Task handleRecievedBytes(WebContextHolder ctxtHolder, string ip,
            string connectionId, byte[] data, short current, short total, Guid groupingGuid, StringBuilder sb, ITaxConnectionManager taxManager)
        {
            try
            {
                sb.AppendLine($"2-handleRecievedBytes...");
                var conn = ConnectionManager.Instance.GetConnection(connectionId);
                // Fragments are accepted only for connections the ConnectionManager already knows;
                // unknown ids are noted in the trace and ignored.
                if (conn == null)
                {
                    sb.AppendLine($"❌connection is null!!=>Return");
                    return;
                }
                sb.AppendLine($"HandledConnectionInfo:HashIs:{conn?.HashId}\r\n" +
                              $"UserName:{conn?.Username}\r\n" +
                              $"UserId:{conn?.UserId}\r\n" +
                              $"DepId:{conn?.DepId}\r\n" +
                              $"Source:{conn?.Source}");
                var fullData = conn.ProgressReceived(data, current, total, groupingGuid.ToString(), sb);
                if (fullData != null && fullData.Any())
                {
                    await handleRecievedBytes(ctxtHolder, ip, connectionId, fullData, sb, taxManager);
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine($"❌Exception:{ex.Message}");
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Answers a ping: Pingback when no key is stored or the connection is missing or disposed,
        /// otherwise RecievePong.
        /// </summary>
        private async Task Pong(IServer server, string connectionUniqueId)
        {
            try
            {
                dic_ConnectionSettings.TryGetValue(connectionUniqueId, out var sett);

                if (string.IsNullOrEmpty(connectionUniqueId))
                {
                    throw new NullReferenceException(nameof(connectionUniqueId));
                }

                keys.TryGetValue(connectionUniqueId, out var key);
                if (key == null)
                {
                    await server.SendAsync(connectionUniqueId, EnServerMessageInstruction.Pingback,
                        null, sett);
                    return;
                }

                var cl = ConnectionManager.Instance.GetConnection(connectionUniqueId);

                // A missing connection counts as disposed (null yields true); its stale key is
                // removed so the next ping also gets Pingback until a new handshake stores a key.
                if (cl?.IsDisposed ?? true)
                {
                    keys.TryRemove(connectionUniqueId, out var k);
                    await server.SendAsync(connectionUniqueId, EnServerMessageInstruction.Pingback,
                        null, sett);
                    return;
                }

                await server.SendAsync(connectionUniqueId, EnServerMessageInstruction.RecievePong,
                    null, sett);
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Returns null when no settings were stored for the id.
        /// </summary>
        public static ClientConnectionSettings GetSetting(string connectionId)
        {
            dic_ConnectionSettings.TryGetValue(connectionId, out ClientConnectionSettings sett);
            return sett;
        }
        /// <summary>
        /// Returns false when no key is stored, even when the connection does not use encryption.
        /// Otherwise it returns true after sending to every matching server, including when none
        /// matched. Example: with GZip and Full encryption, the packet is serialized uncompressed,
        /// gzipped, then AES-encrypted, which mirrors the receive path's decrypt-then-decompress.
        /// </summary>
        public async Task<bool> SendAsync(Packet packetData, WebContextHolder context,
            string ConnectionUniqueId, ENCompressedMode CompressedMode, string sender)
        {
            bool result = false;
            try
            {
                if (!keys.TryGetValue(ConnectionUniqueId, out var key) || key == null)
                {
                    return false;
                }
                var data = packetData.ToBytes(ENCompressedMode.Normal);
                if (CompressedMode == ENCompressedMode.GZip)
                    data = await GZip.Compress(data);
                else if (CompressedMode == ENCompressedMode.Brotli)
                    data = await Brotli.Compress(data, 6);
                // Encryption depends on the connection's own setting; connections that are not
                // Full are sent compressed but in clear.
                var ss = ConnectionManager.Instance.GetConnection(ConnectionUniqueId);
                if (ss != null && ss.Encryption == EncryptionType.Full)
                {
                    // Goes through the static Instance, so Instance must be assigned before
                    // packets are sent.
                    data = Instance.Encrypt(data, key.SymmetricKey, key.SymmetricIv);
                }
                #region Send to client
                // ToList takes a snapshot of the shared set before the awaited sends.
                var servers = _Servers.Where(p => p.WebContextHolder.Guid == context.Guid
                && p.ExistsConnection(ConnectionUniqueId)).ToList();
                if (servers != null && servers.Any())
                {
                    foreach (var server in servers)
                    {
                        if (server != null)
                            await server.SendBytesAsync(ConnectionUniqueId, data, sender);
                    }
                }
                #endregion end of sending to client

                result = true;
            }
            catch (Exception ex)
            {
                // The log context joins mode, connection id, packet type and actions, with
                // defaults (-1 for actions) when the packet is null.
                WebErrorLog.Instance.StartLog(ex, $"{CompressedMode}{ConnectionUniqueId},{packetData?.PacketType ?? default(PacketType)},{packetData?.PacketActions ?? -1}");
            }

            return result;

        }
        /// <summary>
        /// The set ignores a server that is already registered.
        /// </summary>
        public static void AddServer(IServer server)
        {
            try
            {


                _Servers.Add(server);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public static ServerFactory Instance { get; set; }

        public bool IsSelfHost { get; set; }

        /// <summary>
        /// The monitor is disposed in finally, so it is closed whether or not a subscriber throws.
        /// </summary>
        public async Task OnDataReceived(IServer server, ConnectionDataEventArgs args)
        {
            var monitor = new JaegerMonitor("OnDataReceived");
            try
            {
                if (DataReceived != null)
                {
                    await DataReceived.RaiseEventOnNewThread(this, args);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                monitor?.Dispose();
            }
        }
        public async Task OnConnected(object sender, ConnectionDataEventArgs args)
        {
            try
            {
                if (Connected != null)
                {
                    await Connected.RaiseEventOnNewThread(this, args);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Keys and settings are removed before subscribers run, so handlers see the connection as
        /// already without a handshake. After that the connection object, if still known, is
        /// disposed with a reason text.
        /// </summary>
        public async Task OnDisconnected(object sender, ConnectionDataEventArgs e)
        {

            try
            {
                dic_ConnectionSettings.TryRemove(e.ConnectionUniqueId, out var sett);
                keys.TryRemove(e.ConnectionUniqueId, out var ss);
                if (Disconnected != null)
                {
                    await Disconnected.RaiseEventOnNewThread(this, e);
                }


                var conn = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                if (conn == null) { return; }
                conn.Dispose("client Disconnected!");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }
        /// <summary>
        /// Checks that some server in this context holds the connection, then delegates once to
        /// SendAsync. That call sends to all matching servers, and its result is returned for the
        /// first non-null match.
        /// </summary>
        public async Task<bool> SendToClient(Packet packetData, WebContextHolder context, string ConnectionUniqueId, ENCompressedMode CompressedMode, string sender)
        {
            if (packetData == null) return false;

            try
            {
                var servers = _Servers.Where(p => p.WebContextHolder.Guid == context.Guid
                && p.ExistsConnection(ConnectionUniqueId)).ToList();
                if (servers != null && servers.Any())
                {
                    foreach (var server in servers)
                    {
                        if (server is null) continue;
                        return await SendAsync(packetData, context, ConnectionUniqueId, CompressedMode, sender);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return false;
        }

        /// <summary>
        /// Decodes a complete payload. Settings present means the data is encrypted: it is dropped
        /// if no key exists, and decrypted when the user is not yet logged in (DepId &lt;= 0) or
        /// the connection uses Full encryption. It is then decompressed per the connection's mode
        /// and parsed as a login packet or a regular packet.
        /// </summary>
        public async Task handleRecievedBytes(WebContextHolder ctxtHolder, string Ip, string connectionId,
            byte[] data, StringBuilder sb, ITaxConnectionManager taxManager, short tryCount = 10)
        {
            int line = 0;
            try
            {
                sb.AppendLine($"1-handleRecievedBytes");
                var sett = GetSetting(connectionId);
                var conn = ConnectionManager.Instance.GetConnection(connectionId);
                // When no connection is registered yet, a new connection object is built from the
                // user loaded for id 0, which lets the first login packet be parsed.
                if (Server.Core.Assistance.Initializer.Dal?.User != null)
                {
                    var user = await Server.Core.Assistance.Initializer.Dal.User.LoadDataAsync(conn?.UserId ?? 0);
                    if (conn == null)
                    {
                        conn = new ClsConnectionData(user, taxManager)
                        {
                            Guid = connectionId,
                            Context = ctxtHolder,
                            Ip = Ip
                        };
                    }
                }

                // Keeps the connection's IP in step with the address of the latest payload.
                if (string.IsNullOrEmpty(conn.Ip) || Ip != conn.Ip)
                {
                    conn.Ip = Ip;
                }
                sb.AppendLine($"1-handleRecievedBytes/Connection:{conn.ToStringJson()}");


                if (sett != null)
                {
                    keys.TryGetValue(connectionId, out ConnectionKey key);
                    if (key == null)
                    {
                        return;
                    }
                    if (conn.DepId <= 0 || conn.Encryption == EncryptionType.Full)
                    {
                        data = Instance.Decrypt(data, key.SymmetricKey, key.SymmetricIv);
                    }
                    // An empty result means decryption failed on padding (see Decrypt), so the
                    // payload is discarded.
                    if (data == null || !data.Any()) return;
                    line = 12;
                }
                line = 3;
                if (conn?.CompressedMode == ENCompressedMode.GZip)
                {
                    data = await GZip.Decompress(data);
                }
                else if (conn?.CompressedMode == ENCompressedMode.Brotli)
                {
                    data = await Brotli.Decompress(data);
                }
                // A DepId of zero or below routes the data to login parsing, which is also why
                // such connections are always decrypted above once settings exist.
                if (conn.DepId <= 0)
                {
                    await Packet.ParseLoginPacket(ctxtHolder, data, connectionId, conn, sb);
                }
                else
                {
                    var packet = Packet.GetPacket(data, sb);
                    await conn.RecievePacketAndParse(packet, ctxtHolder, connectionId, Ip, sb);
                }

            }
            catch (CryptographicException ex)
            {
                sb.AppendLine($"❌CryptographicException:{ex.Message}");
                WebErrorLog.Instance.StartLog(ex);
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception ex)
            {
                sb.AppendLine($"❌Exception:{ex.Message}");
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
            }
        }
        /// <summary>
        /// AES with the given key and IV using the library's default mode and padding; on failure
        /// it returns an empty array, which receivers treat as no data.
        /// </summary>
        private byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            byte[] result = new byte[] { };
            try
            {
                using (Aes aesAlg = Aes.Create())
                {
                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(key, iv);
                    result = encryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
            catch (TargetInvocationException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return result;
        }

        /// <summary>
        /// Null input yields null. A padding or key mismatch yields an empty array instead of an
        /// exception, and any other exception is rethrown to the caller's handlers. Example: a
        /// payload encrypted under an older key fails the final-block padding check and returns
        /// zero bytes, so handleRecievedBytes returns at its empty check.
        /// </summary>
        private byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            if (data == null) return null;
            byte[] result = new byte[] { };

            try
            {
                using (Aes aesAlg = Aes.Create())
                {
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(key, iv);
                    result = decryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
            catch (CryptographicException)
            {
                return new byte[] { };
            }
            catch
            {
                throw;
            }

            return result;
        }
        #endregion methods
    }
}
