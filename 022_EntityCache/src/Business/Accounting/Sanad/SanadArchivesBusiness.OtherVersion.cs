/*
 * Holds an accounting sanad archive record and ties it to one cached context. The record carries
 * the archive row's identity, the document it refers to, a binary payload, a price, a description
 * and the fields that track delivery to a server. Both the database manager and the repository are
 * looked up from ClsCache by ContextGuid on every access, so ContextGuid must be set before either
 * is used.
 */
using System;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Sanad;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Models;
using SharedEntityCache.Core;

namespace EntityCache.Business.Accounting.Sanad
{
    public class SanadArchivesBusiness : BaseBusiness<SanadArchivesBusiness>, ISanadArchives
    {
        #region properties

        public Guid Guid { get; set; }

        public Guid AsGuid { get; set; }

        public Document AsType { get; set; }

        public byte[] Data { get; set; }

        public decimal Price { get; set; }

        public string Description { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public override string ContextGuid { get; set; }

        /// <summary>
        /// This is looked up afresh on each read, so changing ContextGuid sends later database work
        /// to another cache.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// This defaults to the time the object is constructed, and Status starts as true.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        #endregion properties

        #region ctor


        public SanadArchivesBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion ctor

        /// <summary>
        /// Returns the SanadArchives repository shared by the whole context cache, not one owned by
        /// this instance.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.SanadArchives;
        }
    }
}
