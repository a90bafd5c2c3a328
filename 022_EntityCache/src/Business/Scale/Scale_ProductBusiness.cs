/*
 * Stores a product's name, code, barcode, price and IsWeight flag as settable data behind
 * IScale_Product and IHasContext. GroupGuid and VahedGuid are bare identifiers: nothing here looks
 * them up or checks that a matching record exists.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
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
    public class Scale_ProductBusiness : IScale_Product, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_ProductBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public string Name {get;set;}

        public string Code {get;set;}

        public Guid GroupGuid {get;set;}

        public Guid VahedGuid {get;set;}

        public bool IsWeight {get;set;}

        /// <summary>
        /// Decimal, so prices keep exact fractional digits, unlike the int amounts in
        /// Scale_ReceiptDetailBusiness.
        /// </summary>
        public decimal Price {get;set;}

        public string Barcode {get;set;}

        public DateTime Modified {get;set;}

        public bool Status {get;set;}

        public string Description {get;set;}

        public string ContextGuid { get; set; }
    }
}
