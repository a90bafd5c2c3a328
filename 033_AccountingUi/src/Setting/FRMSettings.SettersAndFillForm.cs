#nullable enable
namespace AccountingUi.Setting
{
    using FormCustom;
    using FormCustom.Cache;
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Settings.Accounting;
    using PayamakDAL.Business;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class FrmSettings
    {
    private void SetPayamakSetting(AccGlobalSettings localSetting)
    {
        try
        {
            // SelectedIndex is cast to the enum by position, relying on the order FillForm binds.
            // With nothing selected the index is -1 and -1 is stored.
            localSetting.Payamak.DaryaftAccountStatus = (PayamakSendStatus) (short) this.cmbPayamakDaryaft.SelectedIndex;
            localSetting.Payamak.SendAfterReception_Insert = this.CBPayamak_ReceptionADD.Checked;
            localSetting.Payamak.SendAfterReception_Update = this.CBPayamak_ReceptionEdit.Checked;
            localSetting.Payamak.ReceptionMessage = PacketParser.Text.FixString(this.TXTPayamak_Reception.Text).Trim();
            localSetting.Payamak.PardakhtAccountStatus = (PayamakSendStatus) (short) this.cmbPayamakPardakht.SelectedIndex;
            localSetting.Payamak.SendAfterPardakht_Insert = this.CBTXTPayamak_PaymentADD.Checked;
            localSetting.Payamak.SendAfterPardakht_Update = this.CBPayamak_PaymentEdit.Checked;
            localSetting.Payamak.PardakhtMessage = PacketParser.Text.FixString(this.TXTPayamak_Payment.Text).Trim();
            localSetting.Payamak.SellAccountStatus = (PayamakSendStatus) (short) this.cmbPayamakForosh.SelectedIndex;
            localSetting.Payamak.SendAfterSell_Insert = this.CBPayamak_SendAfterSell_Insert.Checked;
            localSetting.Payamak.SendAfterSell_Update = this.CBPayamak_SendAfterSell_Update.Checked;
            localSetting.Payamak.SellMessage = PacketParser.Text.FixString(this.TXTPayamak_SellMessage.Text).Trim();
            localSetting.Payamak.SellMessage_Motafareghe = PacketParser.Text.FixString(this.TXTPayamak_SellMessage_M.Text).Trim();
            localSetting.Payamak.SendPayamak_Manage = this.CHPayamakManage.Checked;
            localSetting.Payamak.Payamak_Manage_Message = this.TXTMessage_Manage.Text;
            localSetting.Payamak.Payamak_Manage_Mobile = this.TXTManage_Number.Text;
            localSetting.Payamak.Payamak_Manage_SendHour = this.RBSaat.Checked;
            localSetting.Payamak.Payamak_Manage_Hour = (int) this.NUHSaat.Value;
            localSetting.Payamak.Payamak_Manage_Min = (int) this.NUMSaat.Value;
            localSetting.Payamak.Payamak_Manage_Dore = (int) this.NUHDore.Value;
            localSetting.Payamak.RunAfterInitializeProgram = this.ChkRunService.Checked;
            localSetting.Payamak.LotteryStatus = (PayamakSendStatus) (short) this.cmbGhore.SelectedIndex;
#if false // another version: an account object built and dropped (PayamakDAL.Business.SMSNet_Account exists nowhere); the account id is saved by SetDataAsync
            new SMSNet_Account(localSetting.Payamak.Account_ID) { Title = this.TXTPayamak_Address.Text };
#endif
        }
        catch (Exception exception)
        {
            // The exception is only logged. Assignments made before the failing line stay on
            // localSetting and the caller is not told.
            Serilog.Log.Error(exception, "");
        }
    }

    private void SetPayamakSarresidSetting(AccGlobalSettings localSetting)
    {
        try
        {
            localSetting.Payamak.SendCheckM = this.CBCheckM_Payamak.Checked;
            localSetting.Payamak.CheckM_Message = PacketParser.Text.FixString(this.TXTCheckM_Payamak.Text).Trim();
            localSetting.Payamak.SendCheckSH = this.CBCheckSH_Payamak.Checked;
            localSetting.Payamak.CheckSH_Message = PacketParser.Text.FixString(this.TXTCheckSH_Payamak.Text).Trim();
            localSetting.Payamak.SendGhestM = this.CBGhestM_Payamak.Checked;
            localSetting.Payamak.GhestM_Message = PacketParser.Text.FixString(this.TXTGhestM_Payamak.Text).Trim();
            localSetting.Payamak.SendGhestM_Moavagh = this.CBSendGhestM_Moavagh.Checked;
            localSetting.Payamak.GhestM_PayamakMoavagh = PacketParser.Text.FixString(this.TXTGhestM_PayamakMoavagh.Text).Trim();
            localSetting.Payamak.SendGhestSH = this.CBGhestSH_Payamak.Checked;
            localSetting.Payamak.GhestSH_Message = PacketParser.Text.FixString(this.TXTGhestSH_Payamak.Text).Trim();
            localSetting.Payamak.SendGN = this.CHBGN.Checked;
            localSetting.Payamak.GN_Message = PacketParser.Text.FixString(this.TXTGN_Payamak.Text).Trim();
            localSetting.Payamak.CheckAghsat_Auto = this.CBPayamakCheck_Auto.Checked;
            // The up-down value goes through its string form, with 0 as ParseToInt's fallback
            // argument.
            localSetting.Payamak.CheckAghsat_DaysAutoCount = PacketParser.Utilities.ParseToInt(this.TXTPayamak_Check_Count.Value.ToString(), 0);
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private void SetProduct_TowSetting(AccGlobalSettings localSetting)
    {
        try
        {
            localSetting.Products.TechnicalInfo1Name = this.ProductsTech1.Text.Trim();
            localSetting.Products.TechnicalInfo2Name = this.ProductsTech2.Text.Trim();
            localSetting.Products.TechnicalInfo3Name = this.ProductsTech3.Text.Trim();
            localSetting.Products.TechnicalInfo4Name = this.ProductsTech4.Text.Trim();
            localSetting.Products.TechnicalInfo5Name = this.ProductsTech5.Text.Trim();
            localSetting.Products.TechnicalInfo6Name = this.ProductsTech6.Text.Trim();
            localSetting.Products.TechnicalInfo7Name = this.ProductsTech7.Text.Trim();
            localSetting.Products.TechnicalInfo8Name = this.ProductsTech8.Text.Trim();
            localSetting.Products.T1Enable = this.T1Enable.Checked;
            localSetting.Products.T2Enable = this.T2Enable.Checked;
            localSetting.Products.T3Enable = this.T3Enable.Checked;
            localSetting.Products.T4Enable = this.T4Enable.Checked;
            localSetting.Products.T5Enable = this.T5Enable.Checked;
            localSetting.Products.T6Enable = this.T6Enable.Checked;
            localSetting.Products.T7Enable = this.T7Enable.Checked;
            localSetting.Products.T8Enable = this.T8Enable.Checked;
            // Summary flag that is true when at least one of the eight fields is enabled. For
            // example, only T5 ticked gives true, and none ticked gives false.
            localSetting.Products.TSEnable = (((((((this.T1Enable.Checked || this.T2Enable.Checked) || this.T3Enable.Checked) || this.T4Enable.Checked) || this.T5Enable.Checked) || this.T6Enable.Checked) || this.T7Enable.Checked) || this.T8Enable.Checked);
            localSetting.Products.TSShow = this.TSShow.Checked;
            localSetting.Products.TSAutoTakmil = this.TSAutoTakmil.Checked;
            localSetting.Products.PicEnable = this.PicEnable.Checked;
            localSetting.Products.Serial_Caption = this.Serial_Caption.Text.Trim();
            localSetting.Products.FullScreen = this.ProductsFullScreen.Checked;
            localSetting.Products.ProductsMainW = PacketParser.Utilities.ParseToShort(this.ProductsMainW.Value.ToString(), 0);
            localSetting.Products.ProductsMainH = PacketParser.Utilities.ParseToShort(this.ProductsMainH.Value.ToString(), 0);
            localSetting.Products.PRDCode = this.CHBPRD_Code.Checked;
            localSetting.Products.AutoSellAfterBuy = this.CHBAutoSell.Checked;
            localSetting.Products.ChandVahedi = this.CHChandVahedi.Checked;
            localSetting.DepotSetting.FactorVisible = this.CHDepotFactorVisible.Checked;
            // The default product comes from the form's field rather than from a control, so it
            // holds whatever was last chosen on the form.
            localSetting.Products.DefaultProductGuid = this._defaultProductGuid;
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private void GetBarcodeSetting(AccGlobalSettings localSetting)
    {
        try
        {
            this.BarcodeAlarmIfNotDefined.Checked = localSetting.Products.BarcodeSettings.BarcodeAlarmIfNotDefined;
            this.BarcodeAlarmIfWithOutPrice.Checked = localSetting.Products.BarcodeSettings.BarcodeAlarmIfWithOutPrice;
            if (!string.IsNullOrEmpty(this._currentCashier.Settings.Barcode.BarcodeVoiceSTR))
            {
                this.BarcodeVoice.Checked = true;
                this.BarcodeVoice_Text.Text = this._currentCashier?.Settings?.Barcode?.BarcodeVoiceSTR;
            }
            else
            {
                this.BarcodeVoice.Checked = false;
                this.BarcodeVoice_File.Enabled = false;
                this.BarcodeVoicePlay.Enabled = false;
            }
            this.CHBarcode1.Checked = this._currentCashier.Settings.Barcode.Barcode1;
            this.CHBarcode2.Checked = this._currentCashier.Settings.Barcode.Barcode2;
            this.CHBarcode3.Checked = this._currentCashier.Settings.Barcode.Barcode3;
            this.TXTFormat1.Text = this._currentCashier?.Settings?.Barcode?.Format1;
            this.TXTFormat2.Text = this._currentCashier?.Settings?.Barcode?.Format2;
            this.TXTFormat3.Text = this._currentCashier?.Settings?.Barcode?.Format3;
            this.TXTVazn1.Text = this._currentCashier?.Settings?.Barcode?.Vazn1;
            this.TXTVazn2.Text = this._currentCashier?.Settings?.Barcode?.Vazn2;
            this.TXTVazn3.Text = this._currentCashier?.Settings?.Barcode?.Vazn3;
            int? vahed = this._currentCashier?.Settings?.Barcode?.Vahed1;
            // Values outside the control's Minimum..Maximum are skipped. Assigning them to a
            // NumericUpDown would throw ArgumentOutOfRangeException, and the control keeps its
            // designer value instead.
            if (vahed.HasValue && vahed.Value >= this.TXTVahed1.Minimum && vahed.Value <= this.TXTVahed1.Maximum)
            {
                this.TXTVahed1.Value = vahed.Value;
            }
            vahed = this._currentCashier?.Settings?.Barcode?.Vahed2;
            if (vahed.HasValue && vahed.Value >= this.TXTVahed2.Minimum && vahed.Value <= this.TXTVahed2.Maximum)
            {
                this.TXTVahed2.Value = vahed.Value;
            }
            vahed = this._currentCashier?.Settings?.Barcode?.Vahed3;
            if (vahed.HasValue && vahed.Value >= this.TXTVahed3.Minimum && vahed.Value <= this.TXTVahed3.Maximum)
            {
                this.TXTVahed3.Value = vahed.Value;
            }
            this.TXTContorl1.Text = this._currentCashier?.Settings?.Barcode?.Ctrl1;
            this.TXTContorol2.Text = this._currentCashier.Settings?.Barcode?.Ctrl2;
            this.TXTContorl3.Text = this._currentCashier.Settings?.Barcode?.Ctrl3;
            // Each format panel is editable only while its checkbox, loaded just above, is ticked.
            this.PNLBarcode1.Enabled = this.CHBarcode1.Checked;
            this.PNLBarcode2.Enabled = this.CHBarcode2.Checked;
            this.PNLBarcode3.Enabled = this.CHBarcode3.Checked;
            this.PNLBarcodeT1.Enabled = this.CHBarcodeT1.Checked;
            this.PNLBarcodeT2.Enabled = this.CHBarcodeT2.Checked;
            this.PNLBarcodeT3.Enabled = this.CHBarcodeT3.Checked;
            this.TXTMablaghT1.Value = this._currentCashier?.Settings?.Barcode?.MablaghT1 ?? 0;
            this.CHBarcodeT1.Checked = this._currentCashier.Settings.Barcode.BarcodeT1;
            this.TXTFormatT1.Text = this._currentCashier?.Settings?.Barcode?.FormatT1;
            this.TXTContorolT1.Text = this._currentCashier?.Settings?.Barcode?.ContorolT1;
            this.TXTMablaghT2.Value = this._currentCashier?.Settings?.Barcode?.MablaghT2 ?? 0;
            this.CHBarcodeT2.Checked = this._currentCashier.Settings.Barcode.BarcodeT2;
            this.TXTFormatT2.Text = this._currentCashier?.Settings?.Barcode?.FormatT2;
            this.TXTContorolT2.Text = this._currentCashier?.Settings?.Barcode?.ContorolT2;
            this.TXTMablaghT3.Value = this._currentCashier?.Settings?.Barcode?.MablaghT3 ?? 0;
            this.CHBarcodeT3.Checked = this._currentCashier.Settings.Barcode.BarcodeT3;
            this.TXTFormatT3.Text = this._currentCashier?.Settings?.Barcode?.FormatT3;
            this.TXTContorolT3.Text = this._currentCashier?.Settings?.Barcode?.ContorolT3;
            this.TXTMablaghT_Sell.Value = this._currentCashier?.Settings?.Barcode?.MablaghT_Sell ?? 0;
            this.CHBarcodeT_Sell.Checked = this._currentCashier.Settings.Barcode.BarcodeT_Sell;
            this.TXTFormatT_Sell.Text = this._currentCashier?.Settings?.Barcode?.FormatT_Sell;
            // An empty stored format is shown as the default pattern. It reaches the settings only
            // when SetBarcodeSetting saves it.
            if (string.IsNullOrEmpty(this.TXTFormatT_Sell.Text))
            {
                this.TXTFormatT_Sell.Text = "KKBBBBBBGGGGGGGGGGGG";
            }
            this.TXTContorolT_Sell.Text = this._currentCashier?.Settings?.Barcode?.ContorolT_Sell;
            List<OrderBarcodeDetectForDisplay> list = new List<OrderBarcodeDetectForDisplay>();
            foreach (EnOrderBarcodeDetect enOrderBarcodeDetect in Enum.GetValues(typeof(EnOrderBarcodeDetect)))
            {
                list.Add(new OrderBarcodeDetectForDisplay(enOrderBarcodeDetect));
            }
            this.OrderBarcodeBindingSource.DataSource = list.ToSortableBindingList(new CancellationToken());
            // SelectedValue is set after the binding source is filled, because a value that is not
            // yet in the list would not be selected.
            this.cmbOrderBarcodeDetect.SelectedValue = this._currentCashier.Settings.Barcode.OrderBarcodeDetect;
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
            // Unlike the Set methods, load failures are rethrown after logging, so the caller
            // learns the form could not be filled.
            throw;
        }
    }

    private void SetBarcodeSetting(AccGlobalSettings localSetting)
    {
        // Records how far the save got, so the log line in the catch shows which group of
        // assignments failed. Fields assigned before the failing step stay changed.
        int step = 0;
        try
        {
            if (localSetting == null)
                throw new NullReferenceException("LocalSetings is null!!");
            step = 2;
            // Only the total-barcode format and its control character are validated. On failure an
            // error is shown, none of the barcode fields are written, and the method returns
            // normally.
            if (!this.CheckControlCharacter(this.TXTFormatT1.Text, this.TXTContorolT1.Text))
            {
                step = 3;
                this.ShowError("خطا در فرمت بندی بارکد جمع کل و کاراکتر کنترلی", "خطا");
            }
            else
            {
                step = 4;
                localSetting.Products.BarcodeSettings.BarcodeAlarmIfNotDefined = this.BarcodeAlarmIfNotDefined.Checked;
                localSetting.Products.BarcodeSettings.BarcodeAlarmIfWithOutPrice = this.BarcodeAlarmIfWithOutPrice.Checked;
                step = 10;
                // An empty string means the voice is off; GetBarcodeSetting reads an empty or null
                // value back as an unchecked box.
                this._currentCashier.Settings.Barcode.BarcodeVoiceSTR = this.BarcodeVoice.Checked ? this.BarcodeVoice_Text.Text : "";
                this._currentCashier.Settings.Barcode.Barcode1 = this.CHBarcode1.Checked;
                this._currentCashier.Settings.Barcode.Barcode2 = this.CHBarcode2.Checked;
                this._currentCashier.Settings.Barcode.Barcode3 = this.CHBarcode3.Checked;
                step = 15;
                this._currentCashier.Settings.Barcode.Format1 = this.TXTFormat1.Text;
                this._currentCashier.Settings.Barcode.Format2 = this.TXTFormat2.Text;
                this._currentCashier.Settings.Barcode.Format3 = this.TXTFormat3.Text;
                step = 20;
                this._currentCashier.Settings.Barcode.Vazn1 = this.TXTVazn1.Text;
                this._currentCashier.Settings.Barcode.Vazn2 = this.TXTVazn2.Text;
                this._currentCashier.Settings.Barcode.Vazn3 = this.TXTVazn3.Text;
                step = 25;
                // The decimal values are cast to int, which truncates any fractional part.
                this._currentCashier.Settings.Barcode.Vahed1 = (int) this.TXTVahed1.Value;
                this._currentCashier.Settings.Barcode.Vahed2 = (int) this.TXTVahed2.Value;
                this._currentCashier.Settings.Barcode.Vahed3 = (int) this.TXTVahed3.Value;
                step = 30;
                this._currentCashier.Settings.Barcode.MablaghT1 = (int) this.TXTMablaghT1.Value;
                this._currentCashier.Settings.Barcode.BarcodeT1 = this.CHBarcodeT1.Checked;
                // A control character is kept only when the total-barcode format contains an "H".
                // Otherwise the text box itself is cleared, so the user sees the blank value that
                // gets saved. The check at the top of the method already ran on the text before
                // this clearing.
                if (!this.TXTFormatT1.Text.Contains("H"))
                    this.TXTContorolT1.Text = "";
                step = 35;
                this._currentCashier.Settings.Barcode.FormatT1 = this.TXTFormatT1.Text;
                this._currentCashier.Settings.Barcode.ContorolT1 = this.TXTContorolT1.Text;
                this._currentCashier.Settings.Barcode.MablaghT2 = (int) this.TXTMablaghT2.Value;
                this._currentCashier.Settings.Barcode.BarcodeT2 = this.CHBarcodeT2.Checked;
                this._currentCashier.Settings.Barcode.FormatT2 = this.TXTFormatT2.Text;
                this._currentCashier.Settings.Barcode.ContorolT2 = this.TXTContorolT2.Text;
                step = 40;
                this._currentCashier.Settings.Barcode.MablaghT3 = (int) this.TXTMablaghT3.Value;
                this._currentCashier.Settings.Barcode.BarcodeT3 = this.CHBarcodeT3.Checked;
                this._currentCashier.Settings.Barcode.FormatT3 = this.TXTFormatT3.Text;
                this._currentCashier.Settings.Barcode.ContorolT3 = this.TXTContorolT3.Text;
                step = 45;
                this._currentCashier.Settings.Barcode.Ctrl1 = this.TXTContorl1.Text;
                this._currentCashier.Settings.Barcode.Ctrl2 = this.TXTContorol2.Text;
                this._currentCashier.Settings.Barcode.Ctrl3 = this.TXTContorl3.Text;
                step = 50;
                this._currentCashier.Settings.Barcode.MablaghT_Sell = (int) this.TXTMablaghT_Sell.Value;
                this._currentCashier.Settings.Barcode.BarcodeT_Sell = this.CHBarcodeT_Sell.Checked;
                this._currentCashier.Settings.Barcode.FormatT_Sell = this.TXTFormatT_Sell.Text;
                this._currentCashier.Settings.Barcode.ContorolT_Sell = this.TXTContorolT_Sell.Text;
                // SelectedValue is unboxed. If nothing is selected this throws, and the catch logs
                // step 50 after every other barcode field has already been stored.
                this._currentCashier.Settings.Barcode.OrderBarcodeDetect = (EnOrderBarcodeDetect) this.cmbOrderBarcodeDetect.SelectedValue;
            }
        }
        catch (Exception ex)
        {
            // The log message carries the step reached and whether the form was already disposed
            // when the save failed.
            Serilog.Log.Error(ex, $"#Line_{step}/IsDisposed:{this.IsDisposed}");
        }
    }

    private void GetPublicSetting(AccGlobalSettings localSetting)
    {
        try
        {
            // MaxAliveNotificationSeconds holds milliseconds and the box shows seconds. For
            // example, 5000 displays as "5", and integer division shows 5500 as "5" as well.
            this.txtDisposeNotification.Text = (localSetting.CrmSetting.MaxAliveNotificationSeconds / 1000).ToString();
            this.chbIsStart.Checked = this.RunInStart;
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
            throw;
        }
    }

    private void SetPublicSetting(AccGlobalSettings localSetting)
    {
        try
        {
            // Seconds typed by the user are stored as milliseconds, e.g. "7" becomes 7000. Text
            // that does not parse goes through ParseToInt with 0 as its fallback argument.
            localSetting.CrmSetting.MaxAliveNotificationSeconds = PacketParser.Utilities.ParseToInt(this.txtDisposeNotification.Text, 0) * 1000;
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetKioskSettingAsync()
    {
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
        try
        {
            // The current kiosk settings are loaded first, so any field this form does not set
            // keeps its saved value.
            KioskSettings setting = await EntityCache.Business.LocalSettingBusiness.GetKioskSettingsAsync(base.ContextGuid);
            if (this.rbtnKiosk_LightTheme.Checked)
            {
                setting.Theme = EnTheme.Light;
            }
            else
            {
                setting.Theme = EnTheme.Dark;
            }
            setting.MenuTitle = this.txtKiosk_MenuTitle.Text;
            setting.ShowPopularProducts = this.chbKiosk_ShowPopularProduct.Checked;
            setting.ShowServeType = this.chbKiosk_ShowServeType.Checked;
            setting.ProductGroupSelectedGuid = this._kioskSelectedGroupGuid;
            // SelectedValue is unboxed to EnCurreny. A null selection throws here and is reported
            // through ret instead of saving.
            setting.CurrenyType = (EnCurreny) this.cmbKiosk_Currency.SelectedValue;
            setting.AuthorizeByCard = this.chbKiosk_AuthorizeByCard.Checked;
            setting.AuthorizeByCode = this.chbKiosk_AuthorizeByCode.Checked;
            setting.AuthorizeByMobile = this.chbKiosk_AuthorizeByMobile.Checked;
            setting.AuthorizeByUserName = this.chbKiosk_AuthorizeByUserName.Checked;
            ret.AddReturnedValue(await EntityCache.ExtensionMethods.SaveAsync(setting, base.ContextGuid, this, true));
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
            // Failures are returned inside ret, not thrown, so callers must inspect the result to
            // know whether the kiosk settings were saved.
            ret.AddReturnedValue(exception, "");
        }
        return ret;
    }

    private void TxtSetter(string text)
    {
        try
        {
            // Template tokens go into the last SMS template box that had focus. Until one has been
            // clicked, the user is asked to pick a box and nothing is inserted.
            if(this._lastSmsTemplateFocusedTextControl is null)
            {
                MessageBox.Show(this, "لطفا ابتدا بر روی جعبه متنی که میخواهید قالب متن پیامک اش را تنظیم نمایید کلیک کنید.", "پیغام سیستم");
                return;
            }
        
            TxtSetter(this._lastSmsTemplateFocusedTextControl, text);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void TxtSetter(TextBox txt, string text)
    {
        try
        {
            // Focus comes first so the caret placed below is visible. The token is always appended
            // at the end, never at the caret.
            txt.Focus();
            txt.Text += text;
            // A SelectionStart past the text length is clamped to the end, so this moves the caret
            // to the end for texts up to 999 characters.
            txt.SelectionStart = 999;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async Task ReconnectToHostAsync()
    {
        try
        {
            // Connection failures are reported through WebErrorLog and not rethrown, so the form
            // stays open when the host cannot be reached.
            await EntityCacheConfigCommon.ConnectAsync(this.ContextGuid);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void FillForm()
    {
        try
        {
            // The combo indexes match enum order: the setters cast SelectedIndex straight back to
            // PayamakSendStatus, so position n must mean the nth value returned by Enum.GetValues.
            // Index and value agree only while the enum values run 0, 1, 2… in declaration order.
            List<PayamakSendStatus> payamakSendHour = Enum.GetValues(typeof(PayamakSendStatus)).Cast<PayamakSendStatus>().ToList();
            List<string> payamakSendHourDisplay = new List<string>();
            foreach (PayamakSendStatus item in payamakSendHour)
            {
                payamakSendHourDisplay.Add(item.GetDisplay());
            }
            // Each combo gets its own copy from ToList(). Bound to one shared list, they would
            // share a currency manager and changing one selection would move the others.
            cmbPayamakDaryaft.DataSource = payamakSendHourDisplay.ToList();
            cmbPayamakForosh.DataSource = payamakSendHourDisplay.ToList();
            cmbGhore.DataSource = payamakSendHourDisplay.ToList();
            cmbForosh.DataSource = payamakSendHourDisplay.ToList();
            cmbPayamakPardakht.DataSource = payamakSendHourDisplay.ToList();
            cmbPardakhtEnteghalStatus.DataSource = payamakSendHourDisplay.ToList();
            cmbReceptionEnteghalStatus.DataSource = payamakSendHourDisplay.ToList();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    }
}
