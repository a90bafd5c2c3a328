/*
 * Loads Tafsil rows as TafsilBusiness objects, filtered by search words, account type, group guids
 * and status, and ordered by name then code. GetAllAsync gets a context from eot, which may belong
 * to a named transaction. It then builds one EF Core query by stacking Where clauses on a
 * projection and runs it once at the end. Cancellation either returns null or is rethrown, and
 * other failures are logged and yield null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using System.Threading;
using EntityCache.Business.Core;
using static JallaLio.Model.Acc_ModelContext;
using System.Runtime.ExceptionServices;
using PacketParser.Entities.WebErrorLog;
using static PacketParser.Entities.WebErrorLog;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal partial class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, Entities.Accounting.Tafsil>, ITafsilRepository
    {
        /// <summary>
        /// Returns null if cancellation is seen before the query runs or if the query fails.
        /// Otherwise it returns a list, which may be empty.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<TafsilBusiness>> GetAllAsync(IEnumerable<Guid> tafsilLevelGuids, HesabType? type, bool? status, CancellationToken token, string search = null, string tranName = null)
        {
            // When tranName is given, the context belongs to that transaction and stays open after
            // this call, as the finally block shows.
            Acc_ModelContext tbl = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            using JaegerMonitor m = new JaegerMonitor("GetAllAsync");
            // This stays null unless ToListAsync completes, so every early exit and every logged
            // failure returns null.
            System.Collections.Generic.IEnumerable<TafsilBusiness> ldrt = null;
            try
            {
                try
                {
                    var result = eot.GetLocalSetting(ContextGuid);
                    // A null search becomes an empty list, so no text filter is added. Otherwise
                    // the text is stripped of characters outside the allowed set, normalized with
                    // FixString, split on separators and deduplicated, so "ab ab cd" gives "ab"
                    // and "cd".
                    var strShortWord = (search == null ? null : Utilities.RemoveCharactersForLinkSearch(search, "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ")?.FixString()?.SplitString(" /\\\r\n\t)(-_=+%$@*|><,`~'\".?؟،;:")?.Distinct()) ?? new List<string>();
                    if (token.IsCancellationRequested)
                        return null;
                    // Each row is projected into the business type, marked unchanged with
                    // ChangeStatus None and stamped with this repository's ContextGuid.
                    var qur = tbl.Tafsil.Select(u => new TafsilBusinessWithEmptyConstructor()
                    {
                        ChangeStatus = EntityChangeSt.None,
                        ContextGuid = ContextGuid,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HType = u.HType,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        SerializedData = u.SerializedData,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        TafsilGroupGuid = u.TafsilGroupGuid
                    });
                    foreach (var word in strShortWord)
                    {
                        // Each word adds its own Where, so the words are ANDed: a row must contain
                        // every word in its Name or in its Code as text.
                        if (!string.IsNullOrEmpty(word))
                            qur = qur.Where(p => EF.Functions.Like(p.Name, $"%{word}%") || EF.Functions.Like(p.Code.ToString(), $"%{word}%"));
                    }
                    if (result != null)
                    {
                        // Group filtering inside this local-settings block applies only when the
                        // requested type is neither HesabTafsil nor HesabTafsilGroup.
                        if (type != HesabType.HesabTafsil && type != HesabType.HesabTafsilGroup)
                        {
                            if (result.Sanads.MoeinNotGroupTafsil == true)
                            {
                                if (tafsilLevelGuids != null && tafsilLevelGuids.Any())
                                {
                                    qur = qur.Where(p => tafsilLevelGuids.Contains(p.TafsilGroupGuid));
                                }
                            }
                            else
                            {
                                if (tafsilLevelGuids != null && tafsilLevelGuids.Any())
                                {
                                    qur = qur.Where(p => tafsilLevelGuids.Contains(p.TafsilGroupGuid));
                                }
                            }
                        }

                    }
                    // A null type is turned into the enum default before the comparison with
                    // HesabAll. Any other value limits rows to an equal HType.
                    if (type.GetValueOrDefault() != HesabType.HesabAll)
                        qur = qur.Where(p => p.HType == type);
                    if (tafsilLevelGuids != null && tafsilLevelGuids.Any())
                    {
                        qur = qur.Where(p => tafsilLevelGuids.Contains(p.TafsilGroupGuid));
                    }
                    // A null status leaves rows of every status in the result.
                    if (status != null)
                    {
                        qur = qur.Where(p => p.Status == status.Value);
                    }
                    qur = qur.OrderBy(x => x.Name).ThenBy(x => x.Code);
                    // This second check happens before the database round trip, because the token
                    // is not passed to ToListAsync.
                    if (token.IsCancellationRequested)
                        return null;
                    ldrt = await qur.ToListAsync();
                }
                catch (OperationCanceledException)
                {
                    // The exception is rethrown without logging, so callers see cancellation
                    // raised during execution rather than a null.
                    throw;
                }
                catch (Exception e)
                {
                    // Any other exception is logged and swallowed, so the caller gets null instead
                    // of an exception.
                    ErrorLogInstance.StartLog(e);
                    ldrt = null;
                }
            }
            finally
            {
                // Only a context opened for this call is disposed here. A transaction's context is
                // left open.
                if (string.IsNullOrEmpty(tranName))
                    await tbl.DisposeAsync();
            }
            return ldrt;
        }
    }
}
