/*
 * Represents one offline lock record tied to a context, and reads and writes such records through
 * the cache repository that ClsCache returns for that context. The static GetAllAsync and GetAsync
 * fetch records for a context and let exceptions propagate. SaveAsync writes the current instance
 * under a process-wide semaphore. When no transaction name is given, SaveAsync opens its own
 * transaction and settles it in finally. RemoveAsync finds a record by serial and deletes it by
 * Guid. Both write methods report failures inside ReturnedSaveFuncInfo instead of throwing.
 */
namespace EntityCache.Business.Department
{




    using PacketParser.Entities.Interfaces.Department;
    using EntityCache.Core;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using Serilog;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections.Generic;




    public class LkInfoOffLineBusiness : ILkInfoOffline, IHasContext, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
    {

        /// <summary>
        /// Static, so at most one holder at a time across every instance and every context;
        /// SaveAsync waits on it, RemoveAsync does not.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);








        public DateTime DateTime { get; set; }

        public Guid CashierGuid { get; set; }

        public byte[] Image { get; set; }

        public string Description { get; set; }

        public long LkSerial { get; set; }

        public string ContextGuid { get; set; }

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }




        /// <summary>
        /// ContextGuid selects which ClsCache instance all later saves and removals on this object
        /// use.
        /// </summary>
        public LkInfoOffLineBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }










        public async static Task<IEnumerable<LkInfoOffLineBusiness>> GetAllAsync(string contextGuid, CancellationToken token, string tranName = "")
        {

            return await ClsCache.GetCache(contextGuid).CacheRepository.LkInfoOffline.GetAllAsync(token, tranName);


        }




        public async static Task<LkInfoOffLineBusiness> GetAsync(string contextGuid, long serial, CancellationToken token, string tranName = "")
        {

            return await ClsCache.GetCache(contextGuid).CacheRepository.LkInfoOffline.GetAsync(contextGuid,serial, token, tranName);


        }




        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // An empty tranName means the caller has no transaction, so SaveAsync creates and owns
            // one named by a fresh Guid; otherwise it joins the caller's transaction and leaves
            // finishing it to the caller.
            var autotran = string.IsNullOrEmpty(tranName);

            if (autotran)
                tranName = Guid.NewGuid().ToString();

            // Lets finally settle the owned transaction only once the guarded section was entered;
            // an exception while waiting for the semaphore leaves this false.
            bool transationHasBeenCreate = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore

                           , true
                           , "LkInfoOffLineBusiness/SaveAsync"
                           , 60000, token))
                {
                    // A cancelled token is recorded as an error, not thrown; the owned transaction
                    // is still begun, then the HasError check returns before saving, and finally
                    // settles it with the error flag set.
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }


                    if (autotran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Done);

                    transationHasBeenCreate = true;

                    if (res.HasError)
                        return res;

                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.LkInfoOffline.SaveAsync(this, 1, token, tranName), ReturnedState.Done);




                }


            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            finally
            {

                // Runs on every exit path, including the early return; res.HasError tells
                // TransactionDestiny whether anything failed, and its outcome is added to res.
                if (autotran && transationHasBeenCreate)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError), ReturnedState.Done);

            }
            return res;
        }




        public async Task<ReturnedSaveFuncInfo> RemoveAsync(long lkSerial, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                // Looks up by serial in this instance's context, then deletes by the found
                // record's Guid, so an unknown serial returns an error without touching the
                // repository; no semaphore or transaction is taken here and tranName is forwarded
                // unchanged.
                var entity = await GetAsync(ContextGuid,lkSerial, token, tranName);
                if (entity == null)
                    return res.AddError("قفل با این مشخصات یافت نشد");

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.LkInfoOffline.RemoveAsync(entity.Guid, 10, token, tranName), ReturnedState.Done);


            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
