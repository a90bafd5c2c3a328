/*
 * Converts voucher rows between the cache and web forms, and copies cache rows into another
 * context. Toward the web form, every field, accounts included, is copied directly and the result
 * is returned as an already completed task. Toward the cache form, the plain fields are copied
 * first; SetAccountsAsync then applies the row's place and its five accounts, the same way for
 * both source forms. The list overloads pass this mapper to MapperUtilities.MapListAsync as the
 * per-item mapper.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Sanad
{
    /// <summary>
    /// Maps voucher (sanad) rows between the cache form (Sanad_DetBusiness) and the web form
    /// (WebSanad_Det), and copies cache rows. The accounts of a cache row are set through its
    /// Set*Async methods, which load the accounts' names and codes; its place through
    /// SetOrdinalChange, which raises no reorder here.
    /// </summary>
    public class SanadDetMapper :
        IItemAsyncMapper<Sanad_DetBusiness, WebSanad_Det>,
        IItemAsyncMapper<Sanad_DetBusiness, Sanad_DetBusiness>,
        IItemAsyncMapper<WebSanad_Det, Sanad_DetBusiness>
    {
        /// <summary>
        /// One shared instance. The class has no fields, so a single object serves every caller.
        /// </summary>
        public static SanadDetMapper Instance { get; private set; } = new SanadDetMapper();

        /// <summary>
        /// Cache row to web row. The voucher of the row travels as SanadGuid (the row's
        /// MasterGuid).
        /// </summary>
        public Task<WebSanad_Det> MapAsync(string contextGuid, Sanad_DetBusiness source, WebSanad_Det destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task holding null, and a passed-in destination
                // is not touched.
                if (source == null)
                    return Task.FromResult<WebSanad_Det>(null);
                destination ??= new WebSanad_Det();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.DateM = source.DateM;
                destination.SanadGuid = source.MasterGuid;
                destination.Serial = source.Serial;
                destination.Ordinal = source.Ordinal;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.DecimalGuid = source.DecimalGuid;
                destination.Qt = source.Qt;
                destination.RowDesc = source.RowDesc;
                destination.AsType = source.AsType;
                destination.AsGuid = source.AsGuid;
                // This overload is not async, so an exception raised above is rethrown from the
                // call itself instead of being stored in the returned task.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Errors are logged with an empty message and rethrown with a bare throw, which
                // keeps the original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Cache row to cache row of the caller's context. A new row takes the source's place,
        /// document and system-neutral origin.
        /// </summary>
        public async Task<Sanad_DetBusiness> MapAsync(string contextGuid, Sanad_DetBusiness source, Sanad_DetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                // A new row is built with the source's AsGuid, AsType and Ordinal. AsType and
                // AsGuid are still assigned below, so a passed-in destination receives them too.
                destination ??= new Sanad_DetBusiness(contextGuid, EnSystem.Undefined, source.AsGuid, source.AsType, source.Ordinal);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.DateM = source.DateM;
                // DateUtc, DateSarresid and MetaData are carried only in this cache-to-cache
                // direction; the web overload sets none of them.
                destination.DateUtc = source.DateUtc;
                destination.MasterGuid = source.MasterGuid;
                destination.Serial = source.Serial;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.DecimalGuid = source.DecimalGuid;
                destination.Qt = source.Qt;
                destination.RowDesc = source.RowDesc;
                destination.AsType = source.AsType;
                destination.AsGuid = source.AsGuid;
                destination.DateSarresid = source.DateSarresid;
                destination.MetaData = source.MetaData;
                // Place and accounts are applied last, after every plain field, through the helper
                // shared with the web overload. Its awaits run one at a time.
                await SetAccountsAsync(destination, source.Ordinal, source.MoeinGuid, source.TafsilGuid, source.TafsilGuid2, source.TafsilGuid3, source.TafsilGuid4, tranName, token);
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web row to cache row of the caller's context; SanadGuid becomes the row's MasterGuid.
        /// </summary>
        public async Task<Sanad_DetBusiness> MapAsync(string contextGuid, WebSanad_Det source, Sanad_DetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                // Same construction as the cache copy, taking AsGuid, AsType and Ordinal from the
                // web row.
                destination ??= new Sanad_DetBusiness(contextGuid, EnSystem.Undefined, source.AsGuid, source.AsType, source.Ordinal);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.DateM = source.DateM;
                destination.MasterGuid = source.SanadGuid;
                destination.Serial = source.Serial;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.DecimalGuid = source.DecimalGuid;
                destination.Qt = source.Qt;
                destination.RowDesc = source.RowDesc;
                destination.AsType = source.AsType;
                destination.AsGuid = source.AsGuid;
                await SetAccountsAsync(destination, source.Ordinal, source.MoeinGuid, source.TafsilGuid, source.TafsilGuid2, source.TafsilGuid3, source.TafsilGuid4, tranName, token);
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Applies the row's place first and then its accounts, each awaited before the next,
        /// starting with the Moein account and ending with the fourth Tafsil account. A null Tafsil
        /// Guid is passed through to its setter unchanged.
        /// </summary>
        private static async Task SetAccountsAsync(Sanad_DetBusiness destination, int ordinal, Guid moeinGuid, Guid? tafsilGuid, Guid? tafsilGuid2, Guid? tafsilGuid3, Guid? tafsilGuid4, string tranName, CancellationToken token)
        {
            // SetOrdinalChange runs only for a non-negative ordinal that differs from the row's
            // current one. A row at 3 mapped from a source at 5 gets SetOrdinalChange with 5. A
            // source at 5 onto a row at 5, or a source at -1, makes no call.
            if (ordinal >= 0 && destination.Ordinal != ordinal)
                destination.SetOrdinalChange(EnSystem.Undefined, ordinal, false, token);
            await destination.SetMoeinGuidAsync(moeinGuid, token, tranName);
            await destination.SetTafsilGuidAsync(tafsilGuid, tranName, token);
            await destination.SetTafsil2GuidAsync(tafsilGuid2, tranName, token);
            await destination.SetTafsil3GuidAsync(tafsilGuid3, tranName, token);
            await destination.SetTafsil4GuidAsync(tafsilGuid4, tranName, token);
        }

        /// <summary>
        /// The element types of source and destination choose which single-item overload
        /// MapperUtilities.MapListAsync calls for each element.
        /// </summary>
        public Task<List<WebSanad_Det>> MapListAsync(string contextGuid, IEnumerable<Sanad_DetBusiness> source, List<WebSanad_Det> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<Sanad_DetBusiness>> MapListAsync(string contextGuid, IEnumerable<Sanad_DetBusiness> source, List<Sanad_DetBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<Sanad_DetBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSanad_Det> source, List<Sanad_DetBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
