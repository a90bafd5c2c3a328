/*
 * Loads and prepares the AnbarGardani detail form and handles serial entry for its rows.
 * AsyncExecutor is the entry point: it wires the four Ezafat/Kosorat account pickers, fills the
 * product-group and depot lists, then starts LoadDataAsync in the background. Afterwards it locks
 * editing when the document is permanent or already holds serial items. LoadDataAsync fills
 * _listDetAll and starts the label refresh through the shared _refreshLableToken.
 * SetPrdSerialAsync opens the serial dialog for one row and stores the chosen serials on the
 * master.
 */
#region

using AccountingDal.AnbarGardani;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Cache;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using FormCustom.Froms.LkManage;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SearchTafsiliFilter = EntityCache.Business.SearchTafsiliFilter;
using ExtensionMethods = EntityCache.Utility.ExtensionMethods;
using Utilities = FormCustom.Utilities;

#endregion

// ReSharper disable LocalizableElement


namespace AccountingUi.Products.AnbarGardani;


public partial class FRMAnbarGardaniDetails : LkUiFactory
{

    

    protected override async Task AsyncExecutor()
    {
        try
        {
            // Each picker needs the context and access rights before its selection events are
            // attached below.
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
            // Groups and depots are awaited in order so their combo boxes are bound before the
            // detail load starts.
            await SetDataAsync();
            await UpdateGroupAsync();
            await UpdateDepotAsync();
            // Fire-and-forget on a pool thread, so setup below runs without waiting for the rows;
            // failures are only logged inside LoadDataAsync.
            _ = Task.Run(() => LoadDataAsync(isLoadDetails));
            // A non-empty DepotGuid pins the depot combo to it and stops the user from changing
            // it.
            if ((DepotGuid ?? Guid.Empty) != Guid.Empty)
            {
                CMBAnbar.SelectedValue = DepotGuid.Value;
                CMBAnbar.Enabled = false;
            }

            var sanad = await EntityCache.Business.SanadBusiness.GetSanadSTByGuidTypeAsync(ContextGuid, _cls.Guid,
                Document.SnadAnbarGardaniPishnevis, CancellationToken.None);
            // Either the stored document status or the sheet's own status being Daemi is enough to
            // make the form read-only.
            if (sanad == SanadSt.Daemi || _cls.SanadSt == SanadSt.Daemi)
            {
                await this.ShowWarningAsync(
                    "این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید", "هشدار");
                // Saving, price update and zeroing of negative amounts are all disabled; viewing
                // and printing stay available.
                BTNSabt.Enabled = btnUpdatePrice.Enabled = BTNZeroNegativeAmounts.Enabled = false;
            }

            switch (_cls.Type)
            {
                case SanadType.InventoryWashing:
                    {
                        dgFirstSanadDateSh.Visible = dgLastSanadDateSh.Visible = true;
                        var lastDate = await KardexBusiness.GetLastRecordDateAsync(ContextGuid, true);
                        // Only warns when the kardex's last record is dated later than the sheet;
                        // a null date or an earlier one shows nothing.
                        if (lastDate != null && lastDate.Value > _cls.DateM)
                        {
                            await this.ShowWarningAsync(
                                  "کاربر گرامی تاریخ آخرین رکورد در کاردکس " + lastDate.Value.MiladiToShamsi() +
                                  " و تاریخ برگه " + _cls.DateSh + " می باشد", "هشدار");
                        }
                    }
                    break;
            }

            #region Serial
            // A null serial list counts as empty here.
            if (_cls.SerialList?.Any() ?? false)
            {
                await this.ShowWarningAsync(
                    "برگه انبارگردانی جاری حاوی کالای سریال دار است. \r\nلطفا جهت ویرایش، ابتدا برگه جاری را ابطال نموده و سپس انبارگردانی جدید صادر نمایید",
                    "هشدار");
                BTNSabt.Enabled = btnUpdatePrice.Enabled = BTNZeroNegativeAmounts.Enabled = false;
            }
            #endregion
            // Cleared after setup so the values set programmatically above do not mark the form as
            // changed.
            Modified = false;
            // The data-collector menu is enabled only if the access check passes.
            mnuDataCollector.Enabled = await DataCollectorDataParser.CheckAccessAsync(ContextGuid, this);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async Task UpdateGroupAsync(CancellationToken token = default)
    {
        try
        {
            // Requests only active, Meghdari-type groups with full names filled, including groups
            // whose parent Guid is empty.
            var outPut = await PrdGroupBusiness.GetAllAsync(ContextGuid,
                new ProductGroupFilter
                {
                    System = system,
                    FillFullGroupName = true,
                    LoadJustParents = false,
                    LoadParentWithGuidEmpty = true,
                    Status = true,
                    Type = EnProductType.Meghdari
                }, token);
            _listGroup = outPut?.List;
            Products_Group_BindingSource.DataSource = _listGroup?.ToSortableBindingList(token);
            // Runs only when the result is null or empty.
            if (!(_listGroup?.Any() ?? false)) CMBGP.SelectedIndex = 0;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// When detList is given it is used as the row list; otherwise the merged product list for the
    /// sheet's date, depot and type is fetched.
    /// </summary>
    private async Task LoadDataAsync(bool isLoadDetails, IEnumerable<PrdAnbarGardaniDetBusiness> detList = null)
    {
        try
        {
            // Either throw is caught below and only logged, so the load ends quietly when the form
            // has no handle or is hidden.
            if (!IsHandleCreated)
            {
                throw new Exception("گیر ات آوردم شیطون در این حالت فکوس فرم رو خراب میکنی!!!!!!");
            }
            if (!Visible)
            {
                throw new Exception("VISIBLE!=>گیر ات آوردم شیطون در این حالت فکوس فرم رو خراب میکنی!!!!!!");
            }
            _listDetAll = detList;
            // Cancels any earlier refresh and gives the new one a 60-second limit, so only the
            // latest load keeps refreshing labels.
            _refreshLableToken?.Cancel();
            _refreshLableToken = new CancellationTokenSource(60_000);
            var token = _refreshLableToken.Token;


            if (_listDetAll == null)
            {
                _listDetAll = await _cls.GetAllProductMergedWithDetListAsync(new AnbarGardaniFilter
                {
                    DateFrom = _cls?.DateM ?? DateTime.Now,
                    DepotGuid = DepotGuid,
                    Type = _cls?.Type
                });
            }

            // Copies each saved detail row onto the merged row with the same product and depot;
            // saved rows with no match are skipped.
            if (!isLoadDetails)
            {
                foreach (var item in _cls.ListAnbarGardaniDet ?? new List<PrdAnbarGardaniDetBusiness>())
                {
                    var existDet = _listDetAll.FirstOrDefault(q => q.PrdGuid == item.PrdGuid && q.DptGuid == item.DptGuid);
                    if(existDet == null) continue;
                    await PrdAnbarGardaniDetMapper.Instance.MapAsync(ContextGuid, item, existDet);
                }
            }

            // Polls every 100 ms until the handle exists, then starts the label refresh without
            // awaiting it. It gives up if the form is disposed or the token is cancelled or times
            // out after 60 seconds.
            while (true)
            {
                if (IsHandleCreated)
                {
                    Invoke(new Action(() =>
                    {
                    }));
                    _ = RefreshLablesAsync(token);
                    break;
                }

                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }
            // Set only after the refresh has started; the early return above leaves it unset.
            _isLoad = true;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Does nothing for a null row or a product that is not serial.
    /// </summary>
    private async Task SetPrdSerialAsync(PrdAnbarGardaniDetBusiness _current, decimal count)
    {
        try
        {
            if (_current != null)
            {
                var prd = await EntityCache.Business.ProductBusiness.GetAsync(ContextGuid, _current.PrdGuid);
                if (prd?.IsSerial == true)
                {
                    // Count is the absolute value truncated to an int; for example, count -3.7
                    // becomes 3.
                    var filter = new ProductSerialFilter()
                    {
                        ProductGuid = _current.PrdGuid,
                        AsType = Document.SnadAnbarGardaniPishnevis,
                        DetailGuid = _cls.Guid,
                        Count = (int)Math.Abs(count),
                        IsMojod = true,
                        AddNewSerialOnSell = true,
                        CurrentSerial = new List<IPrdSerial>()
                    };
                    // Preloads serials of this sheet that carry a serial and are either not yet
                    // tied to a detail row or tied to this row. A null master list adds nothing.
                    filter.CurrentSerial.AddRange(_current.AnbarGardaniMaster.SerialList?.Where(q =>
                        q.Type == Document.SnadAnbarGardaniPishnevis && q.SanadDetGuid == _cls.Guid &&
                        q.HasSerial && (q.AnbarGardaniDetGuid == Guid.Empty || q.AnbarGardaniDetGuid == _current.Guid)) ?? Enumerable.Empty<IPrdSerial>());
                    var frmSerial = new Products.Serial.FRMSerial(ContextGuid, filter,
                        Document.SnadAnbarGardaniPishnevis,
                        _current.Guid, true);

                    Utilities.CheckVisibility(this);


                    // Serials are added only when the dialog returns OK and a non-empty list;
                    // cancelling leaves the master list unchanged.
                    if (frmSerial.ShowDialog(this) == DialogResult.OK && frmSerial.ListData?.Any() == true)
                    {
                        await _current.AnbarGardaniMaster.AddRangeToSerialListAsync(system, _current,
                            frmSerial.ListData);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
