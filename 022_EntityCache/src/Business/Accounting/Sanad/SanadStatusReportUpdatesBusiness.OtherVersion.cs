/*
 * Records one status change reported for a sanad. It holds the sanad reference and its document
 * type, a status code, the cashier, a date, a description and an ordinal, plus the delivery fields
 * used for server sync. The accounting database manager is found through ClsCache using
 * ContextGuid, which the constructor sets.
 */
using System;
using EntityCache.CasherConfig;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Models;
using SharedEntityCache.Core;

namespace EntityCache.Business.Accounting.Sanad
{
    public class SanadStatusReportUpdatesBusiness : BaseBusiness<SanadStatusReportUpdatesBusiness>, ISanadStatusReportUpdates
    {
        #region properties

        public Guid Guid { get; set; }

        public Guid AsGuid { get; set; }

        public Document AsType { get; set; }

        public int StatusId { get; set; }

        public Guid CashierGuid { get; set; }

        public DateTime DateM { get; set; }

        public string Description { get; set; }

        public int Ordinal { get; set; }

        /// <summary>
        /// Modified and Status have no initializer, so a new instance starts with DateTime.MinValue
        /// and false until they are assigned.
        /// </summary>
        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public override string ContextGuid { get; set; }

        /// <summary>
        /// This is resolved from the context's cache each time it is read.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        #endregion properties

        #region ctor


        public SanadStatusReportUpdatesBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion ctor
    }
}
