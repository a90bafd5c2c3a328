/*
 * A tax-order log record that also acts as the handler for its packet type. The static Generate
 * methods turn save requests or save responses into packets tagged PacketType.Taxes with the
 * matching action. DataReceived routes incoming packets by that action to the OnSaveRequest or
 * OnSaveResponse event. Dispose marks the instance disposed and drops both subscriptions, after
 * which DataReceived throws. The Generate methods and DataReceived run inside a JaegerMonitor
 * scope and report exceptions to WebErrorLog.
 */
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    public class WebTaxOrderLog : Interfaces.Accounting.Order.ITaxOrderLog
    {
        public Guid Guid { get; set; }
        public Guid OrderGuid { get; set; }
        public EnTaxResult OldState { get; set; }
        public EnTaxResult? NewState { get; set; }
        public EnTaxInvoiceSubject Subject { get; set; }
        public DateTime? TaxSendDate { get; set; }
        public string TaxRefrenceNumber { get; set; }
        public DateTime? TaxDeliveryDate { get; set; }
        public string TaxResultErrorCode { get; set; }
        public string TaxResultMessage { get; set; }
        public string TaxUid { get; set; }
        public string TaxOrderId { get; set; }
        public DateTime InsertDate { get; set; }
        public bool IsSystem { get; set; }
        public short Ordinal { get; set; }
        public string BaseTaxOrderId { get; set; }
        public string InvoiceSeries { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Left out of XML and JSON serialization, so a serialized copy of the record does not
        /// carry the handler's disposed flag.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; set; }

        /// <summary>
        /// Raised only by DataReceived, and cleared by Dispose.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebTaxOrderLog>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        /// <summary>
        /// Packs save results into Taxes packets under the SaveResponse action, attaching a debug
        /// description built from each response's Guid, status and message.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // A null or empty input is rejected with NullReferenceException, which the
                    // catch below logs and then rethrows to the caller.
                    if (responses == null || !responses.Any())
                        throw new NullReferenceException();

                    var description = Utilities.GenerateDebugDescription(responses.Select(p => $"Guid:{p.Guid}/Success:{p.SaveResultStatus}/{p.Message}"), 5);

                    return Utilities.GeneratePackets(responses, PacketType.Taxes, (short)TaxOrderLogActions.SaveResponse, description: description);
                }
                catch (Exception err)
                {
                    WebErrorLog.Instance.StartLog(err);
                    throw;
                }
            }
        }

        /// <summary>
        /// Packs records into Taxes packets under the SaveRequest action and forwards partitionId
        /// to Utilities.GeneratePackets. Null or empty input throws just as in
        /// GenerateSaveResponse.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebTaxOrderLog> tax, int partitionId)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (tax == null || !tax.Any())
                        throw new NullReferenceException();

                    return Utilities.GeneratePackets(tax, PacketType.Taxes, (short)TaxOrderLogActions.SaveRequest, description: "GenerateSaveRequest", partitionId: partitionId);
                }
                catch (Exception err)
                {
                    WebErrorLog.Instance.StartLog(err);
                    throw;
                }
            }
        }

        /// <summary>
        /// Casts the raw action code to TaxOrderLogActions and returns its enum member name;
        /// GetPacketActionName returns its display name instead.
        /// </summary>
        public string GetPacketActionEnumName(short action) => ((TaxOrderLogActions)action).ToString();

        public string GetPacketActionName(short action) => ((TaxOrderLogActions)action).GetDisplay();

        /// <summary>
        /// The disposed check comes before the monitor scope, so calls after Dispose fail
        /// immediately.
        /// </summary>
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
            {
                try
                {
                    switch ((TaxOrderLogActions)pack.PacketActions)
                    {
                        case TaxOrderLogActions.SaveRequest:
                            // With no subscriber the packet is dropped silently. Action codes that
                            // match no case are dropped the same way.
                            if (OnSaveRequest == null)
                                return;
                            // Handlers receive the packet, the connection id and the connection,
                            // together with the connection's cancellation token.
                            await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebTaxOrderLog>(pack, ConnectionUniqueId, connection), connection.cancellationToken).ConfigureAwait(false);
                            break;
                        case TaxOrderLogActions.SaveResponse:
                            if (OnSaveResponse == null)
                                return;
                            await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, ConnectionUniqueId, connection), connection.cancellationToken).ConfigureAwait(false);
                            break;
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown so the caller can stop. Every other exception is
                    // logged and swallowed here, so a failing handler does not reach the caller.
                    throw;
                }
                catch (Exception err)
                {
                    WebErrorLog.Instance.StartLog(err);
                }
            }
        }

        /// <summary>
        /// Can be called more than once: only the first call clears the events, and later calls
        /// return at once.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is set before the events are cleared, so any DataReceived that starts
                // after this point throws instead of raising a half-cleared event.
                IsDisposed = true;

                if (OnSaveRequest != null)
                    OnSaveRequest = null;
                if (OnSaveResponse != null)
                    OnSaveResponse = null;
            }
            catch (Exception err)
            {
                WebErrorLog.Instance.StartLog(err);
            }
        }

    }
}
