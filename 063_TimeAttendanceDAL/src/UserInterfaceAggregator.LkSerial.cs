/*
 * Sets up the interface-facing aggregator. Construction applies the transfer defaults and fills
 * the server-status images. LkSerial is exposed from RegistryManager, and a persistence aggregator
 * is built over a connection string and a list of database managers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using JallaLio.Persistence.Aggregator;
using EntityCache;
using EntityCache.Core;
using EntityCache.Interfaces.Sync;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;
using  EntityCache.Utilities;
using FormCustom;



namespace TimeAttendanceDAL
{
    public partial class UserInterfaceAggregator : IUserInterfaceAggregator
    {
        /// <summary>
        /// Read from RegistryManager on every access; this property caches nothing.
        /// </summary>
        public long LkSerial => RegistryManager.GetLkSerial();

        /// <summary>
        /// MasterSendData2Server, SendData2Server and DbMigrator start as null. The images are
        /// converted here, so ImageResourceManager holds them once construction ends, unless
        /// conversion fails.
        /// </summary>
        public UserInterfaceAggregator()
        {

            this.MasterSendData2Server = null;
            this.SendData2Server = null;
            this.DbMigrator = null;
            TransferDefault = new TransferDefault(false);
            SetImageResource();
        }

        /// <summary>
        /// Each call creates a new PersistenceAggregatorBajeVersion6 and registers dbContexts with
        /// it before returning it as the base type.
        /// </summary>
        public AggregateSqlRepository GetPersistenceAggregator(string connectionString, WebContextHolder holder,List<IDatabaseManager> dbContexts)
        {

            var xReturn = new PersistenceAggregatorBajeVersion6(connectionString, holder);
            xReturn.SetAggregator(dbContexts);

            return xReturn;
        }

        /// <summary>
        /// Converts five status images from Resources to byte arrays and stores them in
        /// ImageResourceManager. An exception is logged and not rethrown, so any entries after the
        /// failing one keep their previous values.
        /// </summary>
        private void SetImageResource()
        {
            try
            {
                System.Drawing.ImageConverter imgConvert = new ImageConverter();
                ImageResourceManager.ServerStatusSent=(byte[])imgConvert.ConvertTo(Resources.ServerStatus_Sent, typeof(byte[]));
                ImageResourceManager.ServerStatusSentError =(byte[])imgConvert.ConvertTo(Resources.ServerStatus_SendError, typeof(byte[]));
                ImageResourceManager.ServerStatusNone =(byte[])imgConvert.ConvertTo(Resources.ServerStatus_None, typeof(byte[]));
                ImageResourceManager.ServerStatusDeliveryFailed =(byte[])imgConvert.ConvertTo(Resources.ServerStatus_DeliveryFailed, typeof(byte[]));
                ImageResourceManager.ServerStatusDelivered=(byte[])imgConvert.ConvertTo(Resources.ServerStatus_Delivered, typeof(byte[]));


            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }
        

        public async Task AfterCacheInitialized()
        {
           

        }


    }
}
