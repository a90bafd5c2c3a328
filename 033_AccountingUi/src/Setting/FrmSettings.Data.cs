using System;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

namespace AccountingUi.Setting
{
    // The window's load and save: FRMSettings_Load awaits GetDataAsync, btnSaveSetting_Click awaits SetDataAsync
    // (which writes the coding lengths, fiscal year and tax accounts through FRMSettings.10.2.cs Save_).
    // Each reads or writes the shared accounting settings and the current cashier's settings through the
    // pieces' own loaders (settings -> controls) and setters (controls -> settings).
    public partial class FrmSettings
    {
        public IMenuAccess Access { get; private set; }

        private async Task GetDataAsync()
        {
            try
            {
                _currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                _payamakInstance = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid); // LoadData shows the SMS account's title through it
                var localSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var userSetting = _currentCashier?.Settings ?? new PacketParser.Settings.Accounting.UserSettings.UserSettings();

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
                await SetFactorSettings(localSetting);
                await SetOrderSettings(localSetting, userSetting);
                await GetAutoSanadSettingAsync(localSetting);
                GetBarcodeSetting(localSetting);
                _customerDefaultTitleGuid = localSetting.Customers.DefaultTitleGuid;
                _customerDefaultGroupGuid = localSetting.Customers.DefaultGroupGuid;
                if (_customerDefaultTitleGuid != Guid.Empty)
                    lblCustomerTitleDefault.Text = (await CusTitleBusiness.GetAsync(ContextGuid, _customerDefaultTitleGuid))?.Name ?? "";
                if (_customerDefaultGroupGuid != Guid.Empty)
                    lblCustomerGroupDefault.Text = (await CusGroupBusiness.GetAsync(ContextGuid, _customerDefaultGroupGuid))?.Name ?? "";
                await SetKioskSettings(await LocalSettingBusiness.GetKioskSettingsAsync(ContextGuid));
                GetTaxSetting(localSetting.TaxService);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task<ReturnedSaveFuncInfo> SetDataAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var localSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                _currentCashier ??= await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                SetPublicSetting(localSetting);
                await Save_(localSetting);
                SetPayamakSetting(localSetting);
                if (_payamakAccountId.HasValue)
                    localSetting.Payamak.Account_ID = _payamakAccountId.Value;
                SetPayamakSarresidSetting(localSetting);
                SetProduct_TowSetting(localSetting);
                SetBarcodeSetting(localSetting);
                SetSellFactor_OneSetting(localSetting);
                SetSellFactor_TowSetting(localSetting);
                SetSellFactorResSetting(localSetting);
                localSetting.Payamak.BaseHubIp = PayamakIp;
                localSetting.Payamak.SetupIp = PayamakSetupIp;
                localSetting.Payamak.ServerConnectionString = PayamakConnectionString;
                localSetting.Payamak.BaseHubPort = PayamakPort;
                if (OccasionCalendar != null)
                    localSetting.Payamak.OccasionCalendar = OccasionCalendar;
                localSetting.Payamak.SendAfterPardakht_Insert_Enteghal = chbAddPardakhtEnteghal.Checked;
                localSetting.Payamak.SendAfterPardakht_Update_Enteghal = chbEditPardakhtEnteghal.Checked;
                localSetting.Payamak.PardakhtEnteghalMessage = txtPardakhtEnteghal_Message.Text;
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
                localSetting.Products.DefaultGroupGuid = _productDefaultGroupGuid;
                localSetting.Products.DefaultUnitGuid = _productDefaultUnitGuid;
                localSetting.Products.DefaultFeeProductGuid = _productFeeDefaultGuid;
                localSetting.Products.DefaultProfitProductGuid = _productProfitDefaultGuid;
                localSetting.Customers.DefaultTitleGuid = _customerDefaultTitleGuid;
                localSetting.Customers.DefaultGroupGuid = _customerDefaultGroupGuid;
                SetTaxSetting(localSetting.TaxService);
                if (_currentCashier != null)
                    SetSellFactor_ThreeSetting(localSetting, _currentCashier.Settings);

                ret.AddReturnedValue(await LocalSettingBusiness.SetSettingAsync(ContextGuid, localSetting));
                if (_currentCashier != null)
                    ret.AddReturnedValue(await _currentCashier.SaveAsync(settings: _currentCashier.Settings));
                ret.AddReturnedValue(await SetKioskSettingAsync());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        // The tax-service tab (tabPage3): service switch, server address and its list, client id,
        // bill type and branch, token kind and the two keys.
        private void GetTaxSetting(TaxServiceSettings tax)
        {
            TaxBillTypeBindingSource.DataSource = Enum.GetValues(typeof(EnTaxBillType)).Cast<EnTaxBillType>()
                .Select(p => new TaxBillTypeForDisplay(p)).ToList();
            cmbBillType.SelectedValue = tax.TaxBillType;
            chbTaxServiceEnable.Checked = tax.TaxServiceEnable;
            grpTax1.Enabled = grpTax2.Enabled = grpTax13.Enabled = tax.TaxServiceEnable;
            _taxServerUrls = tax.DefaultUrls.ToList();
            txtTaxServerUrl.Text = tax.URL;
            txtTaxClientId.Text = tax.ClientId;
            cBTaxApiBillBranckEnable.Checked = !string.IsNullOrEmpty(tax.SellerBranchNumber);
            nudTaxApiBillBranckNumber.Enabled = cBTaxApiBillBranckEnable.Checked;
            if (decimal.TryParse(tax.SellerBranchNumber, out var branch) && branch >= nudTaxApiBillBranckNumber.Minimum && branch <= nudTaxApiBillBranckNumber.Maximum)
                nudTaxApiBillBranckNumber.Value = branch;
            rbtnSoftwareToken.Checked = tax.TokenType == EnTaxTokenType.SoftwareToken;
            rbtnHardwareToken.Checked = tax.TokenType == EnTaxTokenType.HardwareToken;
            _taxPublicKey = tax.PublicKey;
            _taxPrivateKey = tax.PrivateKey;
            lblPublicKeyStatus.Text = string.IsNullOrEmpty(_taxPublicKey) ? "کلید عمومی تعیین نشده" : "کلید عمومی تعیین شده";
            lblPrivateKeyStatus.Text = string.IsNullOrEmpty(_taxPrivateKey) ? "کلید خصوصی تعیین نشده" : "کلید خصوصی تعیین شده";
        }

        private void SetTaxSetting(TaxServiceSettings tax)
        {
            tax.TaxServiceEnable = chbTaxServiceEnable.Checked;
            if (cmbBillType.SelectedValue is EnTaxBillType billType)
                tax.TaxBillType = billType;
            tax.DefaultUrls = _taxServerUrls;
            tax.URL = txtTaxServerUrl.Text.Trim();
            tax.ClientId = txtTaxClientId.Text.Trim();
            tax.SellerBranchNumber = cBTaxApiBillBranckEnable.Checked ? ((int)nudTaxApiBillBranckNumber.Value).ToString() : null;
            tax.TokenType = rbtnHardwareToken.Checked ? EnTaxTokenType.HardwareToken : EnTaxTokenType.SoftwareToken;
            tax.PublicKey = _taxPublicKey ?? "";
            tax.PrivateKey = _taxPrivateKey ?? "";
        }
    }
}
