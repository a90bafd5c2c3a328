/*
 * Supplies this application's parts to the host through IUserInterfaceAggregator. The constructor
 * leaves the server-send and migrator hooks null, creates TransferDefault with false, and loads
 * the server-status icons into ImageResourceManager as byte arrays. GetPersistenceAggregator
 * builds the SQL repository over the given connection string and database contexts. The serial
 * members read the Lk serial through RegistryManager.
 */
using JallaLio.Persistence.Aggregator;

using EntityCache;
using EntityCache.Core;
using EntityCache.Interfaces.Sync;
using EntityCache.Utilities;

using FormCustom;

using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using static PacketParser.Utilities;

using Serilog;


using TimeAttendanceDevices;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TimeAttendanceDAL
{
  public partial class UserInterfaceAggregator : IUserInterfaceAggregator
  {
    public UserInterfaceAggregator()
    {
      MasterSendData2Server = null;
      SendData2Server = null;
      DbMigrator = null;
      TransferDefault = new TransferDefault(false);
      // Conversion failures are logged and swallowed, so construction still succeeds with whatever
      // icons were set before the failure.
      SetImageResource();
    }
    public AggregateSqlRepository GetPersistenceAggregator(string connectionString, WebContextHolder holder, List<IDatabaseManager> dbContexts)
    {
      PersistenceAggregatorBajeVersion6 aggregator = new PersistenceAggregatorBajeVersion6(connectionString, holder);
      // The contexts are attached before returning, so callers receive a repository already wired
      // to them.
      aggregator.SetAggregator(dbContexts);
      return aggregator;
    }
    /// <summary>
    /// Contains no await and does nothing, so the task completes synchronously.
    /// </summary>
    public async Task AfterCacheInitialized()
    {
     
    }
    private void SetImageResource()
    {
      try
      {
        var image = new System.Drawing.ImageConverter();
        ImageResourceManager.ServerStatusSent = (byte[])image.ConvertTo(Properties.Resources.ServerStatus_Sent, typeof(byte[]));
        ImageResourceManager.ServerStatusSentError = (byte[])image.ConvertTo(Properties.Resources.ServerStatus_SendError, typeof(byte[]));
        ImageResourceManager.ServerStatusNone = (byte[])image.ConvertTo(Properties.Resources.ServerStatus_None, typeof(byte[]));
        ImageResourceManager.ServerStatusDeliveryFailed = (byte[])image.ConvertTo(Properties.Resources.ServerStatus_DeliveryFailed, typeof(byte[]));
        ImageResourceManager.ServerStatusDelivered = (byte[])image.ConvertTo(Properties.Resources.ServerStatus_Delivered, typeof(byte[]));
      }
      catch (Exception ex) { Log.Error(ex,""); }
    }
    public async Task<long> GetLkSerialAsync(string contextGuid)
    {
      try
      {
        // Runs synchronously despite being async, and ignores contextGuid. Errors are logged, then
        // surface through the returned task.
        return RegistryManager.GetLkSerial();
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
        throw;
      }
    }
    /// <summary>
    /// Unlike GetLkSerialAsync, this getter does not log, so any exception reaches the caller
    /// directly.
    /// </summary>
    public long LkSerial => RegistryManager.GetLkSerial();
  }
}
