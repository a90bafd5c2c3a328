/*
 * Loads one tafsil group for the form and fills its inputs, and lets the user reassign the moein
 * accounts the group points to. LoadDataAsync reads the group into _currentObject, looks up the
 * names of all its linked moein accounts at once, and then fills the text boxes and level
 * checkboxes on the UI thread. IsEnabledLevel and the click handlers read or write _currentObject,
 * so LoadDataAsync must have assigned it first. If it is null, their field reads throw, and the
 * surrounding catch logs the exception. Each click handler opens the moein picker, stores the
 * chosen guid in the matching _currentObject property and shows that account's name.
 */
using AccountingDal.Domain;
using AccountingUi.Hesab.UiProviders;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Temp;
using PacketParser.Parsers.SingleCommad.SingleValue;
using PayamakUi.Payamak.AmaniUi.Forms;
using Serilog;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using AccoututingDataAccess.Provider;
using ClientHub;
using EntityCache.Business.TafsilGroup;
using Utilities = FormCustom.Utilities;
namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : AccountingBaseForm
    {
        /// <summary>
        /// بارگذاری اطلاعات گروه تفصیل و نمایش آن در ورودی های فرم
        /// </summary>
        /// <returns>وظیفه مربوطه</returns>
        private async Task LoadDataAsync(System.Threading.CancellationToken token)
        {
            // A new provider is built for each load and bound to ContextGuid. The result is cast
            // to TafsilGroupBusiness, so a different runtime type throws here. A null result
            // passes the cast, but reading MoeinGuid on the next line then throws.
            var prov = new TafsilDataProvider(ContextGuid);
            _currentObject = (TafsilGroupBusiness)await prov.GetAsync(_groupGuid, ct: token);
            var moeinGuid = _currentObject.MoeinGuid;
            // All seventeen lookups are started before any is awaited, so they run concurrently.
            // The loading time is then set by the slowest lookup rather than by their sum.
            var moeinTask = MoeinBusiness.GetAsync(ContextGuid, moeinGuid);
            var moeinSellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinSellGuid, "");
            var moeinBuyTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBuyGuid, "");
            var moeinBackSellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackSellGuid, "");
            var moeinBackBuyTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackBuyGuid, "");
            var moeinReceptionTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinReceptionGuid, "");
            var moeinPardakhtTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinPardakhtGuid, "");
            var moeinAmaniKhorojTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniMaNazdDigaranGuid, "");
            var moeinAmaniVorodTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniDigaranNazdMaGuid, "");
            var moeinV1SellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell1, "");
            var moeinV2SellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell2, "");
            var moeinV3SellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell3, "");
            var moeinV4SellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell4, "");
            var moeinV1BackSellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell1, "");
            var moeinV2BackSellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell2, "");
            var moeinV3BackSellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell3, "");
            var moeinV4BackSellTask = MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell4, "");

            // If any lookup faults, this await rethrows. There is no try block around it, so the
            // exception leaves LoadDataAsync and no control is filled.
            await Task.WhenAll(moeinTask, moeinBuyTask, moeinSellTask, moeinBackBuyTask, moeinBackSellTask, moeinReceptionTask, moeinPardakhtTask, moeinAmaniKhorojTask, moeinAmaniVorodTask,
                moeinV1SellTask, moeinV2SellTask, moeinV3SellTask, moeinV4SellTask, moeinV1BackSellTask, moeinV2BackSellTask, moeinV3BackSellTask, moeinV4BackSellTask);

            // Every task has already completed at this point, so reading Result returns straight
            // away and does not block.
            var moein = moeinTask.Result;
            var moeinSell = moeinSellTask.Result;
            var moeinBuy = moeinBuyTask.Result;
            var moeinBackSell = moeinBackSellTask.Result;
            var moeinBackBuy = moeinBackBuyTask.Result;
            var moeinReception = moeinReceptionTask.Result;
            var moeinPardakht = moeinPardakhtTask.Result;
            var moeinAmaniKhoroj = moeinAmaniKhorojTask.Result;
            var moeinAmaniVorod = moeinAmaniVorodTask.Result;
            var moeinV1Sell = moeinV1SellTask.Result;
            var moeinV2Sell = moeinV2SellTask.Result;
            var moeinV3Sell = moeinV3SellTask.Result;
            var moeinV4Sell = moeinV4SellTask.Result;
            var moeinV1BackSell = moeinV1BackSellTask.Result;
            var moeinV2BackSell = moeinV2BackSellTask.Result;
            var moeinV3BackSell = moeinV3BackSellTask.Result;
            var moeinV4BackSell = moeinV4BackSellTask.Result;

            // This stops the UI update from being queued when the form has closed or the load was
            // cancelled while the lookups were running.
            if (IsDisposed || token.IsCancellationRequested)
                return;

            ExecuteMethodOnUiThread(() =>
            {
                // The check is repeated because the form can be disposed, or the token cancelled,
                // between queuing this delegate and the moment it runs on the UI thread.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    TXTName.Text = _currentObject.Name;
                    TXTMinCode.Text = _currentObject.CodeMin.ToString();
                    TXTMaxCode.Text = _currentObject.CodeMax.ToString();

                    // When MetaData is null, the four level checkboxes keep whatever state they
                    // already had.
                    if (_currentObject.MetaData != null)
                    {
                        chbLevel1.Checked = _currentObject.MetaData.HasLevel1;
                        chbLevel2.Checked = _currentObject.MetaData.HasLevel2;
                        chbLevel3.Checked = _currentObject.MetaData.HasLevel3;
                        chbLevel4.Checked = _currentObject.MetaData.HasLevel4;
                    }

                    // Guid.Empty means no account is assigned, and the box is left untouched. If a
                    // lookup returns null for a non-empty guid, Text is set to null, which a
                    // WinForms TextBox shows as an empty string.
                    if (moeinGuid != Guid.Empty)
                    {
                        TXTMoein.Text = moein?.Name;
                    }
                    if (_currentObject.MoeinSellGuid != Guid.Empty)
                    {
                        TXTMoein_Sell.Text = moeinSell?.Name;
                    }
                    if (_currentObject.MoeinBuyGuid != Guid.Empty)
                    {
                        TXTMoein_Buy.Text = moeinBuy?.Name;

                    }
                    if (_currentObject.MoeinBackSellGuid != Guid.Empty)
                    {
                        TXTMoein_BSell.Text = moeinBackSell?.Name;

                    }
                    if (_currentObject.MoeinBackBuyGuid != Guid.Empty)
                    {
                        TXTMoein_BBuy.Text = moeinBackBuy?.Name;

                    }
                    if (_currentObject.MoeinReceptionGuid != Guid.Empty)
                    {
                        TXTMoein_Reception.Text = moeinReception?.Name;

                    }
                    if (_currentObject.MoeinPardakhtGuid != Guid.Empty)
                    {
                        TXTMoein_Pardakht.Text = moeinPardakht?.Name;

                    }
                    if (_currentObject.MoeinAmaniMaNazdDigaranGuid != Guid.Empty)
                    {
                        TXTMoein_AmaniMaNazdDigaran.Text = moeinAmaniKhoroj?.Name;

                    }
                    if (_currentObject.MoeinAmaniDigaranNazdMaGuid != Guid.Empty)
                    {
                        TXTMoein_AmaniDigaranNazdMa.Text = moeinAmaniVorod?.Name;

                    }
                    // The four visitor sell slots, and the four visitor back-sell slots after
                    // them, follow the same pattern. Each slot is filled only when its own guid is
                    // set.
                    if (_currentObject.MoeinBazaryabSell1 != Guid.Empty)
                    {
                        txtMoein_VisitorSell1.Text = moeinV1Sell?.Name;

                    }
                    if (_currentObject.MoeinBazaryabSell2 != Guid.Empty)
                    {
                        txtMoein_VisitorSell2.Text = moeinV2Sell?.Name;

                    }
                    if (_currentObject.MoeinBazaryabSell3 != Guid.Empty)
                    {
                        txtMoein_VisitorSell3.Text = moeinV3Sell?.Name;

                    }
                    if (_currentObject.MoeinBazaryabSell4 != Guid.Empty)
                    {
                        txtMoein_VisitorSell4.Text = moeinV4Sell?.Name;

                    }
                    if (_currentObject.MoeinBazaryabBackSell1 != Guid.Empty)
                    {
                        txtMoein_VisitorBSell1.Text = moeinV1BackSell?.Name;

                    }
                    if (_currentObject.MoeinBazaryabBackSell2 != Guid.Empty)
                    {
                        txtMoein_VisitorBSell2.Text = moeinV2BackSell?.Name;

                    }
                    if (_currentObject.MoeinBazaryabBackSell3 != Guid.Empty)
                    {
                        txtMoein_VisitorBSell3.Text = moeinV3BackSell?.Name;

                    }
                    if (_currentObject.MoeinBazaryabBackSell4 != Guid.Empty)
                    {
                        txtMoein_VisitorBSell4.Text = moeinV4BackSell?.Name;

                    }


                    // Cancelling the previous source stops any UpdateUiAsync run left over from an
                    // earlier load before a new one starts.
                    _updateUiToken?.Cancel();
                    // This source cancels itself after 60000 ms, which is one minute, so a
                    // background update cannot run on without limit.
                    _updateUiToken =
                        new CancellationTokenSource(60000);
                    // The linked token is cancelled when the load token fires, or when the
                    // one-minute source times out or is cancelled by a later load.
                    var uiToken =
                        CancellationTokenSource.CreateLinkedTokenSource(_updateUiToken.Token, token).Token;
                    // UpdateUiAsync runs on the thread pool and is not awaited. This delegate
                    // therefore returns straight away and does not hold up the UI thread.
                    Task.Run(() => UpdateUiAsync(uiToken));
                }
                catch (Exception ex)
                {
                    // A failure while filling controls is logged and swallowed. Any controls set
                    // before the failure keep their new values.
                    Log.Error(ex, "");
                }
            });
        }

        /// <summary>
        /// تنظیم وضعیت فعال بودن سطح تفصیل.
        /// </summary>
        /// <param name="token">گیرنده سیگنال لغو عملیات کاربر</param>
        /// <returns>وظیفه مربوطه</returns>
        private async ValueTask IsEnabledLevel(CancellationToken token)
        {
            try
            {
                // Returning early here skips both lookups when the form has already closed or the
                // caller has cancelled.
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                var moeinGuid = _currentObject.MoeinGuid;
                // The account name and the configuration metadata are fetched in parallel. The
                // metadata call is synchronous, so Task.Run moves it onto the thread pool with the
                // token.
                var moeinTask = MoeinBusiness.GetAsync(ContextGuid, moeinGuid);
                var metaTask = Task.Run(() => AccDataProvider.GetConfigMetaData(ContextGuid), token);
                await Task.WhenAll(moeinTask, metaTask);

                var moein = moeinTask.Result;
                var metaData = metaTask.Result;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                ExecuteMethodOnUiThread(() =>
                {
                    try
                    {
                        // The check is repeated on the UI thread for the same reason as in
                        // LoadDataAsync: disposal or cancellation can happen while the delegate
                        // waits to run.
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        // A group of type معین is tied to one moein account. Its name box is
                        // enabled and shows that account, and the floating-group panel is
                        // disabled. Any other type selects the floating option, which reverses the
                        // enabled states.
                        if (_currentObject.Type == EnTafsilGroupType.معین)
                        {
                            rbRelatedTafsilLevel.Checked = true;
                            txtRelatedMoeinName.Text = moein?.Name ?? "";
                            txtRelatedMoeinName.Enabled = true;
                            pnlFloatingTafsilGroup.Enabled = false;
                            txtRelatedMoeinName.Text = moein?.Name ?? "";
                        }
                        else
                        {
                            rbFloatingTafsilLevel.Checked = true;
                            txtRelatedMoeinName.Enabled = false;
                            pnlFloatingTafsilGroup.Enabled = true;
                        }

                        // The search button follows the enabled state of the name box, so it is
                        // usable only for the moein-linked type.
                        btnMoeinSearch.Enabled = txtRelatedMoeinName.Enabled;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                // This outer catch covers failures before the UI delegate is queued, such as a
                // faulted lookup or a null _currentObject.
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// In an async void handler, an exception is raised on the UI context instead of being
        /// returned to a caller. The try/catch keeps a failed lookup from reaching that context.
        /// </summary>
        private async void BTNMoein_BSell_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The picker receives lstMoeinguid, which is the list of moein guids held by this
                // form.
                var frmMoein = new FRMKolMoein(ContextGuid, true, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                // The dialog is modal. Only an OK result changes anything, and cancelling leaves
                // both the object and the box as they were.
                if (frmMoein.ShowDialog(owner: this) == DialogResult.OK)
                {
                    // The guid is stored before the name lookup. If the lookup then throws,
                    // _currentObject holds the new guid while the box still shows the old name.
                    _currentObject.MoeinBackSellGuid = frmMoein.SelectedMoeinGuid;
                    // The text box is captured before the await. Because the handler starts on the
                    // UI thread, the code after the await resumes there, so setting Text is done
                    // on the UI thread.
                    var txt = TXTMoein_BSell;
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackSellGuid);
                    txt.Text = moein?.Name;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This handler is the same as the back-sell handler but writes MoeinBackBuyGuid and
        /// TXTMoein_BBuy. A cancelled dialog changes neither.
        /// </summary>
        private async void BTNMoein_BBuy_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frmMoein = new FRMKolMoein(ContextGuid, true, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frmMoein.ShowDialog(owner: this) == DialogResult.OK)
                {
                    // As with the other handlers, the guid is saved first, so a failed lookup
                    // leaves the box showing the previous account's name.
                    _currentObject.MoeinBackBuyGuid = frmMoein.SelectedMoeinGuid;
                    var txt = TXTMoein_BBuy;
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackBuyGuid);
                    txt.Text = moein?.Name;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// This handler follows the same picker pattern for MoeinAmaniMaNazdDigaranGuid, which
        /// LoadDataAsync also shows in TXTMoein_AmaniMaNazdDigaran.
        /// </summary>
        private async void BTNMoein_AmaniMaNazdDigaran_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frmMoein = new FRMKolMoein(ContextGuid, true, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frmMoein.ShowDialog(owner: this) == DialogResult.OK)
                {
                    // The guid is assigned as soon as OK is pressed, whether or not the name
                    // lookup that follows succeeds.
                    _currentObject.MoeinAmaniMaNazdDigaranGuid = frmMoein.SelectedMoeinGuid;
                    var txt = TXTMoein_AmaniMaNazdDigaran;
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniMaNazdDigaranGuid);
                    txt.Text = moein?.Name;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This handler follows the same picker pattern for MoeinAmaniDigaranNazdMaGuid and its
        /// text box TXTMoein_AmaniDigaranNazdMa.
        /// </summary>
        private async void BTNMoein_AmaniDigaranNazdMa_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frmMoein = new FRMKolMoein(ContextGuid, true, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frmMoein.ShowDialog(owner: this) == DialogResult.OK)
                {
                    _currentObject.MoeinAmaniDigaranNazdMaGuid = frmMoein.SelectedMoeinGuid;
                    var txt = TXTMoein_AmaniDigaranNazdMa;
                    // The name lookup uses the two-argument MoeinBusiness.GetAsync overload, the
                    // same one LoadDataAsync uses for the group's main moein.
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniDigaranNazdMaGuid);
                    txt.Text = moein?.Name;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This handler follows the same picker pattern for MoeinBuyGuid. Any exception from the
        /// dialog or the lookup is logged, and the form stays open.
        /// </summary>
        private async void BTNMoein_Buy_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frmMoein = new FRMKolMoein(ContextGuid, true, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frmMoein.ShowDialog(owner: this) == DialogResult.OK)
                {
                    _currentObject.MoeinBuyGuid = frmMoein.SelectedMoeinGuid;
                    var txt = TXTMoein_Buy;
                    // If the lookup returns null, the box is cleared, but the chosen guid is still
                    // kept on _currentObject.
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBuyGuid);
                    txt.Text = moein?.Name;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
