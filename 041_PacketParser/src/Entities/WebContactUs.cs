using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// A message left through one of the site's contact forms (Type) with the sender's details.
    /// The same object is the receiver of the ContactUs packets.
    /// </summary>
    [Serializable]
    public class WebContactUs : Serializable<WebContactUs>, IContactUs, IReceiver, IDeliverableEntity
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string Address { get; set; }
        public string CodeMeli { get; set; }
        public DateTime? DateBirth { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// DateM in the Shamsi calendar, worked out on each read.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string Description { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public bool Jensiat { get; set; }
        public string Message { get; set; }
        public string Mob { get; set; }
        public string Mob2 { get; set; }
        public string NahveAshnaee { get; set; }
        public string Ostan { get; set; }
        public string SabegheKari { get; set; }
        public string Senf { get; set; }
        public string Shahrestan { get; set; }
        public string Shoghl { get; set; }
        public string Subject { get; set; }
        public string Tahsilat { get; set; }
        public string Tel { get; set; }
        public string Tel2 { get; set; }
        public TypeContact Type { get; set; }
        public string WebSite { get; set; }
        public string Zip { get; set; }
        public string Ip { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// The packet actions of the contact messages, numbered like the other entity action enums:
        /// 3 and 4 are skipped and Reset is 7.
        /// </summary>
        public enum Command
        {
            [PersianName("نامشخص")]
            Unknown = 0,

            [PersianName("درخواست ذخیره")]
            SaveRequest = 1,

            [PersianName("پاسخ به درخواست ذخیره")]
            SaveResponse = 2,

            [PersianName("درخواست خواندن")]
            ReadRequest = 5,

            [PersianName("سینک")]
            ReadResponse = 6,

            [PersianName("ریست")]
            Reset = 7
        }

        #region Events

        public event Func<object, ConnectionEventArgs<WebContactUs>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebContactUs>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebContactUs>, Task> OnSync;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebContactUs> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ContactUs, (short)Command.SaveRequest);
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

                return responses.GeneratePackets(PacketType.ContactUs, (short)Command.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Packets that carry the items to the other side; isSync marks them as part of a sync. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebContactUs> items, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.ContactUs, (short)Command.ReadResponse, isSync: isSync);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        #endregion Generate

        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay((Command)action);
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
                return ((Command)action).ToString();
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
                switch ((Command)pack.PacketActions)
                {
                    case Command.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this, new ConnectionEventArgs<WebContactUs>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case Command.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case Command.ReadResponse:
                        // A synced read response goes to OnSync, any other to OnReadResponse.
                        var args = new ConnectionEventArgs<WebContactUs>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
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
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
    }
}
