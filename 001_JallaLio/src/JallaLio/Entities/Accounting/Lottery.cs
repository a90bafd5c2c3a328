/*
 * Stores an Acc_Lottery row that ties a Tafsil and a Cashier to an optional Pardakht, with its
 * state held as a LotteryStatus.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_Lottery")]
    public class Lottery:ILottery
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Explicit and getter-only, so code that sees the row as IHasStatus always reads false,
        /// while the class's own Status holds a LotteryStatus.
        /// </summary>
        bool IHasStatus.Status { get; }
        public Guid TafsilGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid? PardakhtGuid { get; set; }
        public DateTime DateM { get; set; }
        public LotteryStatus Status { get; set; }
        [Required]
        public string Description { get; set; }

        public Cashier Cashier { get; set; }
        public Pardakht Pardakht { get; set; }
        public Tafsil Tafsil { get; set; }
        
    }
}
