/*
 * Holds one detail row of a call log: caller and callee numbers and names, pick-up and hang-up
 * times, ring count, notification status, and the delivery and sync fields exposed through
 * ICallingLogDetail and IDeliverableEntity. It has no behavior of its own.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// Passes itself as the type argument of Serializable, so the base class works with this exact
    /// type.
    /// </summary>
    public class WebCallingLogDetail : Serializable<Entities.WebCallingLogDetail>, ICallingLogDetail, IDeliverableEntity
    {
        /// <summary>
        /// Links the detail to its master record. It is not nullable, so an unset value is
        /// Guid.Empty.
        /// </summary>
        public Guid MasterGuid { get; set; }

        /// <summary>
        /// Nullable, so a detail can carry no cashier at all.
        /// </summary>
        public Guid? CashierGuid { get; set; }

        /// <summary>
        /// سر زمان اولین پاسخگو
        /// </summary>
        public DateTime? PickUpDateM { get; set; }

        /// <summary>
        /// سر زمان قطع کننده 
        /// </summary>
        public DateTime? HangUpDateM { get; set; }

        public DateTime DateInsert { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// اطلاع رسانی تماس گرفته، پاسخگو شده و تحویل گرفته شده
        /// </summary>
        public EnumNotification Status { get; set; }

        public string Uuid { get; set; }

        public string LinkedId { get; set; }

        public string CallFrom_Number { get; set; }

        public string CallFrom_Name { get; set; }

        public string CallTo_Number { get; set; }

        public string CallTo_Name { get; set; }

        public string Description { get; set; }

        public short Rings { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public int Version { get; set; }

        public Guid? TicketGuid { get; set; }
    }
}
