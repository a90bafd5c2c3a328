/*
 * Computes the next daily factor number for orders dated on or after a given date. It reads the
 * highest DailyFactorNo in that range, uses the configured start index when no order exists or the
 * highest is zero, and otherwise returns the highest plus one. It gets a context through dbContext
 * for the transaction name and disposes that context itself only when no transaction name was
 * given.
 */
#pragma warning disable 1591

namespace JallaLio.Persistence.Repositories
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Threading.Tasks;
    using JallaLio.Entities;
    using JallaLio.Entities.Details;
    using JallaLio.Entities.Setting;
    using JallaLio.Model;
    using JallaLio.Persistence.Base;
    using CacheGalaxy;
    using EntityCache;
    using EntityCache.Business;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Query;
    using Microsoft.Extensions.Logging;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.IClasses;
    using PacketParser.Settings.Accounting;
    using Serilog;
    using Utility;

    using static System.Formats.Asn1.AsnWriter;
    using static System.Net.Mime.MediaTypeNames;
    using JallaLio.Persistence.Repositories;
    using PacketParser.ClientServer;
    using PacketParser.ClientServer.Client;
    using EntityCache.SharedCore.Core.Interfaces;
    using EntityCache.Core.Hub.Client;
    using PacketParser.ClientServer.Client.Structs;
    using EntityCache.Core.Repository;
    using EntityCache.Core;
    using PacketParser.Cache;
    using PacketParser.Entities.Interfaces;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The Order basic SqlServer persistence repository.
    /// </summary>
    [SuppressMessage("", "RCS1046")]
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, IEntityRepository<OrderBusiness, OrderReportBusiness>, IEditableDelivery, IDisposable
    {
        #region Private Methods

        private async Task<short> GetNextDailyFactorNoAsync(System.DateTime dateM, string tranName, CancellationToken token)
        {
            short FishNoStartIdx = 0;
            // When tranName is null or empty, this context is disposed in the finally block; with
            // a named transaction it is left open.
            IBaseModelContext tempDBContext = await dbContext.GetContextAsync(tranName, caller: "GetNextDailyFactorNoAsync");
            Acc_ModelContext tempdbContext = (Acc_ModelContext)tempDBContext;

            using (JaegerMonitor _ = new("GetNextDailyFactorNoAsync"))
            {
                try
                {
                    // Sorting descending and taking one gives the order with the largest
                    // DailyFactorNo, or null when no order is dated on or after dateM.
                    Order iOrder = await tempdbContext.Order?.Where(q => q.Date >= dateM)?.OrderByDescending(x => x.DailyFactorNo)?.Take(1)
                                                        ?.SingleOrDefaultAsync(token);
                    // A missing order or a zero number means numbering has not started in this
                    // range, so the configured start index is tried first.
                    if (iOrder == null || iOrder.DailyFactorNo == 0)
                    {
                        AccGlobalSettings accGS = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                        // The null-conditional chain makes this test false when the settings or
                        // their Factors are null, so a null setting falls through to the increment
                        // below.
                        if (accGS?.Factors?.FishNoStartIndex > 0)
                        {
                            FishNoStartIdx = (short)accGS.Factors.FishNoStartIndex;
                            return FishNoStartIdx;
                        }
                        else
                        {
                            if (iOrder != null)
                                iOrder.DailyFactorNo = 0;
                        }
                    }

                    // If the highest number is 41, this returns 42; with no order and no start
                    // index set, it returns 1.
                    FishNoStartIdx = (short)((iOrder?.DailyFactorNo ?? 0) + 1);
                    return FishNoStartIdx;
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    // The error is logged and rethrown, so the caller still receives the original
                    // exception.
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await tempdbContext.DisposeAsync("GetNextDailyFactorNoAsync");
                    }
                }
            }
        }

        #endregion
    }
}
