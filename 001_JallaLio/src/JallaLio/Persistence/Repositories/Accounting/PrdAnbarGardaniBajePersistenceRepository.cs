/*
 * Builds stocktaking (count) sheets and reports for the accounting system on an Acc_ModelContext.
 * The detailed GetAllAsync merges a count's saved detail rows with generated rows for every other
 * product, taken from the product, depot and product-depot amount lists. The filtered GetAllAsync
 * and GetReportAsync read count headers into report objects. Every method gets its context from
 * the shared holder and disposes it only when no transaction name was passed. Every method also
 * maps two known driver messages to cancellation and logs other errors before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Filters;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using AnbarGardaniFilter = PacketParser.Filters.AnbarGardaniFilter;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdAnbarGardaniBajePersistenceRepository : PrdAnbarGardaniPersistenceRepositoryBase
    {
        /// <summary>
        /// The detail repository and its serial repository are built on the same context holder, so
        /// they share this repository's transaction handling.
        /// </summary>
        public PrdAnbarGardaniBajePersistenceRepository(ContextHolder db) : base(db, new PrdAnbarGardaniDetBajePersistenceRepository(db, new PrdSerialPersistanceRepository(db)))
        {
        }
        // The closing-count records come from the same stored procedure for both systems.
        public override Task<List<PacketParser.Records.AnbarGardani.AnbarGardaniEkhtetamRecord>> GetAllEkhtetamRecordsAsync(CancellationToken token, string tranName) =>
            new PrdAnbarGardaniAccountingPersistenceRepository(dbContext).GetAllEkhtetamRecordsAsync(token, tranName);

        /// <summary>
        /// The saved detail rows are read from master.ListAnbarGardaniDet after the detail
        /// repository call, so master must not be null.
        /// </summary>
        public override async Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master, AnbarGardaniFilter filter, CancellationToken token, string tranName)
        {
            // The using declaration ends the monitor when the method returns or throws.
            using var monitor = new JaegerMonitor("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\Accounting\\PrdAnbarGardaniBajePersistenceRepository.cs", 60000);
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<PrdAnbarGardaniDetBusiness> list = [];

                var prdFilter = new ProductCompactFilter { LoadJustParents = false };
                var prdGrpFilter = new ProductGroupFilter
                {
                    System = EnSystem.Accounting,
                    LoadJustParents = false,
                    TypeList = [EnProductType.Product]
                };

                // Each lookup list is loaded in full, so the rows below are built by in-memory
                // joins rather than by the database.
                var prds = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, prdFilter, token,
                    tranName).ConfigureAwait(false);
                var depots = await DepotBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, true, tranName, token)
                    .ConfigureAwait(false);
                var grps = await PrdGroupBusiness.GetAllAsync(ContextGuid, prdGrpFilter, token, tranName).ConfigureAwait(false);
                var anbarRelations = await PrdAnbarRelationBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, null,
                    null, token, tranName).ConfigureAwait(false);
                await prdAnbarGardaniDet.GetAllAsync(master, token, tranName).ConfigureAwait(false);

                // A product with any saved row is left out for every depot. If product P was saved
                // for depot A only, no row is generated for P in depot B either.
                var guids = master.ListAnbarGardaniDet.Select(s => s.PrdGuid);
                if (guids.Any())
                {
                    prds = prds.Where(w => !guids.Contains(w.Guid));
                }

                // With a depot filter each product gets a single row. If the Guid matches no
                // loaded depot, the rows keep the filter Guid and an empty depot name.
                if (filter?.DepotGuid != null)
                {
                    var dpt = depots.FirstOrDefault(w => w.Guid == filter.DepotGuid.Value);
                    // Each amount lookup scans anbarRelations in a linear search, and a missing
                    // product-depot pair gives zero. Status false marks the row as not yet
                    // counted.
                    list.AddRange(prds.Select(p => new PrdAnbarGardaniDetBusiness(ContextGuid)
                    {
                        Amount = anbarRelations.FirstOrDefault(w => w.PrdGuid == p.Guid && w.AnbarGuid == filter.DepotGuid.Value)?.Amount ?? decimal.Zero,
                        MasterGuid = master?.Guid ?? Guid.Empty,
                        PrdCode = p.IdProduct,
                        PrdDepotName = dpt?.Name ?? "",
                        DptGuid = filter.DepotGuid.Value,
                        PrdGuid = p.Guid,
                        PrdVahedName = p.VahedName,
                        PrdName = p.Name,
                        PrdGroupName = p.GroupName,
                        Status = false
                    }).ToList());
                }
                else
                {
                    // Without a depot filter every remaining product is paired with every loaded
                    // depot. For example, 3 products and 2 depots give 6 rows, each with its own
                    // amount lookup.
                    list.AddRange(prds.SelectMany(p => depots.Select(d => new PrdAnbarGardaniDetBusiness(ContextGuid)
                        {
                            Amount = anbarRelations.FirstOrDefault(w => w.PrdGuid == p.Guid && w.AnbarGuid == d.Guid)?.Amount ?? decimal.Zero,
                            MasterGuid = master?.Guid ?? Guid.Empty,
                            PrdCode = p.IdProduct,
                            PrdDepotName = d.Name,
                            DptGuid = d.Guid,
                            PrdGuid = p.Guid,
                            PrdVahedName = p.VahedName,
                            PrdName = p.Name,
                            PrdGroupName = p.GroupName,
                            Status = false
                        })
                    ).ToList());
                }

                // Saved rows go ahead of the generated ones, so callers see already-entered counts
                // first.
                if (master.ListAnbarGardaniDet.Any())
                {
                    list.InsertRange(0, master.ListAnbarGardaniDet);
                }

                return list;
            }
            catch (OperationCanceledException)
            {
                // A cancellation is passed on unchanged and is neither logged nor wrapped.
                throw;
            }
            catch (Exception ex)
            {
                // These two messages are treated as cancellation, so a closed connection during a
                // cancelled request is reported as a cancel rather than logged as an error.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            finally
            {
                // With a transaction name the context belongs to the caller's transaction and must
                // stay open. Only a context opened for this call is disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\Accounting\\PrdAnbarGardaniBajePersistenceRepository.cs").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Builds the count-header report list in one database query. The filter must not be null
        /// because its fields are read directly.
        /// </summary>
        public override async Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(AnbarGardaniFilter filter, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                IQueryable<PrdAnbarGardani> exp = context.PrdAnbarGardani;
                if (!string.IsNullOrEmpty(filter.Description))
                {
                    // The description is split on whitespace and punctuation. Each non-empty word
                    // adds its own condition, and these conditions combine with AND.
                    var msg = filter.Description.FixString().SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    foreach (var word in msg)
                    {
                        if (!string.IsNullOrEmpty(word))
                        {
                            int iWord = word.ParseToInt();
                            // A row passes a word if its description contains the word or its
                            // number equals the word's ParseToInt value. Because foreach gives
                            // each iteration a fresh variable, each lambda keeps its own word.
                            exp = exp?.Where(p => p.Description.Contains(word) || p.Number == iWord);
                        }
                    }
                }

                // Both date bounds are inclusive, and either one can be given alone.
                if (filter.DateFrom != null)
                {
                    exp = exp?.Where(q => q.DateM >= filter.DateFrom);
                }
                if (filter.DateTo != null)
                {
                    exp = exp?.Where(q => q.DateM <= filter.DateTo);
                }
                if (filter.Type != null)
                {
                    exp = exp?.Where(q => q.Type == filter.Type);
                }
                // Results come back in ascending DateM order.
                exp = exp?.OrderBy(x => x.DateM);

                // The projection runs in the database, so UserName is read through the cashier
                // navigation within the same query.
                var max = exp?.Select(q => new PrdAnbarGardaniReportBusiness
                {
                    DateM = q.DateM,
                    Description = q.Description,
                    EzafeSum = q.EzafeSum,
                    Guid = q.Guid,
                    KasrSum = q.KasrSum,
                    Number = q.Number,
                    SanadNo = q.SanadNo,
                    ServerStatus = q.ServerStatus,
                    UserName = q.CashierItem.Name,
                    StatusId = q.StatusId,
                    Type = q.Type
                });

                // A cancellation requested before the query runs gives null rather than an
                // exception, so callers must handle a null list. Once the query has started,
                // ToListAsync gets the token and throws on cancellation.
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                var lst = await max.ToListAsync(token).ConfigureAwait(false);
                return lst;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Uses the same message-to-cancellation mapping as the detailed GetAllAsync.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            finally
            {
                // Only a context opened for this call is disposed.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\Accounting\\PrdAnbarGardaniBajePersistenceRepository.cs").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Reads one count header by its key and returns null when no row has that Guid.
        /// </summary>
        public override async Task<PrdAnbarGardaniReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // FindAsync first checks entities the context already tracks, then queries by
                // primary key.
                var main = await context.PrdAnbarGardani.FindAsync(guid).ConfigureAwait(false);
                if (main == null)
                {
                    return null;
                }

                // FindAsync does not load navigation properties itself. CashierItem may therefore
                // be null here, and UserName then falls back to an empty string.
                var res = new PrdAnbarGardaniReportBusiness
                {
                    DateM = main.DateM,
                    Description = main.Description,
                    EzafeSum = main.EzafeSum,
                    Guid = main.Guid,
                    KasrSum = main.KasrSum,
                    Number = main.Number,
                    SanadNo = main.SanadNo,
                    ServerStatus = main.ServerStatus,
                    UserName = main.CashierItem?.Name ?? "",
                    StatusId = main.StatusId,
                    Type = main.Type
                };

                return res;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Applies the same cancellation mapping and logging as the list methods.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            finally
            {
                // Only a context opened for this call is disposed.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync("GetReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\Accounting\\PrdAnbarGardaniBajePersistenceRepository.cs").ConfigureAwait(false);
                }
            }
        }
    }
}
