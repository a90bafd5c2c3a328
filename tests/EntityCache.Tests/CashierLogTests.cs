/*
 * Logs a cheque operation through the background logger and polls the log list filtered by the
 * cheque's Guid until the entry shows up.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.Entities;
using PacketParser.Filters;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// Saving a cheque operation logs it the way ChequeMOperationBusiness does: through
    /// CashiersLogBusiness.Logger, which runs in the background.
    /// </summary>
    public class CashierLogTests
    {
        [Fact]
        public async Task AChequeOperationIsLoggedAtOnce()
        {
            var cache = await LocalStore.OpenAsync();
            var operation = new ChequeMOperationBusiness(cache.ContextGuid) { GuidCheque = Guid.NewGuid(), CashierGuid = Guid.NewGuid(), DateM = DateTime.Now };

            // Logger returns before the entry is written, so the test cannot read the log right
            // after this call.
            CashiersLogBusiness.Logger(cache.ContextGuid, EnSystem.Accounting, false, EnLog.ChequeMOperation, ENAction.Add, operation,
                description: "وصول چک", sanadGuid: operation.GuidCheque, token: new CancellationToken());

            List<CashiersLogBusiness> logs = null;
            // logs starts as null, so the loop always runs at least once. It makes up to 100 reads
            // 100 ms apart, about ten seconds, and stops as soon as exactly one entry matches.
            for (var i = 0; i < 100 && logs?.Count != 1; i++)
            {
                await Task.Delay(100);
                logs = await CashiersLogBusiness.GetAllAsync(cache.ContextGuid, new CashierLogFilter { SanadGuid = operation.GuidCheque });
            }
            // If no entry appeared in time, logs is still null or not a single entry and this
            // assertion fails. The title must be the description given to Logger.
            Assert.Equal("وصول چک", Assert.Single(logs).Title);
        }
    }
}
