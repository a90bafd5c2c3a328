/*
 * Sets up the user interface aggregator. The constructor gives required members placeholder values
 * and loads server-status images into ImageResourceManager as byte arrays. Other members build a
 * persistence aggregator or read LkSerial through FormCustom.RegistryManager.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JallaLio.Persistence.Aggregator;
using EntityCache;
using EntityCache.Core;
using EntityCache.Interfaces.Sync;
using EntityCache.Utilities;
using PacketParser.Entities;
using Serilog;

namespace TimeAttendanceDAL
{
    public partial class UserInterfaceAggregator : IUserInterfaceAggregator
    {
        /// <summary>
        /// Read through the registry manager on every access, with no caching.
        /// </summary>
        public long LkSerial => FormCustom.RegistryManager.GetLkSerial();

        public UserInterfaceAggregator()
        {
            // null! only silences nullable warnings, so these hold null until something assigns
            // them.
            SendData2Server = null!;
            DbMigrator = null!;
            TransferDefault = new(false);
            // Runs during construction, so the images are set once any instance exists, unless a
            // conversion failed.
            SetImageResource();
        }
        
        public AggregateSqlRepository GetPersistenceAggregator(string connectionString, WebContextHolder holder, List<IDatabaseManager> dbContexts)
        {
            // Wraps the connection string and holder, registers the given database managers, and
            // returns the result as the base AggregateSqlRepository.
            PersistenceAggregatorBajeVersion6 persia = new PersistenceAggregatorBajeVersion6(connectionString, holder);
            persia.SetAggregator(dbContexts);
            return persia;
        }
        
         
        /// <summary>
        /// The images are converted in order, and the first failure is logged and skips the rest.
        /// </summary>
        private void SetImageResource()
        {
            try
            {
                System.Drawing.ImageConverter imgCon = new System.Drawing.ImageConverter();
                ImageResourceManager.ServerStatusSent = (byte[])imgCon.ConvertTo(Properties.Resources.ServerStatus_Sent, typeof(byte[]));
                ImageResourceManager.ServerStatusSentError = (byte[])imgCon.ConvertTo(Properties.Resources.ServerStatus_SendError, typeof(byte[]));
                ImageResourceManager.ServerStatusNone = (byte[])imgCon.ConvertTo(Properties.Resources.ServerStatus_None, typeof(byte[]));
                ImageResourceManager.ServerStatusDeliveryFailed = (byte[])imgCon.ConvertTo(Properties.Resources.ServerStatus_DeliveryFailed, typeof(byte[]));
                ImageResourceManager.ServerStatusDelivered = (byte[])imgCon.ConvertTo(Properties.Resources.ServerStatus_Delivered, typeof(byte[]));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Does nothing and completes at once.
        /// </summary>
        public async Task AfterCacheInitialized()
        {
        }
        /// <summary>
        /// contextGuid is unused and the result equals LkSerial. The method runs synchronously, and
        /// errors are logged and rethrown.
        /// </summary>
        public async Task<long> GetLkSerialAsync(string contextGuid)
        {
            try
            {
                return FormCustom.RegistryManager.GetLkSerial();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
