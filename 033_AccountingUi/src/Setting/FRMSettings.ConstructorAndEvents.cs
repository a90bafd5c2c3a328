using System;
using System.Windows.Forms;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {
        public enum Part : short { OnvaneSaleMali = 1, Coding_Sanad = 2, Accounting = 3, PasswordSetting = 4 }
        /// <summary>
        /// These ledger account ids start as Guid.Empty, meaning that no account has been chosen
        /// yet.
        /// </summary>
        private Guid _sellProductMoein = Guid.Empty;
        private Guid _sellDiscountMoein = Guid.Empty;
        private Guid _sellTaxMoein = Guid.Empty;
        private Guid _sellAvarezMoein = Guid.Empty;
        private Guid _buyProductMoein = Guid.Empty;
        private Guid _buyDiscountMoein = Guid.Empty;
        private Guid _buyTaxMoein = Guid.Empty;
        private Guid _buyAvarezMoein = Guid.Empty;
        private Guid _buyHamlMoein = Guid.Empty;
        private Guid _backSellProductMoein = Guid.Empty;
        private Guid _backSellDiscountMoein = Guid.Empty;
        private Guid _backSellTaxMoein = Guid.Empty;
        private Guid _backSellAvarezMoein = Guid.Empty;
        private Guid _backBuyProductMoein = Guid.Empty;
        private Guid _backBuyDiscountMoein = Guid.Empty;
        private Guid _backBuyTaxMoein = Guid.Empty;
        private Guid _backBuyAvarezMoein = Guid.Empty;
        private Guid _backBuyHamlMoein = Guid.Empty;
        private Guid _CheckReceptionMoein = Guid.Empty;
        private Guid _TaxTafsilGuid = Guid.Empty;
        private Guid _TaxMoeinGuid = Guid.Empty;
        private Guid _AvarezTafsilGuid = Guid.Empty;
        private Guid _AvarezMoeinGuid = Guid.Empty;
        private Guid _sellProductTafsil = Guid.Empty;
        private Guid _sellDiscountTafsil = Guid.Empty;
        private Guid _sellTaxTafsil = Guid.Empty;
        private Guid _sellAvarezTafsil = Guid.Empty;
        private Guid _buyProductTafsil = Guid.Empty;
        private Guid _buyDiscountTafsil = Guid.Empty;
        private Guid _buyTaxTafsil = Guid.Empty;
        private Guid _buyAvarezTafsil = Guid.Empty;
        private Guid _buyHamlTafsil = Guid.Empty;
        private Guid _backSellProductTafsil = Guid.Empty;
        private Guid _backSellDiscountTafsil = Guid.Empty;
        private Guid _backSellTaxTafsil = Guid.Empty;
        private Guid _backSellAvarezTafsil = Guid.Empty;
        private Guid _backBuyProductTafsil = Guid.Empty;
        private Guid _backBuyDiscountTafsil = Guid.Empty;
        private Guid _backBuyTaxTafsil = Guid.Empty;
        private Guid _backBuyAvarezTafsil = Guid.Empty;
        private Guid _backBuyHamlTafsil = Guid.Empty;
        private Guid _CheckMReceptionTafsil = Guid.Empty;
        private Guid _KerayeTafsilGuid = Guid.Empty;
        private Guid _defaultProductGuid = Guid.Empty;
        private Guid _excessServiceProductGuid = Guid.Empty;
        private Guid _varizSoodMoeinGuid = Guid.Empty;
        private Guid _varizSoodTafsilGuid = Guid.Empty;
        private Guid _kasrKarmozdMoeinGuid = Guid.Empty;
        private Guid _kasrKarmozdTafsilGuid = Guid.Empty;
        private Guid _ezafatCreditTafsilGuid = Guid.Empty;
        private Guid _ezafatDebitTafsilGuid = Guid.Empty;
        private Guid _kosoratCreditTafsilGuid = Guid.Empty;
        private Guid _kosoratDebitTafsilGuid = Guid.Empty;
        private Guid _ezafatCreditMoeinGuid = Guid.Empty;
        private Guid _ezafatDebitMoeinGuid = Guid.Empty;
        private Guid _kosoratCreditMoeinGuid = Guid.Empty;
        private Guid _kosoratDebitMoeinGuid = Guid.Empty;
        private Guid _tolidExportMoeinGuid = Guid.Empty;
        private Guid _tolidExportTafsilGuid = Guid.Empty;
        private Guid _tolidMavadMoeinGuid = Guid.Empty;
        private Guid _tolidMavadTafsilGuid = Guid.Empty;
        private Guid _kioskSelectedGroupGuid = Guid.Empty;

        public FrmSettings(string contextGuid, Part sectionPart, AccountingDal.Access.Interfaces.IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                // The scale service manager is the ScaleService manager for this context (its exe and
                // hub names are its own). This constructor also switches to the fiscal-year tab
                // when that section is asked for.
                _scaleManager = new Assistance.ServiceManagement.ScaleServiceManager(contextGuid);
                if (sectionPart == Part.OnvaneSaleMali)
                {
                    TCSettings.SelectedTab = TPMalyYear;
                    CompanyTitle.Focus();
                }
            }
            catch (Exception ex)
            {
                // Any failure during construction is only logged, so the form can still open
                // half-initialized.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This constructor sets up the same state but has no try/catch and no tab selection.
        /// </summary>
        public FrmSettings(string contextGuid, AccountingDal.Access.Interfaces.IMenuAccess menu) : base(contextGuid)
        {
            // این فراخوانی برای طراح فرم ویندوز ‌مورد نیاز است.
            InitializeComponent();
            // Add any initialization after the InitializeComponent() call.
            Access = menu;
            _scaleManager = new Assistance.ServiceManagement.ScaleServiceManager(contextGuid);
        }

        public void BTNFontSelect_Click(object sender, EventArgs e)
        {
            try
            {
                // result is true when the dialog was cancelled. In that case the saved font and
                // the preview labels are left unchanged.
                var result = FontDialog1.ShowDialog(this) != DialogResult.OK;
                if (result)
                    return;

                // The chosen font is written straight to the shared application settings, so it
                // takes effect before the form is saved or cancelled.
                AccountingDal.Settings.ApllicationSettings.APPSettings.Font = FontDialog1.Font;
                LBLPreviwe.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                LBLFontBold.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                LBLFontItalic.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                LBLFontName.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                LBLFontSize.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                // The labels show yes or no in Persian for the bold and italic flags.
                LBLFontBold.Text = AccountingDal.Settings.ApllicationSettings.APPSettings.Font.Bold == true ? "بلی" : "خیر";
                LBLFontItalic.Text = AccountingDal.Settings.ApllicationSettings.APPSettings.Font.Italic == true ? "بلی" : "خیر";
                LBLFontName.Text = AccountingDal.Settings.ApllicationSettings.APPSettings.Font.Name;
                LBLFontSize.Text = AccountingDal.Settings.ApllicationSettings.APPSettings.Font.Size.ToString();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void FRMSettings_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape closes the form with Cancel.
                var result = e.KeyCode == Keys.Escape;
                if (!result)
                    return;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async void FRMSettings_Load(object sender, EventArgs e)
        {
            // FillForm runs first, and the await means the rest of the data loads after the
            // handler returns. Exceptions from GetDataAsync escape this async void handler,
            // because nothing here catches them.
            FillForm();
            await GetDataAsync();
        }

        public void TXTSell1_GotFocus(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
                ((TextBox)sender).SelectAll();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void TXTSell1_LostFocus(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public void TPProducts_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                // Enter is turned into Tab, so pressing Enter moves to the next field in this tab
                // page.
                var result = e.KeyCode == Keys.Return;
                if (result == true)
                    SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void TextBox3_KeyDown(object sender, KeyEventArgs e)
        {
            // Key filtering is handed to Func.number, which receives the KeyEventArgs.
            var number = new AccountingDal.Settings.Func();

            number?.set_number(e);
        }

        public void SegestSellPrice_CheckedChanged(object sender, EventArgs e)
        {
            PSegestSellPrice.Enabled = SegestSellPrice.Checked;
        }

        public void ShowKholaseGardeshCustomer_CheckedChanged(object sender, EventArgs e)
        {
            PShowKholaseGardeshCustomer.Enabled = ShowKholaseGardeshCustomer.Checked;
        }

#if false // another version (AccountingDal.Program.FRMSearchH picker); this handler is kept in FrmSettings.CreditDebitButtons.cs
        public async void BTNAddMotafaregheCustomer_Click(object sender, EventArgs e)
        {
            try
            {
                var name = AccountingDal.Program.FRMSearchH.Find_FromH_CustBankKar(AccountingDal.Enums.HesabTypeEnum.Customer, ContextGuid, "BTNAddMotafaregheCustomer_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Setting\FRMSettings.cs", Guid.Empty,
                    Guid.Empty);
                if (name == null)
                    return;

                foreach (Entity.Business.Tafsil tafsil in name)
                {
                    // This compares each picked name with every row of the grid, so a duplicate
                    // is skipped when it matches any row.
                    var result = true;
                    foreach (DataGridViewRow row in DGCustomerMotafareghe.Rows)
                        if (row.Cells[1].Value?.ToString() == tafsil.Name)
                            result = false;
                    if (!result)
                        continue;
                    // The customer is reloaded by RowGuid. Picks that are not found as customers
                    // are skipped silently.
                    var customer = await EntityCache.Business.BankKarBusiness.GetCustomerAsync(ContextGuid, tafsil.RowGuid);
                    if (customer == null)
                        continue;

                    DGCustomerMotafareghe.Rows.Add(customer.RowGuid, customer.Name, customer.BarCode);
                }

                // The search result list is cleared after its items are copied into the grid.
                name.Clear();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
#endif

        public void BTNRemoveMotafaregheCustomer_Click(object sender, EventArgs e)
        {
            try
            {
                DGCustomerMotafareghe.Focus();
                // The non-short-circuit | evaluates both sides, but the second side only reads
                // CurrentRow, so it cannot throw when the grid is empty.
                var result = DGCustomerMotafareghe.RowCount <= 0 | DGCustomerMotafareghe.CurrentRow == null;
                if (result)
                    return;
                // result is true when the user declines, so the row is removed only on an explicit
                // Yes. The default button is No.
                result = MessageBox.Show("مایل به حذف مشتری از لیست متفرقه هستید ؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes;
                if (!result)
                    DGCustomerMotafareghe.Rows.RemoveAt(DGCustomerMotafareghe.CurrentRow.Index);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void BackupBTNFindPath_Click(object sender, EventArgs e)
        {
            try
            {
                var folderBrowserDialog1 = new FolderBrowserDialog();
                var result = folderBrowserDialog1.ShowDialog(this) == DialogResult.OK;
                if (result)
                    TPBackup_DefaultPath.Text = folderBrowserDialog1.SelectedPath;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void TPBackup_DefaultPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This opens the folder path in the shell. An empty or missing path throws here, and
            // this handler does not catch it.
            System.Diagnostics.Process.Start(TPBackup_DefaultPath.Text);
        }

        public void CMBEnableAutoBackup_CheckedChanged(object sender, EventArgs e)
        {
            PNLAutoBackup.Enabled = CHEnableAutoBackup.Checked;
        }

        /// <summary>
        /// Checks that the barcode format has one control character per H placeholder. Any
        /// exception is logged and the check returns false.
        /// </summary>
        private bool CheckControlCharacter(string barcodeFormat, string controlCh)
        {
            try
            {
                // A format with no H placeholder needs no control characters, so the control text
                // box is cleared and the format passes.
                var result = !barcodeFormat.Contains("H");
                if (result)
                {
                    TXTContorolT1.Text = "";
                    return true;
                }

                // An H format with an empty control string always fails, whatever the placeholder
                // count.
                result = controlCh.Length == 0;
                if (result)
                    return false;

                // Counts the H placeholders in the format by removing them and comparing lengths,
                // so "12HH34H" has 3 and needs a control string of exactly 3 characters.
                return barcodeFormat.Length - barcodeFormat.Replace("H", "").Length == controlCh.Length;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return false;
        }

        public void CompanyInfo_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // 999 is past the end of any short text, and the TextBox clamps it, so the caret
                // lands at the end instead of the whole text being selected.
                CompanyInfo.SelectionStart = 999;
                CompanyInfo.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void CompanyAddress_GotFocus(object sender, EventArgs e)
        {
            try
            {
                CompanyAddress.SelectionStart = 999;
                CompanyAddress.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void ProductsTech1_GotFocus(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void RBCheckPrintStaticDarvajh_CheckedChanged(object sender, EventArgs e)
        {
            TXTCheckPrintDarVajh.Enabled = RBCheckPrintStaticDarvajh.Checked;
        }

        public void CheckBediheTalabShow_CheckedChanged(object sender, EventArgs e)
        {
            PNLCheckBediheTalab.Enabled = CheckBediheTalabShow.Checked;
        }

        public void ProductsFullScreen_CheckedChanged(object sender, EventArgs e)
        {
            // The panel holds options that apply only when the list is not full screen, so it is
            // enabled on the inverse of the checkbox.
            PNLProductsFullScreen.Enabled = !ProductsFullScreen.Checked;
        }

        public void CustomersFullScreen_CheckedChanged(object sender, EventArgs e)
        {
            PNLCustomersFullScreen.Enabled = !CustomersFullScreen.Checked;
        }

        public void CBSellFactorByCode_CheckedChanged(object sender, EventArgs e)
        {
            SelectDefMotefareghe.Enabled = CBSellFactorByCode.Checked;
        }

        public void CBCheckM_Payamak_CheckedChanged(object sender, EventArgs e)
        {
            TXTCheckM_Payamak.Enabled = CBCheckM_Payamak.Checked;
        }

        public void CBCheckSH_Payamak_CheckedChanged(object sender, EventArgs e)
        {
            TXTCheckSH_Payamak.Enabled = CBCheckSH_Payamak.Checked;
        }

        public void CBGhestM_Payamak_CheckedChanged(object sender, EventArgs e)
        {
            TXTGhestM_Payamak.Enabled = CBGhestM_Payamak.Checked;
        }

        public void CBGhestSH_Payamak_CheckedChanged(object sender, EventArgs e)
        {
            TXTGhestSH_Payamak.Enabled = CBGhestSH_Payamak.Checked;
        }

        public void BTNCust_CheckM_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckM_Payamak, "[نام طرف حساب]");
        }

        public void BTNNO_CheckM_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckM_Payamak, "[شماره چک]");
        }

        public void BTNDate_CheckM_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckM_Payamak, "[تاریخ چک]");
        }

        public void BTNPrice_CheckM_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckM_Payamak, "[مبلغ چک]");
        }

        public void BTN_CheckSH_Girande_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckSH_Payamak, "[نام گیرنده]");
        }

        public void BTNCheckSH_NU_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckSH_Payamak, "[شماره چک]");
        }

        public void BTNCheckSH_Date_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckSH_Payamak, "[تاریخ چک]");
        }

        public void BTNCheckSH_Price_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckSH_Payamak, "[مبلغ چک]");
        }

        private void button1BTNCheckSH_Bank_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckSH_Payamak, "[موجودی بانک]");
        }

        public void BTNCheckSH_Bank_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTCheckSH_Payamak, "[نام بانک]");
        }

        public void BTNPardazande_GhestM_Click(object sender, EventArgs e)
        {
            TxtSetter("[پردازنده]");
        }

        public void BTNNO_GhestM_Click(object sender, EventArgs e)
        {
            TxtSetter("[شماره قسط]");
        }

        public void BTNDate_GhestM_Click(object sender, EventArgs e)
        {
            TxtSetter("[تاریخ قسط]");
        }

        public void BTNGirande_GhestSH_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTGhestSH_Payamak, "[گیرنده]");
        }

        public void BTNNO_GhestSH_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTGhestSH_Payamak, "[شماره قسط]");
        }

        public void BTNDate_GhestSH_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTGhestSH_Payamak, "[تاریخ قسط]");
        }

        public void BTNPrice_GhestSH_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTGhestSH_Payamak, "[مبلغ قسط]");
        }

        public void BTNFullName_M_Click(object sender, EventArgs e)
        {
            TxtSetter("[نام مشتری]");
        }

        public void BTNNO_M_Click(object sender, EventArgs e)
        {
            TxtSetter("[شماره]");
        }

        public void BTNDate_M_Click(object sender, EventArgs e)
        {
            TxtSetter("[تاریخ]");
        }

        private void btnSmsArgument_ShopTitle_Click(object sender, EventArgs e)
        {
            TxtSetter("[عنوان فروشگاه]");
        }

        private void btnSmsArgument_ShopPhone_Click(object sender, EventArgs e)
        {
            TxtSetter("[تلفن فروشگاه]");
        }

        public void BTNSUM_M_Click(object sender, EventArgs e)
        {
            try
            {
                // The same button inserts a different placeholder depending on which SMS template
                // was last focused. The two sell templates get the items-total tag, and every
                // other template gets the amount tag.
                if (ReferenceEquals(_lastSmsTemplateFocusedTextControl, TXTPayamak_SellMessage_M) || ReferenceEquals(_lastSmsTemplateFocusedTextControl, TXTPayamak_SellMessage))
                    TxtSetter("[جمع اقلام]");
                else
                    TxtSetter("[مبلغ]");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void BTNDiscount_M_Click(object sender, EventArgs e)
        {
            TxtSetter("[تخفیف]");
        }

        public void BTNPardakht_M_Click(object sender, EventArgs e)
        {
            TxtSetter("[قابل پرداخت]");
        }

        public void TXTPayamak_SellMessage_M_Enter(object sender, EventArgs e)
        {
            // This records the target for the placeholder buttons that take no text box, so a
            // button click that moves focus still inserts into this template.
            _lastSmsTemplateFocusedTextControl = TXTPayamak_SellMessage_M;
            TXTPayamak_SellMessage_M.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTPayamak_SellMessage_M_Leave(object sender, EventArgs e)
        {
            TXTPayamak_SellMessage_M.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public void TXTPayamak_SellMessage_Enter(object sender, EventArgs e)
        {
            TXTPayamak_SellMessage.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTPayamak_SellMessage_Leave(object sender, EventArgs e)
        {
            // This template is recorded on Leave, not on Enter, so it becomes the target only
            // after focus has left it.
            _lastSmsTemplateFocusedTextControl = TXTPayamak_SellMessage;
            TXTPayamak_SellMessage.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public void BTNAccount_Click(object sender, EventArgs e)
        {
            TxtSetter("[حساب فعلی]");
        }

        public void TPPrintAskWouldYouLikeToPrint_CheckedChanged(object sender, EventArgs e)
        {
            PNLPrintAskWouldYouLikeToPrint.Enabled = TPPrintAskWouldYouLikeToPrint.Checked;
        }

        public void RBSaat_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                NUHSaat.Enabled = RBSaat.Checked;
                NUMSaat.Enabled = RBSaat.Checked;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void BTNDate1_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTMessage_Manage, "[تاریخ روز]");
        }

        public void BTNTime_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTMessage_Manage, "[زمان ارسال]");
        }

        public void BTNSumSell_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTMessage_Manage, "[جمع فروش]");
        }

        public void BTNSumDiscount_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTMessage_Manage, "[جمع تخفیفات]");
        }

        public void BTNSumNaghdi_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTMessage_Manage, "[جمع دریافتی نقدی]");
        }

        public void BTNSumBank_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTMessage_Manage, "[جمع دریافتی بانک]");
        }

