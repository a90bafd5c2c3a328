using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// One state change of an issued cheque (ViewCheckSh), with the accounts it moves and its
    /// voucher. The same object is the receiver of the ChequeShOperation packets.
    /// </summary>
    [Serializable]
    public class WebChequeShOperation : Serializable<WebChequeShOperation>, IChequeShOperation, IReceiver
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public Guid ChequeGuid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// DateM in UTC, so the receiver can read the time in its own zone; null from senders that do not fill it.
        /// </summary>
        public DateTime? DateMUtc { get; set; }
        public Guid CashierGuid { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public short Ordinal { get; set; }
        public ENCheckSHStatus? OldState { get; set; }
        public ENCheckSHStatus NewState { get; set; }
        public short StatusId { get; set; }
        public DateTime? DateUtc { get; set; }
        public decimal Price { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        #region Events

        public event Func<object, ConnectionEventArgs<WebChequeShOperation>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the operations; the parts carry packetRefrenceId,
        /// so a waiter can match the answer. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebChequeShOperation> items, Guid packetRefrenceId, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ChequeShOperation, (short)ChequeShOperationActions.SaveRequest, packetRefrenceId: packetRefrenceId, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that answer a save request with the result of each item. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                return responses.GeneratePackets(PacketType.ChequeShOperation, (short)ChequeShOperationActions.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        #endregion Generate

        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay((ChequeShOperationActions)action);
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
                // An undefined number gives the number itself as text.
                return ((ChequeShOperationActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises the event that matches the packet action; actions without an event are ignored.
        /// A disposed receiver refuses packets.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((ChequeShOperationActions)pack.PacketActions)
                {
                    case ChequeShOperationActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebChequeShOperation>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case ChequeShOperationActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                }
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
        /// Drops every event handler, so a disposed receiver keeps no subscriber alive.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                OnSaveRequest = null;
                OnSaveResponse = null;
            }

            base.Dispose(disposing);
        }
    }
}
