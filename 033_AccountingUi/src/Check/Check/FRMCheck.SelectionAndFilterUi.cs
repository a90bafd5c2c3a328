/*
 * Code on the cheque form that reacts when a cheque row is entered and fills labels and filter
 * captions from records it looks up. When a row is entered, the handler loads the selected cheque,
 * shows the visitor label, and hides every context-menu entry. It then reveals the entries that
 * suit the cheque's status and the cache source, makes the toolbar buttons follow those entries,
 * and finally refreshes the selection list. The filter method resolves names for the filter's two
 * tafsil guids, waits for the window handle and posts the UI update through BeginInvoke. All three
 * methods log any exception through Serilog and swallow it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Check.Check
{
	public partial class FRMCheck : AccountingBaseForm
	{
		#pragma warning disable 1591

        /// <summary>
        /// An async void event handler, so nothing outside can observe its exceptions; the
        /// try/catch logs them instead. With no ConfigureAwait, each await resumes on the WinForms
        /// UI thread, so the control updates after the awaits are allowed.
        /// </summary>
        private async void DGCheckM_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Cells entered before _fullFormLoad is set are ignored, so none of the lookups or
                // menu changes run while the form is still being set up.
                if (!this._fullFormLoad)
                    return;
                // The source is read once and decides which entries are limited to
                // ENSource.Accounting below.
                ENSource source = ClsCache.GetCache(this.ContextGuid).Source;
                ReceptionCheckBusiness receptionCheckBusiness1 = await this.GetSelectedVCheckMAsync();
                // With no selected record the handler stops early, and the menus keep whatever
                // state they had before.
                if (receptionCheckBusiness1 == null)
                    return;
                Guid? nullable = receptionCheckBusiness1?.VisitorGuid;
                // A null VisitorGuid and Guid.Empty are treated the same, as "no visitor".
                if ((nullable ?? Guid.Empty) != Guid.Empty)
                {
                    Guid vguid = receptionCheckBusiness1.VisitorGuid.Value;
                    // If the lookup returns null, the concatenation still yields the fixed prefix
                    // followed by an empty name, and the label shows only that prefix.
                    TafsilBusiness tafsilBusiness = await TafsilBusiness.GetAsync(this.ContextGuid, this.system, vguid, "", new CancellationToken());
                    this.LBLVisitorName.Visible = true;
                    string str = " تحویل گیرنده : " + tafsilBusiness?.Name;
                    this.LBLVisitorName.Text = Utilities.GetTranslate(str);
                }
                else
                {
                    this.LBLVisitorName.Text = "";
                    this.LBLVisitorName.Visible = false;
                }
                // Entering this grid enables the CMCheckM menu and disables CMCheckSH, so only one
                // of the two menus is active at a time.
                this.CMCheckM.Enabled = true;
                this.CMCheckSH.Enabled = false;
                this.sp4.Visible = true;
                // Reset step: every menu item and separator in CMA is hidden, so the status switch
                // below only has to show entries. Other ToolStripItem kinds are left as they are.
                foreach (ToolStripItem current in this.CMA.Items)
                {
                    if (current is ToolStripMenuItem)
                        current.Visible = false;
                    else if (current is ToolStripSeparator)
                        current.Visible = false;
                }
                // Every ToolStripMenuItem under CMCheckM is disabled. Entries of other types are
                // skipped by the null check.
                foreach (object item in this.CMCheckM.DropDownItems)
                {
                    ToolStripMenuItem current = item as ToolStripMenuItem;
                    if (current != null)
                        current.Enabled = false;
                }
                // These entries are shown for every status.
                this.CMAAddNewAvale2re.Visible = true;
                this.CMAAddNewCheck.Visible = true;
                // These entries appear only when the cache source is Accounting.
                this.mnuAddNewChequeM_Entezami.Visible = source == ENSource.Accounting;
                this.mnuAddNewChequeM_Entezami_A2re.Visible = source == ENSource.Accounting;
                this.mnuEditChequeM_Entezami.Visible = source == ENSource.Accounting;
                this.CMA_CheckM_GroupSelection.Visible = true;
                this.CM_CheckM_DESelectAll.Visible = true;
                this.CM_CheckM_SelectAll.Visible = true;
                this.CM_CheckM_SelectInvert.Visible = true;
                this.mnuChequeMOeration.Visible = source == ENSource.Accounting;
                // Hidden by default; only the Daryafty case shows it again, and only for an
                // Accounting source.
                this.mnuChangeSandouq.Visible = false;
                this.mnuImportChequeMFromExcel.Visible = source == ENSource.Accounting;
                this.SP3.Visible = true;
                this.SP2.Visible = true;
                this.sp4.Visible = true;
                // When the grid has no rows, the handler returns while every status-specific entry
                // and the toolbar buttons are still unchanged from the reset above.
                if (this.DGCheckM.RowCount <= 0 || receptionCheckBusiness1 == null)
                    return;
                // Each status shows its own set of entries. Any status not listed throws
                // ArgumentOutOfRangeException, which the catch logs. In that case the toolbar
                // buttons and the selection list are not updated.
                switch (receptionCheckBusiness1.Status)
                {
                    case ENUMCheck.Daryafty:
                        this.CMACheck.Visible = true;
                        this.CMAPreviewReception.Visible = true;
                        this.CMAPardazandeInfo.Visible = true;
                        this.CMAKharjKardan.Visible = true;
                        this.CMAVagozar.Visible = true;
                        this.CMABargasht.Visible = true;
                        this.CMANaghd.Visible = true;
                        this.CMABatel.Visible = true;
                        this.CMAPayamak_Send.Visible = true;
                        this.CMSabeghe.Visible = true;
                        this.CMACheckVisitor_ElamTahvil.Visible = true;
                        this.mnuChangeSandouq.Visible = source == ENSource.Accounting;
                        break;
                    case ENUMCheck.vagozarshode:
                        this.CMACheck.Visible = true;
                        this.CMAPreviewReception.Visible = true;
                        this.CMAPardazandeInfo.Visible = true;
                        this.CMAConvertBargashty2Ghabl.Visible = true;
                        this.CMAOdatBargashti.Visible = true;
                        this.CMSabeghe.Visible = true;
                        break;
                    case ENUMCheck.Pardakhty:
                        this.CMACheck.Visible = true;
                        this.CMAPreviewReception.Visible = true;
                        this.CMAPreviewPardakht.Visible = true;
                        this.CMAPardazandeInfo.Visible = true;
                        this.CMAGirandeInfo.Visible = true;
                        this.CMAPayamak_Send.Visible = true;
                        this.CMSabeghe.Visible = true;
                        this.CMABargasht.Visible = true;
                        // CMAOdatKharjShode is shown only for an Accounting source, so for other
                        // sources its toolbar button stays hidden as well.
                        if (source == ENSource.Accounting)
                            this.CMAOdatKharjShode.Visible = true;
                        else
                            this.CMAOdatKharjShode.Visible = false;
                        break;
                    case ENUMCheck.vosolshode:
                        this.CMACheck.Visible = true;
                        this.CMAPreviewReception.Visible = true;
                        this.CMAPardazandeInfo.Visible = true;
                        this.CMABargasht.Visible = true;
                        this.CMAVosool.Visible = true;
                        this.CMAConvertVagozar2Mojood.Visible = true;
                        this.CMAPayamak_Send.Visible = true;
                        this.CMSabeghe.Visible = true;
                        break;
                    case ENUMCheck.naghdshode:
                        this.CMACheck.Visible = true;
                        this.CMAPreviewReception.Visible = true;
                        this.CMAPardazandeInfo.Visible = true;
                        this.CMAConvertNaghd2Mojood.Visible = true;
                        this.CMSabeghe.Visible = true;
                        break;
                    case ENUMCheck.batelshode:
                        this.CMAConvertBatel2Mojood.Visible = true;
                        this.CMSabeghe.Visible = true;
                        break;
                    case ENUMCheck.Pass_Vosool:
                        this.CMACheck.Visible = true;
                        this.CMAPreviewReception.Visible = true;
                        this.CMAPardazandeInfo.Visible = true;
                        this.CMAConvertVosol2Vagozar.Visible = true;
                        this.CMSabeghe.Visible = true;
                        break;
                    case ENUMCheck.ChequeMOdatEntezami:
                        this.mnuOdatEntezami.Visible = true;
                        break;
                    case ENUMCheck.ChequeMOdatToMojodEntezami:
                        this.mnuOdatToMojodEntezami.Visible = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Buttons copy the menu state. Available reflects an item's own visibility even
                // while its menu is closed, unlike the Visible getter. For example, with a
                // Pardakhty cheque, CMABargasht is available, so BTNBargasht shows whenever that
                // item is also enabled. BTNVagozar and the two Entezami buttons check only
                // Available.
                this.BTNVagozar.Visible = this.CMAVagozar.Available;
                this.BTNBargasht.Visible = this.CMABargasht.Enabled && this.CMABargasht.Available;
                this.BTNNaghd.Visible = this.CMANaghd.Enabled && this.CMANaghd.Available;
                this.BTNBatel.Visible = this.CMABatel.Enabled && this.CMABatel.Available;
                this.BTNVosool.Visible = this.CMAVosool.Enabled && this.CMAVosool.Available;
                this.BTNOdatBargashti.Visible = this.CMAOdatBargashti.Enabled && this.CMAOdatBargashti.Available;
                this.BTNOdatKharjShode.Visible = this.CMAOdatKharjShode.Enabled && this.CMAOdatKharjShode.Available;
                this.BTNBargasht2Ghabl.Visible = this.CMAConvertBargashty2Ghabl.Enabled && this.CMAConvertBargashty2Ghabl.Available;
                this.BTNVagozar2Mojood.Visible = this.CMAConvertVagozar2Mojood.Enabled && this.CMAConvertVagozar2Mojood.Available;
                this.BTNNaghd2Mojood.Visible = this.CMAConvertNaghd2Mojood.Enabled && this.CMAConvertNaghd2Mojood.Available;
                this.BTNBatel2Mojood.Visible = this.CMAConvertBatel2Mojood.Enabled && this.CMAConvertBatel2Mojood.Available;
                this.BTNVosool2Vagozar.Visible = this.CMAConvertVosol2Vagozar.Enabled && this.CMAConvertVosol2Vagozar.Available;
                this.btnOdatEntezami.Visible = this.mnuOdatEntezami.Available;
                this.btnOdatToMojodEntezami.Visible = this.mnuOdatToMojodEntezami.Available;

                // Runs last, after menus and buttons match the current row.
                await this.RefreshSelectionListMAsync(new CancellationToken());
            }
            catch (Exception ex)
            {
                // Logged with an empty message, and the handler ends silently.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Captures the form, the token and the two names in a FilterUiState, and ApplyFilterUi
        /// later reads them on the UI thread. Each name stays empty when FilterChequeM is null, the
        /// guid is null or Guid.Empty, or the lookup finds nothing.
        /// </summary>
        private async Task SetFilterUiAsync(CancellationToken token)
        {
            FilterUiState filterUiState = new FilterUiState();
            filterUiState.@this = this;
            filterUiState.token = token;
            try
            {
                filterUiState.creditTafsilName = "";
                filterUiState.debitTafsilName = "";
                Guid? tafsilGuid1 = this.FilterChequeM?.TafsilGuid;
                if ((tafsilGuid1 ?? Guid.Empty) != Guid.Empty)
                {
                    Guid tafsilGuid = this.FilterChequeM.TafsilGuid.Value;
                    // The lookups get a fresh CancellationToken, not the token parameter, so
                    // cancellation is only checked in the wait loop below.
                    TafsilBusiness tafsilBusiness = await TafsilBusiness.GetAsync(this.ContextGuid, this.system, tafsilGuid, "", new CancellationToken());
                    filterUiState.creditTafsilName = tafsilBusiness?.Name ?? "";
                }
                tafsilGuid1 = this.FilterChequeM?.DebitTafsilGuid;
                if ((tafsilGuid1 ?? Guid.Empty) != Guid.Empty)
                {
                    Guid tafsilGuid = this.FilterChequeM.DebitTafsilGuid.Value;
                    TafsilBusiness tafsilBusiness = await TafsilBusiness.GetAsync(this.ContextGuid, this.system, tafsilGuid, "", new CancellationToken());
                    filterUiState.debitTafsilName = tafsilBusiness?.Name ?? "";
                }
                // Polls every 100 ms until the window handle exists, because BeginInvoke needs a
                // handle. The loop also stops when the form is disposed or the token is cancelled.
                while (!this.IsDisposed && !filterUiState.token.IsCancellationRequested)
                {
                    if (!this.IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }
                // The same conditions are checked again because the loop also exits on dispose or
                // cancel. BeginInvoke only queues ApplyFilterUi, so this method returns before the
                // filter UI has changed.
                if (!this.IsDisposed && !filterUiState.token.IsCancellationRequested)
                    this.BeginInvoke(new Action(filterUiState.ApplyFilterUi));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Public async void, so callers cannot await it; the label changes only after the lookup
        /// completes.
        /// </summary>
        public async void RefreshSelectionCheckSHLableAsync()
        {
            try
            {
                // When there is no current cheque or its MasterGuid is null or empty, the label is
                // cleared and no lookup is made.
                if ((this.CurrentChequeSh?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                    this.LBLSanadNO.Text = "";
                else
                {
                    // The boolean argument is true only when the cache source is Accounting.
                    EntityCache.Business.PardakhtBusiness sBusinessAsync = await EntityCache.Business.PardakhtBusiness.GetAsync(this.ContextGuid, this.CurrentChequeSh.MasterGuid.Value, ClsCache.GetCache(this.ContextGuid).Source == ENSource.Accounting, new CancellationToken(), "");
                    // A missing record clears the label instead of showing a stale document
                    // number.
                    if (sBusinessAsync == null)
                        this.LBLSanadNO.Text = "";
                    else
                        this.LBLSanadNO.Text = Utilities.GetTranslate("شماره سند اعلام پرداخت چک : " + sBusinessAsync.SanadNo);
                }
            }
            catch (Exception ex)
            {
                // Lookup failures are logged and the label keeps its previous text.
                Log.Error(ex, "");
            }
        }

        #pragma warning restore 1591
	}
}
