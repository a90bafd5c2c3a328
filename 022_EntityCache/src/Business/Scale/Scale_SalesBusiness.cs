/*
 * Holds one scale sales record as settable data behind IScale_Sales and IHasContext: totals, read
 * times, scale identity and accounting registration fields. Dates are kept twice, as DateTime
 * values (DateM, ReadDateM) and as strings (DateSH, ReadDateSH). The two forms are independent, so
 * a caller that sets one must set the other itself. The Accounting-prefixed amounts likewise sit
 * beside Sum, Tax, Discount and TotalSum, and nothing derives one set from the other.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Timers;
using EntityCache.Models;
using Microsoft.SqlServer.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;

namespace EntityCache.Business.Scale
{
    public class Scale_SalesBusiness : IScale_Sales, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_SalesBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public string TotalBarcode {get;set;}

        public Guid MemoryGuid {get;set;}

        public DateTime DateM {get;set;}

        public string DateSH {get;set;}

        public DateTime ReadDateM {get;set;}

        public string MyProperty {get;set;}

        public string ReadDateSH {get;set;}

        public string PortIP {get;set;}

        /// <summary>
        /// Count is a short, capped at 32767, while the amount fields are decimal.
        /// </summary>
        public short Count {get;set;}

        public decimal Sum {get;set;}

        public decimal Tax {get;set;}

        public decimal Discount {get;set;}

        public decimal TotalSum {get;set;}

        public string ScaleNumber {get;set;}

        public Guid ScaleGuid {get;set;}

        public int FactorNumber {get;set;}

        public int ClerkNumber {get;set;}

        public string ScaleName {get;set;}

        public decimal AccountingSum {get;set;}

        public decimal AccountingDiscount {get;set;}

        public decimal AccountingTax {get;set;}

        public decimal AccountingTotalSum {get;set;}

        /// <summary>
        /// Guid.Empty and DateTime.MinValue until assigned, and AccountingRegisterStatus starts
        /// false; nothing here ties the three together.
        /// </summary>
        public Guid AccountingRegisterGuid {get;set;}

        public DateTime AccountingRegisterTime {get;set;}

        public string CustomerFullName {get;set;}

        public int AccountingFactorNumber {get;set;}

        public bool AccountingRegisterStatus {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
