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
    /// Plain record for a setting. Val holds the value as a string, and the caller parses it.
    /// </summary>
    public class Scale_SettingBusiness : IScale_Setting
    {
        /// <summary>
        /// Only ContextGuid is set here. UserGuid starts as Guid.Empty.
        /// </summary>
        public Scale_SettingBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public string Name {get;set;}

        public string Val { get; set; }


        public Guid UserGuid {get;set;}

        public DateTime Modified { get; set; }

        public string ContextGuid { get; set; }

        public bool Status { get; set; }
    }
}
