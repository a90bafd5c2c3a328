/*
 * Saves a detail-account group, a person group, a person and a card owned by that person, then
 * searches persons by the card's number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The person search finds a person by the number of a card that belongs to them.
    /// </summary>
    public class CustomerSearchTests
    {
        [Fact]
        public async Task SearchingACardNumberFindsItsPerson()
        {
            var cache = await LocalStore.OpenAsync();
            var tafsilGroup = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 1, CodeMax = 999, Status = true };
            Assert.False((await tafsilGroup.SaveAsync(EnSystem.Global, false, new List<Guid>())).HasError);
            var group = new CusGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "مشتریان", Status = true, TafsilGroupGuid = tafsilGroup.Guid };
            Assert.False((await group.SaveAsync(EnSystem.Accounting, false, 0)).HasError);
            var person = new CusBusiness(cache.ContextGuid) { Name = "علی", Family = "رضایی", GroupGuid = group.Guid, TafsilGroupGuid = tafsilGroup.Guid };
            await person.SetCodeAsync(EnSystem.Accounting, 12);
            Assert.False((await person.SaveAsync(EnSystem.Accounting, new List<TafsilNumberBusiness>())).HasError);
            // CusGuid ties the card to the person, and CardNo is the text searched for below.
            var card = new CusCardBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), CusGuid = person.Guid, CardName = "طلایی", CardNo = "60371234" };
            Assert.False((await card.SaveAsync(EnSystem.Accounting)).HasError);

            // The task is started but not awaited here, so the next line can bound its wait.
            var search = CusCompactBusiness.GetAllAsync(cache.ContextGuid, null, EnSystem.Accounting, "60371234", null, default);

            // WhenAny returns whichever finishes first. If the search takes longer than 30 seconds
            // the delay wins and Assert.Same fails instead of the test hanging.
            Assert.Same(search, await Task.WhenAny(search, Task.Delay(TimeSpan.FromSeconds(30))));
            // The result's value list only has to contain the person, so other matches are
            // allowed.
            Assert.Contains(person.Guid, (await search).value.Select(p => p.Guid));
        }
    }
}
