/*
 * Stores a ProductGuid together with a memory number, name, price and running totals as plain data
 * under IScale_PRD and IHasContext; the constructor sets only ContextGuid.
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
    public class Scale_PRDBusiness : IScale_PRD, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_PRDBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid ProductGuid {get;set;}

        /// <summary>
        /// A short, so an int memory number above 32767 cannot be copied here without a cast.
        /// </summary>
        public short MemoryNumber {get;set;}

        public string MemoryName {get;set;}

        public decimal MemoryPrice {get;set;}

        public bool Vazni {get;set;}

        /// <summary>
        /// TotalQT and TotalPrice are stored values, not computed from MemoryPrice, and nothing
        /// here keeps them consistent with it.
        /// </summary>
        public decimal TotalQT {get;set;}

        public decimal TotalPrice {get;set;}

        public Guid Guid {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
