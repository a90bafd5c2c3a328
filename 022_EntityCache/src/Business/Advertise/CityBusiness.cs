/*
 * Wraps one city record of an advertising context and routes every read, save and delete through
 * the cache for that context, found via ContextGuid or a passed contextGuid. Each save or remove
 * joins the transaction named by tranName, or opens and finishes its own when none is given.
 * GetNextRandomCityAsync makes a weighted draw over the cities linked to one visitor. It first
 * lays the cities' weights end to end as StartPoint–EndPoint ranges, then picks the range that
 * holds a random number and is flagged for the requested site.
 */
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Advertise
{
    public class CityBusiness : ICity, IHasContext, IHasJustGuid
    {
        #region Properties
        public Guid Guid { get; set; }
        public string CityName { get; set; }
        public Guid StateGuid { get; set; }
        public int Weight { get; set; }
        public bool isDivarCity { get; set; }
        public bool isSheypoorCity { get; set; }
        public bool isNiazKadeCity { get; set; }
        public bool isNiazmandyHaCity { get; set; }
        public int StartPoint { get; set; }
        /// <summary>
        /// Upper end of the city's half-open range [StartPoint, EndPoint) on the weighted line, so
        /// a zero-weight city covers no numbers and can never be drawn; checked makes an
        /// overflowing sum throw OverflowException instead of wrapping.
        /// </summary>
        public int EndPoint => checked(StartPoint + Weight);
        /// <summary>
        /// Newtonsoft skips IsChecked when serializing, so this flag never appears in JSON output
        /// or is read back from it.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }
        public string StateName { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// Defaults to the local time at construction, so a new city carries a timestamp before it
        /// is first saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        #endregion

        #region Getters
        public static Task<CityBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICity.GetAsync(guid, token, tranName);
        public static Task<IEnumerable<CityBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICity.GetAllAsync(status, token, tranName);
        public static Task<IEnumerable<CityBusiness>> GetAllAsync(string contextGuid, Guid stateGuid, bool? status = true, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICity.GetAllAsync(stateGuid, status, tranName);
        public static Task<CityBusiness> GetAsync(string contextGuid, string name, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICity.GetAsync(name, tranName);
        #endregion

        #region Methods
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // An empty or null tranName means the caller runs no transaction, so this method opens
            // one under a fresh GUID name and must also finish it.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName, 60000));
                // Set only after BeginTransactionAsync returns, so if opening the transaction
                // throws, the finally block does not try to finish a transaction that never
                // existed.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICity.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures are logged and recorded in the result instead of thrown, so callers
                // must check HasError.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // TransactionDestiny gets the transaction name and whether any error was recorded;
                // when the caller supplied tranName, finishing that transaction is left to the
                // caller.
                if (autoTran & transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Saves the items one by one with the same tranName, so an empty tranName gives each item
        /// its own transaction. Null entries are skipped.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<CityBusiness> list, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in list)
                {
                    if (item != null)
                        res.AddReturnedValue(await item.SaveAsync(tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike SaveAsync, an exception here is rethrown after logging, so callers
                // receive it rather than a result.
                throw;
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName, 60000));
                // The cache is found from the contextGuid argument, while the finally block below
                // uses this instance's ContextGuid.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ICity.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // No creation flag guards this call, so TransactionDestiny runs even if
                // BeginTransactionAsync threw; HasError is then true.
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion

        #region Methods
        public static Task<IEnumerable<CityBusiness>> GetAllAsync(string contextGuid, string search, Guid stateGuid, CancellationToken token, bool? status = true, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICity.GetAllAsync(search, stateGuid, token, status, tranName);
        public static Task UpdateAllCityChecked(string contextGuid, AdvertiseType type, short tryCount = 10, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICity.UpdateAllCityChecked(type, tryCount, tranName);
        public static async Task<CityBusiness> GetNextRandomCityAsync(string contextGuid, Guid masterVisitorGuid, AdvertiseType type, CancellationToken token = default)
        {
            // The monitor is disposed on every exit path, including a null return and a rethrown
            // exception.
            using (var monitor = new JaegerMonitor(nameof(GetNextRandomCityAsync)))
            {
                try
                {
                    CityBusiness city = null;
                    // Retries until a drawn city matches the site flag. If the visitor has no
                    // cities, only zero-weight cities, or none flagged for this site, null is
                    // returned; the token is checked on each pass.
                    while (city == null)
                    {
                        token.ThrowIfCancellationRequested();
                        // The visitor's city links are fetched again on every pass; a null result
                        // from GetAllAsync leaves x null.
                        var x = (await VisitorCityBusiness.GetAllAsync(contextGuid, masterVisitorGuid))?.Select(p => p.CityGuid);
                        var cities = x == null ? null : x.ToList();
                        var lstCity = new List<CityBusiness>() { };
                        var weight = 0;
                        if (cities != null && cities.Count() > 0)
                        {
                            foreach (var item in cities)
                            {
                                var cityItem = await GetAsync(contextGuid, item, token);
                                lstCity.Add(cityItem);
                                // StartPoint is the running total of the earlier weights. For
                                // example, weights 3, 0 and 5 give ranges [0,3), [3,3) and [3,8),
                                // with a total of 8.
                                cityItem.StartPoint = weight;
                                // checked makes the total throw OverflowException if it passes
                                // int.MaxValue; the outer catch logs the exception and rethrows
                                // it.
                                weight = checked(weight + cityItem.Weight);
                            }
                        }
                        // Picks the site flag that matches type; a city counts only if it has
                        // positive weight and that flag.
                        if (!lstCity.Any(q => q.Weight > 0 && (type == AdvertiseType.Divar ? q.isDivarCity : type == AdvertiseType.Sheypoor ? q.isSheypoorCity : type == AdvertiseType.NiazKade ? q.isNiazKadeCity : type == AdvertiseType.NiazmandyHa && q.isNiazmandyHaCity)))
                            return null;
                        var totalWeigh = lstCity.Sum(p => p.Weight);
                        // Next's upper bound is exclusive, so with a total of 8 the draw is 0–7.
                        // For example, 4 misses [3,3) and lands in [3,8), the third city.
                        var random = new Random().Next(0, totalWeigh);
                        // A type without a case has no eligible city, so null is returned above.
                        switch (type)
                        {
                            // If the drawn range belongs to a city not flagged for this site, city
                            // stays null and the loop draws again.
                            case AdvertiseType.Divar: city = lstCity.FirstOrDefault(q => q.StartPoint <= random && q.EndPoint > random && q.isDivarCity); break;
                            case AdvertiseType.Sheypoor: city = lstCity.FirstOrDefault(q => q.StartPoint <= random && q.EndPoint > random && q.isSheypoorCity); break;
                            case AdvertiseType.NiazKade: city = lstCity.FirstOrDefault(q => q.StartPoint <= random && q.EndPoint > random && q.isNiazKadeCity); break;
                            case AdvertiseType.NiazmandyHa: city = lstCity.FirstOrDefault(q => q.StartPoint <= random && q.EndPoint > random && q.isNiazmandyHaCity); break;
                        }
                    }
                    return city;
                }
                catch (OperationCanceledException) { return null; }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        public static Task<bool> CheckNameAsync(string contextGuid, string name, Guid guid, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICity.CheckNameAsync(name, guid, tranName);
        #endregion

        #region Setters
        /// <summary>
        /// The only constructor, so every instance is created already bound to a cache context.
        /// </summary>
        public CityBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion
    }
}
