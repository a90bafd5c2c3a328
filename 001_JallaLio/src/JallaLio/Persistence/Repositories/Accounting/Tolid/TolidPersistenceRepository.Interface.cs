/*
 * Adapts the production repository interface to this class's own methods. The date-range report
 * read becomes a TolidFilter query. A single report is read by Guid and mapped to the report
 * shape. The not-sent Guid list is expanded into whole business objects, and the three cache hooks
 * complete at once. Each method that opens a context here disposes it only when tranName is empty,
 * so a context opened under a named transaction stays with that transaction.
 */
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

/// <summary>
/// The members of EntityCache's production repository interface in the form its business class
/// calls them.
/// </summary>
internal partial class TolidPersistenceRepository
{
    public Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        => GetAllReportAsync(new TolidFilter { DateFrom = date1, DateTo = date2 }, token, tranName);

    public async Task<TolidReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, memberName: nameof(GetReportAsync));
        try
        {
            var row = await dbcontext.Tolid.FirstOrDefaultAsync(q => q.Guid == guid, token).ConfigureAwait(false);
            // A missing row returns null without calling the mapper. Otherwise the row is mapped
            // with this repository's ContextGuid and the same tranName and token.
            return row == null ? null : await MapToReport.MapAsync(ContextGuid, row, tranName: tranName, token: token).ConfigureAwait(false);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync(methodName: nameof(GetReportAsync));
        }
    }

    /// <summary>
    /// tryCount is accepted for the interface's sake but is not passed to SetSaveResult.
    /// </summary>
    public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        => SetSaveResult(item, token, tranName);

    /// <summary>
    /// The sheets still waiting to be sent, read whole.
    /// </summary>
    async Task<List<TolidBusiness>> IEntityRepository<TolidBusiness, TolidReportBusiness>.GetAllNotSentAsync(CancellationToken token, string tranName)
    {
        var ret = new List<TolidBusiness>();
        // A null Guid list is treated as empty, so this method returns an empty list and never
        // null.
        foreach (var guid in await GetAllNotSentAsync(token, tranName).ConfigureAwait(false) ?? new List<Guid>())
        {
            // Each Guid costs its own GetAsync round trip, and a Guid whose read returns null is
            // left out of the result.
            var item = await GetAsync(guid, token, tranName).ConfigureAwait(false);
            if (item != null)
                ret.Add(item);
        }
        return ret;
    }

    // The database store keeps no cache of its own; the cache repository in front of it does.
    public Task Add2CacheAsync(TolidBusiness item, CancellationToken token, string tranName) => Task.CompletedTask;
    public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName) => Task.CompletedTask;
    public Task ClearCachedAsync(CancellationToken token, string tranName) => Task.CompletedTask;
}
