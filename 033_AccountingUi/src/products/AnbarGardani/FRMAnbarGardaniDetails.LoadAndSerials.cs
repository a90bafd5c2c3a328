/*
 * Loads a stock-count sheet form and handles serial-number entry for its rows. The Load handler
 * wires four account selector controls, fills the form's lists, starts the detail load on the
 * thread pool, then locks the depot and the save buttons according to the sheet's state.
 * LoadDataAsync builds the grid rows from the product list merged with the sheet's details and
 * binds them on the UI thread. SetPrdSerialAsync opens the serial dialog for one row of a
 * serial-tracked product and adds the chosen serials to the sheet's master.
 */
using AccountingDal.AnbarGardani;
using AccountingUi.Products.Serial;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Caching;
using EntityCache.Enums;
using EntityCache.Entities;
using EntityCache.Friendly;
using EntityCache.Helpers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.QueryBuilder;
using FormCustom.Froms;
using FormCustom.Froms.LkManage;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Errors;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Enums;
using PacketParser.Exceptions;
using PacketParser.Exceptions.Alert;
using PacketParser.Exceptions.Exists;
using PacketParser.Extention;
using PacketParser.Filters;
using PacketParser.Generator.Document;
using PacketParser.IRepositories.Documents;
using PacketParser.ProposedClasses;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FRMAnbarGardaniDetails : LkUiFactory
    {

        #region FRMCtrl
        private async void FRMAnbarGardaniDetails_Load(object sender, EventArgs e)
        {
            try
            {
                // Each selector gets the context and access rights before its TafsilSelected and
                // MoeinSelected handlers are attached.
                UcEzafatCredit.SetContextGuid(ContextGuid, Access);
                UcEzafatDebit.SetContextGuid(ContextGuid, Access);
                UcKosoratCredit.SetContextGuid(ContextGuid, Access);
                UcKosoratDebit.SetContextGuid(ContextGuid, Access);

                UcEzafatCredit.TafsilSelected += UcEzafatCredit_TafsilSelected;
                UcEzafatCredit.MoeinSelected += UcEzafatCredit_MoeinSelected;
                UcEzafatDebit.TafsilSelected += UcEzafatDebit_TafsilSelected;
                UcEzafatDebit.MoeinSelected += UcEzafatDebit_MoeinSelected;
                UcKosoratCredit.TafsilSelected += UcKosoratCredit_TafsilSelected;
                UcKosoratCredit.MoeinSelected += UcKosoratCredit_MoeinSelected;
                UcKosoratDebit.TafsilSelected += UcKosoratDebit_TafsilSelected;
                UcKosoratDebit.MoeinSelected += UcKosoratDebit_MoeinSelected;

                // These three calls are awaited in turn, and all of them finish before the detail
                // load starts.
                await SetDataAsync();
                await UpdateGroupAsync();
                await UpdateDepotAsync();
                // The load is not awaited, so it runs alongside the checks below, and its errors
                // go only to the log inside LoadDataAsync.
                Task.Run(() => LoadDataAsync(isLoadDetails));

                // A null DepotGuid becomes Guid.Empty here, so the depot combo is fixed and
                // disabled only when a real depot was supplied.
                if (DepotGuid.GetValueOrDefault() != Guid.Empty)
                {
                    CMBAnbar.SelectedValue = DepotGuid.Value;
                    CMBAnbar.Enabled = false;
                }

                // The sheet counts as permanent if either the stored document status or the
                // in-memory _cls says so; the form then stays open for viewing and printing only.
                if (
                    await SanadBusiness.GetSanadSTByGuidTypeAsync(ContextGuid, _cls.Guid, Document.InvoiceAnbargardani) ==
                    SanadSt.Daemi || _cls.SanadSt == SanadSt.Daemi)
                {
                    await this.ShowWarningAsync(
                        "این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید", "هشدار");
                    BTNSabt.Enabled = false;

                    btnUpdatePrice.Enabled = BTNZeroNegativeAmounts.Enabled = false;
                }

                // For this sheet type the first and last document date columns are shown, and a
                // warning is raised if the kardex already has a record dated after the sheet's
                // date.
                if (_cls.Type == SanadType.Adl)
                {
                    dgFirstSanadDateSh.Visible = dgLastSanadDateSh.Visible = true;

                    var lastRecordDate = await KardexBusiness.GetLastRecordDateAsync(ContextGuid, true);

                    if (lastRecordDate != null && lastRecordDate > _cls.DateM)
                    {
                        await this.ShowWarningAsync(
                            "کاربر گرامی تاریخ آخرین رکورد در کاردکس " + lastRecordDate.Value.MiladiToShamsi() +
                            " و تاریخ برگه " + _cls.DateSh + " می باشد", "هشدار");
                    }
                }

                // A sheet that already holds serials cannot be edited here, so save and both price
                // buttons are disabled.
                if (_cls?.SerialList?.Any() == true)
                {
                    await this.ShowWarningAsync(
                        "برگه انبارگردانی جاری حاوی کالای سریال دار است. \r\nلطفا جهت ویرایش، ابتدا برگه جاری را ابطال نموده و سپس انبارگردانی جدید صادر نمایید",
                        "هشدار");
                    BTNSabt.Enabled = false;

                    btnUpdatePrice.Enabled = BTNZeroNegativeAmounts.Enabled = false;
                }

                // Modified is cleared after setup so that values set while loading do not count as
                // user edits.
                Modified = false;
                mnuDataCollector.Enabled = await DataCollectorDataParser.CheckAccessAsync(ContextGuid, this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion


        #region Detail
        /// <summary>
        /// With detList null the merged list is fetched from the business layer. isLoadDetails
        /// false keeps the sheet's own detail rows as the grid source, while true binds the full
        /// merged list.
        /// </summary>
        private async Task LoadDataAsync(bool isLoadDetails = true, IEnumerable<PrdAnbarGardaniDetBusiness> detList = null)
        {
            try
            {
                // The method needs a created, visible form, since it later marshals to the UI
                // thread; otherwise the thrown exception is only logged.
                if (!this.IsHandleCreated)
                {
                    throw new Exception("گیر ات آوردم شیطون در این حالت فکوس فرم رو خراب میکنی!!!!!!");
                }
                if (!this.Visible)
                {
                    throw new Exception("VISIBLE!=>گیر ات آوردم شیطون در این حالت فکوس فرم رو خراب میکنی!!!!!!");
                }

                _listDetAll = detList;
                // Cancelling the previous source stops an earlier label refresh. The new source
                // also cancels itself after 60 seconds.
                _refreshLableToken?.Cancel();
                _refreshLableToken = new CancellationTokenSource(60000);
                var token = _refreshLableToken.Token;

                if (_listDetAll == null)
                    _listDetAll =
                        await _cls.GetAllProductMergedWithDetListAsync(ContextGuid, new AnbarGardaniFilter()
                        {
                            DateFrom = _cls?.DateM ?? DateTime.Now,
                            DepotGuid = DepotGuid,
                            Type = _cls?.Type
                        });

                if (!isLoadDetails)
                {
                    // Each stored detail row is refreshed from the merged entry with the same
                    // product and depot; rows with no match keep their values.
                    foreach (var item in _cls.ListAnbarGardaniDet ??
                                         new List<PrdAnbarGardaniDetBusiness>())
                    {
                        var details = _listDetAll.FirstOrDefault(q => q.PrdGuid == item.PrdGuid && q.DptGuid == item.DptGuid);
                        if (details == null) continue;

                        await PrdAnbarGardaniDetMapper.Instance.MapAsync(ContextGuid, item, details);
                    }
                }

                // Waits in 100 ms steps for the handle, and gives up if the form is disposed or
                // the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // The grid is bound inside Invoke because this method can run on a thread-pool
                // thread.
                Invoke(new Action(() =>
                {
                    if (!IsDisposed)
                    {
                        if (!isLoadDetails)
                        {
                            if (_cls.ListAnbarGardaniDet !=
                                null)
                                SGAnalytical.PrimaryGrid.DataSource = _cls.ListAnbarGardaniDet;
                        }
                        else if (DepotGuid !=
                                 Guid.Empty)
                        {

                            SGAnalytical.PrimaryGrid.DataSource = _listDetAll;
                            // The quantity update is fire-and-forget and is not awaited.
                            _ = UpdateQuantityFromQuantityCountAsync();
                        }
                    }
                }));

                // Labels are refreshed with the same token, so a later load or the 60-second
                // timeout cancels this refresh.
                RefreshLablesAsync(token);

                _isLoad = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
     
        private async Task SetPrdSerialAsync(PrdAnbarGardaniDetBusiness _current, decimal count)
        {
            try
            {
                if (_current == null) return;

                // Only products marked IsSerial continue; a missing product also returns.
                if ((await ProductBusiness.GetAsync(ContextGuid, _current.PrdGuid))?.IsSerial != true) return;

                ProductSerialFilter proSerialParam = new ProductSerialFilter
                {
                    ProductGuid = _current.PrdGuid,
                    AsType = Document.InvoiceAnbargardani,
                    DetailGuid = _cls.Guid,
                    Count = (int)Math.Abs(count),
                    IsMojod = true,
                    AddNewSerialOnSell = true,
                    CurrentSerial = new List<IPrdSerial>()
                };


                // Serials already picked for this row are passed as the current selection: those
                // of this master with no parent, linked to this row or to no row (Guid.Empty).
                proSerialParam.CurrentSerial.AddRange(_current.AnbarGardaniMaster.SerialList
                    ?.Where(q => q.AnFactorMasterGuid == _current.AnbarGardaniMasterGuid && q.ParentGuid is null &&
                                 (q.AnFactorDetGuid == _current.Guid || q.AnFactorDetGuid == Guid.Empty)) ??
                    Enumerable.Empty<IPrdSerial>());

                var frm = new FRMSerial(ContextGuid, proSerialParam, Document.InvoiceAnbargardani, _current.Guid, true);
                FormCustom.Utilities.CheckVisibility(this);

                // If the dialog is cancelled or returns no serials, the sheet is left unchanged.
                if (frm.ShowDialog(this) != DialogResult.OK || frm.ListData?.Any() != true)
                    return;

                await _current.AnbarGardaniMaster.AddRangeToSerialListAsync(system, _current, frm.ListData);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

    }
}
