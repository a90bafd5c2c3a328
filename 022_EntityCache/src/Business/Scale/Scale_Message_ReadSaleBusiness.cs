/*
 * Carries one read-sale message for a scale as plain data through IScale_Message_ReadSale and
 * IHasContext. The constructor records only the context; ScaleGuid, MemoryGuid, Count, DateM and
 * Priority stay at their defaults until assigned.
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
    public class Scale_Message_ReadSaleBusiness : IScale_Message_ReadSale, PacketParser.Entities.Interfaces.IHasContext
    {
        public Scale_Message_ReadSaleBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid ScaleGuid { get; set; }

        public Guid MemoryGuid { get; set; }

        public int Count { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// A short, so values run from -32768 to 32767; nothing here sorts or limits them.
        /// </summary>
        public short Priority { get; set; }

        public Guid Guid { get; set; }

        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
