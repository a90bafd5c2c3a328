/*
 * Records a decimal Score tied to OrderGuid, TafsilGuid and CashierGuid, with an ExpirationDate
 * and a LotteryStatus.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class LotteryScore : ILotteryScore
    {
        public Guid OrderGuid { get; set; }
        public DateTime DateM { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public decimal Score { get; set; }
        public string Description { get; set; }
        public LotteryStatus Status { get; set; }
        public DateTime ExpirationDate { get; set; }
        public DateTime Modified { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// Seen through IHasStatus, every score reports false. The typed Status above is reached
        /// only through the class itself.
        /// </summary>
        bool IHasStatus.Status => false;
    }
}
