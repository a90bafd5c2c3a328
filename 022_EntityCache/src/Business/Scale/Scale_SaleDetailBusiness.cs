/*
 * Represents one scale sale line as plain data under IScale_SaleDetail and IHasContext, with only
 * ContextGuid set when the object is built. It keeps two parallel sets of amounts: UnitPrice,
 * Discount, Tax and TotalPrice, and their Accounting-prefixed counterparts. No code here copies or
 * reconciles one set into the other.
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
    public class Scale_SaleDetailBusiness : IScale_SaleDetail, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_SaleDetailBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid ScaleGuid {get;set;}

        public Guid Guid {get;set;}

        public Guid ProductGuid {get;set;}

        public string ProductCode {get;set;}

        public string ProductName {get;set;}

        public int PluNumber {get;set;}

        public string UnitName {get;set;}

        public decimal UnitPrice {get;set;}

        public decimal Discount {get;set;}

        public decimal Tax {get;set;}

        public decimal TotalPrice {get;set;}

        /// <summary>
        /// Decimal, so fractional quantities are kept exactly.
        /// </summary>
        public decimal QT {get;set;}

        public int IM {get;set;}

        public short Order {get;set;}

        /// <summary>
        /// Starts at zero whatever UnitPrice holds; a caller that needs both sets filled must
        /// assign each one.
        /// </summary>
        public decimal AccountingUnitPrice {get;set;}

        public decimal AccountingDiscount {get;set;}

        public int MyProperty {get;set;}

        public decimal AccountingTax {get;set;}

        public decimal AccountingTotalPrice {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
