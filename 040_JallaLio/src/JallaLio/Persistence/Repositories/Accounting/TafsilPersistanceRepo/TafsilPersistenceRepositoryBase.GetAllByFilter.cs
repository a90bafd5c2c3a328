/*
 * Builds and runs an EF Core query that returns tafsil rows as business objects, each with an
 * Account total summed over its linked accounts, narrowed by an optional filter. GetAllAsync gets
 * a context tied to the transaction name, projects the rows, and may look up tafsil groups related
 * to a moein. It then adds group, type, name, code, code-range and status conditions and sorts by
 * Name, then Code. The caller's filter object can be changed along the way, since MoeinGuidList
 * and TafsilGroupGuids may be set on it.
 */
using JallaLio.Persistence.Repositories.Accounting.Base;
using EntityCache.Business.Base;
using PacketParser.Filters;
using EntityCache.Business.Accounting;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System.Linq;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using PacketParser.Entities;
using System.Threading;
using System.Threading.Tasks;
using System;
using PacketParser;
using System.Collections.Generic;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo;

internal abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
{
    public async Task<IEnumerable<TafsilBusiness>?> GetAllAsync(TafsilFilter filter, CancellationToken token, string? tranName)
    {
        // The context is looked up by tranName; when tranName is null or empty, the finally block
        // disposes the context at the end of this call.
        var dbctx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        using var jm = new PacketParser.Entities.JaegerMonitor();
        try
        {
            // The local settings may be null, in which case the settings-dependent group
            // restriction below is skipped.
            var lc = dbContext.GetLocalSetting(ContextGuid);
            // A cancellation seen before the query runs returns null rather than throwing.
            if (token.IsCancellationRequested) return null;

            // Ensures filter and MoeinGuidList are non-null so the projection can call Any on the
            // list. A null filter becomes a new one with Status null, so the later filter != null
            // check always passes.
            if (!(filter?.MoeinGuidList?.Any() ?? false))
            {
                filter = filter ?? new TafsilFilter() { Status = null };
                filter.MoeinGuidList = new List<Guid>();
                
            }
            // Account sums every linked account when MoeinGuidList is empty, otherwise only those
            // whose MoeinGuid is listed. Example: accounts of 100 under moein A and 50 under moein
            // B give 150 with an empty list and 100 with the list [A].
            var query = dbctx.Tafsil.Select(u => new TafsilBusinessWithEmptyConstructor()
            {
                ChangeStatus = EntityChangeSt.Synced,
                ContextGuid = this.ContextGuid,
                Status = u.Status,
                Guid = u.Guid,
                DeliveryMessage = u.DeliveryMessage,
                DeliveryShortMessage = u.DeliveryShortMessage,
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
                TafsilGroupGuid = u.TafsilGroupGuid,
                Account = !filter.MoeinGuidList.Any() ? u.Accounts.Sum(w=>w.Account) : u.Accounts.Where(q=> filter.MoeinGuidList.Contains(q.MoeinGuid)).Sum(w => w.Account),
                IsSpecial = u.IsSpecial,
                Version = u.Version
            });

            if (token.IsCancellationRequested) return null;

            if (filter != null)
            {
                // When a related moein is given without explicit groups, its related tafsil groups
                // are written into filter.TafsilGroupGuids. If that lookup returns nothing, no
                // group restriction comes from it.
                if ((filter.RelatedMoeinGuid??Guid.Empty)!=Guid.Empty && !(filter.TafsilGroupGuids?.Any() ?? false))
                {
                    var mtg = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(this.ContextGuid,filter.RelatedMoeinGuid,null,token,tranName);
                    if(mtg!=null && mtg.Any())
                        filter.TafsilGroupGuids = mtg.Select(q=>q.TafsilGroupGuid);
                }
                if (lc != null)
                {
                    // This applies only when HesabType is neither Moein nor Kol, with null treated
                    // as None. The group condition is then added whatever MoeinNotGroupTafsil
                    // holds.
                    if ((filter.HesabType ?? HesabType.None) != HesabType.Moein &&
                        (filter.HesabType ?? HesabType.None)!= HesabType.Kol)
                    {
                        if (lc.Sanads.MoeinNotGroupTafsil == true)
                        {
                            if (filter.TafsilGroupGuids!=null && filter.TafsilGroupGuids.Any())
                                query = query.Where(p => filter.TafsilGroupGuids.Contains(p.TafsilGroupGuid));
                        }
                        else
                        {
                            if (filter.TafsilGroupGuids != null && filter.TafsilGroupGuids.Any())
                                query = query.Where(p => filter.TafsilGroupGuids.Contains(p.TafsilGroupGuid));
                        }
                    }

                }
                // A null or zero HesabType means no type condition; otherwise HType and the filter
                // value are compared as nullable ints.
                if (filter.HesabType != null && filter.HesabType != 0)
                {
                    query = query.Where(p => (int?)(p.HType) == (int?)(filter.HesabType));
                }

                if (!string.IsNullOrEmpty(filter.NameSearchString))
                {
                    // In Anywhere mode (or when no location is set), the search text is cleaned
                    // and split into distinct words, and each non-empty word must appear in Name.
                    // Example: "ali reza" keeps only names containing both "ali" and "reza", in
                    // any order.
                    if (filter.NameSearchLocation == null || filter.NameSearchLocation == SearchLocation.Anywhere)
                    {
                        var words = filter.NameSearchString.RemoveCharactersForLinkSearch()?.FixString()?.SplitString()
                            ?.Distinct() ?? new List<string>();
                        foreach (string? word in words)
                        {
                            if (!string.IsNullOrEmpty(word))
                                query = query.Where(p => EF.Functions.Like(p.Name, $"%{word}%"));
                        }
                    }
                    else if (filter.NameSearchLocation == SearchLocation.Begin)
                        query = query.Where(q => q.Name.StartsWith(filter.NameSearchString));
                    else if (filter.NameSearchLocation == SearchLocation.End)
                        query = query.Where(q => q.Name.EndsWith(filter.NameSearchString));
                    else if (filter.NameSearchLocation == SearchLocation.ExactPhrase)
                        query = query.Where(q => q.Name == filter.NameSearchString);
                }

                if (!string.IsNullOrEmpty(filter.CodeSearchString))
                {
                    // The same word matching is used for codes, run against the text form of Code.
                    if (filter.CodeSearchLocation == null || filter.CodeSearchLocation == SearchLocation.Anywhere)
                    {
                        var words = filter.CodeSearchString.RemoveCharactersForLinkSearch()?.FixString()?.SplitString()
                            ?.Distinct() ?? new List<string>();
                        foreach (string? word in words)
                        {
                            if (!string.IsNullOrEmpty(word))
                                query = query?.Where(p => EF.Functions.Like(p.Code.ToString(), $"%{word}%"));
                        }
                    }
                    else if (filter.CodeSearchLocation == SearchLocation.Begin)
                        query = query.Where(q => q.Code.ToString().StartsWith(filter.CodeSearchString));
                    else if (filter.CodeSearchLocation == SearchLocation.End)
                        query = query.Where(q => q.Code.ToString().EndsWith(filter.CodeSearchString));
                    else if (filter.CodeSearchLocation == SearchLocation.ExactPhrase)
                    {
                        // ExactPhrase compares numerically against the value returned by
                        // ParseToLong, not against the text of Code.
                        query = query.Where(q => q.Code == PacketParser.Utilities.ParseToLong(filter.CodeSearchString, 0));
                    }
                }

                if (filter.TafsilGroupGuids!=null && filter.TafsilGroupGuids.Any())
                    query = query.Where(p => filter.TafsilGroupGuids.Contains(p.TafsilGroupGuid));
                if (filter.TafsilGroupGuid != null && filter.TafsilGroupGuid!=Guid.Empty)
                    query = query.Where(p => p.TafsilGroupGuid == filter.TafsilGroupGuid);
                // StartCode and EndCode are inclusive bounds: 100 and 199 keep codes 100 through
                // 199.
                if (filter.StartCode != null)
                    query = query.Where(p => p.Code >= filter.StartCode);
                if (filter.EndCode != null)
                    query = query.Where(p => p.Code <= filter.EndCode);
                // A filter created in this method has Status null, so no status condition is added
                // in that case.
                if (filter.Status != null)
                    query = query.Where(p => p.Status == filter.Status.Value);
            }

            // Rows with the same Name are ordered by Code, giving a fixed order.
            query = query.OrderBy(x => x.Name).ThenBy(x => x.Code);

            if (token.IsCancellationRequested)
                return null;

            // The query runs only here. The token is passed in, so a cancellation during execution
            // throws OperationCanceledException, which is rethrown without logging.
            var lst = await query.ToListAsync(token);
            return lst;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Any other exception is logged with an empty message and rethrown to the caller.
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // The context is disposed only when tranName is empty; a context under a named
            // transaction stays open for later use.
            if (string.IsNullOrEmpty(tranName))
                await dbctx.DisposeAsync();
        }
    }
}
