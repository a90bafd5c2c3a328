/*
 * Common base for the Sadr scale parsers. It holds the connection subscriptions, the protected
 * Buffer that subclasses fill, the logger, the scale info and the four events. Its own Received
 * handler parses nothing and forwards each chunk unchanged as a PacketEventArgs through
 * NewMessage. Subclasses attach their own handlers to turn text into weights and call
 * FireNewWeight, because an event can only be raised inside its declaring class. The constructor
 * starts a loop that empties Buffer every minute, and Dispose detaches the base handlers and drops
 * all event subscribers.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ScaleWirelessApi.CommandParsers
{
    public  abstract class SadrScaleBaseCommandParser : IScalePacketParser
    {
        private bool _isDisposed=false;
        protected string Buffer;
        public bool IsDisposed => _isDisposed;
        public IScaleConnection Connection { get; private set; }
        protected readonly ILogger Lgger;
        protected MicroScaleInfo Scale;
        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;

        protected SadrScaleBaseCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {
            // Errors are logged and swallowed, so a null connection leaves an object with no
            // subscriptions and no reset loop, because the += throws first.
            try
            {
                Connection = connection;
                Lgger = logger;
                Scale = microScaleInfo;
                connection.Received += Connection_Received;
                connection.Disconnected += Connection_Disconnected;
                Task.Run(()=>ResetBufferAsync());

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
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
            // The subscriber's task is not awaited, so the handler completes before NewMessage
            // handlers finish.
            NewMessage?.Invoke(this, new PacketEventArgs { MessageBody = e.Data });
        }

        /// <summary>
        /// Lets subclasses raise NewWeight with any sender they choose; with no subscriber nothing
        /// happens.
        /// </summary>
        protected void FireNewWeight(object sender,WeightEventArgs e)
        {
            NewWeight?.Invoke(sender, e);
        }
        /// <summary>
        /// Protected so subclasses can start it as well; every pass empties any partial Buffer
        /// text, and a pass runs every 60 seconds until disposal is seen.
        /// </summary>
        protected async Task ResetBufferAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    if (!string.IsNullOrEmpty(Buffer))
                    {
                        Buffer = "";
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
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
                // Setting the flag first lets every running reset loop end after its current
                // delay.
                _isDisposed = true;
                if (Connection != null)
                {
                    Connection.Received -= Connection_Received;
                    Connection.Disconnected -= Connection_Disconnected;
                }
                // Dropping subscribers releases the references the parser holds to their handlers.
                NewFactor = null;
                NewMessage = null;
                NewWeight = null;
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
    }
}
