/*
 * Keeps one GPS track point of a visitor in the cache, together with the server's delivery answer
 * for it. RemoveAsync deletes a point by Guid through the IGps repository of the cache that
 * contextGuid selects, and it can run inside the caller's transaction or its own. SetDeliveryAsync
 * hands the server's answer on to the same repository, using this point's ContextGuid.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Cached GPS track point of a visitor, kept until the server confirms it was saved.
    /// Persistence goes through IGps of the cache picked by ContextGuid.
    /// </summary>
    public class GPSBusiness : Serializable<GPSBusiness>, IHasGuid, IHasContext, IDeliverableEntity
    {
        /// <summary>
        /// The contextGuid chooses which cache ClsCache.GetCache returns for every later call. It
        /// is stored as given, without a check.
        /// </summary>
        public GPSBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        /// <summary>
        /// A new instance gets a fresh Guid, which a loaded point replaces with its stored one.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public decimal Accuracy { get; set; }
        public EnGpsActivity Activity { get; set; }
        public decimal Altitude { get; set; }
        public decimal Bearing { get; set; }
        public string ColorHex { get; set; }
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        public decimal Distance { get; set; }
        public decimal FromLastPointDistance { get; set; }
        public decimal FromStartPointDistance { get; set; }
        public DateTime GPSTime { get; set; }
        public string Icon { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public decimal PointDurationSeconds { get; set; }
        public int PreviewsID { get; set; }
        public decimal Speed { get; set; }
        public decimal Time { get; set; }
        public int UId { get; set; }
        public Guid UserAccGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        /// <summary>
        /// Removes one point; an empty tranName opens and settles its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // With a named transaction the caller begins and settles it. Without one, this method
            // does both.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                // A fresh Guid string gives the transaction it opens a name that no other
                // transaction shares.
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new();
            try
            {
                if (autoTran)
                {
                    // The begin result goes into ret, so a failed begin sets HasError before any
                    // removal result is added.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IGps.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is kept on the result instead of rethrown, so a cancelled or
                // failed removal reaches the caller as an error.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    // Placed in finally so its own transaction is settled even after an exception.
                    // ret.HasError tells TransactionDestiny whether the work failed.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Stores the server's delivery answer for the point it names.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // No transaction is opened here. An empty tranName is passed through unchanged.
            return ClsCache.GetCache(ContextGuid).CacheRepository.IGps.SetDeliveryAsync(del, token, tryCount, tranName);
        }
    }
}
