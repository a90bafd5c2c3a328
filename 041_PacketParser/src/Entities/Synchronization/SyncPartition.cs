/*
 * Pairs a partition number with a date.
 */
using System;

namespace PacketParser.Entities.Synchronization
{
    public class SyncPartition
    {
        public int PartitionId { get; set; }
        public DateTime Date { get; set; }
    }
}
