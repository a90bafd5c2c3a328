/*
 * Represents a package mark tied to an owner by AsGuid and AsType, holding dimensions, weights and
 * a tracking number, with loading, validation, saving and volumetric-weight calculation against
 * the per-context cache. The static GetAllAsync and GetAsync read through the context's cache
 * repository. SaveAsync waits on one static semaphore shared by every instance and opens its own
 * transaction when no tranName is passed. It then validates, stamps Modified, stores the object
 * and hands the error flag to ClsCache.TransactionDestiny. Display properties convert decimals to
 * text with '/' in place of '.'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using static PacketParser.Utilities;

namespace EntityCache.Business.Accounting.ShippingMark
{
    public class ShippingMarkBusiness : IShippingMark, IHasContext
    {
        #region Properties
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string Name { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public decimal Length { get; set; }
        /// <summary>
        /// Converting to double drops trailing zeros, so 12.50m shows as "12/5". Only a '.'
        /// produced by ToString is replaced with '/'.
        /// </summary>
        [JsonIgnore] public string LengthForDisplay => ((double)Length).ToString().Replace(".", "/");
        public decimal Width { get; set; }
        [JsonIgnore] public string WidthForDisplay => ((double)Width).ToString().Replace(".", "/");
        public decimal Height { get; set; }
        [JsonIgnore] public string HeightForDisplay => ((double)Height).ToString().Replace(".", "/");
        public decimal NetWeight { get; set; }
        [JsonIgnore] public string NetWeightForDisplay => ((double)NetWeight).ToString().Replace(".", "/");
        public decimal GrossWeight { get; set; }
        [JsonIgnore] public string GrossWeightForDisplay => ((double)GrossWeight).ToString().Replace(".", "/");
        public string TrackingNumber { get; set; }
        public string ContextGuid { get; set; }


        /// <summary>
        /// Raw product of the three dimensions with no unit conversion, e.g. 50 × 40 × 30 = 60000.
        /// </summary>
        [JsonIgnore] public decimal TotalDemitions => Length * Width * Height;
        /// <summary>
        /// Divides by 1,000,000 and rounds to DigitForRound places, so the 60000 example gives
        /// 0.06. A zero or negative volume yields 0.
        /// </summary>
        [JsonIgnore] public decimal Demitions => (TotalDemitions > 0) ? Math.Round(TotalDemitions / 1000000, DigitForRound) : 0;
        [JsonIgnore] public string DemitionsForDisplay => Demitions.ToString().Replace(".", "/") + " مترمکعب";



        /// <summary>
        /// Get-only and fixed at construction, so every rounding in this instance uses one
        /// precision.
        /// </summary>
        [JsonIgnore] public short DigitForRound { get; }
        #endregion




        #region Constructors
        public ShippingMarkBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            // The null-conditional chain falls back to 3 digits when the cache or its config is
            // missing.
            DigitForRound = ClsCache.GetCache(ContextGuid)?.MultiLanguageConfig?.DigitForRound ?? 3;
        }

        /// <summary>
        /// Fixed identifier of the second pseudo-entry that GetAllAsync appends when defaults are
        /// requested.
        /// </summary>
        public static Guid UnpackGuid => Guid.Parse("A2940954-4A9F-486F-8315-E600C973DC22");
        #endregion




        #region -->  public static methods  <--

        public static async Task<IEnumerable<ShippingMarkBusiness>> GetAllAsync(string contextGuid, bool isLoadDefaults, Guid asGuid, Document asType, bool status, CancellationToken token, string tranName = "")
        {
            try
            {
                // Materialized to a List so the default entries can be appended after the stored
                // ones.
                var list = (await ClsCache.GetCache(contextGuid).CacheRepository.ShippingMark.GetAllAsync(asGuid, asType, status, token, tranName))?.ToList();
                if (isLoadDefaults)
                {
                    // Two in-memory entries are appended and never saved: one keyed by Guid.Empty
                    // and one keyed by UnpackGuid, each with a translated label.
                    list.Add(new ShippingMarkBusiness(contextGuid)
                    {
                        Guid = Guid.Empty,
                        Name = PacketParser.Utilities.GetTranslate("< تمامی بسته بندی ها >")
                    });
                    list.Add(new ShippingMarkBusiness(contextGuid)
                    {
                        Guid = UnpackGuid,
                        Name = PacketParser.Utilities.GetTranslate("< فاقد بسته بندی >")
                    });

                }

                return list;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exception)
            {
                // Other exceptions are logged, then rethrown; cancellations are rethrown without
                // logging.
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }

        /// <summary>
        /// Looks up a mark by name within one owner (asGuid, asType). CheckValidationAsync uses it
        /// for the duplicate-name check.
        /// </summary>
        public static Task<ShippingMarkBusiness> GetAsync(string contextGuid, string name, Guid asGuid, Document asType, CancellationToken token, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ShippingMark.GetAsync(name, asGuid, asType, token, tranName);
        }
        #endregion




        #region -->  Save  <--
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = new CancellationToken(), bool awaitOnSemaphore = true, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction. Otherwise it joins the
            // caller's transaction and leaves finishing it to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) { tranName = Guid.NewGuid().ToString(); }
            var transactionHasBeenCreated = false;
            try
            {

                // Waits on the static semaphore unless awaitOnSemaphore is false, passing 60 *
                // 1000 as the wait limit and the token. The guard is disposed when the block ends.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, nameof(ShippingMarkBusiness) + "/" + nameof(SaveAsync), 60 * 1000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested) { return res.AddErrorTokenIsCancelled(); }


                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));

                    // This is set even when joining an outer transaction. The finally block also
                    // checks autoTran, so only an owned transaction is finished here.
                    transactionHasBeenCreated = true;

                    res.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));
                    if (res.HasError) { return res; }

                    // Modified is stamped only after validation passes, so a rejected save leaves
                    // it unchanged.
                    Modified = DateTime.Now;
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ShippingMark.SaveAsync(this, token, tranName).ConfigureAwait(false));

                }

            }
            catch (OperationCanceledException exception) { res.AddReturnedValue(exception); }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Runs after success, a validation error or a caught exception alike, passing
                // res.HasError to TransactionDestiny. It is skipped if an exception came before
                // the transaction step.
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true).ConfigureAwait(false));
                }
            }


            return res;
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first: an empty name, a name already
        /// used by a different mark of the same owner, or a gross weight below the net weight.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(Name))
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("لطفا عنوان را وارد نمایید")).ConfigureAwait(false);
                }
                else
                {
                    var byName = await GetAsync(ContextGuid, Name, AsGuid, AsType, token, tranName).ConfigureAwait(false);
                    // A match with the same Guid is this record itself, as when re-saving an
                    // existing mark, so it is not a duplicate.
                    if (byName != null && byName.Guid != Guid)
                    {
                        await res.AddErrorAsync($"{PacketParser.Utilities.GetTranslate("عنوان ")} {PacketParser.Utilities.GetTranslate(Name ?? "")} { PacketParser.Utilities.GetTranslate(" تکراری می باشد")}").ConfigureAwait(false);
                    }
                }

                // A gross weight of 0 skips the comparison. For example, gross 5 with net 6 fails,
                // while gross 0 with net 6 passes.
                if (GrossWeight > 0 && GrossWeight < NetWeight)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("وزن ناخالص نمی تواند از وزن خالص کمتر باشد")).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }

            return res;
        }
        #endregion




        /// <summary>
        /// Divides the raw volume, not the cubic-meter value, by the configured factor, e.g. 60000
        /// / 5000 = 12. It returns 0 when either the volume or the factor is not positive, which
        /// also avoids dividing by zero.
        /// </summary>
        public async Task<decimal> GetVolumetricWeightAsync(CancellationToken token)
        {
            try
            {
                if (TotalDemitions <= 0) { return 0; }

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token).ConfigureAwait(false);
                if (setting.Factors.VolumetricWeight <= 0) { return 0; }

                return Math.Round(TotalDemitions / setting.Factors.VolumetricWeight, DigitForRound);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                throw;
            }
        }

        #region SemaphoreSlim
        /// <summary>
        /// Static with a count of 1, so SaveAsync calls that wait on it run one at a time across
        /// all instances in the process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #endregion

    }
}
