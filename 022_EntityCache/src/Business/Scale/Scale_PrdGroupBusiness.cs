/*
 * Represents a product group as a settable name, description and status record for IScale_PrdGroup
 * and IHasContext. Construction sets ContextGuid alone, and Guid stays Guid.Empty until assigned.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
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
    public class Scale_PrdGroupBusiness : IScale_PrdGroup, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_PrdGroupBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public string Name {get;set;}

        /// <summary>
        /// Plain data: it is not refreshed when other properties change.
        /// </summary>
        public DateTime Modified {get;set;}

        public bool Status {get;set;}

        public string Description {get;set;}

        public string ContextGuid { get; set; }
    }
}
