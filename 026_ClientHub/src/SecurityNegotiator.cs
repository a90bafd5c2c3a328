/*
 * Negotiates a symmetric AES key over an IHasEncryption client. When the client reports a server
 * public key, a fresh AES key and IV are each encrypted with that RSA key and sent as an
 * encryption request. When the client reports Secured, the pending waiter is released and
 * KeyNegotiated carries the plain key and IV. A Reset faults any waiter and installs a new
 * completion source for SecureChannel. symmetricSource is created only by a Reset, so one must
 * happen before SecureChannel or Secured runs.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Misc;
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace ClientHub
{
    class SecurityNegotiator
    {
        TaskCompletionSource<bool>? symmetricSource;
        SymmetricAlgorithm? symmetric;
        byte[]? symmetricKey, symmetricIv;
        IHasEncryption client;

        public event EventHandler<KeyEventArgs>? KeyNegotiated;

        public SecurityNegotiator(IHasEncryption client)
        {
            try
            {
                this.client = client;
                client.PublicKeyReceived += Connection_PublicKeyReceived;
                client.Secured += Client_Secured;
                client.Reset += Client_Reset;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }

        private Task Client_Reset(object arg1, System.EventArgs arg2)
        {
            try
            {
                Cancel();
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                return Task.CompletedTask;
            }
        }

        private async Task Client_Secured(object arg1, System.EventArgs arg2)
        {
            // A second Secured before a new Reset finds the source already completed, so
            // TrySetResult does nothing, but KeyNegotiated is still raised.
            symmetricSource!.TrySetResult(true);
            KeyNegotiated?.Invoke(this, new KeyEventArgs() { SymmetricIv = symmetricIv, SymmetricKey = symmetricKey });
        }

        async Task Connection_PublicKeyReceived(object sender, PublicKeyEventArgs e)
        {
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    symmetric = Aes.Create();
                    symmetric.KeySize = 256;
                    symmetric.GenerateIV();
                    symmetric.GenerateKey();
                    // Kept in fields so Client_Secured can hand the unencrypted 32-byte key and
                    // 16-byte IV to KeyNegotiated.
                    symmetricKey = symmetric.Key;
                    symmetricIv = symmetric.IV;

                    var rsa = new RSACryptoServiceProvider();
                    // e.Data must be a base64 CSP blob. Encrypt with true uses OAEP padding, and
                    // key and IV are encrypted separately.
                    rsa.ImportCspBlob(Convert.FromBase64String(e.Data!));
                    var generatedKey = new ConnectionKey()
                    {
                        SymmetricKey = rsa.Encrypt(symmetric.Key, true),
                        SymmetricIv = rsa.Encrypt(symmetric.IV, true)
                    };
                    // Sent only while connected; otherwise the connection is stopped.
                    if (await client.Connection.GetStateAsync() == EnConnectionState.Connected)
                        await client.Send(EnServerMessageInstruction.EncryptionRequest, generatedKey.ToStringJson(), (short)EnCommunicationType.OneTime);
                    else
                        client.Connection.Stop("if (!base.State == ConnectionState.Connected)");
                }
                catch (Exception ex)
                {
                    // Any failure, including a malformed blob, stops the connection before
                    // logging.
                    client.Connection.Stop("PublicKeyReceived//" + ex.Message);
                    Serilog.Log.Error(ex, "");
                }
            }
        }

        public async Task SecureChannel()
        {
            try
            {
                // The fault set by a Reset is passed on to the caller, so a reset is not taken for
                // success.
                await symmetricSource!.Task;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Faults the old source so that pending waiters get that fault, then provides a fresh
        /// source for the next negotiation.
        /// </summary>
        void Cancel()
        {
            symmetricSource?.TrySetException(new Exception());
            symmetricSource = new TaskCompletionSource<bool>();
        }
    }
}
