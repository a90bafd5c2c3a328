/*
 * Part of UserInterfaceAggregator. Its constructor clears the send and migration hooks, creates a
 * TransferDefault, and copies the server-status images from the project resources into
 * ImageResourceManager as byte arrays. It also builds the SQL persistence aggregator from a
 * connection string, a holder and a list of database contexts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using JallaLio.Persistence.Aggregator;
using EntityCache;
using EntityCache.Core;
using EntityCache.Interfaces.Sync;
using EntityCache.Utilities;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Properties;

namespace TimeAttendanceDAL
{
    public partial class UserInterfaceAggregator : IUserInterfaceAggregator
    {
        public long LkSerial
        {
            // Read from RegistryManager on each access; this class stores nothing.
            get { return RegistryManager.GetLkSerial(); }
        }

        public UserInterfaceAggregator()
        {
            // The send and migration hooks start out null.
            MasterSendData2Server = null;
            SendData2Server = null;
            DbMigrator = null;
            TransferDefault = new PacketParser.DefaultsCoding.TransferDefault(false);
            // Runs in the constructor, so the status images are in ImageResourceManager once an
            // instance exists.
            SetImageResource();
        }

        public AggregateSqlRepository GetPersistenceAggregator(string connectionString, WebContextHolder holder, List<IDatabaseManager> dbContexts)
        {
            // The database contexts are handed over through the BaseAggregator cast before the
            // aggregator is returned as an AggregateSqlRepository.
            PersistenceAggregatorBajeVersion6 aggregator = new PersistenceAggregatorBajeVersion6(connectionString, holder);
            ((BaseAggregator)aggregator).SetAggregator(dbContexts);
            return aggregator;
        }

        private void SetImageResource()
        {
            try
            {
                ImageConverter converter = new ImageConverter();
                // ImageConverter turns each resource image into a byte array.
                ImageResourceManager.ServerStatusSent = (byte[])converter.ConvertTo(Resources.ServerStatus_Sent, typeof(byte[]));
                ImageResourceManager.ServerStatusSentError = (byte[])converter.ConvertTo(Resources.ServerStatus_SendError, typeof(byte[]));
                ImageResourceManager.ServerStatusNone = (byte[])converter.ConvertTo(Resources.ServerStatus_None, typeof(byte[]));
                ImageResourceManager.ServerStatusDeliveryFailed = (byte[])converter.ConvertTo(Resources.ServerStatus_DeliveryFailed, typeof(byte[]));
                ImageResourceManager.ServerStatusDelivered = (byte[])converter.ConvertTo(Resources.ServerStatus_Delivered, typeof(byte[]));
            }
            catch (Exception ex)
            {
                // A failed conversion is logged and leaves the remaining images unset;
                // construction still completes.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Does nothing and completes at once.
        /// </summary>
        public async Task AfterCacheInitialized()
        {
        }
    }
}
