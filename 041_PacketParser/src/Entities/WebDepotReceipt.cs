/*
 * Holds one depot receipt header for IDepotReceipt: its date, the optional source and destination
 * tafsil, transport and driver details, the debit and credit account Guids, the sanad number and
 * the detail rows.
 */
using PacketParser.Entities.Interfaces.Accounting.DepotReceipt;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
namespace PacketParser.Entities
{
    public class WebDepotReceipt : IDepotReceipt
    {
        public Guid Guid { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Both tafsil Guids are nullable, so a receipt may name only one side or neither.
        /// </summary>
        public Guid? SourceTafsilGuid { get; set; }
        public Guid? DestinationTafsilGuid { get; set; }
        public string Description { get; set; }
        public bool IsTemp { get; set; }
        public Guid CashierGuid { get; set; }
        public string CarInfo { get; set; }
        public string CarNumber { get; set; }
        public string DriverName { get; set; }
        public string DriverPhone { get; set; }
        public string BarnameNo { get; set; }
        public string RefrencedNumber { get; set; }
        public EnDepotReceiptType Type { get; set; }
        public Guid? OrderGuid { get; set; }
        public Guid? DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public int SanadNo { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Has no initializer, so the list stays null until a caller assigns it.
        /// </summary>
        public List<WebDepotReceiptDetail> DetailList { get; set; }
    }
}
