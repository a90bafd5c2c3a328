/*
 * Loads an accounting settings form from an AccGlobalSettings object through three async loaders:
 * general and tax accounts, customer display and search options, and kardex accounts. Each loader
 * copies plain values into controls and form fields, then awaits business-layer lookups by Guid to
 * fill in account or customer names and codes. The chosen account Guids are kept in private fields
 * rather than locals. Every loader logs an exception through Serilog and rethrows it, so the
 * caller still sees the failure.
 */
using PacketParser.DefaultsCoding;
using PacketParser.Settings.Accounting;
using AccountingDal.Settings.ApllicationSettings.Sanad;
using EntityCache.Business.Accounting;
using Serilog;

using System;
using System.Threading.Tasks;
using System.Linq;
using EntityCache.Business;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {
        /// <summary>
        /// Reads the opening date, account code lengths, fiscal period and the tax and avarez
        /// account Guids, resolves their names, and calls SetLenght only after all values are in
        /// place.
        /// </summary>
        private async Task GetAllOtherData(AccGlobalSettings localSetting)
        {
            try
            {
                // The opening date comes from CLSSanad for the current context, not from
                // localSetting.
                TXTEftetahie.MiladiDate = new CLSSanad(ContextGuid).GetEftetahieDate();

                //حسابداری 
                NDGroupHesab.Value = localSetting?.Sanads?.GroupLen ?? 0;
                // If Sanads is missing, each length falls back to 0.
                NDKol.Value = localSetting?.Sanads?.KolLen ?? 0;
                NDMoein.Value = localSetting?.Sanads?.MoeinLen ?? 0;
                NDTafsil.Value = localSetting?.Sanads?.TafsilLen ?? 0;
                // حسابداری - طول کد حسابها
                CBMoeinNotGroupTafsil.Checked = localSetting.Sanads.MoeinNotGroupTafsil;

                //دوره مالی
                TXTStartDore.MiladiDate = localSetting.MaliYearSettings.MaliyearStart;
                // MaliYearSettings is read without a null check, unlike the code lengths above.
                TXTEndDore.MiladiDate = localSetting.MaliYearSettings.MaliyearEnd;
                TXT_SQLCN_OLD.Text = localSetting.MaliYearSettings.MaliyearSqlcnOld;

                // A missing localSetting or Sells section yields Guid.Empty here. The checks below
                // then swap Empty for a fixed ParentDefaults account, so an unset setting still
                // resolves to a default.
                _TaxTafsilGuid = localSetting?.Sells?.TaxTafsilGuid ?? Guid.Empty;
                _TaxMoeinGuid = localSetting?.Sells?.TaxMoeinGuid ?? Guid.Empty;
                _AvarezTafsilGuid = localSetting?.Sells?.AvarezTafsilGuid ?? Guid.Empty;
                _AvarezMoeinGuid = localSetting?.Sells?.AvarezMoeinGuid ?? Guid.Empty;

                if (_TaxTafsilGuid == Guid.Empty)
                    _TaxTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil29773;

                if (_TaxMoeinGuid == Guid.Empty)
                    _TaxMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein49;

                if (_AvarezTafsilGuid == Guid.Empty)
                    _AvarezTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil29772;

                if (_AvarezMoeinGuid == Guid.Empty)
                    _AvarezMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29843;

                // Names are looked up after defaulting, so they match the Guids actually held. A
                // null lookup result shows an empty label. Tafsil lookups also pass EnSystem.Acc,
                // while Moein lookups take only the context.
                lblAvarezMoeinName.Text = (await MoeinBusiness.GetAsync(ContextGuid, _AvarezMoeinGuid))?.Name ?? "";

                lblAvarezTafsilName.Text = (await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Acc, _AvarezTafsilGuid))?.Name ?? "";

                lblTaxMoeinName.Text = (await MoeinBusiness.GetAsync(ContextGuid, _TaxMoeinGuid))?.Name ?? "";

                lblTaxTafsilName.Text = (await TafsilBusiness.GetAsync(ContextGuid , PacketParser.Entities.EnSystem.Acc, _TaxTafsilGuid))?.Name ?? "";

                // Runs after NDGroupHesab, NDKol, NDMoein and NDTafsil have their values.
                SetLenght();
            }
            catch (Exception ex)
            {
                // The message template is empty, and a bare throw rethrows with the original stack
                // trace.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Sets the full-screen flag and display size from localSetting and the search checkboxes
        /// from the current cashier. It then rebuilds the grid of miscellaneous customers from a
        /// comma-separated Guid list.
        /// </summary>
        private async Task GetAllCustomerData(AccGlobalSettings localSetting)
        {
            try
            {
                CustomersFullScreen.Checked = localSetting.Customers.IsFullScreen;

                CustomersMainW.Value = localSetting?.Customers?.DisplayWidth ?? 0;
                CustomersMainH.Value = localSetting?.Customers?.DisplayHeight ?? 0;
                // The custom size panel is editable only when full screen is off.
                PNLCustomersFullScreen.Enabled = !localSetting.Customers.IsFullScreen;

                // These flags come from _currentCashier's settings, not from localSetting.
                Chbox_CusSearchByAdd2.Checked = _currentCashier.Settings.CustomerS.SrchByAdd2;
                Chbox_CusSearchByCode.Checked = _currentCashier.Settings.CustomerS.SrchByCode;
                Chbox_CusSearchByAdd1.Checked = _currentCashier.Settings.CustomerS.SrchByAdd1;
                Chbox_CusSearchByfamily.Checked = _currentCashier.Settings.CustomerS.SrchByFamily;
                Chbox_CusSearchByname.Checked = _currentCashier.Settings.CustomerS.SrchByName;
                Chbox_CusSearchByDesc.Checked = _currentCashier.Settings.CustomerS.SrchByDecription;
                Chbox_CusSearchByTelMob.Checked = _currentCashier.Settings.CustomerS.SrchByTelMob;
                Chbox_CusSearchByZip.Checked = _currentCashier.Settings.CustomerS.SrchByZip;





                // The grid is cleared before the early return, so an empty or missing list leaves
                // no stale rows.
                DGCustomerMotafareghe.Rows.Clear();

                var Motafareghe = localSetting?.Customers?.CustomerMotefaregheGuidList?.Split(',')?.ToList();

                // A null list means nothing is stored; the grid stays empty.
                if (Motafareghe == null || Motafareghe.Count <= 0)
                {
                    return;
                }

                // Strips array and quoting characters from each token. For example, a stored list
                // like ["X","Y"] splits into [\"X\" and \"Y\"], which both reduce to bare X and Y
                // before parsing.
                var substringsToRemove = new string[] { "@", "[", "]", "\\", @"\ ", @" \", "\"" };

                foreach (string item in Motafareghe)
                {
                    string itemResult = item;
                    foreach (var substring in substringsToRemove)
                    {
                        itemResult = itemResult.Replace(substring, string.Empty);
                    }

                    // Tokens that still do not parse as a Guid are skipped without a row or an
                    // error.
                    if (!Guid.TryParse(itemResult, out Guid gItem ))
                    {
                        continue;
                    }

                    // Lookups are awaited one at a time, in list order.
                    var tmp = await CusCompactBusiness.GetAsync(ContextGuid , system, gItem);

                    // A row is added first and then filled through the last row index. A Guid with
                    // no matching customer still gets a row, with an empty name.
                    DGCustomerMotafareghe.Rows.Add();
                    DGCustomerMotafareghe[DGMotafaregheID.Index, DGCustomerMotafareghe.Rows.Count - 1].Value = gItem;
                    DGCustomerMotafareghe[DGMotafaregheName.Index, DGCustomerMotafareghe.Rows.Count - 1].Value = tmp?.FullName ?? "";
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty template and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Handles eight kardex accounts: tafsil and moein, each for ezafat and kosorat on both the
        /// credit and debit side. For each one it stores the Guid in a field and shows the
        /// account's code and name. Kardex is read without a null check.
        /// </summary>
        private async Task GetAllKardexData(AccGlobalSettings localSetting)
        {
            try
            {
                _ezafatCreditTafsilGuid = localSetting.Kardex.EzafatCreditTafsilGuid;
                var tafCreditEzafat = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Acc, _ezafatCreditTafsilGuid);
                // When the lookup returns null, null is assigned to both label texts.
                LBLCreditEzafat_CodeTafsil.Text = tafCreditEzafat?.Code.ToString();
                LBLCreditEzafatTafsil.Text = tafCreditEzafat?.Name;

                _ezafatDebitTafsilGuid = localSetting.Kardex.EzafatDebitTafsilGuid;
                var tafDebitEzafat = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Acc, _ezafatDebitTafsilGuid);
                LBLDebitEzafat_CodeTafsil.Text = tafDebitEzafat?.Code.ToString();
                LBLDebitEzafatTafsil.Text = tafDebitEzafat?.Name;

                _kosoratCreditTafsilGuid = localSetting.Kardex.KosoratCreditTafsilGuid;
                var tafCreditKosorat = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Acc, _kosoratCreditTafsilGuid);
                LBLCreditKosorat_CodeTafsil.Text = tafCreditKosorat?.Code.ToString();
                LBLCreditKosoratTafsil.Text = tafCreditKosorat?.Name;

                _kosoratDebitTafsilGuid = localSetting.Kardex.KosoratDebitTafsilGuid;
                var tafDebitKosorat = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Acc, _kosoratDebitTafsilGuid);
                LBLDebitKosorat_CodeTafsil.Text = tafDebitKosorat?.Code.ToString();
                LBLDebitKosoratTafsil.Text = tafDebitKosorat?.Name;

                //---- moeins

                _ezafatCreditMoeinGuid = localSetting.Kardex.EzafatCreditMoeinGuid;
                // Mirrors the tafsil block above, but MoeinBusiness lookups take no system
                // argument.
                var moCreditEzafat = await MoeinBusiness.GetAsync(ContextGuid, _ezafatCreditMoeinGuid);
                LBLCreditEzafat_CodeMoein.Text = moCreditEzafat?.Code.ToString();
                LBLCreditEzafatMoein.Text = moCreditEzafat?.Name;

                _ezafatDebitMoeinGuid = localSetting.Kardex.EzafatDebitMoeinGuid;
                var moDebitEzafat = await MoeinBusiness.GetAsync(ContextGuid, _ezafatDebitMoeinGuid);
                LBLDebitEzafat_CodeMoein.Text = moDebitEzafat?.Code.ToString();
                LBLDebitEzafatMoein.Text = moDebitEzafat?.Name;

                _kosoratCreditMoeinGuid = localSetting.Kardex.KosoratCreditMoeinGuid;
                var moCreditKosorat = await MoeinBusiness.GetAsync(ContextGuid, _kosoratCreditMoeinGuid);
                LBLCreditKosorat_CodeMoein.Text = moCreditKosorat?.Code.ToString();
                LBLCreditKosoratMoein.Text = moCreditKosorat?.Name;

                _kosoratDebitMoeinGuid = localSetting.Kardex.KosoratDebitMoeinGuid;
                var moDebitKosorat = await MoeinBusiness.GetAsync(ContextGuid, _kosoratDebitMoeinGuid);
                LBLDebitKosorat_CodeMoein.Text = moDebitKosorat?.Code.ToString();
                LBLDebitKosoratMoein.Text = moDebitKosorat?.Name;

            }
            catch (Exception ex)
            {
                // Same logging and rethrow as the other loaders.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
