using PacketParser.EventArgs;
using PacketParser.EventArgs.TaxService;
using PacketParser.Records.TaxService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// The tax-service (سامانه مودیان) exchange of an order: a client asks the server to send an
    /// invoice, to track sent invoices or to check an economic code, and the server answers each
    /// with its result. The requests and answers travel as order (PishFactor) packets with the Tax*
    /// actions.
    /// </summary>
    public partial class WebOrder
    {
        /// <summary>Server side: the client's tax client id with the order to send.</summary>
        public event Func<object, ConnectionEventArgs<Tuple<string, WebOrder>>, Task> OnSendToTaxServiceRequest;
        /// <summary>Server side: the client's tax client id with the invoices to track.</summary>
        public event Func<object, ConnectionEventArgs<Tuple<string, List<InvoiceTrackingEventArgs>>>, Task> OnTaxServiceTrackRequest;
        /// <summary>Server side: the economic code to check.</summary>
        public event Func<object, ConnectionEventArgs<TaxEconomicCodeRecord>, Task> OnTaxEconomicCodeStateRequest;
        /// <summary>Client side: the result of sending one invoice.</summary>
        public event Func<object, TaxInvoiceResultEventArgs, Task> OnSendToTaxServiceResponse;
        /// <summary>Client side: the tracked state of the invoices asked for.</summary>
        public event Func<object, List<TaxInvoiceTrackingEventArgs>, Task> OnTaxServiceTrackResponse;
        /// <summary>Client side: the state of the economic code asked for.</summary>
        public event Func<object, TaxEconomicCodeRecord, Task> OnTaxEconomicCodeStateResponse;

        /// <summary>
        /// Drops the tax handlers; part of Dispose.
        /// </summary>
        private void ClearTaxEvents()
        {
            OnSendToTaxServiceRequest = null;
            OnTaxServiceTrackRequest = null;
            OnTaxEconomicCodeStateRequest = null;
            OnSendToTaxServiceResponse = null;
            OnTaxServiceTrackResponse = null;
            OnTaxEconomicCodeStateResponse = null;
        }

        private static Packet SinglePacket<T>(T item, OrderActions action)
            => new List<T> { item }.GeneratePackets(PacketType.PishFactor, (short)action).First();

        public static Packet GenerateTaxEconomicCodeStateRequest(TaxEconomicCodeRecord record)
            => SinglePacket(record, OrderActions.TaxEconomicCodeStateRequest);

        public static Packet GenerateTaxEconomicCodeStateResponse(TaxEconomicCodeRecord record)
            => SinglePacket(record, OrderActions.TaxEconomicCodeStateResponse);

        public static Packet GenerateSendToTaxServiceResponse(TaxInvoiceResultEventArgs result)
            => SinglePacket(result, OrderActions.TaxSendOrderResponse);

        /// <summary>
        /// Asks the server to track invoices already sent to the tax system, under the tax client id
        /// of the sender; the answer comes back as TaxOrderTrackResponse.
        /// </summary>
        public static Packet GenerateTaxTrackingRequest(string clientId, List<InvoiceTrackingEventArgs> list)
            => SinglePacket(new Tuple<string, List<InvoiceTrackingEventArgs>>(clientId ?? "", list ?? new List<InvoiceTrackingEventArgs>()), OrderActions.TaxOrderTrackRequest);

        public static List<Packet> GenerateTaxTrackingResponse(List<TaxInvoiceTrackingEventArgs> results)
            => (results ?? new List<TaxInvoiceTrackingEventArgs>()).GeneratePackets(PacketType.PishFactor, (short)OrderActions.TaxOrderTrackResponse);

        /// <summary>
        /// Raises the tax event of a Tax* action; false for any other action.
        /// </summary>
        private async Task<bool> TaxDataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            var token = connection.cancellationToken;
            switch ((OrderActions)pack.PacketActions)
            {
                case OrderActions.TaxSendOrderRequest:
                    await Utilities.RaiseEvent(OnSendToTaxServiceRequest, this, new ConnectionEventArgs<Tuple<string, WebOrder>>(pack, connectionUniqueId, connection), token);
                    return true;
                case OrderActions.TaxOrderTrackRequest:
                    await Utilities.RaiseEvent(OnTaxServiceTrackRequest, this, new ConnectionEventArgs<Tuple<string, List<InvoiceTrackingEventArgs>>>(pack, connectionUniqueId, connection), token);
                    return true;
                case OrderActions.TaxEconomicCodeStateRequest:
                    await Utilities.RaiseEvent(OnTaxEconomicCodeStateRequest, this, new ConnectionEventArgs<TaxEconomicCodeRecord>(pack, connectionUniqueId, connection), token);
                    return true;
                case OrderActions.TaxSendOrderResponse:
                    foreach (var result in new ConnectionEventArgs<TaxInvoiceResultEventArgs>(pack, connectionUniqueId, connection).ConnectionData ?? new List<TaxInvoiceResultEventArgs>())
                        await Utilities.RaiseEvent(OnSendToTaxServiceResponse, this, result, token);
                    return true;
                case OrderActions.TaxOrderTrackResponse:
                    await Utilities.RaiseEvent(OnTaxServiceTrackResponse, this,
                        new ConnectionEventArgs<TaxInvoiceTrackingEventArgs>(pack, connectionUniqueId, connection).ConnectionData ?? new List<TaxInvoiceTrackingEventArgs>(), token);
                    return true;
                case OrderActions.TaxEconomicCodeStateResponse:
                    foreach (var record in new ConnectionEventArgs<TaxEconomicCodeRecord>(pack, connectionUniqueId, connection).ConnectionData ?? new List<TaxEconomicCodeRecord>())
                        await Utilities.RaiseEvent(OnTaxEconomicCodeStateResponse, this, record, token);
                    return true;
                default:
                    return false;
            }
        }
    }
}
