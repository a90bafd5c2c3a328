using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using Xunit;

namespace EntityCache.Tests
{
    public class NewsSaveTests
    {
        /// <summary>
        /// Saving a range of news items holds the news lock once; each item's save runs inside
        /// it instead of waiting for it again.
        /// </summary>
        [Fact]
        public async Task SaveRangeSavesWithoutWaitingOnItsOwnLock()
        {
            var cache = await LocalStore.OpenAsync();
            var news = new NewsBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() };
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));

            var ret = await NewsBusiness.SaveRangeAsync(cts.Token, new[] { news });

            Assert.False(ret.HasError, ret.ToString());
        }
    }
}
