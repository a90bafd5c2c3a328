using System;
using System.Text;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Core;
using PacketParser.Entities;

namespace AccountingDal.Tests
{
    /// <summary>
    /// Registers a ClsCache for a fresh context guid the way the program does (ClsCache.GetCacheAsync),
    /// over a repository aggregate whose repositories the test fills in; no SQL Server is on this machine.
    /// </summary>
    internal static class TestCache
    {
        public static async Task<string> CreateAsync(Action<AggregateSqlRepository> fill)
        {
            var contextGuid = Guid.NewGuid().ToString();
            var repository = new AggregateSqlRepository(WebContextHolder.GetWebContextHolder(contextGuid));
            fill(repository);
            await ClsCache.GetCacheAsync(new StringBuilder(), "", 0, ENSource.Test, null, repository, null, null, null);
            return contextGuid;
        }
    }
}
