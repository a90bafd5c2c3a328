/*
 * Fills the settings window from the stored settings and writes them back. GetDataAsync reads the
 * shared settings object, the current cashier and the separately stored kiosk and web-service
 * settings, then passes them to one loader per tab. SetDataAsync reads a fresh copy of the stored
 * settings and lets each setter copy control values and picker fields into it. It then saves the
 * settings object, the cashier, the web-service settings and the kiosk settings, and gathers every
 * save result into one ReturnedSaveFuncInfo. The tax-service and hub tabs have their loader and
 * setter pairs here.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using EntityCache;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AccountingUi.Setting
{
    // The window's load and save: FRMSettings_Load awaits GetDataAsync, btnSaveSetting_Click awaits SetDataAsync
    // (which writes the coding lengths, fiscal year and tax accounts through FRMSettings.SaveAndKiosk.cs Save_, and the
    // automatic-voucher and kardex accounts through SetAutoSanadSetting, the people tab through SetCustomerSetting,
    // the hub tab through SetWebServiceSettingAsync).
    // Each reads or writes the shared accounting settings and the current cashier's settings through the
    // pieces' own loaders (settings -> controls) and setters (controls -> settings).
    public partial class FrmSettings
    {
        /// <summary>
        /// The menu access passed to the detail, bank and product picker dialogs; the setter is
        /// private, so only FrmSettings code can assign it.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Loaders run in a fixed order inside one try. If any loader throws, the loaders after it
        /// do not run, and the window keeps whatever the earlier loaders filled in.
        /// </summary>
        private async Task GetDataAsync()
        {
            try
            {
                // Assigned first because GetWebServiceSetting and the cashier settings below read
                // it; it may be null.
                _currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                _payamakInstance = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid); // LoadData shows the SMS account's title through it
                var localSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // Without a cashier, a throwaway UserSettings is passed so SetOrderSettings never
                // gets null. Changes to that object are not saved, because SetDataAsync only saves
                // _currentCashier.Settings.
                var userSetting = _currentCashier?.Settings ?? new PacketParser.Settings.Accounting.UserSettings.UserSettings();

                // Every loader reads its own section of the same localSetting object.
                GetPublicSetting(localSetting);
                await GetAllOtherData(localSetting);
                await GetAllCustomerData(localSetting);
                await GetAllKardexData(localSetting);
                await LoadData(localSetting);
                await LoadDataProduct(localSetting);
                await SetProductsSettings(localSetting);
                await SetAccGlobalSettings(localSetting);
                GetSellFactor_OneSetting(localSetting);
                GetSellFactor_TowSetting(localSetting);
                // The sell type's list is the price levels (its saved value is their index); nothing else fills it.
                PriceLevelBindingSource.DataSource = (await EntityCache.Business.Products.ProductPriceLevelBusiness.GetAllAsync(ContextGuid, default(EnSystem), new PacketParser.Filters.ProductPriceLevelFilter()))?.OrderBy(q => q.Ordinal).ToList();
                await SetFactorSettings(localSetting);
                await SetOrderSettings(localSetting, userSetting);
                await GetAutoSanadSettingAsync(localSetting);
                GetBarcodeSetting(localSetting);
                // Kept in fields so that SetDataAsync writes them back even when the user never
                // opens their pickers. Guid.Empty means no default and skips the label lookup. A
                // guid that no longer resolves leaves the label empty.
                _customerDefaultTitleGuid = localSetting.Customers.DefaultTitleGuid;
                _customerDefaultGroupGuid = localSetting.Customers.DefaultGroupGuid;
                if (_customerDefaultTitleGuid != Guid.Empty)
                    lblCustomerTitleDefault.Text = (await CusTitleBusiness.GetAsync(ContextGuid, _customerDefaultTitleGuid))?.Name ?? "";
                if (_customerDefaultGroupGuid != Guid.Empty)
                    lblCustomerGroupDefault.Text = (await CusGroupBusiness.GetAsync(ContextGuid, _customerDefaultGroupGuid))?.Name ?? "";
                // Kiosk and web-service settings are separate stored objects, not sections of
                // localSetting.
                await SetKioskSettings(await LocalSettingBusiness.GetKioskSettingsAsync(ContextGuid));
                GetWebServiceSetting(await LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid));
                GetTaxSetting(localSetting.TaxService);
            }
            catch (Exception ex)
            {
                // The error is only logged, and GetDataAsync still completes normally, so the
                // caller cannot tell that the load stopped partway.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Works on a freshly read settings object, not the one loaded at open, so any value no
        /// setter touches is written back as currently stored. Each save result is added to ret. An
        /// exception stops every later step, but saves that already ran stay done.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SetDataAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var localSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // Fetches the cashier again if the load never set it; it can still be null, and
                // then every cashier step below is skipped.
                _currentCashier ??= await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                SetPublicSetting(localSetting);
                await Save_(localSetting);
                SetAutoSanadSetting(localSetting);
                SetCustomerSetting(localSetting);
                SetPayamakSetting(localSetting);
                // Runs after SetPayamakSetting, so an account picked on the SMS tab overrides
                // whatever that setter wrote. Null keeps the stored Account_ID.
                if (_payamakAccountId.HasValue)
                    localSetting.Payamak.Account_ID = _payamakAccountId.Value;
                SetPayamakSarresidSetting(localSetting);
                SetProduct_TowSetting(localSetting);
                SetBarcodeSetting(localSetting);
                SetSellFactor_OneSetting(localSetting);
                SetSellFactor_TowSetting(localSetting);
                SetSellFactorResSetting(localSetting);
                // The four server values edited by lblPayamakService_LinkClicked are written on
                // every save, whether or not they were edited.
                localSetting.Payamak.BaseHubIp = PayamakIp;
                localSetting.Payamak.SetupIp = PayamakSetupIp;
                localSetting.Payamak.ServerConnectionString = PayamakConnectionString;
                localSetting.Payamak.BaseHubPort = PayamakPort;
                // A null list means the calendar was never loaded or picked, so the stored
                // calendar stays.
                if (OccasionCalendar != null)
                    localSetting.Payamak.OccasionCalendar = OccasionCalendar;
                localSetting.Payamak.SendAfterPardakht_Insert_Enteghal = chbAddPardakhtEnteghal.Checked;
                localSetting.Payamak.SendAfterPardakht_Update_Enteghal = chbEditPardakhtEnteghal.Checked;
                localSetting.Payamak.PardakhtEnteghalMessage = txtPardakhtEnteghal_Message.Text;
                // The combo's item order must follow the enum's numbering: index 0 becomes the
                // status whose value is 0, index 1 the status whose value is 1.
                localSetting.Payamak.PardakhtEnteghalStatus = (PayamakSendStatus)(short)cmbPardakhtEnteghalStatus.SelectedIndex;
                localSetting.Payamak.SendAfterReception_Insert_Enteghal = chbAddReceptionEnteghal.Checked;
                localSetting.Payamak.SendAfterReception_Update_Enteghal = chbEditReceptionEnteghal.Checked;
                localSetting.Payamak.ReceptionEnteghalMessage = txtReceptionEnteghal_Message.Text;
                localSetting.Payamak.ReceptionEnteghalStatus = (PayamakSendStatus)(short)cmbReceptionEnteghalStatus.SelectedIndex;
                localSetting.Payamak.ProductNegativeMessage = txtProductNegativeAmount.Text;
                localSetting.Payamak.ProductNegativeSend = chbProductNegativeAmount.Checked;
                localSetting.Payamak.ProductZiroMessage = txtProductZiroAmount.Text;
                localSetting.Payamak.ProductZiroSend = chbProductZiroAmount.Checked;
                localSetting.Payamak.ProductOrderPointMessage = txtProductOrderPoint.Text;
                localSetting.Payamak.ProductOrderPointSend = chbProductOrderPoint.Checked;
                // The nullable product defaults are written exactly as held, null included.
                localSetting.Products.DefaultGroupGuid = _productDefaultGroupGuid;
                localSetting.Products.DefaultUnitGuid = _productDefaultUnitGuid;
                localSetting.Products.DefaultFeeProductGuid = _productFeeDefaultGuid;
                localSetting.Products.DefaultProfitProductGuid = _productProfitDefaultGuid;
                localSetting.Customers.DefaultTitleGuid = _customerDefaultTitleGuid;
                localSetting.Customers.DefaultGroupGuid = _customerDefaultGroupGuid;
                // Fills the TaxService section in place, so it goes out with the settings save
                // below.
                SetTaxSetting(localSetting.TaxService);
                ret.AddReturnedValue(await SetWebServiceSettingAsync()); // before the cashier's save: it sets the hub switch there
                // This setter needs both the shared settings and the cashier's settings, so it is
                // skipped when there is no cashier.
                if (_currentCashier != null)
                    SetSellFactor_ThreeSetting(localSetting, _currentCashier.Settings);

                // Saved only after every setter has written into localSetting; the cashier's own
                // save follows.
                ret.AddReturnedValue(await LocalSettingBusiness.SetSettingAsync(ContextGuid, localSetting));
                if (_currentCashier != null)
                    ret.AddReturnedValue(await _currentCashier.SaveAsync(settings: _currentCashier.Settings));
                ret.AddReturnedValue(await SetKioskSettingAsync());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Adding the exception to ret lets the caller see the failure, not just the log.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        // The tax-service tab (tabPage3): service switch, server address and its list, client id,
        // bill type and branch, token kind and the two keys.
        private void GetTaxSetting(TaxServiceSettings tax)
        {
            // Offers every EnTaxBillType value, rebuilt on each load. The saved type is selected
            // only after this list is bound.
            TaxBillTypeBindingSource.DataSource = Enum.GetValues(typeof(EnTaxBillType)).Cast<EnTaxBillType>()
                .Select(p => new TaxBillTypeForDisplay(p)).ToList();
            cmbBillType.SelectedValue = tax.TaxBillType;
            chbTaxServiceEnable.Checked = tax.TaxServiceEnable;
            // Sets the three groups once here; chbTaxServiceEnable_CheckedChanged keeps them in
            // step afterwards.
            grpTax1.Enabled = grpTax2.Enabled = grpTax13.Enabled = tax.TaxServiceEnable;
            // A copy, so edits in frmTaxServerManager change only this field until SetTaxSetting
            // writes it back.
            _taxServerUrls = tax.DefaultUrls.ToList();
            txtTaxServerUrl.Text = tax.URL;
            txtTaxClientId.Text = tax.ClientId;
            // The branch switch is on exactly when a branch number is stored; SetTaxSetting stores
            // null when it is off.
            cBTaxApiBillBranckEnable.Checked = !string.IsNullOrEmpty(tax.SellerBranchNumber);
            nudTaxApiBillBranckNumber.Enabled = cBTaxApiBillBranckEnable.Checked;
            // The value is set only when it parses and fits the box's range, because assigning an
            // out-of-range NumericUpDown.Value throws. With a range of 1 to 9999, "12" becomes 12,
            // while "abc" or "50000" leaves the box as it was.
            if (decimal.TryParse(tax.SellerBranchNumber, out var branch) && branch >= nudTaxApiBillBranckNumber.Minimum && branch <= nudTaxApiBillBranckNumber.Maximum)
                nudTaxApiBillBranckNumber.Value = branch;
            // A stored value that is neither token kind leaves both buttons clear, and
            // SetTaxSetting then saves SoftwareToken.
            rbtnSoftwareToken.Checked = tax.TokenType == EnTaxTokenType.SoftwareToken;
            rbtnHardwareToken.Checked = tax.TokenType == EnTaxTokenType.HardwareToken;
            // The key texts stay in fields and are never shown in the tab; the labels only report
            // whether each one is set.
            _taxPublicKey = tax.PublicKey;
            _taxPrivateKey = tax.PrivateKey;
            lblPublicKeyStatus.Text = string.IsNullOrEmpty(_taxPublicKey) ? "کلید عمومی تعیین نشده" : "کلید عمومی تعیین شده";
            lblPrivateKeyStatus.Text = string.IsNullOrEmpty(_taxPrivateKey) ? "کلید خصوصی تعیین نشده" : "کلید خصوصی تعیین شده";
        }

        private void SetTaxSetting(TaxServiceSettings tax)
        {
            tax.TaxServiceEnable = chbTaxServiceEnable.Checked;
            // With no bill type selected, the stored bill type is kept.
            if (cmbBillType.SelectedValue is EnTaxBillType billType)
                tax.TaxBillType = billType;
            tax.DefaultUrls = _taxServerUrls;
            tax.URL = txtTaxServerUrl.Text.Trim();
            tax.ClientId = txtTaxClientId.Text.Trim();
            // The decimal is cut to an integer, so 12 becomes "12". Null when the switch is off,
            // so the next load shows it unchecked.
            tax.SellerBranchNumber = cBTaxApiBillBranckEnable.Checked ? ((int)nudTaxApiBillBranckNumber.Value).ToString() : null;
            // Hardware only when its button is checked; any other state saves SoftwareToken.
            tax.TokenType = rbtnHardwareToken.Checked ? EnTaxTokenType.HardwareToken : EnTaxTokenType.SoftwareToken;
            // Keys removed by the delete buttons are null and are saved as "", which GetTaxSetting
            // reports as not set.
            tax.PublicKey = _taxPublicKey ?? "";
            tax.PrivateKey = _taxPrivateKey ?? "";
        }

        /// <summary>
        /// Writes back the accounts of the automatic vouchers and of the stock additions/deductions that
        /// GetAutoSanadSettingAsync (FrmSettings.AutoSanadSetting.cs) and GetAllKardexData (FRMSettings.UF.cs) load and that
        /// BTNMoeins_Click / BTNTafsils_Click and the kardex buttons change; SetDataAsync calls it before saving.
        /// </summary>
        private void SetAutoSanadSetting(AccGlobalSettings localSetting)
        {
            localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Product = _sellProductMoein;
            localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Product = _sellProductTafsil;
            localSetting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount = _sellDiscountMoein;
            localSetting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount = _sellDiscountTafsil;
            localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Tax = _sellTaxMoein;
            localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Tax = _sellTaxTafsil;
            localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Avarez = _sellAvarezMoein;
            localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Avarez = _sellAvarezTafsil;
            localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Product = _buyProductMoein;
            localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Product = _buyProductTafsil;
            localSetting.CodeSetting.BuyCoding.Credit_MoeinGuid_Discount = _buyDiscountMoein;
            localSetting.CodeSetting.BuyCoding.Credit_TafsilGuid_Discount = _buyDiscountTafsil;
            localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax = _buyTaxMoein;
            localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Tax = _buyTaxTafsil;
            localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez = _buyAvarezMoein;
            localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Avarez = _buyAvarezTafsil;
            localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye = _buyHamlMoein;
            localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Keraye = _buyHamlTafsil;
            localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product = _backSellProductMoein;
            localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product = _backSellProductTafsil;
            localSetting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount = _backSellDiscountMoein;
            localSetting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount = _backSellDiscountTafsil;
            localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax = _backSellTaxMoein;
            localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Tax = _backSellTaxTafsil;
            localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez = _backSellAvarezMoein;
            localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Avarez = _backSellAvarezTafsil;
            localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product = _backBuyProductMoein;
            localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product = _backBuyProductTafsil;
            localSetting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount = _backBuyDiscountMoein;
            localSetting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount = _backBuyDiscountTafsil;
            localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax = _backBuyTaxMoein;
            localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Tax = _backBuyTaxTafsil;
            localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez = _backBuyAvarezMoein;
            localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Avarez = _backBuyAvarezTafsil;
            localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye = _backBuyHamlMoein;
            localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Keraye = _backBuyHamlTafsil;
            localSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception = _CheckReceptionMoein;
            localSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception = _CheckMReceptionTafsil;
            localSetting.CodeSetting.BankActivityCoding.Debit_MoeinGuid_KasrKarmozd = _kasrKarmozdMoeinGuid;
            localSetting.CodeSetting.BankActivityCoding.Debit_TafsilGuid_KasrKarmozd = _kasrKarmozdTafsilGuid;
            localSetting.CodeSetting.BankActivityCoding.Credit_MoeinGuid_VarizSood = _varizSoodMoeinGuid;
            localSetting.CodeSetting.BankActivityCoding.Credit_TafsilGuid_VarizSood = _varizSoodTafsilGuid;
            localSetting.CodeSetting.TolidCoding.TolidExportMoeinGuid = _tolidExportMoeinGuid;
            localSetting.CodeSetting.TolidCoding.TolidExportTafsilGuid = _tolidExportTafsilGuid;
            localSetting.CodeSetting.TolidCoding.TolidMavadMoeinGuid = _tolidMavadMoeinGuid;
            localSetting.CodeSetting.TolidCoding.TolidMavadTafsilGuid = _tolidMavadTafsilGuid;
            localSetting.Kardex.EzafatCreditTafsilGuid = _ezafatCreditTafsilGuid;
            localSetting.Kardex.EzafatDebitTafsilGuid = _ezafatDebitTafsilGuid;
            localSetting.Kardex.KosoratCreditTafsilGuid = _kosoratCreditTafsilGuid;
            localSetting.Kardex.KosoratDebitTafsilGuid = _kosoratDebitTafsilGuid;
            localSetting.Kardex.EzafatCreditMoeinGuid = _ezafatCreditMoeinGuid;
            localSetting.Kardex.EzafatDebitMoeinGuid = _ezafatDebitMoeinGuid;
            localSetting.Kardex.KosoratCreditMoeinGuid = _kosoratCreditMoeinGuid;
            localSetting.Kardex.KosoratDebitMoeinGuid = _kosoratDebitMoeinGuid;
        }

        /// <summary>
        /// Writes back the people tab that GetAllCustomerData (FRMSettings.UF.cs) loads: window size, the walk-in
        /// customers of DGCustomerMotafareghe (as the comma-separated guids the loader reads) and the current
        /// cashier's search fields; SetDataAsync calls it before saving both.
        /// </summary>
        private void SetCustomerSetting(AccGlobalSettings localSetting)
        {
            localSetting.Customers.IsFullScreen = CustomersFullScreen.Checked;
            localSetting.Customers.DisplayWidth = (int)CustomersMainW.Value;
            localSetting.Customers.DisplayHeight = (int)CustomersMainH.Value;
            // Keeps only cells whose value is a Guid, so rows with a null cell, such as the grid's
            // new row, are left out. Two rows holding guids g1 and g2 give "g1,g2". Duplicate rows
            // are kept as duplicates.
            localSetting.Customers.CustomerMotefaregheGuidList = string.Join(",", DGCustomerMotafareghe.Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells[DGMotafaregheID.Index].Value).OfType<Guid>());

            // Without a cashier, only the search fields are skipped; the shared customer values
            // above are already written.
            var search = _currentCashier?.Settings?.CustomerS;
            if (search == null)
                return;
            search.SrchByAdd1 = Chbox_CusSearchByAdd1.Checked;
            search.SrchByAdd2 = Chbox_CusSearchByAdd2.Checked;
            search.SrchByCode = Chbox_CusSearchByCode.Checked;
            search.SrchByFamily = Chbox_CusSearchByfamily.Checked;
            search.SrchByName = Chbox_CusSearchByname.Checked;
            search.SrchByDecription = Chbox_CusSearchByDesc.Checked;
            search.SrchByTelMob = Chbox_CusSearchByTelMob.Checked;
            search.SrchByZip = Chbox_CusSearchByZip.Checked;
        }

        // The hub tab (TPNPACC_Save): the hub addresses that BtnUrlBuilder_Click edits (UrlList), the hub user and
        // password, the retry count and the send-to-scale switch, kept in the web-service settings; its switch
        // (CBNPACCEnable) is the current cashier's IXRIVANEnable, which EntityCacheConfigCommon reads.
        private void GetWebServiceSetting(GALTEMEX_WebServiceSettings setting)
        {
            // Read from the cashier even when no web-service settings are stored; it is false when
            // the cashier, its settings or OtherSettings is missing.
            CBNPACCEnable.Checked = _currentCashier?.Settings?.OtherSettings?.IXRIVANEnable ?? false;
            if (setting == null) // nothing stored yet
                return;
            // A copy of the stored list, shown joined by commas: two URLs a and b appear as "a,b".
            UrlList = setting.SignalRUrlList?.ToList() ?? new List<string>();
            TXTNPACCUrl.Text = string.Join(",", UrlList);
            TXTNPACCUserName.Text = setting.NPACCUserName ?? "";
            TXTNPACCPassword.Text = setting.NPACCPassword ?? "";
            // Clamped into the box's range because an out-of-range Value throws: with a range of 1
            // to 10, a stored 0 shows as 1 and a stored 15 as 10.
            NUD_NPACC_Gardesh.Value = Math.Min(NUD_NPACC_Gardesh.Maximum, Math.Max(NUD_NPACC_Gardesh.Minimum, setting.NPACC_GardeshCount));
            chbSendProductToScaleImmediately.Checked = setting.SendProductToScaleImmediately;
        }

        private async Task<ReturnedSaveFuncInfo> SetWebServiceSettingAsync()
        {
            // Starts from the stored object so that fields this tab does not edit keep their
            // values; a new object is used when nothing is stored.
            var setting = await LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid) ?? new GALTEMEX_WebServiceSettings();
            // A null UrlList keeps the stored address list.
            if (UrlList != null)
                setting.SignalRUrlList = UrlList.ToList();
            setting.NPACCUserName = TXTNPACCUserName.Text.Trim();
            // The password is saved as typed; only the user name is trimmed.
            setting.NPACCPassword = TXTNPACCPassword.Text;
            setting.NPACC_GardeshCount = (int)NUD_NPACC_Gardesh.Value;
            setting.SendProductToScaleImmediately = chbSendProductToScaleImmediately.Checked;
            // Without a cashier or its OtherSettings, the switch's state is not kept anywhere.
            if (_currentCashier?.Settings?.OtherSettings != null)
                _currentCashier.Settings.OtherSettings.IXRIVANEnable = CBNPACCEnable.Checked;
            // The save result is returned to SetDataAsync, which adds it to its own result.
            return await setting.SaveAsync(ContextGuid);
        }
    }
}
