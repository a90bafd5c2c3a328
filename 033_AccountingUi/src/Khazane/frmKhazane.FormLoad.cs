/*
 * Prepares the form when it loads: it fills the caption, number, date and description from
 * KhazaneItem, locks controls based on inherited mode, Price and document status, and chooses a
 * default Moein and Tafsil for new items. Early lookups use _resetBindingToken, which is later
 * replaced by a fresh source with a 60-second timeout for the remaining loads.
 * IsFormContentsChanged is false when the handler ends, even after an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using AccountingUi.Classes;
using DevComponents.DotNetBar.Controls;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PayamakUi;
using PayamakUi.Classes;
using Serilog;

namespace AccountingUi.Khazane;

public partial class frmKhazane : MessageSenderCacheBaseForm
{

    #region Other Codes

    /// <summary>
    /// Nothing awaits an async void handler, so every failure is caught and logged here instead of
    /// propagating.
    /// </summary>
    private async void frmKhazane_Load(object sender, EventArgs e)
    {
        using var jam = new PacketParser.Entities.JaegerMonitor("frmKhazane_Load");
        try
        {
            // Inherited forms show the item's description read-only.
            if (this._isFrmInherited)
            {
                TXTDescription.Text = KhazaneItem.Description;
                TXTDescription.Enabled = false;
            }

            if (Price != null)
                ucMoeinTafsil.Enabled = false;

            IsFormContentsChanged = false;

            // Runs as fire-and-forget on the thread pool, so loading continues without waiting for
            // it.
            if (Price != null || FactorSum != 0)
                Task.Run(() => ShowPardakhtDetailAsync());

            if (KhazaneItem.ChangeStatus == EntityChangeSt.New)
            {
                Text = Utilities.GetTranslate($"افزودن سند {Utilities.GetDisplay((EnKhazaneMaster)KhazaneItem.Type)}");
                lblDelete.Enabled = false;
                picDelete.Enabled = false;
                DateM = KhazaneItem.DateM;
                LBLNumber.Text = (await KhazaneItem.GetId2Async(_resetBindingToken.Token)).ToString();

                // With no Tafsil yet, the user is asked to pick one before the Moein default is
                // derived.
                var tafsilObj = await KhazaneItem.GetTafsilAsync(system, _resetBindingToken.Token);
                if (null == tafsilObj)
                {
                    await ucMoeinTafsil.SelectTafsilAsync();
                }

                if (KhazaneItem.MoeinGuid == Guid.Empty)
                {
                    // The Tafsil is read again because the selection above may have set it.
                    tafsilObj = await KhazaneItem.GetTafsilAsync(system, _resetBindingToken.Token);
                    TafsilGroupBusiness tg = null;
                    if (tafsilObj != null)
                    {
                        tg = await tafsilObj.GetTafsilGroupAsync(default);
                    }

                    // The Moein comes from the Tafsil group's MoeinPardakhtGuid and stays
                    // Guid.Empty when there is no Tafsil or group.
                    KhazaneItem.MoeinGuid = tg?.MoeinPardakhtGuid ?? Guid.Empty;
                }
            }
            else
            {
                Text = Utilities.GetTranslate(
                    $"ویرایش سند {Utilities.GetDisplay((EnKhazaneMaster)KhazaneItem.Type)} شماره : ") +
                       (await KhazaneItem.GetId2Async(_resetBindingToken.Token)).ToString();
                TXTSanadNO.Text = KhazaneItem.SanadNo.ToString();
                // When editing, the item's own Sum is added back, e.g. Account 1000 and Sum 200
                // give 1200.
                Account = Account + KhazaneItem.Sum;
                // Not awaited, so loading continues while access checks run.
                AccessLevelAsync(_resetBindingToken.Token);
                DateM = KhazaneItem.DateM;
                TXTDescription.Text = KhazaneItem.Description;

                LBLNumber.Text =
                    (await KhazaneItem.GetId2Async(_resetBindingToken.Token, "")).ToString();

                // A Daemi document becomes view-only: save and delete are disabled and a warning
                // is shown.
                if (await SanadBusiness.GetSanadStBySanadNoAsync(
                        ContextGuid, system, KhazaneItem.SanadNo,default,
                        "") == SanadSt.Daemi)
                {
                    picOk.Enabled = false;
                    lblSave.Enabled = false;
                    lblDelete.Enabled = false;
                    picDelete.Enabled = false;
                    await this.ShowWarningAsync(Utilities.GetTranslate(
                        "این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید"), "هشدار");
                }
            }

            // Only non-empty GUIDs are pushed to the selector, so existing selections are not
            // overwritten with Guid.Empty.
            if (KhazaneItem.TafsilGuid != Guid.Empty)
                ucMoeinTafsil.SetTafsilGuid(KhazaneItem.TafsilGuid);
            if (KhazaneItem.MoeinGuid != Guid.Empty)
                ucMoeinTafsil.SetMoeinGuid(KhazaneItem.MoeinGuid);

            // Cancelling first stops work still running on the old token before the 60000 ms
            // source replaces it.
            this._resetBindingToken?.Cancel();
            this._resetBindingToken = new CancellationTokenSource(60000);
            // The token is captured locally so the background task keeps this source's token if
            // the field is replaced again.
            var token2 = this._resetBindingToken.Token;
            Task.Run(() => picOk.ResetSaveImageAsync(token2));

            var lblUserNameText = await KhazaneItem.GetUserNameAsync(token2);

            lblUserName.Text = lblUserNameText;
            IsFormContentsChanged = true;
                int count = DGrid.RowCount;

                await DisplayCustomerLablesAsync(token2);

                await DisplayCurrentAccountAsync(token2);

            // An editable, empty description gets focus; otherwise the grid does.
            if (TXTDescription.Enabled && TXTDescription.Visible && string.IsNullOrEmpty(TXTDescription.Text))
                TXTDescription.Focus();
            else
                DGrid.Focus();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        finally
        {
            IsFormContentsChanged = false;
        }
    }
    #endregion
}
