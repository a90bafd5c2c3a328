/*
 * Runs the connection handshake and the encrypted packet path for every registered server, keeping
 * per-connection settings, per-connection AES keys and the server list in static concurrent
 * dictionaries. When a client's settings arrive, the server stores them and answers with its RSA
 * public key. The client then sends an AES key and IV encrypted with that key; these are decrypted
 * and stored, and the client is asked for its settings. Incoming bytes are reassembled, decrypted,
 * decompressed and parsed, and outgoing packets take the reverse path. Disconnecting clears the
 * connection's settings and key.
 */
using Nito.AsyncEx.Synchronous;
using PacketParser;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;
using ServerHub.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace ServerHub
{
    public class ServerFactory
    {
        /// <summary>
        /// All three fields it assigns are static, so every construction resets them for all
        /// instances; keys stored earlier and the previous RSA pair can no longer be reached.
        /// </summary>
        public ServerFactory()
        {
            keys = new ConcurrentDictionary<string, ConnectionKey>();
            // A 2048-bit RSA pair: SendPublicKey exports its public half, and the private half
            // decrypts the AES key and IV a client sends.
            encryptionProvider = new RSACryptoServiceProvider(2048);
        }

        /// <summary>
        /// Maps a WebContextHolder.Guid to the server that owns it; AddServer fills it, and
        /// SendAsync and SendToClient look up servers here.
        /// </summary>
        private static ConcurrentDictionary<string, IServer> _Servers = new ConcurrentDictionary<string, IServer>();
        /// <summary>
        /// Connection id to decrypted AES key and IV, set on SEND_SYMMETRIC_KEY and removed on
        /// disconnect; without an entry, incoming data is dropped and SendAsync returns false.
        /// </summary>
        public static ConcurrentDictionary<string, ConnectionKey> keys;
        private static System.Security.Cryptography.RSACryptoServiceProvider encryptionProvider { get; set; }
        /// <summary>
        /// Connection id to client settings; a missing entry or clientVersion &lt;= 0 means the
        /// client has not yet identified its protocol version.
        /// </summary>
        private static System.Collections.Concurrent.ConcurrentDictionary<string, PacketParser.Connection.ClientConnectionSettings> dic_ConnectionSettings = new System.Collections.Concurrent.ConcurrentDictionary<string, PacketParser.Connection.ClientConnectionSettings>();

        private async Task SendPublicKey(IServer server, string connectionId, ClientConnectionSettings sett)
        {
            try
            {
                // ExportCspBlob(false) exports only the public key, and Base64 lets it travel as a
                // string.
                string keyString = Convert.ToBase64String(encryptionProvider.ExportCspBlob(false));
                await server.SendAsync(connectionId, EnServerMessageInstruction.SEND_PUBLIC_KEY, keyString, sett);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Dispatches a handshake instruction for one connection; most instructions only set the
        /// line marker, and the real work is in PING, SEND_SYMMETRIC_KEY and SEND_CLIENT_SETTING.
        /// </summary>
        public async Task RecieveSystemMessagesAsync(IServer server, string connectionUniqueId, EnServerMessageInstruction instruction, string data)
        {
            // Records the last branch reached so the error log shows where an exception happened.
            int line = 0;
            try
            {
                line = 1;
                // sett stays null when no settings are stored yet and is passed on unchanged to
                // server.SendAsync.
                dic_ConnectionSettings.TryGetValue(connectionUniqueId, out var sett);
                line = 2;

                switch (instruction)
                {
                    case EnServerMessageInstruction.PNG:
                        line = 3;
                        break;
                    case EnServerMessageInstruction.PING:
                        line = 5;
                        await Pong(server, connectionUniqueId);
                        break;
                    case EnServerMessageInstruction.CLIENT_NEED_CONNECTION_KEY:
                        line = 10;
                        break;
                    case EnServerMessageInstruction.CLIENT_NEED_PUBLIC_KEY:
                        line = 15;
                        break;
                    case EnServerMessageInstruction.SEND_PUBLIC_KEY:
                        line = 20;
                        break;
                    case EnServerMessageInstruction.SEND_SYMMETRIC_KEY:
                        line = 25;
                        // The JSON carries the AES key and IV encrypted with the public key; the
                        // true argument selects OAEP padding, so a client must encrypt with OAEP
                        // as well.
                        ConnectionKey key = Json.FromJson<ConnectionKey>(data);
                        ConnectionKey tempKey = new ConnectionKey
                        {
                            SymmetricKey = encryptionProvider.Decrypt(key.SymmetricKey, true),
                            SymmetricIv = encryptionProvider.Decrypt(key.SymmetricIv, true)
                        };

                        // Assigning Key and IV to an Aes object throws CryptographicException
                        // unless the key is 16, 24 or 32 bytes and the IV is 16 bytes, so a
                        // wrongly sized key is logged and never stored.
                        Aes symmetric = Aes.Create();
                        symmetric.Key = tempKey.SymmetricKey;
                        symmetric.IV = tempKey.SymmetricIv;

                        // Remove then add replaces any key left over from an earlier handshake on
                        // the same connection.
                        keys.TryRemove(connectionUniqueId, out var x1);
                        keys.TryAdd(connectionUniqueId, tempKey);
                        WebErrorLog.Instance.Trace("Symmetric received");


                        // The handshake continues by asking the client for its settings.
                        await server.SendAsync(connectionUniqueId, EnServerMessageInstruction.CLIENT_NEED_CLIENT_SETTING, "", sett);
                        break;
                    case EnServerMessageInstruction.SEND_CLIENT_SETTING:
                        line = 40;
                        // Settings replace any earlier entry, and the public key is sent only
                        // after they are stored, so the reply already uses the new settings.
                        var recSetting = Json.FromJson<ClientConnectionSettings>(data);
                        dic_ConnectionSettings.TryRemove(connectionUniqueId, out var x);
                        dic_ConnectionSettings.TryAdd(connectionUniqueId, recSetting);
                        await SendPublicKey(server, connectionUniqueId, recSetting);
                        break;
                    case EnServerMessageInstruction.CLIENT_NEED_CLIENT_SETTING:
                        line = 45;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");

            }
        }

        /// <summary>
        /// Takes one chunk of a split message; only an existing connection can collect chunks, and
        /// a non-empty result from ProgressReceived goes on to the overload that decrypts and
        /// parses.
        /// </summary>
        public async Task handleRecievedBytes(IServer server, string ip, string connectionId, byte[] data, short current, short total, Guid groupingGuid, StringBuilder sb)
        {
            try
            {
                sb.AppendLine("2-handleRecievedBytes...");
                ClsConnectionData connection = ConnectionManager.GetConnection(connectionId);

                if (connection is null)
                {
                    sb.AppendLine("❌connection is null!!=>Return");
                    return;
                }
                sb.AppendLine(
                    $"HandledConnectionInfo:HashIs:{connection?.HashId}\r\n" +
                    $"UserName:{connection?.Username}\r\n" +
                    $"UserId:{connection?.UserId}\r\n" +
                    $"DepId:{connection?.DepId}\r\n" +
                    $"Source:{connection?.Source}");

                // current, total and groupingGuid tell ProgressReceived which part of which
                // message this is; a null or empty result leaves nothing to parse yet.
                byte[] data2 = connection.ProgressReceived(data, current, total, groupingGuid.ToString(), sb);
                if (data2 != null && data2.Any())
                    await this.handleRecievedBytes(server, ip, connectionId, data2, sb);
            }
            catch (System.Exception ex)
            {
                sb.AppendLine("❌Exception:" + ex.Message);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Turns one complete message into a packet: decrypt, then decompress, then parse; tryCount
        /// is not read here.
        /// </summary>
        public async Task handleRecievedBytes(IServer server, string Ip, string connectionId, byte[] data, StringBuilder sb, short tryCount = 10)
        {
            int line = 0;
            try
            {
                sb.AppendLine("1-handleRecievedBytes");
                line = 1;
                ClientConnectionSettings sett = GetSetting(connectionId);

                var connection = ConnectionManager.GetConnection(connectionId);
                // An unknown id still gets a local connection object holding the id, context and
                // IP, so parsing can proceed.
                if (connection == null) connection = new ClsConnectionData()
                {
                    Guid = connectionId,
                    Context = server.WebContextHolder,
                    Ip = Ip
                };
                sb.AppendLine("1-handleRecievedBytes/Connection:" + Json.ToStringJson(connection, false));

                // Decryption is skipped only when stored settings report clientVersion <= 0;
                // missing settings still require a stored key.
                if (sett is null || sett.clientVersion > 0)
                {
                    line = 2;
                    // Without a key the message is dropped silently.
                    if (!keys.TryGetValue(connectionId, out ConnectionKey key) || key is null) return;
                    // Decrypt returns null on a CryptographicException, such as a wrong key or bad
                    // padding, so such messages are dropped.
                    data = ServerFactory.Instance.Decrypt(data, key.SymmetricKey, key.SymmetricIv);
                    if (data == null || !data.Any())
                        return;
                }


                line = 3;
                // Decompression follows decryption, the reverse of SendAsync, which compresses
                // before it encrypts.
                if (connection?.CompressedMode == ENCompressedMode.GZip)
                    data = await Compression.GZip.Decompress(data);
                else if (connection?.CompressedMode == ENCompressedMode.Brotli)
                    data = await Compression.Brotli.Decompress(data);

                // A connection whose DepId is not positive goes through login parsing; otherwise
                // the data is read as a normal packet.
                if (connection.DepId <= 0)
                    await Packet.ParseLoginPacket(server.WebContextHolder, data, connectionId, connection, sb);
                else
                {
                    PacketParser.Packet packet = Packet.GetPacket(data, sb);
                    await connection.RecievePacketAndParse(packet, server.WebContextHolder, connectionId, Ip, sb);
                }
            }
            catch (System.Security.Cryptography.CryptographicException cx)
            {
                sb.AppendLine("❌CryptographicException:" + cx.Message);
                WebErrorLog.ErrorLogInstance.StartLog(cx);
            }
            catch (System.OperationCanceledException) { throw; }
            catch (System.Exception ex)
            {
                sb.AppendLine("❌Exception:" + ex.Message);
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }

        /// <summary>
        /// Returns null when the connection has no stored settings.
        /// </summary>
        public static ClientConnectionSettings GetSetting(string connectionId)
        {
            dic_ConnectionSettings.TryGetValue(connectionId, out var temp);
            return temp;
        }

        /// <summary>
        /// Serializes, compresses in the chosen mode, encrypts with the connection's AES key and
        /// sends through the server registered for context.Guid; returns false if there is no key
        /// or no server, or if anything throws.
        /// </summary>
        public async Task<bool> SendAsync(PacketParser.Packet packetData, WebContextHolder context, string ConnectionUniqueId, ENCompressedMode CompressedMode, string sender)
        {
            try
            {
                if (keys.TryGetValue(ConnectionUniqueId, out var connection) && connection != null)
                {
                    var output = packetData.ToBytes();

                    if (CompressedMode is ENCompressedMode.GZip)
                        output = await Compression.GZip.Compress(output);
                    else if (CompressedMode is ENCompressedMode.Brotli)
                        output = await Compression.Brotli.Compress(output);

                    // Encrypt returns an empty array when encryption throws, and that result is
                    // still sent.
                    output = ServerFactory.Instance.Encrypt(output, connection.SymmetricKey, connection.SymmetricIv);
                    if (_Servers.TryGetValue(context.Guid, out var server) && server != null)
                    {
                        await server.SendBytesAsync(ConnectionUniqueId, output, sender);
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "{@CompressedMode}{@ConnectionUniqueId},{@packetData_Type},{@packetData_Action}",
                     CompressedMode,
                     ConnectionUniqueId,
                     packetData?.PacketType,
                     packetData?.PacketActions);
            }

            return false;
        }

        /// <summary>
        /// Recognizes handshake text by the stored clientVersion and returns true when the message
        /// was handled as a system message; Convert.FromBase64String throws FormatException on text
        /// that is not Base64, and nothing here catches it.
        /// </summary>
        private async Task<bool> CheckSystemMessages(IServer server, string connectionId, string dataString)
        {
            // Before a version is known, a plain-text settings prefix marks a version 1 client and
            // a Base64-wrapped one marks version 2; true is returned even if neither matches.
            if (!dic_ConnectionSettings.TryGetValue(connectionId, out var sett) || sett is null || sett.clientVersion <= 0)
            {
                if (dataString.StartsWith("ConnectionSettng") || dataString.StartsWith("&ConnectionSetting") || dataString.StartsWith("&clientVersion"))
                {
                    // The synthesized settings go through SEND_CLIENT_SETTING, which stores them
                    // and sends the public key.
                    string settString = new PacketParser.Connection.ClientConnectionSettings() { clientVersion = 1 }.ToString(false);
                    await this.RecieveSystemMessagesAsync(server, connectionId, EnServerMessageInstruction.SEND_CLIENT_SETTING, settString);
                }
                else
                {
                    string result = Encoding.ASCII.GetString(Convert.FromBase64String(dataString));
                    if (result.StartsWith("ConnectionSettng") || result.StartsWith("&ConnectionSetting") || result.StartsWith("&clientVersion") || result.StartsWith("&ConnectionSetting*"))
                        await this.RecieveSystemMessagesAsync(server, connectionId, EnServerMessageInstruction.SEND_CLIENT_SETTING, new PacketParser.Connection.ClientConnectionSettings() { clientVersion = 2 }.ToString(false));
                }
                return true;
            }
            else if (sett.clientVersion == 1)
            {
                // Version 1 clients send handshake text unencoded; the text after the prefix is
                // the JSON key payload.
                if (dataString.StartsWith("$symmetric:"))
                {
                    await this.RecieveSystemMessagesAsync(server, connectionId, EnServerMessageInstruction.SEND_SYMMETRIC_KEY, dataString.Replace("$symmetric:", ""));
                    return true;
                }
                else if (dataString == "&ping*")
                {
                    await this.RecieveSystemMessagesAsync(server, connectionId, EnServerMessageInstruction.PING, null);
                    return true;
                }
                else if (dataString.StartsWith("&ConnectionSetting*"))
                {
                    dic_ConnectionSettings.TryRemove(connectionId, out var x);
                    // The parsed settings are stored even if null, but the reply is sent only for
                    // non-null ones, and it uses the settings read before the replacement.
                    x = PacketParser.Connection.ClientConnectionSettings.FromString(dataString);
                    dic_ConnectionSettings.TryAdd(connectionId, x);
                    if (x != null)
                        await server.SendAsync(connectionId, EnServerMessageInstruction.SEND_CLIENT_SETTING, "", sett);
                    return true;
                }
            }
            else if (sett.clientVersion == 2)
            {
                // Version 2 clients wrap every handshake message in Base64-encoded ASCII, so
                // decoding comes before any prefix check.
                string temp = Encoding.ASCII.GetString(Convert.FromBase64String(dataString));
                if (temp.StartsWith("&Raw:$symmetric:"))
                {
                    await this.RecieveSystemMessagesAsync(server, connectionId, EnServerMessageInstruction.SEND_SYMMETRIC_KEY, temp.Replace("&Raw:$symmetric:", ""));
                    return true;
                }
                else if (temp == "&ping*")
                {
                    await this.RecieveSystemMessagesAsync(server, connectionId, EnServerMessageInstruction.PING, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A server without a context holder gets one looked up by ServerTempGuid, and it is
        /// registered under that holder's Guid, replacing any server already there.
        /// </summary>
        public static void AddServer(IServer server)
        {
            try
            {
                if (server.WebContextHolder is null)
                    server.WebContextHolder = WebContextHolder.GetWebContextHolder(server.ServerTempGuid);

                _Servers.TryRemove(server.WebContextHolder.Guid, out var x);
                _Servers.TryAdd(server.WebContextHolder.Guid, server);
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Must be set before data flows, because both handleRecievedBytes overloads reach Decrypt
        /// and SendAsync reaches Encrypt through it.
        /// </summary>
        public static ServerFactory Instance { get; set; }
        public event Func<object, ConnectionDataEventArgs, Task> Disconnected;
        public event Func<object, ConnectionDataEventArgs, Task> Connected;
        public event Func<object, ConnectionDataEventArgs, Task> DataReceived;

        public bool IsSelfHost { get; set; }


        /// <summary>
        /// Handlers run through Utilities.RaiseEventOnNewThread, and their exceptions are logged.
        /// </summary>
        public async Task OnConnected(IServer server, ConnectionDataEventArgs args)
        {
            try
            {
                if (this.Connected != null)
                    await Utilities.RaiseEventOnNewThread(this.Connected, this, args);
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Settings and key are removed before handlers run, so handlers can no longer send
        /// encrypted data to this connection; the connection object is disposed last.
        /// </summary>
        public async Task OnDisconnected(IServer server, ConnectionDataEventArgs e)
        {
            try
            {
                dic_ConnectionSettings.TryRemove(e.ConnectionUniqueId, out var x1);
                keys.TryRemove(e.ConnectionUniqueId, out var x);
                if (this.Disconnected != null)
                    await Utilities.RaiseEventOnNewThread(this.Disconnected, this, e);



                ClsConnectionData con = ServerHub.Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId);
                con?.Dispose("client Disconnected!");


            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// Send packet data to websocket client page
        /// </summary>
        /// <param name="packetData"></param>
        /// <param name="context"></param>
        /// <param name="ConnectionUniqueId"></param>
        /// <returns></returns>
        public async Task<bool> SendToClient(PacketParser.Packet packetData, WebContextHolder context, string ConnectionUniqueId, ENCompressedMode CompressedMode, string sender)
        {
            // A null packet returns false before any lookup; SendAsync repeats the server check
            // itself.
            if (packetData is null) return false;

            try
            {
                if (_Servers.TryGetValue(context.Guid, out var server) && server != null)
                {
                    return await this.SendAsync(packetData, context, ConnectionUniqueId, CompressedMode, sender);
                }
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return false;
        }

        #region private Methods

        /// <summary>
        /// Answers a ping by asking for the public-key step when no AES key is stored, or for the
        /// connection-key step when one is.
        /// </summary>
        private async Task Pong(IServer server, string connectionUniqueId)
        {
            try
            {
                dic_ConnectionSettings.TryGetValue(connectionUniqueId, out var sett);
                // An empty id throws here, and the catch below logs it.
                if (string.IsNullOrEmpty(connectionUniqueId))
                    throw new NullReferenceException(nameof(connectionUniqueId));

                keys.TryGetValue(connectionUniqueId, out var connection);
                if (connection == null)
                    await server.SendAsync(connectionUniqueId, EnServerMessageInstruction.CLIENT_NEED_PUBLIC_KEY, null, sett);
                else
                    await server.SendAsync(connectionUniqueId, EnServerMessageInstruction.CLIENT_NEED_CONNECTION_KEY, null, sett);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        /// <summary>
        /// Aes.Create defaults to CBC with PKCS7 padding, so output is padded to whole 16-byte
        /// blocks; for example 20 input bytes give 32 output bytes. Failures leave the empty array.
        /// </summary>
        private byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            byte[] encrypted = new byte[0];
            try
            {
                using (Aes aesAlg = Aes.Create())
                {

                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(key, iv);
                    encrypted = encryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
            catch (TargetInvocationException) { }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return encrypted;
        }

        /// <summary>
        /// Returns null for null input or a CryptographicException such as bad padding from a wrong
        /// key, and rethrows anything else; a 32-byte block from a 20-byte plaintext decrypts back
        /// to 20 bytes once the padding is removed.
        /// </summary>
        private byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {

            if (data == null) return null;
            byte[] decrypted = new byte[0];
            try
            {
                using (Aes aesAlg = Aes.Create())
                {
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(key, iv);
                    decrypted = decryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
            catch (CryptographicException) { return null; }
            catch
            {
                throw;
            }

            return decrypted;
        }
        #endregion

    }
}
