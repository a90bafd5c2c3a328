/*
 * Converts accounts between AccountBusiness and the web form WebAccount in both directions, and
 * also copies AccountBusiness to AccountBusiness. The two copies into AccountBusiness move the
 * same identity, link, status and delivery fields. The conversion to WebAccount also attaches the
 * account's ledger movements: it reads the web service settings for the context to cap how many
 * rows are fetched, queries the movements for the account's Tafsil and Moein pair while holding a
 * static semaphore, then maps them to compact web rows, serializes them to JSON and compresses
 * them with GZip into GardeshHesab. Failures are logged and rethrown.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Coding;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Compression;
using PacketParser;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Coding
{
    public class AccountMapper : IItemAsyncMapper<AccountBusiness, WebAccount>, IItemAsyncMapper<AccountBusiness, AccountBusiness>,
                          IItemAsyncMapper<WebAccount, AccountBusiness>
    {
        /// <summary>
        /// Builds a WebAccount that carries its compressed movement history; the result keeps the
        /// source's Guid, and the lookup uses the account's own TafsilGuid and its single
        /// MoeinGuid.
        /// </summary>
        public async Task<WebAccount> MapAsync(string contextGuid, AccountBusiness source, WebAccount destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Tracks whether the semaphore was acquired, so the finally block releases only what
            // this call took.
            bool semaphoreHasBeenTaken = false;
            try
            {
                if (source == null)
                {
                    destination = null;
                    return null;
                }

                if (destination == null)
                    destination = new WebAccount();

                #region WebAccount

                destination.Guid = source.Guid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Account = source.Account;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                #endregion

                // The filter selects the movements of this account's Tafsil under exactly one
                // Moein, the source's own.
                var filter = new GardeshTafsiliFilter()
                {
                    TafsilGuid = source.TafsilGuid,
                    MoeinGuids = new List<Guid>() { source.MoeinGuid }
                };
                var webServiceSettings = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                // SendUnlimitedGardesh is compared with true, so only an explicit true removes the
                // cap: true gives a MaxCount of null, while false or null together with an
                // NPACC_GardeshCount of 50 gives a MaxCount of 50.
                filter.MaxCount = webServiceSettings.SendUnlimitedGardesh == true
                                    ? null : (int?)webServiceSettings.NPACC_GardeshCount;

                ReturnedSaveFuncInfoWithValue<List<GardeshTafsilBusiness>> tafsiliFuncResult;

                //برای جلوگیری از گره های گیت توسط تابع زیر قفل گذاشته شده است
                await _getGardeshHesabSemaphore.WaitAsync();
                // The flag is set only after WaitAsync completes, so an exception while waiting
                // never leads to a Release.
                semaphoreHasBeenTaken = true;
                try
                {
                    // The query runs under EnSystem.Meeting with the caller's transaction name and
                    // token; the semaphore is held for the whole query and released in finally
                    // even if the query throws.
                    tafsiliFuncResult = await GardeshTafsilBusiness.GetAllAsync(contextGuid, filter
                    , enSystem: EnSystem.Meeting
                    , tranName: tranName, token: token);
                }
                finally
                {
                    if (semaphoreHasBeenTaken)
                        _getGardeshHesabSemaphore.Release();
                }

                // When the query reports an error or returns no value, GardeshHesab is not
                // assigned, so a passed destination keeps whatever it already held and a new one
                // keeps its default.
                if (!tafsiliFuncResult.HasError && tafsiliFuncResult.value != null)
                {
                    // The movements are first mapped to WebGardeshTafsiliCompact rows, then
                    // serialized to JSON bytes, and only then compressed.
                    byte[] bytes = PacketParser.Json.ToBytesJson(
                        await GardeshTafsilMapper.Instance.MapListAsync(contextGuid,
                            tafsiliFuncResult.value,
                            new List<WebGardeshTafsiliCompact>(),
                            tranName: tranName));

                    // The is var pattern always matches and only names the compressed result: a
                    // null result sets GardeshHesab to null, and anything else is copied into a
                    // new list.
                    destination.GardeshHesab = await GZip.Compress(bytes) is var list && list == null
                        ? null
                        : list.ToList();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one in the settings read or the query, is logged and
                // rethrown; the semaphore, if it was taken, has already been released by the inner
                // finally.
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Static, so one semaphore is shared by every AccountMapper; with an initial count of 1,
        /// only one movement query from this mapper runs at a time, and the maximum of 5 only
        /// limits how high Release can raise the count.
        /// </summary>
        private static SemaphoreSlim _getGardeshHesabSemaphore = new SemaphoreSlim(1, 5);

        /// <summary>
        /// Copies the account into the caller's context; no movement history is involved, so
        /// nothing is awaited.
        /// </summary>
        public Task<AccountBusiness> MapAsync(string contextGuid, AccountBusiness source, AccountBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AccountBusiness(contextGuid);

                #region Account

                destination.Guid = source.Guid;
                destination.ContextGuid = contextGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Account = source.Account;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Turns a WebAccount back into an AccountBusiness with the same fields; GardeshHesab has
        /// no counterpart here and is not read.
        /// </summary>
        public Task<AccountBusiness> MapAsync(string contextGuid, WebAccount source, AccountBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AccountBusiness(contextGuid);

                #region Account

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Account = source.Account;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Items mapped through this overload use the conversion to WebAccount, so each one makes
        /// its own settings read and movement query, and those queries are serialized by the shared
        /// semaphore.
        /// </summary>
        public Task<List<WebAccount>> MapListAsync(string contextGuid, IEnumerable<AccountBusiness> source, List<WebAccount> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AccountBusiness>> MapListAsync(string contextGuid, IEnumerable<AccountBusiness> source, List<AccountBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The three list overloads differ only in their element and list types, and those types
        /// decide which item conversion applies.
        /// </summary>
        public Task<List<AccountBusiness>> MapListAsync(string contextGuid, IEnumerable<WebAccount> source, List<AccountBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Shared instance; because the semaphore is static, separately constructed mappers still
        /// wait on the same lock.
        /// </summary>
        public static AccountMapper Instance { get; private set; } = new AccountMapper();
    }
}
