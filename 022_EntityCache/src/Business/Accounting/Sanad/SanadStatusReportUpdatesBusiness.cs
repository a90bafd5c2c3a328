/*
 * Represents one status-report update for an accounting sanad. It pairs the sanad's Guid and
 * Document type with a status id, the cashier, a date, a description and an ordinal. It also
 * carries the delivery fields used when syncing from client to server. The database manager and
 * the SanadStatusReportUpdates repository both come from ClsCache.GetCache(ContextGuid), so
 * ContextGuid from the constructor chooses the cache used.
 */
using System;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Sanad;
using PacketParser.EventArgs;
using EntityCache.Business.Core;
using EntityCache.Models.Accounting;
using EntityCache.Utilities;
using Serilog;

namespace EntityCache.Business.Accounting.Sanad
{
    public class SanadStatusReportUpdatesBusiness : BaseBusiness<SanadStatusReportUpdatesBusiness>, ISanadStatusReportUpdates
    {
        #region Iterface Implementations

        #region IHasContext

        public Guid Guid { get; set; }

        public Guid AsGuid { get; set; }

        public Document AsType { get; set; }

        public int StatusId { get; set; }

        public Guid CashierGuid { get; set; }

        public DateTime DateM { get; set; }

        public string Description { get; set; }

        public int Ordinal { get; set; }

        /// <summary>
        /// Unlike entities that stamp themselves, Modified starts at DateTime.MinValue and Status
        /// at false. Callers must set them.
        /// </summary>
        public DateTime Modified { get; set; }
        public bool Status { get; set; }

        public override string ContextGuid { get; set; }
        #endregion IHasContext

        #region ISyncFromClient2Server

        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        /// <summary>
        /// Every call goes through ClsCache for the current ContextGuid and returns that context's
        /// shared SanadStatusReportUpdates repository.
        /// </summary>
        public override PacketParser.Entities.Interfaces.IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.SanadStatusReportUpdates;
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }
        #endregion ISyncFromClient2Server
        #endregion Iterface Implementations


        public SanadStatusReportUpdatesBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
    }
}
