/*
 * Recreates the person window's save order: a detail-account group, a person group using it, then
 * a new person whose account is fetched and edited before the person is first saved. Both records
 * are read back from the store.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// The person window (frmCustomerNewMaster) saves a new person: it fills a new CusBusiness and
    /// the account GetTafsilAsync gives before the person was ever saved, then SaveAsync.
    /// </summary>
    public class CustomerSaveTests
    {
        [Fact]
        public async Task ANewPersonIsSavedWithTheAccountItsWindowFilledIn()
        {
            var cache = await LocalStore.OpenAsync();
            var tafsilGroup = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 1, CodeMax = 999, Status = true };
            Assert.False((await tafsilGroup.SaveAsync(EnSystem.Global, false, new List<Guid>())).HasError);
            var group = new CusGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "مشتریان", Status = true, TafsilGroupGuid = tafsilGroup.Guid };
            Assert.False((await group.SaveAsync(EnSystem.Accounting, false, 0)).HasError);

            var person = new CusBusiness(cache.ContextGuid) { Name = "علی", Family = "رضایی", GroupGuid = group.Guid };
            // The code is set before GetTafsilAsync, and the stored account later shows 12, so the
            // account takes its code from the person.
            await person.SetCodeAsync(EnSystem.Accounting, 12);
            // The person has not been saved yet. The description set on the returned account has
            // to reach the stored record, so the save writes the account GetTafsilAsync handed
            // out.
            var tafsil = await person.GetTafsilAsync(EnSystem.Accounting);
            tafsil.Description = "خریدار عمده";
            // The person's detail-account group is copied from its person group, as the window
            // fills it in.
            person.TafsilGroupGuid = group.TafsilGroupGuid;
            // The person is saved with an empty list of account numbers.
            var saved = await person.SaveAsync(EnSystem.Accounting, new List<TafsilNumberBusiness>());

            Assert.False(saved.HasError, saved.GetErrorMessage());
            // The account is read with the person's Guid, so the account and the person share one
            // Guid.
            var read = await TafsilBusiness.GetFromDatabaseAsync(cache.ContextGuid, EnSystem.Accounting, person.Guid, "", default);
            // The stored name joins Name and Family with a space, and the code comes back as a
            // long.
            Assert.Equal(("علی رضایی", 12L, tafsilGroup.Guid, "خریدار عمده"), (read.Name, read.Code, read.TafsilGroupGuid, read.Description));
            Assert.Equal(person.Guid, (await CusBusiness.GetFromDatabaseAsync(cache.ContextGuid, person.Guid)).Guid);
        }
    }
}
