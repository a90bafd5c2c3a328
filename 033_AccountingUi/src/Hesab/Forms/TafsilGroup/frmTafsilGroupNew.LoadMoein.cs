/*
 * Fills the form from the current group's fields and lets the user pick one Moein account for a
 * single slot. LoadMoeinAsync reads _currentObject, turns each stored Moein Guid into an entity
 * through MoeinBusiness, and writes the names into their text boxes. It then stores the Moein
 * Guids of the group's relations in lstMoeinguid and starts UpdateUiAsync under a fresh
 * cancellation token. The click handler passes that same lstMoeinguid to the FRMKolMoein picker,
 * so it uses whatever the last load stored. Both methods log failures through Serilog and swallow
 * them.
 */
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : AccountingBaseForm
    {
        /// <summary>
        /// Each lookup is awaited before the next one starts, so load time grows with the number of
        /// Guids. A throw at any step skips the remaining text boxes, the relation list and
        /// UpdateUiAsync.
        /// </summary>
        async Task LoadMoeinAsync()
        {
            try
            {
                TXTName.Text = _currentObject.Name;
                TXTMinCode.Text = _currentObject.CodeMin.ToString();
                TXTMaxCode.Text = _currentObject.CodeMax.ToString();

                // Every entity is fetched even when its Guid is Guid.Empty, but such a result is
                // never shown, because the checks below only write a box when its Guid is set.
                // GetMoeinGuidAsync is awaited here and again in the first check.
                var moeinEntity = await MoeinBusiness.GetAsync(ContextGuid, await _currentObject.GetMoeinGuidAsync());
                var sellEntity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinSellGuid);
                var buyEntity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBuyGuid);
                var backSellEntity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackSellGuid);
                var backBuyEntity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackBuyGuid);
                var receptionEntity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinReceptionGuid);
                var pardakhtEntity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinPardakhtGuid);
                var amaniMaNazdDigaranEntity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniMaNazdDigaranGuid);
                var amaniDigaranNazdMaEntity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniDigaranNazdMaGuid);
                var visitorSell1Entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell1);
                var visitorSell2Entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell2);
                var visitorSell3Entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell3);
                var visitorSell4Entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell4);
                var visitorBSell1Entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell1);
                var visitorBSell2Entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell2);
                var visitorBSell3Entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell3);
                var visitorBSell4Entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell4);

                // An empty Guid leaves the box untouched, so it keeps whatever text it had before.
                // A set Guid whose entity is not found writes null, which a WinForms TextBox shows
                // as empty.
                if (await _currentObject.GetMoeinGuidAsync() != Guid.Empty)
                {
                    TXTMoein.Text = moeinEntity?.Name;
                }

                if (_currentObject.MoeinSellGuid != Guid.Empty)
                {
                    TXTMoein_Sell.Text = sellEntity?.Name;
                }

                if (_currentObject.MoeinBuyGuid != Guid.Empty)
                {
                    TXTMoein_Buy.Text = buyEntity?.Name;
                }

                if (_currentObject.MoeinBackSellGuid != Guid.Empty)
                {
                    TXTMoein_BSell.Text = backSellEntity?.Name;
                }

                if (_currentObject.MoeinBackBuyGuid != Guid.Empty)
                {
                    TXTMoein_BBuy.Text = backBuyEntity?.Name;
                }

                if (_currentObject.MoeinReceptionGuid != Guid.Empty)
                {
                    TXTMoein_Reception.Text = receptionEntity?.Name;
                }

                if (_currentObject.MoeinPardakhtGuid != Guid.Empty)
                {
                    TXTMoein_Pardakht.Text = pardakhtEntity?.Name;
                }

                if (_currentObject.MoeinAmaniMaNazdDigaranGuid != Guid.Empty)
                {
                    TXTMoein_AmaniMaNazdDigaran.Text = amaniMaNazdDigaranEntity?.Name;
                }

                if (_currentObject.MoeinAmaniDigaranNazdMaGuid != Guid.Empty)
                {
                    TXTMoein_AmaniDigaranNazdMa.Text = amaniDigaranNazdMaEntity?.Name;
                }

                if (_currentObject.MoeinBazaryabSell1 != Guid.Empty)
                {
                    txtMoein_VisitorSell1.Text = visitorSell1Entity?.Name;
                }

                if (_currentObject.MoeinBazaryabSell2 != Guid.Empty)
                {
                    txtMoein_VisitorSell2.Text = visitorSell2Entity?.Name;
                }

                if (_currentObject.MoeinBazaryabSell3 != Guid.Empty)
                {
                    txtMoein_VisitorSell3.Text = visitorSell3Entity?.Name;
                }

                if (_currentObject.MoeinBazaryabSell4 != Guid.Empty)
                {
                    txtMoein_VisitorSell4.Text = visitorSell4Entity?.Name;
                }

                if (_currentObject.MoeinBazaryabBackSell1 != Guid.Empty)
                {
                    txtMoein_VisitorBSell1.Text = visitorBSell1Entity?.Name;
                }

                if (_currentObject.MoeinBazaryabBackSell2 != Guid.Empty)
                {
                    txtMoein_VisitorBSell2.Text = visitorBSell2Entity?.Name;
                }

                if (_currentObject.MoeinBazaryabBackSell3 != Guid.Empty)
                {
                    txtMoein_VisitorBSell3.Text = visitorBSell3Entity?.Name;
                }

                if (_currentObject.MoeinBazaryabBackSell4 != Guid.Empty)
                {
                    txtMoein_VisitorBSell4.Text = visitorBSell4Entity?.Name;
                }

                //گرفتن حسابهایی که به این تفضیلی تعریف شده اند برای کنترل تمام کم اضافه کردن سطر
                var ert = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, _currentObject.Guid);

                // If ert is null, lstMoeinguid becomes null rather than an empty list, and that
                // null is what the picker later receives.
                lstMoeinguid = ert?.Select(q => q.MoeinGuid).ToList();

                // Cancelling the previous source signals any UpdateUiAsync run still bound to it
                // from an earlier load. The new source cancels itself after 60000 ms, which is 60
                // seconds.
                _updateUiToken?.Cancel();
                _updateUiToken = new CancellationTokenSource(60000);
                var cancellationToken = _updateUiToken.Token;

                await UpdateUiAsync(cancellationToken);
            }
            catch (Exception exception)
            {
                // The error is logged with an empty message and not rethrown, so the form stays
                // open showing only the fields filled before the failure.
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// This handler is async void, so the caller cannot await it or catch its exceptions. That
        /// is why the whole body sits inside try/catch.
        /// </summary>
        private async void btnMoein_VisitorBSell1_OnClick(object sender, EventArgs e)
        {
            try
            {
                // lstMoeinguid from the last LoadMoeinAsync is handed to the picker as its final
                // argument.
                var frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                this.CheckVisibility(nameof(btnMoein_VisitorBSell1_OnClick));
                // Any result other than OK, such as closing the dialog, returns without changing
                // _currentObject or the text box.
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                // The Guid is stored before the name lookup. If GetAsync then throws, the object
                // keeps the new Guid while the box still shows the previous name.
                _currentObject.MoeinBazaryabBackSell1 = frm.SelectedMoeinGuid;
                var entity = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell1);
                txtMoein_VisitorBSell1.Text = entity?.Name;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
    }
}
