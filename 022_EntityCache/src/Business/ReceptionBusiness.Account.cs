using EntityCache.Mapping.BusinessMappers;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness
    {
        /// <summary>
        /// The payer's balance before this receipt, read once from the vouchers and then kept.
        /// </summary>
        public async Task<decimal> GetBeforeAccountAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            if (_beforeAccount == null)
                await UpdateBeforeAccountAsync(system, token, tranName);
            return _beforeAccount ?? decimal.Zero;
        }

        /// <summary>
        /// The payer's balance after this receipt: the receipt credits the payer by its Sum.
        /// </summary>
        public async Task<decimal> GetAfterAccountAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            await GetBeforeAccountAsync(system, token, tranName);
            return _afterAccount;
        }

        /// <summary>
        /// Reads the payer's balance up to this receipt again, and the balance after it.
        /// </summary>
        public async Task UpdateBeforeAccountAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            _beforeAccount = TafsilGuid == Guid.Empty
                ? decimal.Zero
                : await ClsCache.GetCache(ContextGuid).CacheRepository.ISanad.GetBeforeAccountAsync(TafsilGuid, Guid, Document.Reception, token, tranName);
            _afterAccount = _beforeAccount.Value - Sum;
        }

        public async Task<EntityCache.Interfaces.IBaseKhazane> MapAsync(string contextGuid, EntityCache.Interfaces.IBaseKhazane source, EntityCache.Interfaces.IBaseKhazane destination, CancellationToken token)
        {
            // Both arguments must be receipts; any other IBaseKhazane makes the cast throw.
            return await ReceptionMapper.Instance.MapAsync(contextGuid, (ReceptionBusiness)source, (ReceptionBusiness)destination, "", token);
        }
    }
}
