/*
 * Carries a header record with a list of WebDepEnteghalDet rows, turns collections of such records
 * into DepEnteghal packets for save, read and reset actions, and hands incoming DepEnteghal
 * packets back to the program as events. The static Generate methods build outgoing packets,
 * mostly through Utilities.GeneratePackets. An instance used as a receiver gets DataReceived
 * calls, switches on the packet action and raises one of four async events. Most methods open a
 * JaegerMonitor scope and pass exceptions to WebErrorLog. Dispose drops every handler, and after
 * that DataReceived throws.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    public class WebDepEnteghal : Serializable<WebDepEnteghal>, PacketParser.Entities.Interfaces.Accounting.IDepEnteghal, IReceiver, PacketParser.Entities.Interfaces.INpDisposable
    {
        public short StatusId { get; set; }
        public List<WebDepEnteghalDet> Items { get; set; }
        public Guid Guid { get; set; }
        public Guid UserGuid { get; set; }
        public int No { get; set; }
        public string Description { get; set; }
        public DateTime DateM { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string DateSh { get; }

        public DateTime ModifiedM { get; set; }

        public string MashinNo { get; set; }
        public string GirandeName { get; set; }
        public string RanandehName { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }


        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }



        /// <summary>
        /// Three states: null, true or false, each mapped to its own label by DeliveryStatusFa.
        /// </summary>
        public bool? DeliveryStatus { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        public string LkSerial { get; set; }

        public string HddSerial { get; set; }
        public string CpuSerial { get; set; }
        public string AndroidIme { get; set; }
        public ENSource Source { get; set; }
        public string IP { get; set; }
        public short DepID { get; set; }
        public string SerializedData { get; set; }
        public DateTime DateSabt { get; set; }

        /// <summary>
        /// Computed label, kept out of XML and System.Text.Json output: null gives the third
        /// string, true the first and false the second.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string DeliveryStatusFa => (DeliveryStatus != null) ? ((DeliveryStatus == true) ? "تحویل شده" : "خطا در تحویل") : "ارسال شده";

        /// <summary>
        /// Set only by Dispose. DataReceived checks it before any work.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Null or empty input throws NullReferenceException, which the catch logs and rethrows.
        /// Otherwise every item is packed as a SaveRequest.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebDepEnteghal> items)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return Utilities.GeneratePackets(items, PacketType.DepEnteghal, (short)DepEnteghalActions.SaveRequest);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Null or empty input is rejected in the same way as GenerateSaveRequest.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> lst)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (lst == null || (lst != null && lst.Count() == 0)) throw new NullReferenceException();
                return Utilities.GeneratePackets(lst, PacketType.DepEnteghal, (short)DepEnteghalActions.SaveResponse);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Wraps one result in a SaveResponse and delegates to the list overload. HostID becomes
        /// ReferencedId.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(int HostID, Guid guid, DateTime Date, string Shortmessage, string message, bool SaveResultStatus)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var Response = new SaveResponse()
                {
                    ReferencedId = HostID,
                    Guid = guid,
                    Date = Date,
                    Shortmessage = Shortmessage,
                    Message = message,
                    SaveResultStatus = SaveResultStatus,

                };
                return GenerateSaveResponse(new[] { Response });
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Builds a single packet by hand instead of through GeneratePackets. Of the arguments,
        /// only status, ChangeReadST and Top reach the packet.
        /// </summary>
        public static Packet GenerateReadRequest(string[] Args, string ConnectionUniqueId, ReadStatus status, bool ChangeReadST, short Top, ENSource Source, short DepId, int UId, long LKSerial)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<string> data = new List<string>();

                // Args[0] holds the action code as text.
                data.Add(((short)DepEnteghalActions.ReadRequest).ToString());
                // Args[1] holds the read options. DataReceived parses Args[1] as JSON into
                // ReadOperationEventArgs, so the two must stay in step.
                data.Add(new ReadOperationEventArgs()
                {
                    ChangeReadST = ChangeReadST,
                    Top = Top,
                    Status = status,
                }.ToString());
                return new Packet(PacketType.DepEnteghal, (short)DepEnteghalActions.ReadRequest, null, data.ToArray(), 0, 1, Guid.NewGuid());
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        public static List<Packet> GenerateReadResponse(IEnumerable<WebDepEnteghal> items)
        {
            // This check runs before the try, so an empty list throws without being logged.
            if (items == null || items.Count() <= 0)
                throw new NullReferenceException();

            using var monitor = new JaegerMonitor();
            try
            {
                if (items == null || (items != null && items.Count() == 0))
                    throw new NullReferenceException();

                // Read responses are marked isSync: true.
                return Utilities.GeneratePackets(items, PacketType.DepEnteghal, (short)DepEnteghalActions.ReadResponse, isSync: true);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                // Unlike the save builders, a failure here is logged and returns null instead of
                // throwing, so callers must check for null.
                return null;
            }
        }

        /// <summary>
        /// No monitor and no logging here. Null or empty input throws straight to the caller.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebDepEnteghal> DepEnteghals)
        {
            if (DepEnteghals == null || (DepEnteghals != null && DepEnteghals.Count() == 0))
                throw new NullReferenceException();
            return Utilities.GeneratePackets(DepEnteghals, PacketType.DepEnteghal, (short)DepEnteghalActions.Reset, isSync: true);
        }

        /// <summary>
        /// Collects problems in a ReturnedSaveFuncInfo instead of throwing. An exception is added
        /// to that result as well.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation()
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo returnedValue = new ReturnedSaveFuncInfo();
            try
            {
                // The accepted range is 2010-01-01 to 2099-01-01 inclusive. For example 2009-12-31
                // adds a ValidationError tied to DateM, while 2099-01-01 itself passes.
                if (DateM < new DateTime(2010, 1, 1) || DateM > new DateTime(2099, 1, 1))
                    returnedValue.AddReturnedValue(ReturnedState.ValidationError, "تاریخ وارد شده جهت برگه دریافت معتبر نمی باشد", nameof(DateM));

                // Validation changes state here: an empty Guid is replaced with a new one, so
                // calling this twice keeps the first generated value.
                if (Guid == null || Guid == Guid.Empty)
                    Guid = Guid.NewGuid();
            }
            catch (Exception e)
            {
                returnedValue.AddReturnedValue(e);
                return returnedValue;
            }


            return returnedValue;
        }

        /// <summary>
        /// Casts the action to DepEnteghalActions and returns its name. Any exception is logged and
        /// becomes text such as "Error(7)" for action 7.
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                DepEnteghalActions packetAction = (DepEnteghalActions)action;
                return packetAction.ToString();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return String.Format("Error({0})", action);
            }
        }

        /// <summary>
        /// Same as GetPacketActionEnumName, but returns the display text from GetDisplay.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((DepEnteghalActions)action).GetDisplay();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                return String.Format("Error({0})", action);
            }
        }

        /// <summary>
        /// Each handled action raises its event with the connection's cancellation token and
        /// returns.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using var monitor = new JaegerMonitor();
            try
            {
                // Actions with no case here, such as Reset, are ignored without notice.
                switch ((DepEnteghalActions)pack.PacketActions)
                {
                    case DepEnteghalActions.ReadResponse:
                        {
                            var ResponseEvent = new ConnectionEventArgs<WebDepEnteghal>(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnReadResponse, this, ResponseEvent, connection.cancellationToken);
                            return;
                        }
                    case DepEnteghalActions.ReadRequest:
                        {
                            // Only the JSON in Args[1] is read. The connection details are
                            // attached afterwards so handlers can reply.
                            var ReadEvent = Json.FromJson<ReadOperationEventArgs>(pack.Args[1]);
                            ReadEvent.ConnectionUniqueId = connectionUniqueId;
                            ReadEvent.Connection = connection;
                            await Utilities.RaiseEvent(OnReadRequest, this, ReadEvent, connection.cancellationToken);
                            return;
                        }
                    case DepEnteghalActions.SaveRequest:
                        {

                            var items = Json.FromJson<List<WebDepEnteghal>>(pack.PacketContents, true);
                            // Handlers get the raw packet wrapped in event args, not the list
                            // parsed on the line above.
                            await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebDepEnteghal>(pack, connectionUniqueId, connection), connection.cancellationToken);
                            return;
                        }
                    case DepEnteghalActions.SaveResponse:
                        {
                            var SaveRespEvent = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveResponse, this, SaveRespEvent, connection.cancellationToken);
                            return;
                        }

                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the caller's token stops the receive loop. Every
                // other exception is logged and swallowed.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

        }
        /// <summary>
        /// Serializes the whole instance with Json.ToBytesJson. Failures are logged and rethrown.
        /// </summary>
        public byte[] ToBytes()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return Json.ToBytesJson(this);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Async handlers of the form Func&lt;object, args, Task&gt;, raised through
        /// Utilities.RaiseEvent so each returned Task is awaited.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebDepEnteghal>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ReadOperationEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebDepEnteghal>, Task> OnReadResponse;
        /// <summary>
        /// Calling it twice is harmless because IsDisposed is checked first. Clearing the events
        /// releases the handlers' captured objects.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;

                if (OnReadRequest != null)
                    OnReadRequest = null;
                if (OnReadResponse != null)
                    OnReadResponse = null;

                if (OnSaveRequest != null)
                    OnSaveRequest = null;
                if (OnSaveResponse != null)
                    OnSaveResponse = null;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
    }
}
