/*
 * Checks that validating a batch of serials reports repeats within the batch itself, with no prior
 * save.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// Checking the serial numbers entered for a product before they are saved.
    /// </summary>
    public class PrdSerialValidationTests
    {
        [Fact]
        public async Task ASerialEnteredTwiceIsReported()
        {
            var cache = await LocalStore.OpenAsync();
            // Two entries share SN-1001 and one is distinct, so the batch holds one repeated
            // entry.
            var serials = new List<PrdSerialBusiness>
            {
                new PrdSerialBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Serial = "SN-1001" },
                new PrdSerialBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Serial = "SN-1001" },
                new PrdSerialBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Serial = "SN-1002" },
            };

            var res = await PrdSerialBusiness.CheckValidationAsync(cache.ContextGuid, serials, EnSystem.Accounting);

            // Exactly one error is expected, the duplicate message carrying the count 1; the
            // distinct serial adds nothing.
            Assert.Equal(new[] { "تعداد 1 عدد از سریال های وارد شده تکراری میباشد" }, res.ErrorList);
        }
    }
}
