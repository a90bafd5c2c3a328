/*
 * Holds one sell-detail row as settable data behind IScale_SellDetail and IHasContext. It has
 * port, factor, memory, quantity and price fields, plus the generic RInt, RText and RDbl slots.
 * Only ContextGuid is set by the constructor; IsRead starts false, and DateM and DateUpdate start
 * at DateTime.MinValue until a caller assigns them.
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
    public class Scale_SellDetailBusiness : IScale_SellDetail, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_SellDetailBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid SC_Guid {get;set;}

        public Guid Guid {get;set;}

        public int PortNumber {get;set;}

        public Guid ScaleGuid {get;set;}

        public int FactorNumber {get;set;}

        /// <summary>
        /// A short, so a memory number above 32767 from an int source needs a cast.
        /// </summary>
        public short MemoryNumber {get;set;}

        public decimal Quantity {get;set;}

        public decimal UnitPrice {get;set;}

        public bool Type_Weight {get;set;}

        public DateTime DateM {get;set;}

        public string DateSH_H {get;set;}

        public DateTime DateUpdate {get;set;}

        public string ComputerName {get;set;}

        public bool IsRead {get;set;}

        public short Ghorfe {get;set;}

        /// <summary>
        /// Stored as given and not computed from Quantity and UnitPrice here.
        /// </summary>
        public decimal RowSum {get;set;}

        public int RInt1 {get;set;}

        public int RInt2 {get;set;}

        public string RText1 {get;set;}

        public int RText2 {get;set;}

        public decimal RDbl1 {get;set;}

        public decimal RDbl2 {get;set;}

        public string IP {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
