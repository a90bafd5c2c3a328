/*
 * Installment record carrying tafsil and moein GUIDs, price, dates and delivery fields, which also
 * builds and dispatches its own network packets. The static Generate methods each wrap entities,
 * GUIDs or save responses into packets tagged PacketType.AghsatShakhsi and an AghsatShakhsiActions
 * code, mostly through Utilities.GeneratePackets. Going the other way, DataReceived reads the
 * action code of an incoming packet and raises the matching event, passing the connection's
 * cancellation token. Dispose sets IsDisposed and detaches all six events, after which
 * DataReceived throws ObjectDisposedException. Failures are logged through WebErrorLog; some
 * generators rethrow and others return null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Entities.Interfaces;
using Entities.Interfaces.Accounting;
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using Tracing = PacketParser.Entities;

namespace PacketParser.Entities
{
    [Serializable]
    public partial class WebAghsatShakhsi :
        Serializable<WebAghsatShakhsi>, IAghsatShakhsi, IReceiver,
        PacketParser.Entities.Interfaces.ISyncFromClient2Server<WebAghsatShakhsi>,
        PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IEditableDelivery,
        PacketParser.Entities.Interfaces.INpDisposable, IDisposable
    {
        #region Properties

        public System.Guid Guid
        {
            get; set;
        }
        public System.DateTime Modified
        {
            get; set;
        }

        public int ID2
        {
            get; set;
        }

        public System.Guid TafsilGuid
        {
            get; set;
        }

        public System.Guid MoeinGuid
        {
            get; set;
        }

        public HesabType HType
        {
            get; set;
        }

        public string Description
        {
            get; set;
        }

        public System.DateTime DateSarResid
        {
            get; set;
        }

        public System.DateTime DateM
        {
            get; set;
        }

        public System.Guid UserGuid
        {
            get; set;
        }

        public System.Nullable<System.Guid> PardakhtGuid
        {
            get; set;
        }

        public decimal Price
        {
            get; set;
        }

        public System.DateTime ResetTime
        {
            get; set;
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// send request
        /// </summary>
        public event Func<object, AghsatShakhsiReadEventArgs, Task> OnReadRequest;

        /// <summary>
        /// read respond receive
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebAghsatShakhsi>, Task> OnReadResponse;

        /// <summary>
        /// save request
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebAghsatShakhsi>, Task> OnSaveRequest;

        /// <summary>
        /// save respond receive
        /// </summary>
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        /// <summary>
        /// Synch feature to sync data async  
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebAghsatShakhsi>, Task> OnSync;


        /// <summary>
        /// receive delete requsest
        /// </summary>
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeletedRequest;


        #endregion

        #region "Packet Generators"

        /// <summary>
        /// Builds delete-request packets from entity GUIDs inside a JaegerMonitor scope that ends
        /// when the method returns or throws. A null or empty sequence throws
        /// NullReferenceException, which the catch logs and then rethrows to the caller.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<Guid> aghsats, int partitionId)
        {
            using (new Tracing.JaegerMonitor())
            {
                try
                {
                    if (aghsats == null || aghsats.Count() <= 0)
                    {
                        throw new NullReferenceException();
                    }

                    // Passes the caller's partitionId and true as the last argument, as
                    // GenerateReadResponse and GenerateReset also do; GenerateSaveRequest and
                    // GenerateSaveResponse pass false there instead.
                    return Utilities.GeneratePackets(aghsats, PacketType.AghsatShakhsi,
                        (short) AghsatShakhsiActions.DeleteRequest, null, false, null, partitionId, true);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same as the GUID overload, but the packets are built from whole entities; the null and
        /// empty checks and the logging and rethrow are identical.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<WebAghsatShakhsi> aghsats, int partitionId)
        {
            using (new Tracing.JaegerMonitor())
            {
                try
                {
                    if (aghsats == null || aghsats.Count() <= 0)
                    {
                        throw new NullReferenceException();
                    }

                    return Utilities.GeneratePackets(aghsats, PacketType.AghsatShakhsi,
                        (short) AghsatShakhsiActions.DeleteRequest, null, false, null, partitionId, true);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    throw;
                }
            }
        }


        /// <summary>
        /// </summary>
        /// <param name="requestedUId">default 1</param>
        /// <param name="modified"><see cref="DateTime.MinValue" /> for whole data</param>
        public static Packet GenerateReadRequest(int requestedUId, DateTime modified)
        {
            using (new Tracing.JaegerMonitor())
            {
                try
                {
                    // The payload is an array of two strings: first the ReadRequest action code as
                    // text, then the serialized read arguments carrying the modified cutoff.
                    var items = new List<string>();
                    // The enum is cast to short before ToString, so the code is written as its
                    // number, not its member name.
                    items.Add(((short) AghsatShakhsiActions.ReadRequest).ToString());
                    items.Add(new AghsatShakhsiReadEventArgs()
                    {
                        Modified = modified
                    }.ToString());
                    // Every call gets a fresh Guid.NewGuid() id, so two read requests are never
                    // given the same identifier here. The last argument works out to 5 * 60 * 1000
                    // = 300000.
                    return new Packet(PacketType.AghsatShakhsi, (short) AghsatShakhsiActions.ReadRequest, null,
                        items.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 5 * 60 * 1000);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    throw;
                }
            }
        }

        public static List<Packet> GenerateReadResponse(IEnumerable<WebAghsatShakhsi> items, int partitionId,
            bool isSync = false)
        {
            // The check sits outside the try, so a null or empty sequence throws
            // NullReferenceException without being logged. Only failures inside packet generation
            // reach the catch.
            if (items == null || items.Count() <= 0)
            {
                throw new NullReferenceException();
            }

            using (new Tracing.JaegerMonitor())
            {
                try
                {
                    return Utilities.GeneratePackets(items, PacketType.AghsatShakhsi,
                        (short) AghsatShakhsiActions.ReadResponse, null, isSync, null, partitionId, true);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    // Unlike the delete and save generators, a generation failure is swallowed
                    // here, and callers get null instead of an exception.
                    return null;
                }
            }
        }


        /// <summary>
        /// <para>send request to server</para>
        /// <para>when save system return the packet with response</para>
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebAghsatShakhsi> aghsatShakhsis, int partitionId)
        {
            using (new Tracing.JaegerMonitor())
            {
                try
                {
                    // Only a non-null empty sequence throws, which is logged and rethrown. Null
                    // input is not an error: it skips generation and returns null.
                    if (aghsatShakhsis != null && !aghsatShakhsis.Any())
                    {
                        throw new NullReferenceException();
                    }

                    return aghsatShakhsis == null
                        ? null
                        : Utilities.GeneratePackets(aghsatShakhsis, PacketType.AghsatShakhsi,
                            (short) AghsatShakhsiActions.SaveRequest, null, false, null, partitionId, false);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    throw;
                }
            }
        }


        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using (new Tracing.JaegerMonitor())
            {
                try
                {
                    if (responses == null || responses.Count() <= 0)
                    {
                        throw new NullReferenceException();
                    }

                    // Save responses are always built for partition 0, whatever partition the
                    // saved entities came from.
                    return Utilities.GeneratePackets(responses, PacketType.AghsatShakhsi,
                        (short) AghsatShakhsiActions.SaveResponse, null, false, null, 0, false);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    throw;
                }
            }
        }


        public static List<Packet> GenerateReset(IEnumerable<WebAghsatShakhsi> aghsatShakhsis)
        {
            using (new Tracing.JaegerMonitor())
            {
                try
                {
                    if (aghsatShakhsis == null || aghsatShakhsis.Count() <= 0)
                    {
                        // This throw is inside the try, so the catch below logs it and returns
                        // null. An empty reset list therefore yields null rather than an
                        // exception.
                        throw new NullReferenceException();
                    }

                    return Utilities.GeneratePackets(aghsatShakhsis, PacketType.AghsatShakhsi,
                        (short) AghsatShakhsiActions.Reset, null, false, null, 0, true);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Casting a short to the enum never throws, so an undefined code such as 999 prints as
        /// "999" instead of reaching the catch. The catch returns "Error(999)"-style text for any
        /// other failure.
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((AghsatShakhsiActions) action).ToString();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return string.Format("Error({0})", action);
            }
        }
        /// <summary>
        /// Returns the display name that Utilities.GetDisplay gives for the action. If that throws,
        /// the error is logged and the text "Error(n)" is returned for action n.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay(((AghsatShakhsiActions) action));
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return string.Format("Error({0})", action);
            }
        }

        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            // Checked before any tracing or dispatch, so a disposed entity rejects packets
            // outright instead of logging them.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new Tracing.JaegerMonitor())
            {
                try
                {
                    // Actions with no case here, such as Reset, fall through the switch and do
                    // nothing.
                    switch ((AghsatShakhsiActions) pack.PacketActions)
                    {
                        case AghsatShakhsiActions.SaveRequest:
                        {
                            // With no subscriber the method simply returns, so the packet is
                            // dropped silently. Here return and break both end the method.
                            if (OnSaveRequest == null) return;
                            var para = new ConnectionEventArgs<WebAghsatShakhsi>(pack, connectionUniqueId, connection);
                            // Reads connection.cancellationToken, so a null connection throws
                            // NullReferenceException here; the outer catch logs it.
                            await Utilities.RaiseEvent(OnSaveRequest, this, para, connection.cancellationToken);
                            break;
                        }
                        case AghsatShakhsiActions.SaveResponse:
                        {
                            if (OnSaveResponse == null) return;
                            var e = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveResponse, this, e, connection.cancellationToken);
                            break;
                        }
                        case AghsatShakhsiActions.ReadRequest:
                        {
                            if (OnReadRequest == null) return;
                            // These arguments are built only from the connection id and
                            // connection; the packet itself is not passed to them.
                            var para = new AghsatShakhsiReadEventArgs()
                            {
                                ConnectionUniqueId = connectionUniqueId,
                                Connection = connection,
                            };
                            await Utilities.RaiseEvent(OnReadRequest, this, para, connection.cancellationToken);
                            break;
                        }
                        case AghsatShakhsiActions.ReadResponse: // read Respoint
                        {
                            // Proceeds if either handler is subscribed. pack.IsSynced then decides
                            // whether OnSync or OnReadResponse is raised, and only one of them
                            // fires for a given packet.
                            if (OnReadResponse == null && OnSync == null) return;
                            var e = new ConnectionEventArgs<WebAghsatShakhsi>(pack, connectionUniqueId, connection);
                            // This inner catch also catches OperationCanceledException, so a
                            // cancelled read response or delete is logged and not rethrown.
                            // Cancellation in the save and read-request cases instead reaches the
                            // outer catch, which rethrows it.
                            try
                            {
                                if (pack.IsSynced)
                                {
                                    await Utilities.RaiseEvent(OnSync, this, e, connection.cancellationToken);
                                    return;
                                }

                                await Utilities.RaiseEvent(OnReadResponse, this, e, connection.cancellationToken);
                            }
                            catch (Exception exception)
                            {
                                WebErrorLog.ErrorLogInstance.StartLog(exception);
                            }
                            break;
                        }
                        case AghsatShakhsiActions.DeleteRequest:
                        {
                            if (OnDeletedRequest == null) return;
                            // The arguments are typed by Guid, matching the GUID payload that
                            // GenerateDeleteRequest puts into delete packets.
                            var e = new ConnectionEventArgs<Guid>(pack, connectionUniqueId,
                                connection);
                            try
                            {
                                await Utilities.RaiseEvent(OnDeletedRequest, this, e, connection.cancellationToken);
                            }
                            catch (Exception exception)
                            {
                                WebErrorLog.ErrorLogInstance.StartLog(exception);
                            }
                            break;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }
        #endregion

        #region Delivery
        public ServerStatusForClient ServerStatus { get; set; }
        public System.Nullable<System.DateTime> DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// The private setter means only Dispose can change this flag. It is excluded from JSON and
        /// XML so the disposed state never travels with the entity.
        /// </summary>
        [JsonIgnore, System.Xml.Serialization.XmlIgnore]
        public bool IsDisposed { get; private set; } = false;
        public EntityChangeSt ChangeStatus { get; set; }
        public ENSource Source { get; set; }
        /// <summary>
        /// The initializer makes new instances start true. Serializers that honour the attribute
        /// may leave the value out when it is true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        #endregion
        #region Dispose
        /// <summary>
        /// Idempotent: a second call sees IsDisposed and returns at once. Clearing the events drops
        /// every subscriber, so the entity stops holding references to handler targets.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set before the handlers are cleared, so DataReceived rejects packets
                // even if clearing fails and is only logged.
                IsDisposed = true;
                if (OnReadRequest != null)
                {
                    OnReadRequest = null;
                }

                if (OnReadResponse != null)
                {
                    OnReadResponse = null;
                }

                if (OnSaveRequest != null)
                {
                    OnSaveRequest = null;
                }

                if (OnSaveResponse != null)
                {
                    OnSaveResponse = null;
                }

                if (OnSync != null)
                {
                    OnSync = null;
                }

                if (OnDeletedRequest != null)
                {
                    OnDeletedRequest = null;
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        #endregion

    }
}
