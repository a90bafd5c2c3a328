/*
 * Tests two parts of voucher handling. The first builds an old and a new voucher, each with one
 * line on the same Moein and no tafsil, and checks that CalcChanges.ComputeHesabChange nets them
 * to one change of the difference. The second signs in a cashier whose user holds only the
 * self-only edit right. It validates an edited voucher against its saved copy: the cashier's own
 * voucher passes, and another cashier's is refused. StoredVouchers, a DispatchProxy over the
 * cache's voucher repository, serves the saved copies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class VoucherAccountChangeTests
    {
        [Fact]
        public async Task ResavedLineWithoutTafsilNetsToOneEntryPerMoein()
        {
            var cache = await LocalStore.OpenAsync();
            var asGuid = Guid.NewGuid();
            var moein = Guid.NewGuid();

            // Builds a voucher with a single line on the shared Moein and the given debit, with no
            // tafsil set.
            async Task<SanadBusiness> VoucherAsync(decimal debit)
            {
                var sanad = new SanadBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() };
                var line = await sanad.AddToListSanadAsync(asGuid, Document.Sanad, EnSystem.Accounting);
                await line.SetMoeinGuidAsync(moein);
                line.Debit = debit;
                return sanad;
            }

            // The old voucher debits 500 and the new one 700 on the same Moein, so the net change
            // is 700 − 500 = 200 on debit and 0 on credit.
            var changes = CalcChanges.ComputeHesabChange(await VoucherAsync(500), await VoucherAsync(700), false,
                Tuple.Create(Document.Sanad, asGuid));

            var change = Assert.Single(changes);
            Assert.Equal(moein, change.MoeinGuid);
            // No tafsil was set on either line, so the change carries Guid.Empty.
            Assert.Equal(Guid.Empty, change.TafsilGuid);
            Assert.Equal(200, change.Debit);
            Assert.Equal(0, change.Credit);
        }

        /// <summary>
        /// A user who holds only the self-only edit right (ManualSanad_Update_Self, not
        /// ManualSanad_Update) edits a saved manual voucher: their own voucher passes validation,
        /// as SanadBusiness.CanUpdateAsync allows; a voucher issued by another cashier is refused.
        /// </summary>
        [Fact]
        public async Task SelfOnlyEditRightEditsOwnVoucherButNotAnotherCashiers()
        {
            var cache = await LocalStore.OpenAsync();
            var user = new UserAccBusiness(cache.ContextGuid) { Name = "test" };
            // The general edit right is off and only the self-only right is on, so any edit is
            // judged by who issued the voucher.
            user.UserAccess.ManualSanad.ManualSanad_Update = false;
            user.UserAccess.ManualSanad.ManualSanad_Update_Self = true;
            await cache.CacheRepository.IUserAcc.SaveAsync(user, 0, default, "test");
            var cashier = new CashierBusiness(cache.ContextGuid) { Name = "test", UserName = "test", UserGuid = user.Guid };
            // Both cashiers point at the same user; the vouchers below set UserGuid to a cashier's
            // guid, so the check tells the two cases apart by cashier.
            var otherCashier = new CashierBusiness(cache.ContextGuid) { Name = "other", UserName = "other", UserGuid = user.Guid };
            await cache.CacheRepository.ICashier.SaveAsync(cashier, 0, default, "test");
            await cache.CacheRepository.ICashier.SaveAsync(otherCashier, 0, default, "test");
            // The signed-in cashier is the one whose own vouchers should be editable.
            await CashierBusiness.SetCurrentCashierAsync(cache.ContextGuid, cashier.Guid);
            var saved = new Dictionary<Guid, SanadBusiness>();
            // The repository is swapped so that GetFromDbAsync finds the saved copies put in the
            // dictionary below.
            cache.CacheRepository.ISanad = StoredVouchers.Over(cache.CacheRepository.ISanad, saved);
            var debitMoein = Guid.NewGuid();
            var creditMoein = Guid.NewGuid();

            // Builds a balanced voucher, 1000 debit against 1000 credit on two Moeins with
            // descriptions filled in. The own-voucher case passing shows it is otherwise valid.
            async Task<SanadBusiness> VoucherAsync(Guid guid, Guid issuer)
            {
                var sanad = new SanadBusiness(cache.ContextGuid) { Guid = guid, DateM = new DateTime(2025, 1, 1), Description = "test", UserGuid = issuer };
                var debit = await sanad.AddToListSanadAsync(guid, Document.Sanad, EnSystem.Accounting);
                await debit.SetMoeinGuidAsync(debitMoein);
                debit.RowDesc = "test";
                debit.Debit = 1000;
                var credit = await sanad.AddToListSanadAsync(guid, Document.Sanad, EnSystem.Accounting);
                await credit.SetMoeinGuidAsync(creditMoein);
                credit.RowDesc = "test";
                credit.Credit = 1000;
                return sanad;
            }

            async Task<IEnumerable<string>> EditErrorsAsync(Guid issuer)
            {
                // A fresh guid per call keeps the two cases from sharing a saved voucher.
                var guid = Guid.NewGuid();
                // The stored copy goes in under the guid; a second voucher built with the same
                // guid is then validated as an edit of it.
                saved[guid] = await VoucherAsync(guid, issuer);
                var res = await (await VoucherAsync(guid, issuer)).CheckValidationAsync(EnSystem.Accounting, false, "", false, default);
                return res.ErrorList;
            }

            Assert.Empty(await EditErrorsAsync(cashier.Guid));
            // Another cashier's voucher yields exactly one error, the refusal to edit a voucher
            // issued by another user.
            Assert.Equal(new[] { "شما دسترسی اصلاح سند ثبت شده توسط سایر کاربران را ندارید" }, await EditErrorsAsync(otherCashier.Guid));
        }

        /// <summary>
        /// The voucher table of the database, which GetFromDbAsync reads to find the saved
        /// version of a voucher (the local store answers it with null): it gives back the
        /// vouchers it is given and hands every other call to the local store.
        /// </summary>
        private class StoredVouchers : DispatchProxy
        {
            /// <summary>
            /// The wrapped repository that receives every call not answered from the dictionary.
            /// </summary>
            private ISanadRepository _local;
            /// <summary>
            /// Saved vouchers by guid, shared with the test, which fills it after the proxy is
            /// built.
            /// </summary>
            private Dictionary<Guid, SanadBusiness> _saved;

            /// <summary>
            /// Create returns the proxy typed as the interface; casting through object reaches the
            /// proxy's fields so they can be set before use.
            /// </summary>
            public static ISanadRepository Over(ISanadRepository local, Dictionary<Guid, SanadBusiness> saved)
            {
                var repository = Create<ISanadRepository, StoredVouchers>();
                var proxy = (StoredVouchers)(object)repository;
                proxy._local = local;
                proxy._saved = saved;
                return repository;
            }

            /// <summary>
            /// A GetFromDbAsync call with four arguments is answered from the dictionary by its
            /// first argument. GetValueOrDefault gives null for an unknown guid, matching the local
            /// store's answer. Every other call is reflected onto the local repository.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
                => method.Name == nameof(ISanadRepository.GetFromDbAsync) && args.Length == 4
                    ? Task.FromResult(_saved.GetValueOrDefault((Guid)args[0]))
                    : method.Invoke(_local, args);
        }
    }
}
