/*
 * Sets up the user-interface side of the time-attendance layer. Construction clears the send and
 * migration hooks, creates a TransferDefault with false, and loads five status images into
 * ImageResourceManager as byte arrays. The class also builds the persistence aggregator from a
 * connection string, a context holder and a database list. It exposes a serial number read from
 * RegistryManager both as a property and as an async method.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using JallaLio.Persistence.Aggregator;
using EntityCache;
using EntityCache.Core;
using EntityCache.Utilities;
using FormCustom;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Properties;

namespace TimeAttendanceDAL
{
    public partial class UserInterfaceAggregator : EntityCache.Interfaces.Sync.IUserInterfaceAggregator
    {
        /// <summary>
        /// Reads the registry on every access, because no value is cached here.
        /// </summary>
        public long LkSerial { get { return RegistryManager.GetLkSerial(); } }
        public UserInterfaceAggregator()
        {
            MasterSendData2Server = null;
            SendData2Server = null;
            DbMigrator = null;
            TransferDefault = new TransferDefault(false);

            // Runs last, and any image-loading error is logged and swallowed inside
            // SetImageResource, so it never stops construction.
            SetImageResource();
        }
        public AggregateSqlRepository GetPersistenceAggregator(string connectionString, WebContextHolder holder, List<IDatabaseManager> dbContexts)
        {
            var agg = new PersistenceAggregatorBajeVersion6(connectionString, holder);
            ((BaseAggregator)agg).SetAggregator(dbContexts);
            return agg;
        }
        #region Initialize
        private void SetImageResource()
        {
            try
            {
                // ImageConverter turns each bitmap resource into its encoded bytes; if one
                // conversion throws, the assignments after it are skipped and keep their earlier
                // values.
                ImageConverter converter = new ImageConverter();
                ImageResourceManager.ServerStatusSent = (byte[])converter.ConvertTo(Resources.ServerStatus_Sent, typeof(byte[]));
                ImageResourceManager.ServerStatusSentError = (byte[])converter.ConvertTo(Resources.ServerStatus_SendError, typeof(byte[]));
                ImageResourceManager.ServerStatusNone = (byte[])converter.ConvertTo(Resources.ServerStatus_None, typeof(byte[]));
                ImageResourceManager.ServerStatusDeliveryFailed = (byte[])converter.ConvertTo(Resources.ServerStatus_DeliveryFailed, typeof(byte[]));
                ImageResourceManager.ServerStatusDelivered = (byte[])converter.ConvertTo(Resources.ServerStatus_Delivered, typeof(byte[]));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// With an empty body, the returned task completes at once.
        /// </summary>
        public async Task AfterCacheInitialized()
        {

        }
        #endregion
        /// <summary>
        /// The registry read is synchronous and does not use contextGuid; any exception it raises
        /// is logged and then rethrown.
        /// </summary>
        public async Task<long> GetLkSerialAsync(string contextGuid)
        {
            try
            {
                return RegistryManager.GetLkSerial();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
