/*
 * Runs the client's TCP link against a loopback listener whose server task speaks the protocol
 * with the packet class's own framing. In the first test, the server sends an RSA public key,
 * decrypts the client's AES key and IV, and answers with IsSecured. After that, each side sends
 * the other one encrypted message. In the second test, the client sends 10000 random bytes and the
 * server counts frames until they parse as one packet. The read helpers gather exact byte counts,
 * so a frame split across socket reads is still joined.
 */
using ClientHub.TcpConnection;
using Newtonsoft.Json.Linq;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Misc;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ClientHub.Tests
{
    /// <summary>
    /// The dedicated TCP link of the client (TcpCoreConnection) against a loopback server that
    /// plays the main server's part of the protocol: public key out, AES key in, IsSecured out.
    /// </summary>
    public class TcpLinkTests
    {
        /// <summary>
        /// Bounds the key negotiation, the reply, the server task and every socket read, so a
        /// stalled exchange fails instead of hanging.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

        [Fact]
        public async Task HandshakeCompletesAndBothEndsReadEachOthersPackets()
        {
            // Port 0 lets the system choose a free port, which is read back from the local
            // endpoint to build the client's address.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Keeps the server task, and with it the socket it disposes, alive until the client
            // has read the server's reply.
            var done = new TaskCompletionSource<bool>();
            try
            {
                var server = Task.Run(async () =>
                {
                    using var rsa = new RSACryptoServiceProvider(2048);
                    using var socket = await listener.AcceptTcpClientAsync();
                    var stream = socket.GetStream();

                    await WriteFrame(stream, EnServerMessageInstruction.publicKey,
                        Encoding.ASCII.GetBytes(Convert.ToBase64String(rsa.ExportCspBlob(false))));

                    var request = await ReadPacket(stream);
                    Assert.Equal(EnServerMessageInstruction.EncryptionRequest, request.MessageType);
                    var json = JObject.Parse(Encoding.ASCII.GetString(request.Data));
                    // The true argument selects OAEP padding to decrypt the key and the IV that
                    // the client sealed with the public key.
                    var key = rsa.Decrypt(Convert.FromBase64String((string)json["SymmetricKey"]), true);
                    var iv = rsa.Decrypt(Convert.FromBase64String((string)json["SymmetricIv"]), true);

                    await WriteFrame(stream, EnServerMessageInstruction.IsSecured, new byte[0]);

                    var fromClient = await ReadPacket(stream);
                    Assert.Equal(EnServerMessageInstruction.ServerMessage, fromClient.MessageType);
                    var text = Encoding.UTF8.GetString(Decrypt(fromClient.Data, key, iv));

                    await WriteFrame(stream, EnServerMessageInstruction.ServerMessage,
                        Encrypt(Encoding.UTF8.GetBytes("server read: " + text), key, iv));
                    await done.Task;
                    // Returning the key lets the test check that the server decrypted the same key
                    // the client reported in KeyNegotiated.
                    return key;
                });

                var connection = new TcpCoreConnection(Guid.NewGuid().ToString(), $"tcp://127.0.0.1:{port}", ENCompressedMode.None, 0, ENSource.None);
                var secured = new SecuredTcpConnection(connection);
                // RunContinuationsAsynchronously keeps the test's awaits from running on the
                // connection's own threads when its handlers set these results.
                var negotiated = new TaskCompletionSource<KeyEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
                var received = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
                secured.KeyNegotiated += (s, e) => negotiated.TrySetResult(e);
                connection.Received += (s, e) =>
                {
                    // Only the first packet with non-null data completes the task, because later
                    // TrySetResult calls do nothing.
                    if (e.Data != null) received.TrySetResult(e.Data);
                    return Task.CompletedTask;
                };

                await connection.Start(CancellationToken.None);
                Assert.Equal(EnConnectionState.Connected, await connection.GetStateAsync());

                var keys = await negotiated.Task.WaitAsync(Wait);
                Assert.Equal(32, keys.SymmetricKey.Length);

                var sent = await connection.Send(Encrypt(Encoding.UTF8.GetBytes("hello from client"), keys.SymmetricKey, keys.SymmetricIv));
                Assert.False(sent.HasError);

                var reply = await received.Task.WaitAsync(Wait);
                Assert.Equal("server read: hello from client", Encoding.UTF8.GetString(Decrypt(reply, keys.SymmetricKey, keys.SymmetricIv)));

                done.TrySetResult(true);
                Assert.Equal(keys.SymmetricKey, await server.WaitAsync(Wait));
                connection.Dispose();
            }
            finally
            {
                // Completing done a second time does nothing, and it lets the server task end when
                // an assertion failed before the normal completion.
                done.TrySetResult(true);
                listener.Stop();
            }
        }

        [Fact]
        public async Task PacketLargerThanOneFrameIsSplitAndRejoined()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                var data = new byte[10000];
                // A fixed seed gives the same 10000 bytes on every run.
                new Random(7).NextBytes(data);

                var server = Task.Run(async () =>
                {
                    using var socket = await listener.AcceptTcpClientAsync();
                    var stream = socket.GetStream();
                    int frames = 0;
                    BytePacketManager packet = null;
                    // The loop depends on ParsePacket returning null for each frame that does not
                    // yet complete a packet.
                    while (packet == null)
                    {
                        var frame = await ReadFrame(stream);
                        Assert.True(frame.Length <= 4096);
                        frames++;
                        packet = BytePacketManager.ParsePacket(frame);
                    }
                    return (frames, packet);
                });

                var connection = new TcpCoreConnection(Guid.NewGuid().ToString(), $"tcp://127.0.0.1:{port}", ENCompressedMode.None, 0, ENSource.None);
                await connection.Start(CancellationToken.None);
                var sent = await connection.Send(data);
                Assert.False(sent.HasError);

                var (count, joined) = await server.WaitAsync(Wait);
                // 10000 bytes do not fit in two frames of at most 4096 bytes, so the server must
                // read exactly three.
                Assert.Equal(3, count);
                Assert.Equal(EnServerMessageInstruction.ServerMessage, joined.MessageType);
                Assert.Equal(data, joined.Data);
                connection.Dispose();
            }
            finally
            {
                listener.Stop();
            }
        }

        private static Task WriteFrame(Stream stream, EnServerMessageInstruction type, byte[] data)
        {
            var frame = new BytePacketManager { MessageType = type, Data = data, BufferSize = 4096 }.GeneratePacket();
            return stream.WriteAsync(frame, 0, frame.Length);
        }

        private static async Task<BytePacketManager> ReadPacket(Stream stream)
        {
            var packet = BytePacketManager.ParsePacket(await ReadFrame(stream));
            Assert.NotNull(packet);
            return packet;
        }

        private static async Task<byte[]> ReadFrame(Stream stream)
        {
            var header = await ReadExactly(stream, BytePacketManager.PacketHeaderSize);
            // FrameLength gives the whole frame's length from the header, so the body is that
            // length minus the header bytes already read.
            var body = await ReadExactly(stream, BytePacketManager.FrameLength(header) - header.Length);
            return header.Concat(body).ToArray();
        }

        private static async Task<byte[]> ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = await stream.ReadAsync(buffer, read, count - read).WaitAsync(Wait);
                // A read of zero means the peer closed the stream before the frame was complete.
                if (n == 0) throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        private static byte[] Encrypt(byte[] plain, byte[] key, byte[] iv)
        {
            using var aes = Aes.Create();
            using var encryptor = aes.CreateEncryptor(key, iv);
            return encryptor.TransformFinalBlock(plain, 0, plain.Length);
        }

        private static byte[] Decrypt(byte[] cipher, byte[] key, byte[] iv)
        {
            using var aes = Aes.Create();
            using var decryptor = aes.CreateDecryptor(key, iv);
            return decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
        }
    }
}
