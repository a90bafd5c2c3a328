/*
 * Holds one receipt line as plain data under IScale_ReceiptDetail and IHasContext. HeaderRowGuid
 * carries the identifier of its header and ItemNumber its position, but nothing here enforces
 * either.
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
    public class Scale_ReceiptDetailBusiness : IScale_ReceiptDetail, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_ReceiptDetailBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public Guid HeaderRowGuid {get;set;}

        public short ItemNumber {get;set;}

        public Guid ProductGuid { get; set; }

        public string Name {get;set;}

        /// <summary>
        /// Every money and weight field in this type is an int, so it holds whole numbers only, up
        /// to 2,147,483,647. No code here derives TotalPrice from Price, Discount and the tax
        /// fields.
        /// </summary>
        public int Price {get;set;}

        public int Discount {get;set;}

        public int TotalDiscount {get;set;}

        public int PluTax {get;set;}

        public int TotalDetailTax {get;set;}

        public int WeightQuantity {get;set;}

        public string Unit {get;set;}

        public int TotalPrice {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
