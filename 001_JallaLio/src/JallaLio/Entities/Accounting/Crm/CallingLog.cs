/*
 * Persistence entity for one telephone call record in Acc_CallingLog, keyed by a string Uuid
 * rather than a Guid. It holds caller and dialed numbers, ring count, pick-up and hang-up times,
 * the latest notification Status, delivery-tracking fields and a collection of detail rows. Two
 * internal helpers derive values from the stored fields: GetStatus maps the notification to an
 * agent status, and DurationSecons computes the talk time from the two timestamps.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Crm;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Crm
{
    [Table("Acc_CallingLog")]
    public class CallingLog : ICallingLog
    {
        /// <summary>
        /// String primary key limited to 150 characters.
        /// </summary>
        [Key]
        [MaxLength(150)]
        public string Uuid { get; set; }
        public Guid? CoGuid { get; set; }
        public Guid? ExGuid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Explicit interface member with no setter or initialiser, so it always returns false.
        /// Code that reads Status directly gets the EnumNotification property instead.
        /// </summary>
        bool IHasStatus.Status { get; }
        public short Rings { get; set; }
        [MaxLength(15)]
        [Required]
        public string CallerIdNumber { get; set; }
        [MaxLength(15)]
        [Required]
        public string DialedNumber { get; set; }
        public DateTime? PickUpDateM { get; set; }
        public DateTime? HangUpDateM { get; set; }
        public DateTime DateM { get; set; }
        public short StatusId { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Stores the last notification kind, and GetStatus translates it.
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
        
        public string MetaData { get; set; }
        public int Version { get; set; }
        public long CalcedNumber { get; set; }
        [Required]
        public DateTime? DateUtc { get; set; }
        public ICollection<CallingLogDetail> CallingLogDetail { get; set; }
        public long? CalcedCallerIdNumber { get; set; }
        public long? CalcedDialedNumber { get; set; }
        public short Duration { get; set; }
        public Guid? TafsilGuid { get; set; }


        /// <summary>
        /// Translates the notification into an agent status. For example, NewCall gives RingWaiting
        /// and ConversationFinished gives Ready. Any value without a case throws
        /// NotImplementedException, with the value in the message.
        /// </summary>
        internal EnAgentStatus GetStatus()
        {
            switch (Status)
            {
                case EnumNotification.RegisterResponse:
                    return EnAgentStatus.Bussy;
                case EnumNotification.NewCall: return EnAgentStatus.RingWaiting;
                case EnumNotification.ConversationFinished: return EnAgentStatus.Ready;
                // Other falls through to the Invite case, so both report Ringing. RegisterResponse
                // and Response both report Bussy.
                case EnumNotification.Other:
                case EnumNotification.Invite: return EnAgentStatus.Ringing;
                case EnumNotification.Response:
                    return EnAgentStatus.Bussy;
                case EnumNotification.Sent:
                    return EnAgentStatus.SendEvent;
                default: throw new NotImplementedException($"Status:{Status}");
            }
        }

        /// <summary>
        /// Returns 0 when either timestamp is missing or hang-up comes before pick-up. Otherwise it
        /// returns the whole seconds between them, with the fraction cut off by the cast. Example:
        /// pick-up at 10:00:00 and hang-up at 10:01:30.7 gives 90. It does not read or update
        /// Duration.
        /// </summary>
        internal long DurationSecons()
        {
            if (HangUpDateM == null || PickUpDateM == null || HangUpDateM < PickUpDateM) return 0;
            return (long)(HangUpDateM.Value.Subtract(PickUpDateM.Value).TotalSeconds);
        }
    }
}
