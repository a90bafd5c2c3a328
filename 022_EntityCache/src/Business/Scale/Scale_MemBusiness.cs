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
    /// Plain record for one scale memory slot. It keeps no logic of its own, so every value is
    /// whatever the caller last assigned.
    /// </summary>
    public class Scale_MemBusiness : IScale_Mem
    {
        /// <summary>
        /// The constructor sets only ContextGuid. Every Guid starts as Guid.Empty, the dates start
        /// as DateTime.MinValue and the strings start as null until they are assigned.
        /// </summary>
        public Scale_MemBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid ScaleGuid { get; set; }

        public Guid ProductGuid { get; set; }

        public Guid Guid {get;set;}

        /// <summary>
        /// MemoryNumber is an int here, while Scale_PRDBusiness and Scale_SellDetailBusiness hold
        /// the slot number as a short. Copying from this record into those narrows the type.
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

        /// <summary>
        /// ContextGuid is the key passed to the cache lookup, so a record is tied to the context it
        /// was built for.
        /// </summary>
        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
