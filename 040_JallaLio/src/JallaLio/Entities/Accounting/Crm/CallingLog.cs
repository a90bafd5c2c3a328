/*
 * Maps a row of Acc_CallingLog, keyed by Guid, that records one call on a CallingLine. The row
 * holds the caller and dialed numbers, the ring count, the pick-up and hang-up times, direction
 * flags, and an EnumNotification status.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;

namespace JallaLio.Entities.Accounting.Crm
{
    [Table("Acc_CallingLog")]
    public class CallingLog : ICallingLog
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        // ReSharper disable once HeapView.BoxingAllocation
        bool IHasStatus.Status => Status != EnumNotification.Done;

        public Guid? TicketGuid { get; set; }
        [MaxLength(15)]
        [Required]
        public string CallerIdNumber { get; set; }
        public short Rings { get; set; }
        [MaxLength(15)]
        [Required]
        public string DialedNumber { get; set; }
        /// <summary>
        /// PickUpDateM and HangUpDateM are both nullable, so a call can be stored before either
        /// time is known.
        /// </summary>
        public DateTime? PickUpDateM { get; set; }
        public DateTime? HangUpDateM { get; set; }
        public DateTime DateM { get; set; }
        public Guid? CoGuid { get; set; }
        public Guid? ExGuid { get; set; }
        /// <summary>
        /// The class's own Status is this enum. Code that reads the object as IHasStatus instead
        /// gets a bool, through the explicit implementation above, that is true for every value
        /// except EnumNotification.Done.
        /// </summary>
        public EnumNotification Status { get; set; }
        public bool IsIncoming { get; set; }
        public bool IsCompleteCall { get; set; }
        [Required]
        public string Description { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        public int Version { get; set; }

        public long CalcedNumber { get; set; }
        public CallingLine Line { get; set; }
        public string MetaData { get; set; }
    }
}
