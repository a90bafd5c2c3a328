using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Properties;
using BackUpDLL;
using DevComponents.DotNetBar;
using EntityCache.Business;
using FormCustom;
using FormCustom.BackUp.Forms;
using FormCustom.Cache;
using FormCustom.Forms;
using JetBrains.Annotations;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using ScaleUi_CSharp;
using SerilogGlobal = Serilog;

namespace AccountingUi.Setting;

#pragma warning disable CA1001, GlobalUsingsAnalyzer, CA1416
public partial class FrmSettings
{
    private void BtnUrlBuilder_Click(object sender, EventArgs e)
    {
        try
        {
            var form = new FrmUrlBuilder(ContextGuid, UrlList);
            this.CheckVisibility();
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                UrlList = form.GetList;
                TXTNPACCUrl.Text = string.Join(",", UrlList);
            }

            form.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

#if false // another version: scale service driven by picScaleService_*/lblScaleService_* controls that this window does not have (it hosts ucServiceManager1)
    /// <summary>
    /// This is an async void event handler, so the catch below is the only place its exceptions are
    /// handled.
    /// </summary>
    private async void btnSetScaleConnectionString_Click(object sender, EventArgs e)
    {
        try
        {
            var frmConnection = new FrmSetConnectionString(ContextGuid, ENSource.LocalSetting, txtScaleSqlConnectionString.Text);
            if (frmConnection.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // Only SQL Server authentication with a user name and password is accepted for the
            // scale connection; any other mode clears the field so an unusable string is never
            // kept.
            var authMode = await DataBaseAction.GetSqlAuthenticationModeAsync(frmConnection.ConnectionString);
            if (authMode != EnSqlAuthenticationMode.UserNameAndPassword)
            {
                this.ShowError("رشته اتصال ترازو معتبر نمی باشد. \r\n لطفا نام کاربری و رمز عبور مربوط به اس کیو ال را وارد نمایید \r\n Please Use SqlServerAuthentication \r\n " + frmConnection.ConnectionString);
                txtScaleSqlConnectionString.Text = "";
                return;
            }

            txtScaleSqlConnectionString.Text = frmConnection.ConnectionString;
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

#endif
    private void CB_Scal_Enable_CheckedChanged([CanBeNull] object sender, [CanBeNull] EventArgs e)
    {
        pnlScaleEnable.Enabled = CB_Scal_Enable.Checked;
    }

#if false // another version (scale service UI), continued
    /// <summary>
    /// The method holds no await and runs synchronously; a failure is logged and returned in the
    /// result rather than thrown.
    /// </summary>
    [ItemCanBeNull]
    private async Task<ReturnedSaveFuncInfo> UpDateScaleServiceUiAsync()
    {
        var result = new ReturnedSaveFuncInfo();
        try
        {
            lblScaleService_Start.Enabled = false;
            picScaleService_Start.Enabled = false;
            picScaleService_Start.Image = Resources.WinService_start_disable;

            lblScaleService_Uninstall.Enabled = false;
            picScaleService_uninstall.Enabled = false;
            picScaleService_uninstall.Image = Resources.WinService_Uninstall_disable;

            lblScaleService_Restart.Enabled = false;
            picScaleService_Restart.Enabled = false;
            picScaleService_Restart.Image = Resources.WinService_restart_disable;

            lblScaleService_Stop.Enabled = false;
            picScaleService_Stop.Enabled = false;
            picScaleService_Stop.Image = Resources.WinService_stop_disable;

            lblScaleService_Install.Enabled = false;
            picScaleService_Install.Enabled = false;
            picScaleService_Install.Image = Resources.WinService_install_disable;

            // The status read here decides which service actions are re-enabled below; every
            // action is disabled first so a status outside the switch leaves all five off.
            var status = _scaleManager.CheckService();
            lblScaleServiceStatus.Text = status.GetDisplay();
            switch (status)
            {
                // Running and pending states allow stop, uninstall and restart, while start stays
                // disabled.
                case ServiceStatus.Running:
                case ServiceStatus.Pending:
                case ServiceStatus.StartPending:
                    lblScaleService_Stop.Enabled = true;
                    picScaleService_Stop.Enabled = true;
                    picScaleService_Stop.Image = Resources.WinService_stop;

                    lblScaleService_Uninstall.Enabled = true;
                    picScaleService_uninstall.Enabled = true;
                    picScaleService_uninstall.Image = Resources.WinService_Uninstall;

                    lblScaleService_Restart.Enabled = true;
                    picScaleService_Restart.Enabled = true;
                    picScaleService_Restart.Image = Resources.WinService_restart;
                    break;
                // A stopped service offers start and uninstall.
                case ServiceStatus.Stopped:
                    lblScaleService_Start.Enabled = true;
                    picScaleService_Start.Enabled = true;
                    picScaleService_Start.Image = Resources.WinService_start;

                    lblScaleService_Uninstall.Enabled = true;
                    picScaleService_uninstall.Enabled = true;
                    picScaleService_uninstall.Image = Resources.WinService_Uninstall;
                    break;
                // StopPending enables uninstall, restart and stop, while install stays disabled.
                case ServiceStatus.StopPending:
                    lblScaleService_Uninstall.Enabled = true;
                    picScaleService_uninstall.Enabled = true;
                    picScaleService_uninstall.Image = Resources.WinService_Uninstall;

                    lblScaleService_Restart.Enabled = true;
                    picScaleService_Restart.Enabled = true;
                    picScaleService_Restart.Image = Resources.WinService_restart;

                    lblScaleService_Stop.Enabled = true;
                    picScaleService_Stop.Enabled = true;
                    picScaleService_Stop.Image = Resources.WinService_stop;
                    break;
                // A service that is not created offers only install.
                case ServiceStatus.NotCreated:
                    lblScaleService_Install.Enabled = true;
                    picScaleService_Install.Enabled = true;
                    picScaleService_Install.Image = Resources.WinService_install;
                    break;
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
            result.AddReturnedValue(ex);
        }

        return result;
    }

    [ItemCanBeNull]
    private async Task<ReturnedSaveFuncInfo> ReconnectToScaleServiceAsync()
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var scaleSetting =
                await LocalSettingBusiness.GetScaleSettingsAsync(ContextGuid);
            // The old connection is always dropped first, so when scale listening is off the
            // client ends up disconnected.
            await ScaleInitializer.Disconnect();
            // Listening is governed by the current cashier's sell settings, not by the scale
            // checkbox on this form.
            if (_currentCashier.Settings.Sell.ScaleListenEnable)
            {
                await ScaleInitializer.ConnectAsync(new SignalRConnectionConfig
                {
                    BaseHubIp = scaleSetting.BaseHubAddress,
                    BaseHubPort = scaleSetting.BaseHubPort
                });
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// The panel is disabled for the whole operation so a second click cannot start an overlapping
    /// service action.
    /// </summary>
    private async void picScaleService_Install_Click(object sender, EventArgs e)
    {
        var ret = new ReturnedSaveFuncInfo();
        panelScaleService.Enabled = false;
        try
        {
            var scaleSetting =
                await LocalSettingBusiness.GetScaleSettingsAsync(ContextGuid);
            // Install uses the saved scale settings, not the text boxes, so any unsaved edit to
            // the connection string, hub address or port blocks the install until settings are
            // saved.
            if (txtScaleSqlConnectionString.Text != scaleSetting.SqlServerConnectionString)
            {
                ret.AddError(EnSystem.LocalSetting, "با توجه به اینکه رشته اتصال ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
            }

            if (txtScaleSignalRHubBaseAddress.Text != scaleSetting.BaseHubAddress)
            {
                ret.AddError(EnSystem.LocalSetting, "با توجه به اینکه آدرس هاب ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
            }

            if (numericScaleSignalRHubPortNumber.Value != scaleSetting.BaseHubPort)
            {
                ret.AddError(EnSystem.LocalSetting, "با توجه به اینکه پورت هاب ترازو تغییر کرده لطفا ابتدا تنظیمات را ذخیره نمایید.");
            }

            // All three mismatch checks run before this return, so the user sees every unsaved
            // field at once; the finally block still refreshes the UI and shows these errors.
            if (ret.HasError)
            {
                return;
            }

            ret.AddReturnedValue(await _scaleManager.InstallServiceAsync("0.0.0.0", scaleSetting.BaseHubPort,
                scaleSetting.SqlServerConnectionString));
            if (!ret.HasError)
            {
                ret.AddInformation("سرویس ترازو با موفقیت نصب شد.");
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            panelScaleService.Enabled = true;
            ret.AddReturnedValue(await UpDateScaleServiceUiAsync());
            // Only install reconnects the SignalR client; the other service actions just refresh
            // the buttons.
            ret.AddReturnedValue(await ReconnectToScaleServiceAsync());
            await this.ShowReturnedSavedFuncInfoAsync(ret, ret.HasError ? "خطا در نصب سرویس ترازو" : "سرویس ترازو با موفقیت نصب شد");
        }
    }

    private async void picScaleService_uninstall_Click(object sender, EventArgs e)
    {
        var ret = new ReturnedSaveFuncInfo();
        panelScaleService.Enabled = false;
        try
        {
            ret.AddReturnedValue(await _scaleManager.UnInstallServiceAsync());
            if (!ret.HasError)
            {
                ret.AddInformation("سرویس(" + _scaleManager.ServiceName + ") ترازو با موفقت حذف شد.");
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            panelScaleService.Enabled = true;
            ret.AddReturnedValue(await UpDateScaleServiceUiAsync());
            await this.ShowReturnedSavedFuncInfoAsync(ret, ret.HasError ? "خطا در حذف سرویس تراز" : "سرویس ترازو با موفقیت حذف شد");
        }
    }

    private async void picScaleService_Start_Click(object sender, EventArgs e)
    {
        var ret = new ReturnedSaveFuncInfo();
        panelScaleService.Enabled = false;
        try
        {
            ret.AddReturnedValue(await _scaleManager.StartServiceAsync());
            if (!ret.HasError)
            {
                ret.AddInformation("سرویس ترازو با موفقیت اجرا شد");
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            panelScaleService.Enabled = true;
            // The short pause gives the service time to move out of its pending state before the
            // status is read; without it the buttons could reflect a stale state.
            await Task.Delay(200);
            ret.AddReturnedValue(await UpDateScaleServiceUiAsync());
            await this.ShowReturnedSavedFuncInfoAsync(ret, ret.HasError ? "خطا در اجرای سرویس ترازو" : "سرویس ترازو با موفقیت اجرا شد");
        }
    }

    private async void picScaleService_Stop_Click(object sender, EventArgs e)
    {
        var ret = new ReturnedSaveFuncInfo();
        panelScaleService.Enabled = false;
        try
        {
            ret.AddReturnedValue(await _scaleManager.StopServiceAsync());
            if (!ret.HasError)
            {
                ret.AddInformation("سرویس ترازو متوقف شد");
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            panelScaleService.Enabled = true;
            ret.AddReturnedValue(await UpDateScaleServiceUiAsync());
            await this.ShowReturnedSavedFuncInfoAsync(ret, ret.HasError ? "خطا در توصق سرویس ترازو" : "سرویس ترازو با موفقیت متوقت شد");
        }
    }

    private async void picScaleService_Restart_Click(object sender, EventArgs e)
    {
        var ret = new ReturnedSaveFuncInfo();
        panelScaleService.Enabled = false;
        try
        {
            ret.AddReturnedValue(await _scaleManager.RestartServiceAsync());
            if (!ret.HasError)
            {
                ret.AddInformation("سرویس ترازو مجددا اجرا شد");
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            panelScaleService.Enabled = true;
            // Restart waits the same short pause as start before refreshing the status.
            await Task.Delay(200);
            ret.AddReturnedValue(await UpDateScaleServiceUiAsync());
            await this.ShowReturnedSavedFuncInfoAsync(ret, ret.HasError ? "خطا در راه اندازی مجدد سرویس ترازو" : "سرویس ترازو با موفقیت راه اندازی مجدد شد");
        }
    }

    /// <summary>
    /// The label click handlers forward to the matching picture handlers so both controls run the
    /// same action.
    /// </summary>
    private void lblScaleService_Install_Click(object sender, EventArgs e)
    {
        picScaleService_Install_Click(sender, e);
    }

    private void lblScaleService_Uninstall_Click(object sender, EventArgs e)
    {
        picScaleService_uninstall_Click(sender, e);
    }

    private void lblScaleService_Start_Click(object sender, EventArgs e)
    {
        picScaleService_Start_Click(sender, e);
    }

    private void lblScaleService_Stop_Click(object sender, EventArgs e)
    {
        picScaleService_Stop_Click(sender, e);
    }

    private void lblScaleService_Restart_Click(object sender, EventArgs e)
    {
        picScaleService_Restart_Click(sender, e);
    }
#endif

    #region PayamakDarya

    private void ChkRunService_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            PNLPayamak_Sell.Enabled = ChkRunService.Checked;
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void CMSell_Resturan_ReceptionNaghdForm_CheckedChanged(object sender, EventArgs e)
    {
        ChkAlbaghi.Enabled = CMSell_Resturan_ReceptionNaghdForm.Checked;
    }

    private void CBPayamak_ReceptionEdit_CheckedChanged(object sender, EventArgs e)
    {

    }

    private void cmbPayamakDaryaft_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // The combo box's selected index is cast straight to PayamakSendStatus, so its item
            // order must match the enum values.
            var selectEn = (PayamakSendStatus)((short)cmbPayamakDaryaft.SelectedIndex);
            // In Manual mode the automatic-send options, the template text and its editor button
            // are disabled.
            CBPayamak_ReceptionADD.Enabled = selectEn != PayamakSendStatus.Disable;
            CBPayamak_ReceptionEdit.Enabled = selectEn != PayamakSendStatus.Disable;
            TXTPayamak_Reception.Enabled = selectEn != PayamakSendStatus.Disable;
            button1.Enabled = selectEn != PayamakSendStatus.Disable;
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void cmbPayamakForosh_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Same index-to-enum rule as the reception combo box; Manual disables the sell
            // template controls.
            var selectEn = (PayamakSendStatus)((short)cmbPayamakForosh.SelectedIndex);
            TXTPayamak_SellMessage_M.Enabled = selectEn != PayamakSendStatus.Disable;
            CBPayamak_SendAfterSell_Insert.Enabled = selectEn != PayamakSendStatus.Disable;
            CBPayamak_SendAfterSell_Update.Enabled = selectEn != PayamakSendStatus.Disable;
            button2.Enabled = selectEn != PayamakSendStatus.Disable;
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void cmbGhore_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Same index-to-enum rule; Manual disables the lottery template text and its editor
            // button.
            var selectEn = (PayamakSendStatus)((short)cmbGhore.SelectedIndex);
            TXTPayamak_Lottery.Enabled = selectEn != PayamakSendStatus.Disable;
            button3.Enabled = selectEn != PayamakSendStatus.Disable;
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void LLAddPic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            var dlg = new OpenFileDialog
            {
                Multiselect = false,
                Filter = @"*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG"
            };
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            var fileName = dlg.FileName;
            // The raw file bytes are kept in imgLogo apart from the preview image, so the bytes
            // stay as read from disk and the shown Image is only for display.
            imgLogo = File.ReadAllBytes(fileName);
            using (var stream = new MemoryStream(imgLogo))
            using (var image = Image.FromStream(stream))
            {
                // The preview is a copy of the image read from a stream over those bytes.
                PIC.Image = new Bitmap(image);
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void LLDelPic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Clearing both the bytes and the preview keeps them in step.
            imgLogo = null;
            PIC.Image = null;
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

#if false // another version (FrmSelectProductGroup, KioskProductGroups, FRPKiosk exist nowhere); this window picks one group: FrmSettings.Handlers.cs
    private async void btnKiosk_ProductGroupSelect_Click(object sender, EventArgs e)
    {
        try
        {
            var form = new FrmSelectProductGroup(ContextGuid, KioskProductGroups)
            {
                WindowState = FormWindowState.Maximized
            };
            // The dialog result is not checked, so whatever the form holds as selected groups
            // replaces the current list even when it is closed without confirming.
            form.ShowDialog(this);

            KioskProductGroups = form.SelectedProductGroups;
            var txt = await _productGroupBusiness.GetGroupesTitleAsync(ContextGuid, KioskProductGroups);
            form.Dispose();
            // The group titles are shown with a trailing ellipsis as a summary in the panel
            // caption.
            FRPKiosk.Text = txt + @" ... ";
            BTNKioskProductGroupSelect.Focus();
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }
#endif

    #endregion //PayamakDarya

    #region پیامک

    private void TXT_PayamakTemplateMessage_Enter(object sender, EventArgs e)
    {
        var textBox = (TextBox)sender;
        textBox.BackColor = APPSettings.TXTBackColorFocused;
        // The last focused template box is remembered so that placeholder buttons such as the
        // installment amount one can insert into it after focus moves to the button.
        _lastSmsTemplateFocusedTextControl = (TextBox)sender;
    }

    private void TXT_PayamakTemplateMessage_Leave(object sender, EventArgs e)
    {
        var textBox = (TextBox)sender;
        textBox.BackColor = APPSettings.TXTColorLosetFocuse;
    }

    private void BTNPrice_GhestM_Click(object sender, EventArgs e)
    {
        // Inserts the installment amount placeholder into the last focused template box.
        TxtSetter("[مبلغ قسط]");
    }

    private void btnInsertTime_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new frmSettingTime(ContextGuid);
            if (frm.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // Times are appended as chosen, with no check for duplicates or ordering.
            lstResetTimeList.Items.Add(frm.Time);
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void btnRemoveTime_Click(object sender, EventArgs e)
    {
        try
        {
            // An empty list or no selection leaves the list unchanged rather than throwing on
            // RemoveAt.
            if (lstResetTimeList.Items.Count <= 0)
            {
                return;
            }

            var i = lstResetTimeList.SelectedIndex;
            if (i < 0)
            {
                return;
            }

            lstResetTimeList.Items.RemoveAt(i);
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

#if false // another version (FrmExcessTimeService, ExaminationTime exist nowhere); the window's pick of the excess-service product, loaded and saved as _excessServiceProductGuid, is FRMSettings.SaveAndKiosk.cs
    private async void btnExcessService_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FrmExcessTimeService(ContextGuid, ExaminationTime);
            frm.ShowDialog(this);

            // As with the kiosk groups, the selected time is taken back whatever way the dialog
            // was closed.
            ExaminationTime = frm.SelectedTime;
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }
#endif

    private void button1_Click(object sender, EventArgs e)
    {
        try
        {
            // The reception template editor uses the reception placeholder list; the sell and
            // lottery editors below use the order list.
            var frm = new FrmMessageParser(ContextGuid, TXTPayamak_Reception.Text, ReceptionBusiness.GetSmsTemplateList());
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                TXTPayamak_Reception.Text = frm.Message;
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void button2_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FrmMessageParser(ContextGuid, TXTPayamak_SellMessage_M.Text, OrderBusiness.GetSmsTemplateList());
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                TXTPayamak_SellMessage_M.Text = frm.Message;
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void button5_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FrmMessageParser(ContextGuid, TXTPayamak_SellMessage.Text, OrderBusiness.GetSmsTemplateList());
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                TXTPayamak_SellMessage.Text = frm.Message;
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    private void button3_Click(object sender, EventArgs e)
    {
        try
        {
            // The lottery template is edited against the order placeholder list, the same one the
            // sell messages use.
            var frm = new FrmMessageParser(ContextGuid, TXTPayamak_Lottery.Text, OrderBusiness.GetSmsTemplateList());
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                TXTPayamak_Lottery.Text = frm.Message;
            }
        }
        catch (Exception ex)
        {
            SerilogGlobal.Log.Error(ex, "");
        }
    }

    #endregion پیامک
}
#pragma warning restore CA1001, GlobalUsingsAnalyzer, CA1416
