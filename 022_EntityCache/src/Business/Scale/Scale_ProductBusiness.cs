using System;
using System.Collections.Concurrent;
using System.ComponentModel;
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
    /// Plain record for a product. GroupGuid and VahedGuid hold the Guids of a group record and a
    /// unit record.
    /// </summary>
    public class Scale_ProductBusiness : IScale_Product
    {
        /// <summary>
        /// Only ContextGuid is set here. GroupGuid and VahedGuid stay Guid.Empty, meaning no group
        /// and no unit, until they are assigned.
        /// </summary>
        public Scale_ProductBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public string Name {get;set;}

        public string Code {get;set;}

        public Guid GroupGuid {get;set;}

        public Guid VahedGuid {get;set;}

        /// <summary>
        /// The weight flag is named IsWeight here, while the memory and write records call the same
        /// kind of flag Vazni.
        /// </summary>
        public bool IsWeight {get;set;}

        public decimal Price {get;set;}

        public string Barcode {get;set;}

        public DateTime Modified {get;set;}

        public bool Status {get;set;}

        public string Description {get;set;}

        public string ContextGuid { get; set; }
    }
}
