/*
 * Saves a detail-account group linked to one Moein Guid and a payer in that group, then expects an
 * unsaved cheque view holding only the payer to resolve that Moein.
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
    /// A received cheque's debit account is the Moein of its payer's detail-account group; the
    /// cheque loaders read it right after setting PardazandeTafsilGuid.
    /// </summary>
    public class ChequePayerAccountTests
    {
        [Fact]
        public async Task TheMoeinIsFoundRightAfterThePayerIsSet()
        {
            var cache = await LocalStore.OpenAsync();
            var moein = Guid.NewGuid();
            var group = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 1, CodeMax = 999, Status = true };
            // The list in the third argument links the group to moein. That Guid is fresh and no
            // Moein account is saved under it, so the lookup has to go through the group.
            var saved = await group.SaveAsync(EnSystem.Global, false, new List<Guid> { moein });
            Assert.False(saved.HasError, saved.GetErrorMessage());
            // Code 5 lies inside the group's 1 to 999 range, and the payer points to the group by
            // TafsilGroupGuid.
            var payer = new TafsilBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "علی", Code = 5, TafsilGroupGuid = group.Guid, Status = true };
            saved = await payer.SaveAsync(EnSystem.Acc, send2CssServer: false);
            Assert.False(saved.HasError, saved.GetErrorMessage());

            // The cheque is never saved. Setting PardazandeTafsilGuid is the only step before the
            // lookup, as in the cheque loaders.
            var cheque = new ViewCheckMBusiness(cache.ContextGuid) { PardazandeTafsilGuid = payer.Guid };

            Assert.Equal(moein, await cheque.GetPardazandeMoeinGuid(EnSystem.Acc));
        }
    }
}
