/*
 * Carries a receipt header as settable fields behind IScale_ReceiptHeader and IHasContext:
 * workstation, serial and receipt numbers, user, and totals. Only ContextGuid is set on
 * construction, and the totals are stored as given, not summed from any detail rows.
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
    public class Scale_ReceiptHeaderBusiness : IScale_ReceiptHeader, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_ReceiptHeaderBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public string WorkstationIp {get;set;}

        public int SerialNumber {get;set;}

        public int ReceiptNumber {get;set;}

        public DateTime ReceiptTime {get;set;}

        public string GhorfehName {get;set;}

        public short WorkstationNumber {get;set;}

        public string UserName {get;set;}

        public short InvoiceType {get;set;}

        public int DiscountSupercharge {get;set;}

        public int TotalAmounts {get;set;}

        public int TotalWeights {get;set;}

        public int TotalItems {get;set;}

        public int TotalTax {get;set;}

        /// <summary>
        /// Tax is a short while TotalTax is an int; they are separate stored values, and no
        /// arithmetic here links them.
        /// </summary>
        public short Tax {get;set;}

        public int TotalItemFromPlu {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
