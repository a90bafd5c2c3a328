/*
 * Stores one named setting as a Name and Val string pair tied to a UserGuid, behind IScale_Setting
 * and IHasContext. Val is kept as text, so any typed value must be parsed by the caller, and
 * nothing here checks that Name is unique.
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
    public class Scale_SettingBusiness : IScale_Setting, PacketParser.Entities.Interfaces.IHasContext
    {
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
