/*
 * Maps one row of the Acc_CallCenterQueueLog table: an action of type EnCallCenterQueueActions
 * recorded against the queue named by QueueGuid at the time in DateM.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Crm
{
    [Table("Acc_CallCenterQueueLog")]
    public class CallCenterQueueLog : ICallCenterQueueLog
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid QueueGuid { get; set; }
        /// <summary>
        /// Position, Count and StatusId are nullable, so a row may record an action with none of
        /// them set.
        /// </summary>
        public short? Position { get; set; }
        public short? Count { get; set; }
        public DateTime DateM { get; set; }
        public EnCallCenterQueueActions Action { get; set; }
        public short? StatusId { get; set; }
    }
}
