/*
 * Offline record entity with Guid, timestamp, cashier, image, description and serial, plus server
 * status and delivery fields. It implements ILkInfoOffline and the delivery and disposal
 * interfaces.
 */
using System;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Department;
using Serilog;

namespace PacketParser.Entities.Department
{
    public class WebLkInfoOffline : ILkInfoOffline, INpDisposable, IDisposable, IDeliverableEntity
    {
        public Guid Guid { get; set; }

        public DateTime DateTime { get; set; }

        public Guid CashierGuid { get; set; }

        public byte[] Image { get; set; }

        public string Description { get; set; }

        public long LkSerial { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public bool IsDisposed { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        /// <summary>
        /// Releases nothing; it only sets IsDisposed, and repeat calls return early. Any exception
        /// is logged through Serilog with an empty message instead of being rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
