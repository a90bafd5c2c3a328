/*
 * Saves a chain of four ticket sections, each the parent of the next. It checks that reading them
 * with full names gives the deepest section the path A / B / C / D.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Tickets;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// A ticket section read with full names carries the names of all its ancestors, root first.
    /// </summary>
    public class TicketPartFullNameTests
    {
        [Fact]
        public async Task ASectionFourLevelsDeepNamesEveryAncestor()
        {
            var cache = await LocalStore.OpenAsync();
            var target = Guid.NewGuid();
            // A null parent makes the first section the root.
            Guid? parent = null;
            foreach (var name in new[] { "A", "B", "C", "D" })
            {
                var part = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = name, ParentGuid = parent, TargetGuid = target };
                var ret = await part.SaveAsync(EnSystem.Accounting, 1, false);
                Assert.False(ret.HasError, ret.ToString());
                // The section just saved becomes the parent of the next one.
                parent = part.Guid;
            }

            // true asks for full names.
            var parts = await TicketPartBusiness.GetAllAsync(cache.ContextGuid, true);

            Assert.Equal("A / B / C / D", parts.Single(q => q.Name == "D").FullName);
        }
    }
}
