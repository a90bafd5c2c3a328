/*
 * Links a TafsilGuid to a CashierGuid, with an optional PardakhtGuid, under a LotteryStatus state.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class Lottery : ILottery
    {
        public Guid TafsilGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid? PardakhtGuid { get; set; }
        public DateTime DateM { get; set; }
        public LotteryStatus Status { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// Explicit IHasStatus member. Code that sees the object only as IHasStatus always gets
        /// false, whatever LotteryStatus value Status holds.
        /// </summary>
        bool IHasStatus.Status => false;
    }
}
