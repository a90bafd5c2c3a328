/*
 * Picks the next Id2 for orders of a given document type and optional status. When a status report
 * with a positive Id2From is found, the lowest unused number in its range is chosen. Otherwise, or
 * when that yields zero, the highest existing Id2 plus one is used. Database errors are either
 * logged or turned into cancellations, and the context is disposed only when no transaction name
 * is given.
 */
using JallaLio.Model;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, IEditableDelivery
    {


        public virtual async Task<int> NextId2Async(Document factorType, bool? status,
                                                    string tranName, int? statusId, CancellationToken token)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();
            int ret = 0;

            try {
                // A null statusId compares false here, so only a positive id reaches the report
                // lookup.
                if (statusId > 0) {
                    var sanadStatusReport = await dbContext.SanadStatusReport.FindAsync(statusId.Value)
                                                           .ConfigureAwait(false);
                    if (sanadStatusReport?.Id2From > 0) {
                        // All matching Id2 values are loaded into memory so the range scan below
                        // needs no further queries.
                        var res = await dbContext.Order.Where(x => (int)x.FactorType == (int)factorType &&
                                                                   (status == null || x.Status == status.Value)).
                                                        Select(q => q.Id2).
                                                        ToListAsync(token).
                                                        ConfigureAwait(false);

                        // Id2To itself is excluded; for example, range 100 to 105 with 100, 101
                        // and 103 used gives 102.
                        for (long i = sanadStatusReport.Id2From.Value; i < sanadStatusReport.Id2To.Value; i++) {
                            if (!res.Contains((int)i)) {
                                ret = (int)i;
                                break;
                            }
                        }

                        // When every number in the range is taken, the highest used Id2 plus one is
                        // returned.
                        if (ret == 0)
                            ret = res.Count > 0 ? (int)res.Max() + 1 : (int)sanadStatusReport.Id2From;
                    }
                }

                // Reached when there is no usable report range; with no matching orders this
                // yields 1.
                if (ret == 0) {
                    var p = await dbContext.Order.
                                            Where(x => (int)x.FactorType == (int)factorType && (status == null || x.Status == status.Value)).
                                            OrderByDescending(x => x.Id2).
                                            Take(1).
                                            SingleOrDefaultAsync(token).ConfigureAwait(false);

                    ret = (p?.Id2 ?? 0) + 1;
                }
            } catch (ThreadAbortException) {
                throw;
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception e) {
                // These two messages are mapped to OperationCanceledException so callers see them
                // as cancellations rather than logged errors.
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed.")) {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(e, "");
                throw;
            }
            finally {
                // When tranName is non-empty the context is left open.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync("NextId2Async").ConfigureAwait(false);
            }
            return ret;
        }
    }
}
