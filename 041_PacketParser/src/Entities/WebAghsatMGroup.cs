/*
 * Represents one AghsatMGroup record that is both a serializable data object and a packet
 * endpoint. The static Generate methods build PacketType.AghsatMGroup packets for read requests,
 * read responses, save requests and save responses. Each runs inside a JaegerMonitor scope and
 * logs failures to WebErrorLog. On the receiving side, DataReceived switches on the packet's
 * action code and raises the matching event, so subscribers do the actual read or save work.
 * Dispose marks the instance disposed and clears all five event subscriptions, and any later
 * DataReceived call throws ObjectDisposedException.
 */
using Newtonsoft.Json;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces.Accounting.Aghsat;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    [Serializable]
    public class WebAghsatMGroup : Serializable<WebAghsatMGroup>, IAghsatM_Group
    {
        /// <summary>
        /// Raised for ReadRequest packets with args that carry only the connection id and
        /// connection, not the packet itself.
        /// </summary>
        public event Func<object, AghsatAshkhasReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebAghsatMGroup>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebAghsatMGroup>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        /// <summary>
        /// Raised instead of OnReadResponse when an incoming ReadResponse packet has IsSynced set.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebAghsatMGroup>, Task> OnSync;
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public decimal Sum { get; set; }
        public int Count { get; set; }
        public int? SanadNo { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Kept out of XML and JSON output; only Dispose sets it, and DataReceived checks it first.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }
        public decimal ProfitSum { get; set; }
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }


        /// <summary>
        /// The initializer makes new instances start with Status true, and the attribute declares
        /// true as the default to serializers that honour DefaultValueAttribute.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public WebAghsatMGroup() : base()
        {
        }

        /// <summary>
        /// Builds one packet whose payload is a two-string array: a fixed value, then the ToString
        /// form of a read-args object holding only Modified. Each call gets a fresh Guid, and any
        /// exception is logged and rethrown.
        /// </summary>
        public static Packet GenerateReadRequest(int requestedUId, DateTime modified)
        {
            using (new JaegerMonitor())

                try
                {
                    return new Packet(PacketType.AghsatMGroup, (short)AghsatMGroupActions.ReadRequest
                                , null, new List<string>()
                                   {
                               ((short)5).ToString(),
                               new AghsatAshkhasReadEventArgs
                               {
                                    Modified = modified
                               }.ToString(),
                               }.ToArray()
                                   , 0, 1, Guid.NewGuid(), isSynced: false);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
        }

        /// <summary>
        /// A null or empty sequence throws before the try block, so that case is neither logged nor
        /// caught. Failures inside packet generation are logged and return null, unlike the save
        /// generators, which rethrow.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebAghsatMGroup> items, int partitionId, bool isSync = false)
        {
            if (items == null || !items.Any())
            {
                throw new NullReferenceException();
            }
            using (new JaegerMonitor())
                try
                {
                    return items?.GeneratePackets(PacketType.AghsatMGroup, (short)AghsatMGroupActions.ReadResponse, null, isSync, null, partitionId, true);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    return null;
                }
        }
        /// <summary>
        /// The empty check sits inside the try block, so a null or empty input is logged before the
        /// exception is rethrown; debuggerInfo is passed through to GeneratePackets.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(
          IEnumerable<WebAghsatMGroup> aghsats, int partitionId = 0, string debuggerInfo = "")
        {
            using (new JaegerMonitor())
                try
                {
                    if (aghsats == null || !aghsats.Any())
                    {
                        throw new NullReferenceException();
                    }
                    return aghsats?.GeneratePackets(PacketType.AghsatMGroup, (short)AghsatMGroupActions.SaveRequest, null, false, null, partitionId, false, debuggerInfo);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
        }

        /// <summary>
        /// Count() enumerates the whole sequence once for the empty check. A null or empty input is
        /// logged and rethrown like any other failure.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using (new JaegerMonitor())
                try
                {
                    if (responses == null || responses.Count() <= 0)
                    {
                        throw new NullReferenceException();
                    }
                    return responses?.GeneratePackets(PacketType.AghsatMGroup, (short)AghsatMGroupActions.SaveResponse);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
        }

        /// <summary>
        /// Casting an undefined action code does not fail, so ToString then returns the number as
        /// text, for example "99".
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            return ((AghsatMGroupActions)action).ToString();
        }

        public string GetPacketActionName(short action)
        {
            return ((AghsatMGroupActions)action).GetDisplay();
        }

        /// <summary>
        /// Fails fast once disposed. Each case is skipped when its event has no subscribers, and
        /// action codes with no case do nothing. Handlers are awaited with the connection's
        /// cancellation token. OperationCanceledException is rethrown to the caller, while any
        /// other exception is logged and swallowed.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (new JaegerMonitor())
                try
                {
                    switch ((AghsatMGroupActions)pack.PacketActions)
                    {
                        case AghsatMGroupActions.SaveRequest:
                            if (OnSaveRequest == null)
                                break;
                            // Appended before the event is raised, so save handlers see the marker
                            // in the packet's debug data.
                            pack.ExteraDataForDebug += "/ Received Packet !!!!";
                            await OnSaveRequest.RaiseEvent(this, new ConnectionEventArgs<WebAghsatMGroup>(pack, connectionUniqueId, connection), connection.cancellationToken).ConfigureAwait(false);

                            break;
                        case AghsatMGroupActions.SaveResponse:
                            if (OnSaveResponse == null)
                                break;
                            await OnSaveResponse.RaiseEvent(this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken).ConfigureAwait(false);

                            break;
                        case AghsatMGroupActions.ReadRequest:
                            if (OnReadRequest == null)
                                break;
                            await OnReadRequest.RaiseEvent(this, new AghsatAshkhasReadEventArgs
                            {
                                ConnectionUniqueId = connectionUniqueId,
                                Connection = connection
                            }, connection.cancellationToken).ConfigureAwait(false);
                            break;
                        case AghsatMGroupActions.ReadResponse:
                            // This case runs if either the read-response or the sync event has
                            // subscribers, because the packet decides which one is raised.
                            if (OnReadResponse == null && OnSync == null)
                                break;
                            ConnectionEventArgs<WebAghsatMGroup> conn = new ConnectionEventArgs<WebAghsatMGroup>(pack, connectionUniqueId, connection);
                            try
                            {


                                // Synced packets go only to OnSync and the break leaves the
                                // switch; all other packets go only to OnReadResponse.
                                if (pack.IsSynced)
                                {
                                    await OnSync.RaiseEvent(this, conn, connection.cancellationToken).ConfigureAwait(false);
                                    break;
                                }
                                await OnReadResponse.RaiseEvent(this, conn, connection.cancellationToken).ConfigureAwait(false);

                            }
                            catch (Exception ex)
                            {

                                // This inner catch also takes OperationCanceledException, so
                                // cancellation in read-response or sync handlers is logged here
                                // instead of reaching the rethrowing outer catch.
                                WebErrorLog.Instance.StartLog(ex);
                            }
                            break;
                    }

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }
        }


        /// <summary>
        /// Can be called more than once: the flag makes repeat calls return at once. Clearing the
        /// events releases the handlers' references, and errors are logged rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Set before the events are cleared, so DataReceived rejects new packets from this
                // point on.
                IsDisposed = true;
                if (this.OnReadRequest != null)
                {
                    this.OnReadRequest = null;
                }
                if (this.OnReadResponse != null)
                {
                    this.OnReadResponse = null;
                }
                if (this.OnSaveRequest != null)
                {
                    this.OnSaveRequest = null;
                }
                if (this.OnSaveResponse != null)
                {
                    this.OnSaveResponse = null;
                }
                if (this.OnSync != null)
                {
                    this.OnSync = null;
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
    }
}
