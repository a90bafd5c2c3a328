/*
 * Keeps a Guid, Name, Description and Status record behind IScale_PrdVahed and IHasContext, with
 * no behaviour. The constructor stores only the context identifier, and the rest keep their type
 * defaults.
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
    public class Scale_PrdVahedBusiness : IScale_PrdVahed, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_PrdVahedBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid {get;set;}

        public string Name {get;set;}

        public bool Status {get;set;}

        public string Description {get;set;}

        public string ContextGuid { get; set; }

        /// <summary>
        /// Not updated automatically; it reads DateTime.MinValue until a caller assigns it.
        /// </summary>
        public DateTime Modified { get; set; }
    }
}
