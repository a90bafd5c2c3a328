/*
 * Carries one row of a server-status report and provides a static batch update that writes the
 * rows' server statuses through the cache repository. Display strings for the date, entity type
 * and status are computed on read. The update holds a process-wide semaphore. It opens
 * transactions on both the accounting and global database managers unless the caller supplies a
 * transaction name, and ends them in its finally block.
 */
using EntityCache.Utilities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.BusinessLayer;
using EntityCache.Repository;

namespace EntityCache.Models.Accounting
{
    public class ServerStatusReportModel
    {
        public Guid Guid { get; set; }
        public int Ordinal { get; set; }
        public DateTime? Date { get; set; }
        public string DateSh => Calendar.MiladiToCalture(Date);
        public EntityPart Type { get; set; }
        public string TypeForDisplay
        {
            get
            {
                return PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(Type));
            }
        }
        public long Id2 { get; set; }
        public decimal TotalSum { get; set; }
        public string TafsilName { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public string ServerStatusForDisplay
        {
            get
            {
                return PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(ServerStatus));
            }
        }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public bool IsChecked { get; set; }



        /// <summary>
        /// Count of one with a maximum of one, and static. At most one UpdateServerStatusAsync call
        /// runs inside the guarded block at a time, across every instance and context in the
        /// process.
        /// </summary>
        static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);
        public static async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(string contextGuid, List<ServerStatusReportModel> list, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // An empty tranName means this method owns the transaction. It creates a fresh GUID
            // name, begins the transactions and ends them itself. A caller-supplied name means the
            // work joins the caller's transaction, and the transaction is left for the caller to
            // finish.
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();
            bool trantionBeenCreate = false;
            try
            {
                // A null or empty list returns an empty result before the semaphore is taken or
                // any transaction begins. The finally block then does nothing because
                // trantionBeenCreate is still false.
                if (list?.Any() != true)
                    return res;


                // The token checked below is the guard's own Token, not the token parameter
                // directly.
                using (var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, true, functionName: $"{nameof(ServerStatusReportModel)}/{nameof(UpdateServerStatusAsync)}", token: token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                        res.AddErrorTokenIsCancelled();

                    if (autotran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName).ConfigureAwait(false));
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager
                            .BeginTransactionAsync(tranName).ConfigureAwait(false));
                    }


                    // Set only after both begin calls return. If either begin call throws, the
                    // finally block skips ending the transactions.
                    trantionBeenCreate = true;

                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Reports.UpdateServerStatusAsync(list, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran)
                {
                    // Called once for each of the two BeginTransactionAsync calls made under the
                    // same name. Passing res.HasError lets the outcome reflect any error recorded
                    // above, including an exception added in the catch block.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true).ConfigureAwait(false));
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true).ConfigureAwait(false));
                }
            }

            return res;
        }
    }

}
