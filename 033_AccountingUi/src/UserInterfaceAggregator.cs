using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.Version;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Interfaces.Notification;
using EntityCache.Interfaces.Sync;
using JallaLio.Persistence.Aggregator;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;

namespace AccountingUi
{
    /// <summary>
    /// What the accounting program hands the cache when it loads a fiscal year (the login steps, the
    /// year transfer, the rebuild): the source that loads it, the form that waits for it, and the
    /// persistence of the accounting database. A persistence aggregator given by the caller (the year
    /// transfer gives one on the new year's connection) is used; else the Version 6 accounting one is
    /// made on the connection the cache opens.
    /// </summary>
    public class UserInterfaceAggregator : IUserInterfaceAggregator
    {
        private readonly BaseAggregator _persistence;

        public string ContextGuid { get; }
        public ENSource Source { get; }
        public Form Owner { get; }

        public MasterSendData2ServerAggregator MasterSendData2Server { get; set; }
        public SendData2ServerAggregator SendData2Server { get; set; }
        public IDbMigrator DbMigrator { get; set; }
        public NotificationAggregator Notification { get; set; }
        public TransferDefault TransferDefault { get; set; }
        public IImageResizer ImageResizer { get; set; }
        public string AppPathFolder { get; set; } = Application.StartupPath;

        /// <summary>The running program's version (AccountingDal's VersionManagment) unless a caller sets another.</summary>
        public string ExeVersion { get; set; } = VersionManagment.ExeVersion;

        public long LkSerial => FormCustom.RegistryManager.GetLkSerial();

        public UserInterfaceAggregator(string contextGuid, ENSource source, Form owner, BaseAggregator persistence = null)
        {
            ContextGuid = contextGuid;
            Source = source;
            Owner = owner;
            _persistence = persistence;
            TransferDefault = new TransferDefault(false);
        }

        public AggregateSqlRepository GetPersistenceAggregator(string connectionString, WebContextHolder holder, List<IDatabaseManager> dbContexts)
        {
            var aggregator = _persistence ?? new PersistenceAggregatorAccountingVersion6(connectionString, holder);
            aggregator.SetAggregator(dbContexts);
            return aggregator;
        }

        public Task AfterCacheInitialized() => Task.CompletedTask;
    }
}
