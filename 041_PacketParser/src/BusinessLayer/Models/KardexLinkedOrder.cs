using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models
{
    /// <summary>
    /// پیاده سازی شده با استفاده از ریزفاکتور فروش کاربز لینک وصلوس کردن برگشت از فروش و فراخوان ها
    /// </summary>
   public class KardexLinkedOrder
    {

        /// <summary>
        /// Sale detail row linked to its returns and purchase detail, used to track remaining
        /// quantity.
        /// </summary>
        public string Id2 { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); }
        /// <summary>One line of the quantity list: the invoice, its date and what remains of it.</summary>
        public string DisplayText => $"{Id2} - {DateSh} - {RemainQuantity:0.###}";
        public string Description { get; set; }

        public decimal SellQuantity { get; set; }

        public decimal SellUnitPrice { get; set; }
        /// <summary>
        /// Display value rounded to whole units with group separators, for example 12345.6 shows as
        /// "12,346".
        /// </summary>
        public string SellUnitPriceForDisplay => SellUnitPrice.ToString("N0");
        public decimal SellTotalPrice { get; set; }

        public Guid DetailGuid { get; set; }

        public Guid OrderGuid { get; set; }

        /// <summary>
        /// نوع سند فروش
        /// </summary>
        public Document OrderType { get; set; }

        public Guid ProductGuid { get; set; }


        public decimal BackSellQuantity { get; set; }

        public decimal RemainQuantity { get; set; }

        /// <summary>
        /// شناسه ریزفاکتور خرید
        /// </summary>
        public Guid? V2Guid { get; set; }
        public decimal V2Quantity { get; set; }

        public decimal Tax { get; set; }

        public decimal Avarez { get; set; }
        public decimal Discount { get; set; }

    }

}
