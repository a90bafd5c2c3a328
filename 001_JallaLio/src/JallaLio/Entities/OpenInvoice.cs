using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;

namespace JallaLio.Entities
{
    /// <summary>
    /// An open invoice (Number, DateM) of a Tafsil and a cashier, settled by a reception or a
    /// payment; the orders and placements it gathers are in OrderRelation and PlacementRelation.
    /// The relations are set up in Acc_ModelContext.OnModelCreatingOpenInvoice.
    /// </summary>
    [Table("Acc_OpenInvoice")]
    public class OpenInvoice : IOpenInvoice
    {
        [Key]
        public Guid Guid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public int Number { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateM { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public string Description { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public Guid? PardakhtGuid { get; set; }
        public int PeopleCount { get; set; }
        public int SanadNo { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal Sum { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? SettlementDate { get; set; }

        public Tafsil TafsilItem { get; set; }
        public Cashier CashierItem { get; set; }
        public Reception ReceptionItem { get; set; }
        public Pardakht PardakhtItem { get; set; }
        public ICollection<OpenInvoiceOrderRelation> OrderRelation { get; set; }
        public ICollection<OpenInvoicePlacementRelation> PlacementRelation { get; set; }
    }
}
