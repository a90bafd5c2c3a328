using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Timers;
using EntityCache.Utility;
using Microsoft.AspNetCore.Mvc;
using EntityCache.Models;
using EntityCache.Models.Scale;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.SqlServer.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.BaseItems;
using PacketParser.BaseServices.FromOutput;
using PacketParser.BaseServices.FromPublic;
using PacketParser.BaseServices.FromPublic.Hubs;
using PacketParser.Classes;
using PacketParser.Classes.StaticClasses;
using PacketParser.DataAccess.Context;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using PacketParser.EventHandlers;
using PacketParser.Extensions.ConsoleExtension;
using PacketParser.Extensions.DataProcesses;
using PacketParser.Extensions.EntityExtension;
using PacketParser.Extensions.EntityExtension.Utility;
using PacketParser.Extensions.Http.AspNetCore;
using PacketParser.Gateways.ToNetwork;
using PacketParser.LogManager;
using PacketParser.Models.Message.Receive;
using PacketParser.Models.Message.Send;

namespace EntityCache.Business.Scale
{
    /// <summary>
    /// Plain record for one weight reading. It keeps each number both as a decimal and as the text
    /// form read from the scale.
    /// </summary>
    public class Scale_ScaleWeightBusiness : IScale_ScaleWeight
    {
        /// <summary>
        /// Only ContextGuid is set here. The numeric values and their text forms are set
        /// separately, and nothing keeps them in step.
        /// </summary>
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

        public decimal Totalprice {get;set;}

        public string TotalPriceText {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
