/*
 * Builds one filtered query over receptions from a shared accounting context, runs it, and maps
 * the matching rows into report objects. Each filter field that is set adds one more Where clause,
 * so all active conditions must hold together. Rows whose five sum fields are all zero are always
 * left out. When no transaction name is given, the method opens and disposes its own context;
 * otherwise the context is left open for the caller's transaction. Cancellation-like database
 * errors are rethrown as OperationCanceledException, and other errors are logged and rethrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Ninject;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;


namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ReceptionPersistenceRepositoryBase : IReceptionRepository
    {
      public async Task<List<ReceptionReportBusiness>> GetAllAsync(KhazaneFilter filter, string tranName = null, int? instanceCode = null, CancellationToken token = default(CancellationToken))
      {
         // The context is looked up by transaction name, so calls sharing a tranName work on the
         // same context; the finally block disposes it only when tranName is empty.
         Acc_ModelContext ctx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
         using (new JaegerMonitor(nameof(GetAllAsync), @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Khazane\Reception\ReceptionPersistenceRepositoryBase.cs", 60000))
         {
            try
            {
               try
               {
#region Replace Null Text

// This writes back into the caller's filter object: a null Description becomes "", and a non-null
// one is normalized before it is split into search words below.
filter.Description = (filter.Description != null ? PacketParser.Text.FixString(filter.Description)?.RemoveCharactersForLinkSearch() : null) ?? "";

#endregion
                  var resultQ = ctx.Receptions
                     .Include(q => q.TafsilItem)
                     .Include(q => q.ReceptionHavaleItem)
                     .Include(q => q.CashierItem)
                     .AsQueryable();

                  // An empty Id2 list adds no condition rather than matching nothing.
                  if (filter.Id2 != null && filter.Id2.Any())
                  {
                     resultQ = resultQ.Where(p => filter.Id2.Contains(p.Id2));
                  }

                  if (filter.Type != null)
                  {
                     resultQ = resultQ.Where(q => q.DependencyType == filter.Type);
                  }

                  // A bound of zero or less turns the condition off, so SumFrom = 0 cannot ask for
                  // "Sum >= 0"; the same holds for SumTo and the Id2 bounds.
                  if (filter.SumFrom > 0)
                  {
                     resultQ = resultQ.Where(q => q.Sum >= filter.SumFrom);
                  }

                  if (filter.SumTo > 0)
                  {
                     resultQ = resultQ.Where(q => q.Sum <= filter.SumTo);
                  }

                  if (filter.Id2From > 0)
                  {
                     resultQ = resultQ.Where(q => q.Id2 >= filter.Id2From);
                  }

                  if (filter.Id2To > 0)
                  {
                     resultQ = resultQ.Where(q => q.Id2 <= filter.Id2To);
                  }

                  if (filter.DateFrom != null)
                  {
                     resultQ = resultQ.Where(q => q.Date >= filter.DateFrom);
                  }

                  if (filter.DateTo != null)
                  {
                     resultQ = resultQ.Where(q => q.Date <= filter.DateTo);
                  }

                  // Each distinct word adds its own LIKE '%word%' clause, so a description must
                  // contain every word; for example, "cash bank" keeps only rows containing both
                  // "cash" and "bank".
                  foreach (string word in filter.Description?.SplitString()?.Distinct() ?? new List<string>())
                  {
                     if (!string.IsNullOrEmpty(word))
                     {
                        resultQ = resultQ.Where(p => EF.Functions.Like(p.Description, $"%{word}%"));
                     }
                  }

                  if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                  {
                     resultQ = resultQ.Where(q => q.TafsilGuid == filter.TafsilGuid);
                  }

                  if (filter.Sources != null)
                  {
                     if (filter.Sources?.Count > 0)
                     {
                        // The predicate starts from false and each source is ORed onto it, so a
                        // row passes if its Source equals any listed value; an empty list skips
                        // the filter.
                        var predicate = PredicateBuilder.False<Reception>();


                        foreach (var item in filter.Sources)
                        {
                           predicate = predicate.Or(x => x.Source == item);
                        }


                        resultQ = resultQ.Where(predicate);
                     }
                  }

                  // HostRefrences only narrows the result when IsSent is true; with IsSent false
                  // or null it is ignored.
                  if (filter.IsSent != null && filter.IsSent == true && !string.IsNullOrEmpty(filter.HostRefrences)) 
                     resultQ = resultQ.Where(q => q.HostRefrenced == filter.HostRefrences);

                  if (filter.IsTemp != null) resultQ = resultQ.Where(q => q.IsTemp == filter.IsTemp);

                  if (!string.IsNullOrEmpty(filter.CustomerFullName))
                  {
                     resultQ = resultQ.Where(q => q.FullName.Contains(filter.CustomerFullName));
                  }

                  if (filter.Id2 != null && filter.Id2.Count > 0)
                  {
                     resultQ = resultQ.Where(q => filter.Id2.Contains(q.Id2));
                  }

                  if ((filter.CashierGuid ?? Guid.Empty) != Guid.Empty)
                  {
                     resultQ = resultQ.Where(q => q.UserGuid == filter.CashierGuid.Value);
                  }

                  // This excludes receptions where Sum, SumBank, SumCheck, SumEnteghal and
                  // SumNaghd are all zero, whatever else the filter asks for.
                  resultQ = resultQ.Where(q => q.Sum != 0 || q.SumBank != 0 || q.SumCheck != 0 || q.SumEnteghal != 0 || q.SumNaghd != 0);

                  if ((filter.CustomerGroupGuid ?? Guid.Empty) != Guid.Empty)
                  {
                     // The customer navigation is included so the group condition can reach
                     // Customer.GroupGuid through TafsilItem.
                     resultQ = resultQ
                        .Include(reception => reception.TafsilItem)
                        .ThenInclude(tafsil => tafsil.Customer)
                        .Where(p => p.TafsilItem.Customer.GroupGuid == filter.CustomerGroupGuid.Value);
                  }

                  // These payment-kind bounds test for null rather than for a positive value, so a
                  // bound of 0 is applied here, unlike SumFrom and SumTo.
                  if (filter?.NaghdFrom != null)
                  {
                     resultQ = resultQ.Where(q => q.SumNaghd >= filter.NaghdFrom.Value);
                  }

                  if (filter?.NaghdTo != null)
                  {
                     resultQ = resultQ.Where(q => q.SumNaghd <= filter.NaghdTo.Value);
                  }

                  if (filter?.HavaleFrom != null)
                  {
                     resultQ = resultQ.Where(q => q.SumBank >= filter.HavaleFrom.Value);
                  }

                  if (filter?.HavaleTo != null)
                  {
                     resultQ = resultQ.Where(q => q.SumBank <= filter.HavaleTo.Value);
                  }

                  if (filter?.ChequeFrom != null)
                  {
                     resultQ = resultQ.Where(q => q.SumCheck >= filter.ChequeFrom.Value);
                  }

                  if (filter?.ChequeTo != null)
                  {
                     resultQ = resultQ.Where(q => q.SumCheck <= filter.ChequeTo.Value);
                  }

                  if (filter?.StatusId > 0)
                  {
                     resultQ = resultQ.Where(q => q.StatusId == filter.StatusId.Value);
                  }

                  // A list that holds only All, or is empty, adds no condition; any other value
                  // limits rows to the listed statuses.
                  if (filter?.ServerStatuses?.Any(p => p != ServerStatusForClient.All) ?? false)
                  {
                     resultQ = resultQ?.Where(q => filter.ServerStatuses.Contains(q.ServerStatus));
                  }

                  // This Any() sends a separate query before the list is loaded, and when there
                  // are no rows the method returns null, not an empty list.
                  if (resultQ == null || !resultQ.Any()) return null;

                  // Entities are loaded and then mapped to ReceptionReportBusiness under
                  // ContextGuid and the same tranName, so the mapping can take part in the
                  // caller's transaction.
                  return await resultQ.ToListAsync().ConfigureAwait(false)
                           is { } entities
                        ? await MapFromDatabaseToReport.MapListAsync(ContextGuid, entities, new List<ReceptionReportBusiness>(), tranName, token).ConfigureAwait(false)
                        : null;
               }
               catch (OperationCanceledException e)
               {
                  throw;
               }
               catch (Exception e)
               {
                  // Database errors with these two messages are reported to callers as plain
                  // cancellation, so they are not logged as failures.
                  if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                     throw new OperationCanceledException();
                  // Any other error is logged and then rethrown with its original stack.
                  PacketParser.Entities.WebErrorLog.Instance.StartLog(e);
                  throw;
               }
            }
            finally
            {
               // A context tied to a named transaction stays open here, because the caller still
               // owns it.
               if (string.IsNullOrEmpty(tranName))
                  await ctx.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
            }
         }
      }
    }
}
