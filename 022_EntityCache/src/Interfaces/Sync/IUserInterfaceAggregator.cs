/*
 * Declares a holder of settable services: sync progress aggregators, a database migrator,
 * notifications, defaults transfer, image resizing, and version and path strings. It also has a
 * hook awaited after cache initialization and a factory for the SQL persistence aggregator.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Interfaces.Notification;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;

namespace EntityCache.Interfaces.Sync
{
    public interface IUserInterfaceAggregator
    {
        MasterSendData2ServerAggregator MasterSendData2Server { get; set; }
        SendData2ServerAggregator SendData2Server { get; set; }
        IDbMigrator  DbMigrator { get; set; }
        NotificationAggregator Notification { get; set; }
        TransferDefault TransferDefault { get; set; }
        
        Task AfterCacheInitialized();
        
        string ExeVersion { get; set; }
        
        IImageResizer ImageResizer { get; set; }
        string AppPathFolder { get; set; }
        /// <summary>
        /// LkSerial is get-only, unlike the other properties.
        /// </summary>
        long LkSerial { get;}
        AggregateSqlRepository GetPersistenceAggregator(string connectionString, WebContextHolder holder, List<IDatabaseManager> dbContexts);
    }
}
