/*
 * Stores an Acc_LotteryScores row that records a decimal Score for one Order, Tafsil and Cashier,
 * with an ExpirationDate and a LotteryStatus.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_LotteryScores")]
    public class LotteryScore:ILotteryScore
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// As in Lottery, this has no setter and no initializer, so it always returns false; the
        /// public Status is the separate LotteryStatus column.
        /// </summary>
        bool IHasStatus.Status { get; }
        public DateTime ExpirationDate { get; set; }
        public Guid OrderGuid { get; set; }
        public DateTime DateM { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public decimal Score { get; set; }
        [Required]
        public string Description { get; set; }

        public LotteryStatus Status { get; set; }
        public Tafsil Tafsil { get; set; }
        public Cashier Cashier { get; set; }
        public Order Order { get; set; }
    }
}
