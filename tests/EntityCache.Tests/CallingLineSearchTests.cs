/*
 * Creates two caller-ID lines through GetAsync and then filters the list once by text and once by
 * an inactive status.
 */
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Crm;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The caller-ID line list is searched by its text and by status.
    /// </summary>
    public class CallingLineSearchTests
    {
        [Fact]
        public async Task SearchKeepsOnlyTheLinesMatchingTheTextAndStatus()
        {
            var cache = await LocalStore.OpenAsync();
            var reception = await CallingLineBusiness.GetAsync(cache.ContextGuid, "RECEPTION", 1, 1);
            var office = await CallingLineBusiness.GetAsync(cache.ContextGuid, "OFFICE", 1, 2);

            // A null status leaves only the text "OFFICE" to narrow the list, so the reception
            // line must drop out.
            var byText = await CallingLineBusiness.GetAllAsync(cache.ContextGuid, "OFFICE", default, null);
            // Neither line from GetAsync is stored as inactive, so an empty text with status false
            // must give an empty list.
            var inactive = await CallingLineBusiness.GetAllAsync(cache.ContextGuid, "", default, false);

            Assert.Equal(new[] { office.Guid }, byText.Select(p => p.Guid));
            Assert.Empty(inactive);
        }
    }
}
