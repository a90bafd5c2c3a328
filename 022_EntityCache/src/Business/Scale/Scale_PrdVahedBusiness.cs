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
    /// Plain record for a product unit. Scale_ProductBusiness.VahedGuid refers to its Guid.
    /// </summary>
    public class Scale_PrdVahedBusiness : IScale_PrdVahed
    {
        /// <summary>
        /// Only ContextGuid is set here. The Guid stays Guid.Empty until it is assigned.
        /// </summary>
        public Scale_PrdVahedBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public string Name {get;set;}

        public bool Status {get;set;}

        public string Description {get;set;}

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }
    }
}
