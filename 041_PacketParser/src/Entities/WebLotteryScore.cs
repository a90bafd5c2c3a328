/*
 * A serializable record of one lottery score for a detail account and cashier, tied to an order,
 * with an amount, description, status and expiry date.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A lottery score given to a detail account for an order, with its expiry.
    /// </summary>
    public class WebLotteryScore : Serializable<WebLotteryScore>, ILotteryScore
    {
        public Guid OrderGuid { get; set; }
        public DateTime DateM { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public decimal Score { get; set; }
        public string Description { get; set; }
        public LotteryStatus Status { get; set; }
        /// <summary>
        /// The interface's bool Status reads any status except Deleted as active, so a deleted
        /// score counts as inactive wherever only IHasStatus is seen.
        /// </summary>
        bool PacketParser.Entities.Interfaces.IHasStatus.Status => Status != LotteryStatus.Deleted;
        public DateTime ExpirationDate { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
    }
}
