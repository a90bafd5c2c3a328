using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class SanadBusiness
    {
        /// <summary>
        /// Shared by all vouchers: sorting and status changes of vouchers run one at a time.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Detaches the row's handlers from this voucher and disposes it.
        /// </summary>
        private void DisposeDet(Sanad_DetBusiness det, EnSystem system)
        {
            if (det == null)
                return;
            det.OnSumChanged -= Det_OnSumChanged;
            det.OnDispose -= Det_OnDispose;
            det.OnOrdinalChanged -= Det_OnOrdinalChanged;
            det.Dispose(system);
        }

        /// <summary>
        /// Appends the rows of another voucher (an automatic voucher of another document) after
        /// the rows of this one, so the two are checked and compared as one voucher.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> JoinAsync(SanadBusiness sanad, EnSystem system, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (sanad?.ListSanad_Det?.Any() != true)
                    return ret;
                await AddRangeToListSanadAsync(sanad.ListSanad_Det.ToList(), system, true, token);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #region IChangeIntegrity
        /// <summary>
        /// A voucher is its own voucher.
        /// </summary>
        public Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            return Task.FromResult(this);
        }

        /// <summary>
        /// A voucher moves no stock, so it has no product changes.
        /// </summary>
        public Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction)
        {
            return Task.FromResult(new List<ProductsChanges>());
        }

        /// <summary>
        /// The account changes between the stored voucher (or the automatic vouchers it replaces)
        /// and this one.
        /// </summary>
        public async Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            var oldSanad = await GetOldSanadAsync(token, tranName, system, autoSanadItemsForSave);
            return CalcChanges.ComputeHesabChange(oldSanad, this, isDeleteAction, autoSanadItemsForSave);
        }

        public async Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return MoeinChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave));
        }

        public async Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return TafsilChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave));
        }
        #endregion
    }
}
