/*
 * Sums the Account values of every Tafsil row whose HType matches the given type, using a context
 * fetched for an optional transaction name. Any failure is logged and reported as zero. The
 * context is disposed afterwards only when no transaction name was given.
 */
using JallaLio.Entities;
using JallaLio.Model;
using System;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using System.Linq;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core;

#pragma warning disable CA1416

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal partial class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        async Task<decimal> ITafsilRepository.TotalAccountAsync(HesabType type, string tranName = null)
        {
            Acc_ModelContext context = (Acc_ModelContext)(await eot.GetContextAsync(tranName));

            using (JaegerMonitor jaeger = new("TotalAccountAsync"))
            {
                try
                {
                    decimal Sum = context.Tafsil.Where(p => p.HType == type)?.Sum(q => q.Account) ?? 0;
                    return Sum;
                }
                catch (Exception exception)
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(exception);
                    // A failed query therefore looks the same to callers as a real total of zero.
                    return default;
                }
                finally
                {
                    // A context fetched for a named transaction is left open here, so it can keep
                    // serving that transaction after this call.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync();
                }
            }
        }
    }
}
#pragma warning restore CA1416
