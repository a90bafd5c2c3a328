/*
 * Holds one scale memory entry as plain settable data behind IScale_Mem and IHasContext, with no
 * logic of its own. Only ContextGuid is set at construction; every other property keeps its type
 * default (Guid.Empty, zero, null, DateTime.MinValue, false) until a caller assigns it.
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
    public class Scale_MemBusiness : IScale_Mem, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_MemBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid ScaleGuid { get; set; }

        public Guid ProductGuid { get; set; }

        public Guid Guid {get;set;}

        /// <summary>
        /// Held as int here, while Scale_PRDBusiness and Scale_SellDetailBusiness use short, so
        /// copying a value above 32767 into those needs an explicit cast that would not fit.
        /// </summary>
        public int MemoryNumber {get;set;}

        public DateTime Date {get;set;}

        public bool ISSaved {get;set;}

        public decimal PriceOnScale {get;set;}

        public string CodeOnScale {get;set;}

        public string NameScale {get;set;}

        public string BarCode {get;set;}

        public string Name {get;set;}

        public decimal Price {get;set;}

        public bool Vazni {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
