/*
 * Holds an archive entry for an accounting sanad. It stores the archive row's and target
 * document's identifiers, raw bytes, a price, a description, a modification stamp and the delivery
 * fields used when syncing to a server. Its only behaviour is finding its context:
 * ClsCache.GetCache(ContextGuid) supplies both the accounting database manager and the
 * SanadArchives repository. The contextGuid given to the constructor therefore decides which cache
 * all later persistence touches.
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
    public class SanadArchivesBusiness : BaseBusiness<SanadArchivesBusiness>, ISanadArchives
    {
        #region Iterface Implementations

        #region ISanadArchives

        public Guid Guid { get; set; }

        public Guid AsGuid { get; set; }

        public Document AsType { get; set; }

        /// <summary>
        /// This holds whatever array reference is assigned.
        /// </summary>
        public byte[] Data { get; set; }

        public decimal Price { get; set; }

        public string Description { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        #endregion ISanadArchives

        #region IHasContext

        public override string ContextGuid { get; set; }

        #endregion IHasContext

        #region IHasModified

        /// <summary>
        /// Modified is stamped with the construction time and Status starts as true until either is
        /// overwritten.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        #endregion IHasModified

        #region ISyncFromClient2Server

        /// <summary>
        /// This is evaluated on every access and is not kept in the instance, so it follows the
        /// current ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        #endregion ISyncFromClient2Server

        #endregion Iterface Implementations

        public SanadArchivesBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Returns the SanadArchives repository for the whole context rather than creating one.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.SanadArchives;
        }
    }
}