#if false // another version: PNL_Scale_Vazn/CB_Scale_Vazn exist in no designer piece of this window and nothing wires this
        public void CB_Scale_Vazn_CheckedChanged(object sender, EventArgs e)
        {
            PNL_Scale_Vazn.Enabled = CB_Scale_Vazn.Checked;
        }
#endif

        public void BTNSerial_M_Click(object sender, EventArgs e)
        {
            TxtSetter("[سریال]");
        }

        public void BTNGaranti_M_Click(object sender, EventArgs e)
        {
            TxtSetter("[کد گارانتی]");
        }

        public void CBNPACCEnable_CheckedChanged(object sender, EventArgs e)
        {
            PNLNPACCEnable.Enabled = CBNPACCEnable.Checked;
        }

        public void BTNGN_Cust_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTGN_Payamak, "[طرف حساب]");
        }

        public void BTNGN_Serial_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTGN_Payamak, "[سریال]");
        }

        public void BTNGN_Code_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTGN_Payamak, "[کد گارانتی]");
        }

        public void BTNGN_Date_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTGN_Payamak, "[تاریخ اتمام گارانتی]");
        }

        public void CHBGN_CheckedChanged(object sender, EventArgs e)
        {
            TXTGN_Payamak.Enabled = CHBGN.Checked;
        }

        public void CHBarcode1_CheckedChanged(object sender, EventArgs e)
        {
            PNLBarcode1.Enabled = CHBarcode1.Checked;
        }

        public void CHBarcode2_CheckedChanged(object sender, EventArgs e)
        {
            PNLBarcode2.Enabled = CHBarcode2.Checked;
        }

        public void CHBarcode3_CheckedChanged(object sender, EventArgs e)
        {
            PNLBarcode3.Enabled = CHBarcode3.Checked;
        }

        public void CHBarcode4_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // One handler refreshes all three T-barcode panels, so it can be wired to each of
                // their checkboxes.
                PNLBarcodeT1.Enabled = CHBarcodeT1.Checked;
                PNLBarcodeT2.Enabled = CHBarcodeT2.Checked;
                PNLBarcodeT3.Enabled = CHBarcodeT3.Checked;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void BTNCheckCount_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTMessage_Manage, "[تعداد چک های دریافتی]");
        }

        public void BTNCheckPrice_Click(object sender, EventArgs e)
        {
            TxtSetter(TXTMessage_Manage, "[جمع چک های دریافتی]");
        }

        public void CBTasviye_CheckedChanged(object sender, EventArgs e)
        {
            PNLTasviye.Enabled = CBTasviye.Checked;
        }

        public void NDGroupHesab_ValueChanged(object sender, EventArgs e)
        {
            SetLenght();
        }

        /// <summary>
        /// Keeps the account code lengths nested. With a group length of 2, the kol length must be
        /// at least 3, and with a kol length of 3, the moein length must be at least 5.
        /// </summary>
        private void SetLenght()
        {
            try
            {
                // Raising Minimum above the current Value makes the NumericUpDown raise Value too,
                // which fires NDKol_ValueChanged and runs this method again for the moein bound.
                NDKol.Minimum = NDGroupHesab.Value + 1m;
                NDMoein.Minimum = NDKol.Value + 2m;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void NDKol_ValueChanged(object sender, EventArgs e)
        {
            SetLenght();
        }

        public void Restaurant_Enable_CheckedChanged(object sender, EventArgs e)
        {
            Restaurant_GroupBox.Enabled = Restaurant_Enable.Checked;
        }

#if false // another version: TXT_SitePRDNoPrice exists in no designer piece of this window and nothing wires these
        public void TXT_SitePRDNoCount_Enter(object sender, EventArgs e)
        {
            // The focus colour is applied to the price box, not the box that raised the event.
            TXT_SitePRDNoPrice.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXT_SitePRDNoCount_Leave(object sender, EventArgs e)
        {
            TXT_SitePRDNoPrice.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }
#endif

        public void CHLottery_CheckedChanged(object sender, EventArgs e)
        {
            PNLLottery.Enabled = CHLottery.Checked;
        }

        public void TXTPayamak_Reception_Enter(object sender, EventArgs e)
        {
            _lastSmsTemplateFocusedTextControl = TXTPayamak_Reception;
            TXTPayamak_Reception.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTPayamak_Lottery_Enter(object sender, EventArgs e)
        {
            _lastSmsTemplateFocusedTextControl = TXTPayamak_Lottery;
            TXTPayamak_Lottery.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTPayamak_Lottery_Leave(object sender, EventArgs e)
        {
            TXTPayamak_Lottery.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public async void BTNPayamakList_Click(object sender, EventArgs e)
        {
            try
            {
                // The chosen SMS account id is kept for SetDataAsync to save; the title is shown
                // only in the address box.
                var frmAccountMain = new PayamakUi.Users.FRMAccountMain(ContextGuid);
                FormCustom.Utilities.CheckVisibility(this, "BTNPayamakList_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Setting\FRMSettings.cs");
                // On cancel this returns before Dispose, so the dialog is disposed only after an
                // OK result.
                var result = frmAccountMain.ShowDialog(this) != DialogResult.OK;
                if (result)
                    return;
                _payamakAccountId = frmAccountMain.SmsAccount.Id;
                TXTPayamak_Address.Text = frmAccountMain.SmsAccount.Title;
                frmAccountMain.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async void BTNPayamakDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // An account id of 0 stands for no SMS account, and the address box is cleared to
                // match.
                _payamakAccountId = 0;

                TXTPayamak_Address.Text = "";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void CHPayamakManage_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TXTManage_Number.Enabled = CHPayamakManage.Checked;
                TXTMessage_Manage.Enabled = CHPayamakManage.Checked;
                RBSaat.Enabled = CHPayamakManage.Checked;
                NUMSaat.Enabled = CHPayamakManage.Checked;
                Label115.Enabled = CHPayamakManage.Checked;
                NUHSaat.Enabled = CHPayamakManage.Checked;
                Label118.Enabled = CHPayamakManage.Checked;
                RBDore.Enabled = CHPayamakManage.Checked;
                Label116.Enabled = CHPayamakManage.Checked;
                NUHDore.Enabled = CHPayamakManage.Checked;
                Label117.Enabled = CHPayamakManage.Checked;
                butManage.Enabled = CHPayamakManage.Checked;
                CB_Message_Manage_ADD.Enabled = CHPayamakManage.Checked;
                CBMessage_Manage_Edit.Enabled = CHPayamakManage.Checked;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

#if false // another version (AccountingDal.Program.FRMSearchH picker); this handler is kept in FrmSettings.DebitKosoratButtons.cs
        public async void BTNKeraye_Foroshgahi_Click(object sender, EventArgs e)
        {
            try
            {
                var tafsil = AccountingDal.Program.FRMSearchH.Find_FromH_CustBankKar(AccountingDal.Enums.HesabTypeEnum.Customer, ContextGuid, "BTNKeraye_Foroshgahi_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Setting\FRMSettings.cs");
                if (tafsil == null)
                    return;

                // Unlike the miscellaneous list, this loop has no check against rows already in
                // the grid, so picking the same customer twice adds it twice.
                foreach (Entity.Business.Tafsil tafsilItem in tafsil)
                {
                    var customer = await EntityCache.Business.BankKarBusiness.GetCustomerAsync(ContextGuid, tafsilItem.RowGuid);
                    if (customer == null)
                        continue;

                    KerayeFroshgah_DataGridView.Rows.Add(customer.RowGuid, customer.Name, customer.BarCode);
                }

                tafsil.Clear();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
#endif

        public void BarcodeVoice_File_Click(object sender, EventArgs e)
        {
            try
            {
                OFD1.Multiselect = false;
                // The Sounds folder under the start path is created if missing, so the dialog
                // opens there.
                OFD1.InitialDirectory = Application.StartupPath + "\\Sounds";
                var result = !System.IO.Directory.Exists(OFD1.InitialDirectory);
                if (result)
                    System.IO.Directory.CreateDirectory(OFD1.InitialDirectory);
                OFD1.Filter = "*.wav|*.wav";

                result = OFD1.ShowDialog(this) == DialogResult.OK;
                if (result)
                    BarcodeVoice_Text.Text = OFD1.FileName;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void BarcodeVoicePlay_Click(object sender, EventArgs e)
        {
            // Nothing is played when no file is chosen. Audio.Play takes a wav path and throws for
            // a missing or unreadable file, which is logged.
            if (BarcodeVoice_Text.Text == "")
                return;
            try
            {
                Microsoft.VisualBasic.Devices.Audio myAudio = new Microsoft.VisualBasic.Devices.Audio();
                myAudio.Play(BarcodeVoice_Text.Text);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void BarcodeVoice_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                BarcodeVoice_File.Enabled = BarcodeVoice.Checked;
                BarcodeVoicePlay.Enabled = BarcodeVoice.Checked;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
