/*
 * Runs a key exchange over an ISecuredConnection. When the peer's RSA public key arrives, it
 * creates a fresh AES-256 key and IV, encrypts each with that public key and sends them as an
 * EncryptionInit JSON message. When the connection reports Secured, the pending SecureChannel wait
 * completes and KeyNegotiated hands out the plain key and IV. A Reset faults the pending wait and
 * installs a new one, so each negotiation has its own completion source.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Connection;
using PacketParser.Connection.Encryption;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace ClientHub
{
    //پیام رد و بدل کردن کلید قبل از ایجاد ارتباط امن بین سرور و سرویس 
    /// <summary>
    /// مشترک بین سرویس و سرور
    /// </summary>
    class SecurityNegotiator
    {
        public event EventHandler<KeyEventArgs> KeyNegotiated;

        /// <summary>
        /// Created only in Cancel, so a Reset must have happened before Client_Secured or
        /// SecureChannel can use it.
        /// </summary>
        private TaskCompletionSource<bool> symmetricSource;
        private SymmetricAlgorithm symmetric;
        private byte[] symmetricKey;
        private byte[] symmetricIv;
        ISecuredConnection client;
        /// <summary>
        /// The three handlers are attached here, so negotiation reacts to events raised from
        /// construction onward; exceptions are logged, not thrown.
        /// </summary>
        public SecurityNegotiator(ISecuredConnection client)
        {
            try
            {
                this.client = client;
                client.PublicKeyReceived += Connection_PublicKeyReceived;
                client.Secured += Client_Secured;
                client.Reset += Client_Reset;


            }
            catch (Exception exp)
            {
                exp.StartLog();
            }
        }

        private Task Client_Reset(object arg1, EventArgs arg2)
        {
            try
            {
                Cancel();

                return Task.CompletedTask;
            }
            catch (Exception exp)
            {
                exp.StartLog();
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Completes the wait before raising KeyNegotiated; TrySetResult does nothing if the source
        /// has already finished, for example after a fault.
        /// </summary>
        private async Task Client_Secured(object arg1, EventArgs arg2)
        {
            symmetricSource.TrySetResult(true);

            KeyNegotiated?.Invoke(this, new KeyEventArgs
            {
                SymmetricIv = symmetricIv,
                SymmetricKey = symmetricKey
            });
        }

        private async Task Connection_PublicKeyReceived(object sender, PublicKeyEventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Create Privte Symetric Key
                    symmetric = Aes.Create();
                    // A KeySize of 256 gives a 32-byte key, and the AES block size fixes the IV at
                    // 16 bytes.
                    symmetric.KeySize = 256;
                    symmetric.GenerateIV();
                    symmetric.GenerateKey();

                    symmetricKey = symmetric.Key;
                    symmetricIv = symmetric.IV;

                    // Encrypt Symetric Key with Client Public Key
                    var rsaProvider = new RSACryptoServiceProvider();
                    // e.Data is a Base64 CSP key blob; the key and the IV are each encrypted with
                    // OAEP padding because the second Encrypt argument is true.
                    rsaProvider.ImportCspBlob(Convert.FromBase64String(e.Data));
                    var generatedKey = new ConnectionKey()
                    {
                        SymmetricKey = rsaProvider.Encrypt(symmetric.Key, true),
                        SymmetricIv = rsaProvider.Encrypt(symmetric.IV, true)
                    };

                    // Sends only while the connection is Connected; otherwise, and on any error in
                    // this handler, the connection is stopped with a reason text.
                    if (await client.Connection.GetStateAsync().ConfigureAwait(false) == EnConnectionState.Connected)
                        await client.Send(EnServerMessageInstruction.EncryptionInit, Json.ToStringJson(generatedKey), (short)EnSerializedType.Json).ConfigureAwait(false);
                    else
                        client.Connection.Stop("if (!base.State == ConnectionState.Connected)");
                }
                catch (Exception exp)
                {
                    client.Connection.Stop("PublicKeyReceived//" + exp.Message);
                    exp.StartLog();
                }
            }
        }


        /// <summary>
        /// Completes once the channel is secured. The fault set by a reset is passed on to the
        /// caller, so a reset is not taken for success.
        /// </summary>
        public async Task SecureChannel()
        {
            try
            {
                // The source read here is the one current at the call; Cancel faults it before
                // replacing it, so a waiter never stays on a discarded source.
                var res = symmetricSource.Task.ConfigureAwait(false);
                await res;

            }
            catch
            { throw; }
        }

        void Cancel()
        {
            // A bare Exception is used only to fault waiters; the new source then waits for the
            // next negotiation.
            symmetricSource?.TrySetException(new Exception());
            symmetricSource = new TaskCompletionSource<bool>();
        }
    }
}
