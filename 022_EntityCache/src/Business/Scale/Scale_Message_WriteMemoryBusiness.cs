/*
 * Describes one write-memory message for a scale as settable fields behind
 * IScale_Message_WriteMemory and IHasContext, with only the context set at construction. It holds
 * both item data (code, barcode, name, unit price, expiry) and retry bookkeeping, but no code in
 * this type reads or changes any of it.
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
    public class Scale_Message_WriteMemoryBusiness : IScale_Message_WriteMemory, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_Message_WriteMemoryBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public Guid ScaleGuid {get;set;}

        public string Code {get;set;}

        public string Barcode {get;set;}

        public string Name {get;set;}

        public decimal UnitPrice {get;set;}

        public DateTime DateM {get;set;}

        public DateTime Expiredate {get;set;}

        public short ST {get;set;}

        public bool Vazni {get;set;}

        /// <summary>
        /// NextTry, TryCount and MaxTryCount are independent shorts; nothing here increments
        /// TryCount or compares it with MaxTryCount, so any retry limit is left to the caller.
        /// </summary>
        public short NextTry {get;set;}

        public short TryCount {get;set;}

        public short MaxTryCount {get;set;}

        public string Parametr1 {get;set;}

        public string Parametr2 {get;set;}

        public string Parametr3 {get;set;}

        public string Parametr4 {get;set;}

        public int MemoryNumber {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
