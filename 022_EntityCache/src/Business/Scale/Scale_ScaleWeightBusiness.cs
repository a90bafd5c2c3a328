/*
 * Records one weighing as plain data under IScale_ScaleWeight and IHasContext. Each numeric value
 * (UnitPrice, Weight, Totalprice) has a string twin, and the two are stored separately, so neither
 * is formatted or parsed from the other here.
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
    public class Scale_ScaleWeightBusiness : IScale_ScaleWeight, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_ScaleWeightBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid ScaleGuid {get;set;}

        public Guid Guid {get;set;}

        public DateTime Date {get;set;}

        public decimal UnitPrice {get;set;}

        public string UnitPriceText {get;set;}

        public decimal Weight {get;set;}

        public string WeightText {get;set;}

        /// <summary>
        /// Stored, not computed as UnitPrice times Weight.
        /// </summary>
        public decimal Totalprice {get;set;}

        public string TotalPriceText {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
