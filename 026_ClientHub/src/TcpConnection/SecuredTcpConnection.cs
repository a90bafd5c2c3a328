using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Misc;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub.TcpConnection
{
    /// <summary>
    /// Joins a dedicated TCP connection to its SecurityNegotiator: the server's publicKey system
    /// message raises PublicKeyReceived, its IsSecured message raises Secured, and the
    /// connection's Reset is handed on so a new negotiation starts on every (re)connect.
    /// </summary>
    public class SecuredTcpConnection : IHasEncryption
    {
        private readonly SecurityNegotiator negotiator;

        public event Func<object, PublicKeyEventArgs, Task> PublicKeyReceived;
        public event Func<object, System.EventArgs, Task> Secured;
        public event Func<object, System.EventArgs, Task> Reset;

        /// <summary>Raised with the AES key and IV once the server has confirmed them.</summary>
        public event EventHandler<KeyEventArgs> KeyNegotiated
        {
            add => negotiator.KeyNegotiated += value;
            remove => negotiator.KeyNegotiated -= value;
        }

        public IConnection Connection { get; }

        public SecuredTcpConnection(IConnection connection)
        {
            Connection = connection;
            negotiator = new SecurityNegotiator(this);
            connection.Reset += (sender, e) => Utilities.RaiseEvent(Reset, this, e);
            connection.RecieveSystemMessages += Connection_RecieveSystemMessages;
        }

        /// <summary>Waits until the channel of the current connection is secured.</summary>
        public Task SecureChannel() => negotiator.SecureChannel();

        public Task<ReturnedSaveFuncInfo> Send(EnServerMessageInstruction instruction, string data, short TryCount = 2)
            => Connection.Send(instruction, data, TryCount);

        private Task Connection_RecieveSystemMessages(object sender, SingleConnectionSystemMessageEventArgs e)
        {
            try
            {
                switch (e.Instruction)
                {
                    case EnServerMessageInstruction.publicKey:
                        return Utilities.RaiseEvent(PublicKeyReceived, this, new PublicKeyEventArgs { Data = e.Data });
                    case EnServerMessageInstruction.IsSecured:
                        return Utilities.RaiseEvent(Secured, this, System.EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
    }
}
