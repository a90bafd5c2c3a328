/*
 * Base for Sadr scale parsers. It hooks the connection and forwards each received chunk unchanged
 * to NewMessage subscribers. It keeps a protected Buffer that subclasses fill and that is emptied
 * on disconnect and once a minute until disposal. Subclasses raise weights through FireNewWeight,
 * because an event can only be invoked from the class that declares it.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using System;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Entities.Interfaces;

namespace ScaleWirelessApi.CommandParsers
{
    public abstract class SadrScaleBaseCommandParser : IScalePacketParser, INpDisposable
    {
        public IScaleConnection Connection { get; private set; }
        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;
        public bool IsDisposed { get => _isDisposed; }
        private bool _isDisposed;

        protected string Buffer;
        protected readonly ILogger Lgger;
        protected MicroScaleInfo Scale;
        protected SadrScaleBaseCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {
            // Any failure while wiring up is logged rather than thrown, so the constructed object
            // can be left with its handlers only partly attached.
            try
            {
                Connection = connection;
                Lgger = logger;
                Scale = microScaleInfo;

                connection.Received += Connection_Received;
                connection.Disconnected += Connection_Disconnected;
                Task.Run(() => ResetBufferAsync());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Connection_Disconnected(object arg1, DisconnectEventArgs arg2)
        {
            Buffer = "";
            return Task.CompletedTask;
        }

        private async Task Connection_Received(object sender, ReadEventArgs e)
        {
            Log.Verbose($"SadrScaleBaseCommandParser_ConnectionReceived1 NewMessage has been handeled:{NewMessage != null}");
            // The returned task is not awaited, so this handler finishes before the subscribers do
            // and their exceptions are not observed here.
            NewMessage?.Invoke(this, new PacketEventArgs { MessageBody = e.Data });
        }

        protected void FireNewWeight(object sender, WeightEventArgs e)
        {
            // Passes the caller's sender through unchanged, and the event's task is not awaited.
            NewWeight?.Invoke(sender, e);
        }

        protected async Task ResetBufferAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    // Clears Buffer whatever it holds, so a subclass's half-received reading is
                    // dropped as well.
                    if (!string.IsNullOrEmpty(Buffer))
                        Buffer = "";
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }
                finally
                {
                    await Task.Delay(60000);
                }
            }
        }

        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                // Setting the flag first makes repeat calls return at once and ends
                // ResetBufferAsync after its current delay.
                _isDisposed = true;
                if (Connection != null)
                {
                    Connection.Received -= Connection_Received;
                    Connection.Disconnected -= Connection_Disconnected;
                }

                NewFactor = null;
                NewMessage = null;
                NewWeight = null;
            }
            catch (Exception x)
            {
                WebErrorLog.Instance.StartLog(x);
            }
            
           
        }
    }

}
