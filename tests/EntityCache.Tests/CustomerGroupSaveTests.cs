/*
 * Saves the default persons-and-company detail-account group, then saves a person group that names
 * none with auto-fix on, and expects the default to be filled in.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// A person group saved with auto-fix on (as a transfer does) takes the persons-and-company
    /// detail-account group when it names none.
    /// </summary>
    public class CustomerGroupSaveTests
    {
        [Fact]
        public async Task AGroupWithoutTafsilGroupIsSavedUnderTheDefaultOneWhenAutoFixIsOn()
        {
            var cache = await LocalStore.OpenAsync();
            // The group is saved under the fixed Guid
            // ParentDefaults.TafsilLevelGuids.PersonsAndCompany, so the default exists in the
            // store before the person group needs it.
            var tafsilGroup = new TafsilGroupBusiness(cache.ContextGuid) { Guid = ParentDefaults.TafsilLevelGuids.PersonsAndCompany, Name = "اشخاص و شرکتها", CodeMin = 1, CodeMax = 999, Status = true };
            Assert.False((await tafsilGroup.SaveAsync(EnSystem.Global, false, new List<Guid>())).HasError);
            var group = new CusGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "مشتریان", Status = true };

            // The final argument is 1 here. The other person-group saves pass 0 and name their
            // detail-account group themselves.
            var saved = await group.SaveAsync(EnSystem.Accounting, false, 1);

            Assert.False(saved.HasError, saved.GetErrorMessage());
            // The saved object itself now carries the default group's Guid.
            Assert.Equal(tafsilGroup.Guid, group.TafsilGroupGuid);
        }
    }
}
