/*
 * Each test opens a store holding one account group (code 4) and saves general accounts through
 * one fixed save call. The tests check that a repeated code moves to the next free code, that
 * Mahiat is kept, and that turnover bytes survive a read and a second save.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// Saving general (Kol) accounts of one account group in the local store: a repeated code is
    /// moved to the next free code of the group, and the account's nature (Mahiat) and turnover are kept.
    /// </summary>
    public class KolCodeTests
    {
        /// <summary>
        /// Each test calls this helper, so each one works against a group saved moments before, and
        /// a failed group save stops the test here.
        /// </summary>
        private static async Task<(ClsCache cache, Guid group)> OpenWithGroupAsync()
        {
            var cache = await LocalStore.OpenAsync();
            var group = new HesabGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Code = 4, Name = "بدهی های جاری" };
            var res = await group.SaveAsync(EnSystem.Accounting);
            Assert.False(res.HasError, res.GetErrorMessage());
            return (cache, group.Guid);
        }

        /// <summary>
        /// All tests save through these same fixed arguments, so only the account itself differs
        /// between them.
        /// </summary>
        private static Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol) =>
            kol.SaveAsync(EnSystem.Accounting, true, false, 0, CancellationToken.None, Priority.Normal, false);

        [Fact]
        public async Task ARepeatedCodeMovesToTheNextCodeOfTheGroup()
        {
            var (cache, group) = await OpenWithGroupAsync();
            // Both accounts ask for code 4000 in the same group, and the second one saved must
            // give way.
            var first = new KolBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "حساب های پرداختنی", Code = 4000, GroupGuid = group };
            var second = new KolBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "پیش دریافت ها", Code = 4000, GroupGuid = group };

            var r1 = await SaveAsync(first);
            var r2 = await SaveAsync(second);

            Assert.False(r1.HasError, r1.GetErrorMessage());
            Assert.False(r2.HasError, r2.GetErrorMessage());
            // The new code is written back to the object: 4000 is taken, so the second account
            // gets 4001.
            Assert.Equal(4001, second.Code);
            // A lookup by code 4000 still finds the first account, so the first save kept its
            // code.
            Assert.Equal(first.Guid, (await KolBusiness.GetAsync(cache.ContextGuid, 4000)).Guid);
        }

        [Fact]
        public async Task ASavedAccountKeepsItsNature()
        {
            var (cache, group) = await OpenWithGroupAsync();
            var kol = new KolBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "حساب های پرداختنی", Code = 4000, GroupGuid = group, Mahiat = ENMahiat.Bestankar };

            var res = await SaveAsync(kol);

            Assert.False(res.HasError, res.GetErrorMessage());
            // The account is read back by Guid, and Mahiat must still be Bestankar.
            Assert.Equal(ENMahiat.Bestankar, (await KolBusiness.GetAsync(cache.ContextGuid, kol.Guid)).Mahiat);
        }

        [Fact]
        public async Task AnAccountReadAndSavedAgainKeepsItsTurnover()
        {
            var (cache, group) = await OpenWithGroupAsync();
            // The turnover is set as bytes when the account is first saved.
            var kol = new KolBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "حساب های پرداختنی", Code = 4000, GroupGuid = group, GardeshHesab = new byte[] { 1, 2, 3 } };
            Assert.False((await SaveAsync(kol)).HasError);

            // The account is read back by code and only its description changes before the second
            // save.
            var read = await KolBusiness.GetAsync(cache.ContextGuid, 4000);
            read.Description = "بازبینی";
            var res = await SaveAsync(read);

            Assert.False(res.HasError, res.GetErrorMessage());
            // The turnover is read on its own through GetGardeshHesabAsync. After the second save
            // the stored bytes must still be the ones first written.
            Assert.Equal(new byte[] { 1, 2, 3 }, await KolBusiness.GetGardeshHesabAsync(cache.ContextGuid, kol.Guid));
        }
    }
}
