using EntityCache.Business.Accounting;
using EntityCache.DescriptionParser;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The IChangeIntegrity and IBaseKhazane members of a payment: its voucher, the account changes
    /// it causes and the payee's balance. A payment is the mirror image of a receipt: the payee is
    /// debited by Sum and each paying line (cash, bank, own cheque, handed-on cheque) is credited.
    /// </summary>
    public partial class PardakhtBusiness
    {
        private List<ProductsChanges> _lstProductsAnbarChanges;
        private decimal? _beforeAccount;
        private decimal _afterAccount;

        Task<bool> EntityCache.Interfaces.IBaseKhazane.CanDeleteAsync(CancellationToken token, string tranName)
            => CanDeleteAsync(token);

        Task<bool> EntityCache.Interfaces.IBaseKhazane.CanUpdateAsync(EnSystem system, CancellationToken token, string tranName)
            => CanUpdateAsync(token, tranName);

        /// <summary>
        /// The payee's balance before this payment, read once from the vouchers and then kept.
        /// </summary>
        public async Task<decimal> GetBeforeAccountAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            if (_beforeAccount == null)
                await UpdateBeforeAccountAsync(system, token, tranName);
            return _beforeAccount ?? decimal.Zero;
        }

        /// <summary>
        /// The payee's balance after this payment: the payment debits the payee by its Sum.
        /// </summary>
        public async Task<decimal> GetAfterAccountAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            await GetBeforeAccountAsync(system, token, tranName);
            return _afterAccount;
        }

        /// <summary>
        /// The balances as stored with the payment, so a loaded payment does not read them again.
        /// </summary>
        public void SetBeforeAccount(decimal value) => _beforeAccount = value;
        public void SetAfterAccount(decimal value) => _afterAccount = value;

        /// <summary>
        /// The name of the party (detail account) the payment is to.
        /// </summary>
        public async Task<string> GetFullNameAsync(EnSystem system, string tranName = "", CancellationToken token = default)
            => (await GetTafsilAsync(system, token, tranName))?.Name ?? "";

        /// <summary>
        /// Reads the payee's balance up to this payment again, and the balance after it.
        /// </summary>
        public async Task UpdateBeforeAccountAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            _beforeAccount = TafsilGuid == Guid.Empty
                ? decimal.Zero
                : await ClsCache.GetCache(ContextGuid).CacheRepository.ISanad.GetBeforeAccountAsync(TafsilGuid, Guid, Document.Pardakht, token, tranName);
            _afterAccount = _beforeAccount.Value + Sum;
        }

        /// <summary>
        /// Builds the payment's voucher: one debit row for the payee carrying Sum, and one credit row
        /// for every cash, bank and cheque line. Bank fees add a debit row on the fee account and a
        /// credit row on the bank, so they leave the payee's row unchanged.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            using var _ = new JaegerMonitor("GenerateSanadAsync");
            try
            {
                // The voucher keeps its number only when the payment is being deleted; it keeps
                // the Guid of the voucher already stored under SanadNo, if there is one.
                var old = await GetOldItemAsync(system, token, tranName) as PardakhtBusiness;
                var oldSanadNumber = ChangeStatus == EntityChangeSt.Deleted ? old?.SanadNo ?? SanadNo : 0;
                var oldGuid = Guid.NewGuid();
                var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                if (sanad != null)
                    oldGuid = sanad.Guid;

                sanad = new SanadBusiness(ContextGuid, oldSanadNumber)
                {
                    Description = await DescriptionParser.KhazaneDescParser.GetPardakhtDescAsync(this, token, tranName),
                    DateM = Date,
                    UserGuid = UserGuid,
                    Guid = oldGuid,
                    SanadType = PacketParser.Entities.SanadType.Pardakht
                };

                async Task AddRowAsync(decimal debit, decimal credit, Guid moeinGuid, Guid? tafsilGuid, string desc,
                    Guid? decimalGuid = null, decimal qt = 0)
                {
                    var det = new Sanad_DetBusiness(ContextGuid, system, Guid, PacketParser.Entities.Document.Pardakht, sanad.NextOrdinal())
                    {
                        Debit = debit,
                        Credit = credit,
                        RowDesc = desc,
                        DecimalGuid = decimalGuid,
                        Guid = Guid.NewGuid(),
                        Qt = qt,
                        MasterGuid = sanad.Guid
                    };
                    await det.SetMoeinGuidAsync(moeinGuid, token, tranName);
                    await det.SetTafsilGuidAsync(tafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(det, system, token);
                }

                // The payee's debit row comes first.
                await AddRowAsync(Sum, 0, MoeinGuid, TafsilGuid, await DescriptionParser.KhazaneDescParser.GetPardakhtDescAsync(this, token, tranName));

                foreach (var naghd in Naghd?.ToList() ?? new List<PardakhtNaghdBusiness>())
                    await AddRowAsync(0, naghd.Price, naghd.MoeinGuid, naghd.TafsilGuid,
                        await DescriptionParser.KhazaneDescParser.GetPardakhtNaghdDescAsync(naghd, this, token, tranName));

                foreach (var bank in Bank?.ToList() ?? new List<PardakhtBankBusiness>())
                {
                    var desc = await DescriptionParser.KhazaneDescParser.GetPardakhtBankDescAsync(bank, this, token, tranName);
                    await AddRowAsync(0, bank.Price, bank.MoeinGuid, bank.TafsilGuid, desc, bank.DecimalGuid);
                    // The bank's fee is paid from the same account: the fee account is debited and
                    // the bank credited once more.
                    if ((bank.WageGuid ?? Guid.Empty) != Guid.Empty && bank.WagePrice != 0)
                    {
                        await AddRowAsync(bank.WagePrice, 0, bank.WageMoeinGuid ?? Guid.Empty, bank.WageTafsilGuid, desc);
                        await AddRowAsync(0, bank.WagePrice, bank.MoeinGuid, bank.TafsilGuid, desc);
                    }
                }

                // The company's own cheques are credited to the cheques-payable account each one names.
                foreach (var checkSh in CheckSh?.ToList() ?? new List<PardakhtCheckShBusiness>())
                    await AddRowAsync(0, checkSh.Price, checkSh.CreditMoeinGuid, checkSh.CreditTafsilGuid,
                        await DescriptionParser.KhazaneDescParser.GetPardakhtCheckShDescAsync(checkSh, this, token, tranName));

                // A handed-on customer cheque leaves the received-cheques account that the receipt
                // debited.
                foreach (var checkM in CheckM?.ToList() ?? new List<PardakhtCheckMBusiness>())
                    await AddRowAsync(0, checkM.Price, await checkM.GetCreditMoeinGuidAsync(token, tranName),
                        await checkM.GetCreditTafsilGuidAsync(token, tranName),
                        await DescriptionParser.KhazaneDescParser.GetPardakhtCheckMDescAsync(checkM, this, token, tranName));

                // Transfer rows keep both sides as they stand.
                foreach (var det in Enteghal?.ToList() ?? new List<Sanad_DetBusiness>())
                    await AddRowAsync(det.Debit, det.Credit, det.MoeinGuid, det.TafsilGuid,
                        $"پرداخت({await GetId2Async(token, tranName)} {Description} {det.RowDesc})", det.DecimalGuid, det.Qt);

                return sanad;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// The stored list is returned as it is; a payment moves no goods.
        /// </summary>
        public Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction)
        {
            return Task.FromResult(_lstProductsAnbarChanges);
        }

        public void SetLstProductsAnbarChanges(List<ProductsChanges> value)
        {
            _lstProductsAnbarChanges = value;
        }

        public async Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return MoeinChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction,
                autoSanadItemsForSave));
        }

        public async Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return TafsilChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction,
                autoSanadItemsForSave));
        }

        /// <summary>
        /// Compares the freshly built voucher with the one stored under the old payment's SanadNo.
        /// </summary>
        public async Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            try
            {
                var newSanad = await GenerateSanadAsync(system, token, tranName);
                var item = await GetOldItemAsync(system, token, tranName) as PardakhtBusiness;
                var oldSanad = await SanadBusiness.GetAsync(ContextGuid, item?.SanadNo ?? 0, token, tranName);
                return CalcChanges.ComputeHesabChange(oldSanad, newSanad, isDeleteAction, autoSanadItemsForSave);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
