/*
 * Holds the fields of one advertising log entry, tied to a cache context by the key its
 * constructor takes, and declares no methods beyond that constructor.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using System;
using System.Collections.Generic;

namespace EntityCache.Business.Advertise
{
    /// <summary>
    /// The record of one advertisement sent to an advertising site; the IAdvertiseLog repository
    /// of the context stores and searches these records.
    /// </summary>
    public class AdvertiseLogBusiness : Serializable<AdvertiseLogBusiness>, IAdvertiseLog, IHasContext
    {
        public Guid Guid { get; set; }
        /// <summary>
        /// Modified and DateM both start at the local time when the object is built, not when it is
        /// stored.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public string Title { get; set; }
        public string Content { get; set; }
        public long SimCardNumber { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public decimal Price { get; set; }
        public string Category { get; set; }
        public string SubCategory1 { get; set; }
        public string SubCategory2 { get; set; }
        public string URL { get; set; }
        public string IP { get; set; }
        public string UpdateDesc { get; set; }
        public int VisitCount { get; set; }
        /// <summary>
        /// Starts as an empty list, so adding image paths needs no null check unless a caller
        /// assigns null.
        /// </summary>
        public List<string> ImagesPathList { get; set; } = new List<string>();
        /// <summary>
        /// Stored separately from DateM rather than derived from it, so whoever sets one must keep
        /// the other matching.
        /// </summary>
        public string DateSh { get; set; }
        public DateTime DateM { get; set; } = DateTime.Now;
        public string Adv { get; set; }
        public Guid? MasterVisitorGuid { get; set; }
        public Guid? SlaveVisitorGuid { get; set; }
        public AdvStatusCode StatusCode { get; set; }
        public AdvertiseType AdvType { get; set; }
        public DateTime? LastUpdate { get; set; }
        public string ContextGuid { get; set; }

        public AdvertiseLogBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
