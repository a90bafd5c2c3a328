/*
 * Saves an ordered list of StimulQuery rows that share one newly allocated RefrencedId, and
 * returns that id as the value. The Guid and int overloads wrap each item in an entity with Order
 * numbered from 1 and pass the list to the entity overload. That overload serializes all saves in
 * the process through a static semaphore and opens its own transaction unless the caller passes a
 * tranName. Inside that transaction it fetches the next reference id, stamps it on every row and
 * saves the rows in one range call.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Excep;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public class StimulQueryBusiness : IStimulQuery
    {
        #region Constructor
        public StimulQueryBusiness(string contextGuid) : base()
        {
            this.ContextGuid = contextGuid;
        }
        #endregion
        #region Properties
        public Guid? Guid { get; set; }
        public int? Id { get; set; }
        public int RefrencedId { get; set; }
        public int Order { get; set; }
        public DateTime Date { get; set; }
        public DateTime Modified { get; set; }
        public bool Status => true;

        public string ContextGuid { get; set; }
        /// <summary>
        /// Explicit implementation with its own storage, separate from the nullable Guid above;
        /// setting one does not change the other.
        /// </summary>
        Guid IHasJustGuid.Guid { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// عملیات ذخیره سازی
        /// </summary>
        /// <param name="token">تسکن مربوطه</param>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(string contextGuid, IEnumerable<Guid> lst, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                List<StimulQueryBusiness> stimulQueryBusinesses = new List<StimulQueryBusiness>();
                int i = 0;
                // A null or empty list returns value 0 without taking the lock or allocating a
                // reference id.
                if (lst == null || !lst.Any()) return ret;

                foreach (var item in lst)
                {
                    // Order follows enumeration order: three items get 1, 2 and 3.
                    stimulQueryBusinesses.Add(new StimulQueryBusiness(contextGuid) { Guid = item, Order = ++i });
                }
                var newr = await SaveAsync(contextGuid, stimulQueryBusinesses, token, tranName);
                ret.value = newr.value;
                ret.AddReturnedValue(newr);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(string contextGuid, IEnumerable<int> lst, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                List<StimulQueryBusiness> stimulQueryBusinesses = new List<StimulQueryBusiness>();
                int i = 0;
                if (lst == null || !lst.Any()) return ret;

                foreach (var item in lst)
                {
                    stimulQueryBusinesses.Add(new StimulQueryBusiness(contextGuid) { Id = item, Order = ++i });
                }
                var newr = await SaveAsync(contextGuid, stimulQueryBusinesses, token, tranName);
                ret.value = newr.value;
                ret.AddReturnedValue(newr);


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(string contextGuid, IEnumerable<StimulQueryBusiness> lst, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();

            // A caller-supplied tranName means the caller owns the transaction; this method then
            // neither begins nor ends it.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = System.Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            // The semaphore allows one holder, so concurrent saves wait here and reference ids are
            // read and used one save at a time. The guard is released when the method exits.
            using var dis = await _databaseSemaphore.GaurdAsync(true, "StimulQueryBusiness/SaveAsync", token: token);
            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                // The finally block checks this flag together with autoTran, so it ends only a
                // transaction this method opened.
                transactionHasBeenCreated = true;

                var nextRefrenced = (await GetNextRefrenced(contextGuid, token, tranName));
                nextRefrenced.throwExceptionIfError();

                // A non-positive id is treated as a failure and goes through the catch, so the
                // transaction ends with HasError true.
                if (nextRefrenced.value <= 0) throw new ArgumentException("RefrenecdId from StimulQuery is " + nextRefrenced.value);
                ret.AddReturnedValue(nextRefrenced);
                ret.value = nextRefrenced.value;
                if (ret.HasError) return ret;
                foreach (StimulQueryBusiness stimulQueryBusiness in lst)
                {
                    stimulQueryBusiness.RefrencedId = nextRefrenced.value;
                }

                // With an empty list the reference id is still fetched and returned, but no rows
                // are written.
                if (!(lst?.Any() == true)) return ret;

                // All rows go in one call under the same transaction name, so they share the
                // transaction's outcome.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.StimulQuery.SaveRangeAsync(lst, 10, token, tranName));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Passes HasError so the transaction's end follows whether any step failed; the
                // result of ending it is merged into ret.
                if (autoTran && transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;

        }
        /// <summary>
        /// Uses the same tranName, so the next id is read inside the save's transaction.
        /// </summary>
        static Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrenced(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.StimulQuery.GetNextRefrenced(token, tranName);
        }
        #endregion

        /// <summary>
        /// Static, so one lock is shared by every context and instance in the process.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
