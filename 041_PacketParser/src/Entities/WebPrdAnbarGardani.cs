/*
 * Holds one WebPrdAnbarGardani document (header fields, a DetList of WebPrdAnbarGardaniDet lines,
 * delivery fields and device and source fields) and also acts as the packet receiver for that
 * packet type. DataReceived casts a packet's action code to PrdAnbarGardaniActions and awaits the
 * matching event through Utilities.RaiseEvent, passing the connection's cancellation token and 60.
 * The static Generate methods build packet lists for PacketType.PrdAnbarGardani using the same
 * action codes, so sender and receiver share one numbering. Handlers must be subscribed before
 * packets arrive. Dispose clears every event and makes later DataReceived calls throw.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    [Serializable]
    public class WebPrdAnbarGardani : Serializable<WebPrdAnbarGardani>, IPrdAnbarGardani, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IReceiver, INpDisposable, IDisposable
    {
        public short StatusId { get; set; }
        public SanadType Type { get; set; }
        public DateTime? DateUtc { get; set; }


        /// <summary>
        /// پڪ
        /// 
        /// </summary>
        [DefaultValue(true)]
        public bool Status
        {
            // The initializer is what makes a new instance start at true; the DefaultValue
            // attribute does not set the value by itself.
            get;
            set;
        } = true;

        /// <summary>
        /// گوئيد
        /// 
        /// </summary>
        public Guid Guid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// تاريخ
        /// 
        /// </summary>
        public DateTime DateM
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string DateSh
        {
            get;
        }

        /// <summary>
        /// تاريخ ثبت
        /// 
        /// </summary>
        public DateTime DateSabt
        {
            get;
            set;
        }

        /// <summary>
        /// شماره
        /// 
        /// </summary>
        public int Number
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public int SanadNo
        {
            get;
            set;
        }

        /// <summary>
        /// وضعيت سند
        /// 
        /// </summary>
        public SanadSt SanadSt
        {
            get;
            set;
        }

        /// <summary>
        /// تاريخ
        /// 
        /// </summary>
        public DateTime Date
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Guid? KasrDebitTafsilGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Guid KasrDebitMoeinGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Guid? KasrCreditTafsilGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Guid KasrCreditMoeinGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Guid? EzafeDebitTafsilGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Guid? EzafeCreditTafsilGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Guid EzafeDebitMoeinGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Guid EzafeCreditMoeinGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public bool ISRead
        {
            get;
            set;
        }

        /// <summary>
        /// کاربر
        /// 
        /// </summary>
        public Guid UserGuid
        {
            get;
            set;
        }

        /// <summary>
        /// شرح
        /// 
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// List of child objects for Det property
        /// 
        /// </summary>
        public List<WebPrdAnbarGardaniDet> DetList
        {
            get;
            // Starts as an empty list so callers can add lines straight away, but the public
            // setter lets a caller or deserializer replace it with null.
            set;
        } = new List<WebPrdAnbarGardaniDet>();

        /// <summary>
        /// وضعيت ارسال به سرور
        /// 
        /// </summary>
        public ServerStatusForClient ServerStatus
        {
            get;
            set;
        }

        /// <summary>
        /// تاريخ تحويل سند
        /// 
        /// </summary>
        public DateTime? DeliveryDate
        {
            get;
            set;
        }

        /// <summary>
        /// شماره ارسال
        /// 
        /// </summary>
        public int DeliveryId
        {
            get;
            set;
        }

        /// <summary>
        /// وضعيت ارسال
        /// 
        /// </summary>
        public bool? DeliveryStatus
        {
            get;
            set;
        }

        /// <summary>
        /// پيام تحويل سند
        /// 
        /// </summary>
        public string DeliveryMessage
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string DeliveryShortMessage
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string HostRefrenced
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string LkSerial
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string HddSerial
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string CpuSerial
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string AndroidIme
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public ENSource Source
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string Ip
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public short DepID
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public string SerializedData
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public long HashID
        {
            get;
            set;
        }

        #region IDisposable entities & methods

        /// <summary>
        /// Excluded from XML and System.Text.Json output, and only Dispose can set it because the
        /// setter is private.
        /// </summary>
        [XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Handlers are Func delegates returning Task, so RaiseEvent can await them rather than
        /// firing and forgetting.
        /// </summary>
        public event Func<object, DepotReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebPrdAnbarGardani>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebPrdAnbarGardani>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebPrdAnbarGardani>, Task> OnSync;


        #endregion


        /// <summary>
        /// DataReceived is a function for recive packets
        /// 
        /// </summary>
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData Connection)
        {
            #region Check  Disposed Object

            // Checked before anything else, so a disposed receiver refuses even a null packet.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }


            // The using declaration disposes the monitor when the method exits, on every return,
            // break and exception path.
            using var monitor = new JaegerMonitor();

            #endregion

            // Records how far the method got, and it goes into the log as "Line{n}". For example,
            // a bad JSON argument in a read request is logged as Line90.
            var line = 1;
            try
            {
                line = 2;
                // A null packet is ignored silently, with no log entry.
                if (pack == null) { return; }
                line = 3;
                #region ActionChecking

                // Action codes outside the listed cases, including Unknown and Reset, match no
                // case and are dropped without error.
                switch ((PrdAnbarGardaniActions)pack.PacketActions)
                {
                    case PrdAnbarGardaniActions.SaveRequest:
                        line = 50;

                        // Save requests hand the whole packet to handlers, wrapped with the
                        // connection id and connection.
                        ConnectionEventArgs<WebPrdAnbarGardani> saveRequestEventArgs = new ConnectionEventArgs<WebPrdAnbarGardani>(pack, ConnectionUniqueId, Connection);
                        await Utilities.RaiseEvent(OnSaveRequest, this, saveRequestEventArgs, Connection.cancellationToken, 60);
                        break;

                    case PrdAnbarGardaniActions.SaveResponse:
                        line = 70;

                        SaveResponseEventArgs saveResponseEventArgs = new SaveResponseEventArgs(pack, ConnectionUniqueId, Connection);
                        await Utilities.RaiseEvent(OnSaveResponse, this, saveResponseEventArgs, Connection.cancellationToken, 60);
                        break;

                    case PrdAnbarGardaniActions.ReadRequest:
                        line = 90;
                        // Read requests get their event args by deserializing the second packet
                        // argument, so Args must contain at least two items. Otherwise indexing
                        // throws and the outer catch logs it as Line90.
                        DepotReadEventArgs readRequestEventArgs = pack.Args[1].FromJson<DepotReadEventArgs>();
                        // Set after deserializing, so handlers always see the live connection
                        // whatever the JSON contained.
                        readRequestEventArgs.ConnectionUniqueId = ConnectionUniqueId;
                        readRequestEventArgs.Connection = Connection;

                        await Utilities.RaiseEvent(OnReadRequest, this, readRequestEventArgs, Connection.cancellationToken, 60);
                        break;

                    case PrdAnbarGardaniActions.ReadResponse:
                        line = 110;
                        ConnectionEventArgs<WebPrdAnbarGardani> readOrSyncResponseEventArgs = new ConnectionEventArgs<WebPrdAnbarGardani>(pack, ConnectionUniqueId, Connection);
                        try
                        {
                            // The packet's IsSynced flag picks the handler. Synced packets go to
                            // OnSync only, and the break leaves the switch without raising
                            // OnReadResponse.
                            if (pack.IsSynced)
                            {
                                await Utilities.RaiseEvent(OnSync, this, readOrSyncResponseEventArgs, Connection.cancellationToken, 60);
                                break;
                            }
                            await Utilities.RaiseEvent(OnReadResponse, this, readOrSyncResponseEventArgs, Connection.cancellationToken, 60);
                        }
                        catch (Exception e)
                        {
                            // Catches everything raised by either handler, including
                            // OperationCanceledException, and logs it without a line marker. For
                            // this action, cancellation therefore does not reach the caller.
                            WebErrorLog.ErrorLogInstance.StartLog(e);
                        }
                        break;
                }

                #endregion
            }
            catch (OperationCanceledException)
            {
                // Cancellation from the other actions propagates to the caller. Any other
                // exception is logged below and swallowed.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line{line}");
            }
        }



        /// <summary>
        /// These short values are the action codes written into packets and read back in
        /// DataReceived, so renumbering them changes how peers interpret packets. Codes 3 and 4 are
        /// not defined.
        /// </summary>
        public enum PrdAnbarGardaniActions : short
        {
            /// <summary>
            /// ڪڊ عمل
            /// 
            /// </summary>
            [PersianNameAttribute.PersianName("نامشخص")]
            Unknown = 0,
            /// <summary>
            /// سازنده پڪيجهاي ذخيره
            /// </summary>
            [PersianNameAttribute.PersianName("درخواست ذخیره")]
            SaveRequest = 1,
            /// <summary>
            /// Packets Response For Saved Request
            /// </summary>
            [PersianNameAttribute.PersianName("پاسخ به درخواست ذخیره")]
            SaveResponse = 2,
            [PersianNameAttribute.PersianName("درخواست خواندن")]
            ReadRequest = 5,
            /// <summary>
            /// ساختن پڪيجهاي جواب
            /// </summary>
            [PersianNameAttribute.PersianName("پاسخ به خواندن یا سینک")]
            ReadResponse = 6,
            /// <summary>
            /// Reset Data
            /// </summary>
            [PersianNameAttribute.PersianName("ریست")]
            Reset = 7,
        }


        /// <summary>
        /// Generator For ReadResponse
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebPrdAnbarGardani> items, bool isSync = false)
        {
            // Null or empty input throws before any monitoring or logging starts. The two save
            // generators instead return null for null input.
            if (items == null || !items.Any())
            {
                throw new NullReferenceException();
            }

            using var monitor = new JaegerMonitor();
            try
            {
                // A failure while building packets is logged and null is returned. The save
                // generators rethrow instead.
                return items?.GeneratePackets(PacketType.PrdAnbarGardani, (short)PrdAnbarGardaniActions.ReadResponse, null, isSync, null, 0, true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Generator For SaveRequest
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebPrdAnbarGardani> titles, int partitionId = 0, Guid? packetRefrenceId = null)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                // The partition id and reference id pass straight through to GeneratePackets. A
                // null titles argument yields null.
                return titles?.GeneratePackets(PacketType.PrdAnbarGardani, (short)PrdAnbarGardaniActions.SaveRequest, null, false, packetRefrenceId, partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Generator For SaveResponse
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                // Takes SaveResponse items rather than entities and uses GeneratePackets' defaults
                // for every other argument.
                return responses?.GeneratePackets(PacketType.PrdAnbarGardani, (short)PrdAnbarGardaniActions.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Any exception from GetDisplay is logged and replaced by text. If action 3 failed, for
        /// example, the result would be "Error(3)".
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((PrdAnbarGardaniActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Same lookup and same fallback text as GetPacketActionEnumName.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((PrdAnbarGardaniActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

     
        /// <summary>
        /// The parameterless overload always passes true.
        /// </summary>
        public void Dispose() => Dispose(true);

        public void Dispose(bool disposing)
        {
            try
            {
                // Makes disposal idempotent: a second call returns at once.
                if (IsDisposed)
                {
                    return;
                }
                // Set before the events are cleared. From this point, DataReceived throws
                // ObjectDisposedException.
                IsDisposed = true;

                // Clearing all five events drops the delegate references, so no further handlers
                // run and this object no longer references the subscribers.
                if (OnReadRequest is not null)
                {
                    OnReadRequest = null;
                }
                if (OnReadResponse is not null)
                {
                    OnReadResponse = null;
                }
                if (OnSaveRequest is not null)
                {
                    OnSaveRequest = null;
                }
                if (OnSaveResponse is not null)
                {
                    OnSaveResponse = null;
                }
                if (OnSync is not null)
                {
                    OnSync = null;
                }
            }
            catch (Exception ex)
            {
                // Failures during disposal are logged and never thrown to the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// 
        /// حجم ڪسر از انبار
        /// </summary>
        [XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public decimal KasrSum
        {
            // Excluded from XML and System.Text.Json output, and it has no setter.
            get;
        }


        /// <summary>
        /// 
        /// حجم اضافه به انبار
        /// </summary>
        [XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public decimal EzafeSum
        {
            // Excluded from XML and System.Text.Json output in the same way as KasrSum.
            get;
        }

    }
}
