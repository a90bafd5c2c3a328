using PacketParser.EventArgs;
using System;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// A gold or currency price (طلا و ارز) as it travels in TalaVaArz packets, and the receiver of
    /// those packets in a context: a read response raises OnReadResponse with the rows.
    /// </summary>
    [Serializable]
    public class Web_TalaVaArz : Serializable<Web_TalaVaArz>, IReceiver
    {
        /// <summary>The instrument the price is for.</summary>
        public TalaVaArz Type { get; set; }
        public decimal Price { get; set; }
        /// <summary>When the price was taken.</summary>
        public DateTime Modified { get; set; }

        public event Func<object, ConnectionEventArgs<Web_TalaVaArz>, Task> OnReadResponse;

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((Web_TalaVaArzActions)action).GetDisplay();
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
                return ((Web_TalaVaArzActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises OnReadResponse for a read response; other actions are ignored.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if ((Web_TalaVaArzActions)pack.PacketActions == Web_TalaVaArzActions.ReadResponse)
                    await Utilities.RaiseEvent(OnReadResponse, this, new ConnectionEventArgs<Web_TalaVaArz>(pack, connectionUniqueId, connection), connection?.cancellationToken ?? default);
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
        /// Drops the event handler, so a disposed receiver keeps no subscriber alive.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
                OnReadResponse = null;
            base.Dispose(disposing);
        }
    }
}
