using EntityCache.Business.Accounting;
using PacketParser.Assistance;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class SanadBusiness
    {
        /// <summary>
        /// One lock per voucher number (SaveAsync of SanadBusiness.Save.cs), so two saves of the same
        /// number run one after the other.
        /// </summary>
        private static readonly BaseLocks _sanadNoSemaphores = new BaseLocks(60);

        /// <summary>
        /// A new voucher (no stored number to replace).
        /// </summary>
        public SanadBusiness(string contextGuid) : this(contextGuid, 0)
        {
        }

        /// <summary>
        /// The voucher amount: the debit total, which equals the credit total once balanced.
        /// </summary>
        public decimal Sum => Debit;

        public void SetSanadNo(int sanadNo)
        {
            SanadNo = sanadNo;
        }

        /// <summary>
        /// The next free voucher number of the company, from the voucher repository.
        /// </summary>
        public static Task<int> NextIdAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.NextIdAsync(token, tranName);
        }

        /// <summary>
        /// A new, unsaved voucher of the given type dated now, by the current cashier, with the
        /// next free number.
        /// </summary>
        public static async Task<SanadBusiness> GenerateNewWithDefaultsAsync(string contextGuid, string description = "", CancellationToken token = default, string tran = "", SanadType tempType = SanadType.Movaghat)
        {
            var sanad = new SanadBusiness(contextGuid, 0)
            {
                Guid = Guid.NewGuid(),
                DateM = DateTime.Now,
                Description = description,
                SanadType = tempType,
                UserGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
            };
            sanad.SanadNo = await NextIdAsync(contextGuid, token, tran).ConfigureAwait(false);
            return sanad;
        }
    }
}
