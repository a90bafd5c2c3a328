using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.EventArgs.Customer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// A delivery address of a customer. The same object is the receiver of the CustomerAddress
    /// packets.
    /// </summary>
    [Serializable]
    public class WebCustomerAddress : Serializable<WebCustomerAddress>, IReceiver, IHasJustGuid, IHasModified
    {
        public short Id { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public Guid CustomerGuid { get; set; }
        public string FullName { get; set; }
        public string NationalCode { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public short State { get; set; }
        public short City { get; set; }
        public string Address { get; set; }
        public string PostalCode { get; set; }

        #region Events

        public event Func<object, CustomerAddressSaveRequestEventArgs, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebCustomerAddress>, Task> OnReadResponse;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that ask the other side to save the items. An empty list throws, after it is logged.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebCustomerAddress> items, int partitionId = 0)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CustomerAddress, (short)CustomerAddressActions.SaveRequest, partitionId: partitionId);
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

                return responses.GeneratePackets(PacketType.CustomerAddress, (short)CustomerAddressActions.SaveResponse);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebCustomerAddress> items, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.CustomerAddress, (short)CustomerAddressActions.ReadResponse, isSync: isSync);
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
                return Utilities.GetDisplay((CustomerAddressActions)action);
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
                return ((CustomerAddressActions)action).ToString();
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
                switch ((CustomerAddressActions)pack.PacketActions)
                {
                    case CustomerAddressActions.SaveRequest:
                        // Each address in the packet is handed over on its own.
                        var addresses = new ConnectionEventArgs<WebCustomerAddress>(pack, connectionUniqueId, connection).ConnectionData ?? new List<WebCustomerAddress>();
                        foreach (var address in addresses)
                            await Utilities.RaiseEvent(OnSaveRequest, this, new CustomerAddressSaveRequestEventArgs
                            {
                                ConnectionUniqueId = connectionUniqueId,
                                Connection = connection,
                                Part = pack.Part,
                                TotalParts = pack.TotalParts,
                                PacketReferenceId = pack.PacketReferenceId,
                                CustomerAddress = address
                            }, connection.cancellationToken);
                        break;
                    case CustomerAddressActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                    case CustomerAddressActions.ReadResponse:
                        await Utilities.RaiseEvent(OnReadResponse, this, new ConnectionEventArgs<WebCustomerAddress>(pack, connectionUniqueId, connection), connection.cancellationToken);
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
            }

            base.Dispose(disposing);
        }
    }
}
