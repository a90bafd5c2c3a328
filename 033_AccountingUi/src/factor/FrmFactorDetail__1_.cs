/*
 * Builds and fills a detail form for one order line. A static factory checks the order detail,
 * creates the form and maps the detail into a WebOrderDetail snapshot. LoadDepotAsync and
 * LoadVahedAsync fill the depot and unit combos from `_str`, and a combo handler writes the chosen
 * price string back to it. LoadDepotAsync picks a starting depot from `_str`, the bound current
 * item or the current cashier, then may add a placeholder entry to the depot list. Each method
 * catches and logs its exceptions with Serilog instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.factor;

public partial class FrmFactorDetail : AccountingBaseForm
{
    /// <summary>
    /// Returns null when det or its MasterOrder is null, because the ArgumentException is caught by
    /// the outer handler and logged. If only the mapping fails, the form is still returned, but
    /// _OriginalOrder and _productType stay unset.
    /// </summary>
    public static async Task<FrmFactorDetail> CreateAsync(string contextGuid, OrderDetailBusiness det, IMenuAccess menu, EnProductType _type)
    {
        try
        {
            if (det?.MasterOrder == null)
            {
                throw new ArgumentException();
            }

            var frm = new FrmFactorDetail(contextGuid, det, menu);
            try
            {
                // Maps the detail into a new WebOrderDetail with an empty string argument and no
                // cancellation; _productType is set only if this mapping succeeds.
                frm._OriginalOrder = await OrderDetMapper.GetInstance(null)
                    .MapAsync(contextGuid, det, new WebOrderDetail(), "", CancellationToken.None);
                frm._productType = _type;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return frm;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return null;
    }

    private async Task LoadDepotAsync()
    {
        try
        {
            var depGuid = Guid.Empty;
            // The starting depot is looked up in order: `_str`'s depot, then the binding source's
            // current item, then the current cashier's depot if its DepotGuid is set.
            DepotBusiness depot = _str?.DepotInfo;
            if (depot == null)
            {
                depot = (DepotBusiness)DepotBindingSource.Current;
            }

            if (depot == null)
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                if (cashier == null)
                {
                    throw new NullReferenceException("cashier is null!!");
                }

                if ((cashier.DepotGuid ?? Guid.Empty) != Guid.Empty)
                {
                    depot = await DepotBusiness.GetAsync(ContextGuid, cashier.DepotGuid.Value);
                }
            }

            var allDepots = await DepotBusiness.GetAllAsync(ContextGuid, EnSystem.POS);
            // Only depots whose Status is true are bound. A null result from GetAllAsync clears
            // the source.
            DepotBindingSource.DataSource = allDepots == null
                ? null
                : FormCustom.Utilities.ToSortableBindingList(allDepots.Where(p => p.Status), CancellationToken.None);
            if (depot != null)
            {
                CMBAnbar.SelectedValue = depot.Guid;
            }

            // When `_str`'s depot is inactive, a placeholder entry carrying that depot's guid is
            // put first so the combo can still show it. Of the SelectedValue assignments below,
            // the last one wins.
            if (_str?.DepotInfo != null && !_str.DepotInfo.Status)
            {
                DepotBindingSource.DataSource = null;
                var list = new List<DepotBusiness>
                {
                    new DepotBusiness(ContextGuid)
                    {
                        Name = PacketParser.Utilities.GetTranslate("<حذف شده>"),
                        Guid = await _str.GetDepotGuidAsync(),
                        Status = true
                    }
                };
                list.AddRange(allDepots);
                DepotBindingSource.DataSource = list?.Where(p => p.Status);
                if (depot != null)
                {
                    CMBAnbar.SelectedValue = depot.Guid;
                }

                CMBAnbar.SelectedValue = await _str.GetDepotGuidAsync();
                await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                // The combo stays enabled only if it already was and some loaded depot's Guid
                // equals _str.Guid.
                CMBAnbar.Enabled = CMBAnbar.Enabled && (allDepots?.Any(p => p.Guid == _str.Guid) ?? false);
            }

            // The selection is then worked out again from `_str`'s depot guid, so this step can
            // replace the data source set by the block above.
            depGuid = Guid.Empty;
            if (_str != null)
            {
                depGuid = await _str.GetDepotGuidAsync();
            }

            if (depGuid != Guid.Empty)
            {
                // allDepots is not filtered by Status here, so an inactive depot still counts as
                // found. A guid not in the list gets a Guid.Empty placeholder, which is selected,
                // and the combo is disabled.
                if (allDepots?.Any(p => p.Guid == depGuid) ?? false)
                {
                    CMBAnbar.SelectedValue = depGuid;
                }
                else
                {
                    DepotBindingSource.DataSource = null;
                    List<DepotBusiness> list2 = new List<DepotBusiness>
                    {
                        new DepotBusiness(ContextGuid)
                        {
                            Name = PacketParser.Utilities.GetTranslate("<عدم دسترسی>"),
                            Guid = Guid.Empty,
                            Status = true
                        }
                    };
                    list2.AddRange(allDepots);
                    DepotBindingSource.DataSource = list2?.Where(p => p.Status);
                    if (depot != null)
                    {
                        CMBAnbar.SelectedValue = depot.Guid;
                    }

                    CMBAnbar.SelectedValue = Guid.Empty;
                    CMBAnbar.Enabled = false;
                }
            }
            else
            {
                // With no depot guid, a Guid.Empty placeholder is bound and selected, and the
                // combo stays enabled.
                DepotBindingSource.DataSource = null;
                List<DepotBusiness> list3 = new List<DepotBusiness>
                {
                    new DepotBusiness(ContextGuid)
                    {
                        Name = PacketParser.Utilities.GetTranslate("<فاقدانبار پیشفرض>"),
                        Guid = Guid.Empty,
                        Status = true
                    }
                };
                list3.AddRange(allDepots);
                DepotBindingSource.DataSource = list3?.Where(p => p.Status);
                if (depot != null)
                {
                    CMBAnbar.SelectedValue = depot.Guid;
                }

                CMBAnbar.SelectedValue = Guid.Empty;
            }

            // With only one bound entry there is nothing to choose, so the combo is disabled.
            if (DepotBindingSource.Count == 1)
            {
                CMBAnbar.Enabled = false;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// When reLoadVahed is false, only the combo's visibility is updated and the unit list is left
    /// as it was.
    /// </summary>
    private async Task LoadVahedAsync(bool reLoadVahed = true, CancellationToken token = default)
    {
        try
        {
            if (_str == null)
            {
                throw new NullReferenceException("_str is null!!");
            }

            bool isMultiVahed = await _str.GetIsMultivahedAsync();
            CMBVahed.Visible = isMultiVahed;
            if (!isMultiVahed || !reLoadVahed)
            {
                return;
            }

            if (_str == null)
            {
                throw new NullReferenceException("str is null!!");
            }

            // Binds `_str`'s unit list, then selects _str.VGuid only if it is not Guid.Empty.
            displayMultiVahedBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(await _str.LstMultiVahedAsync(), token);
            if ((_str?.VGuid ?? Guid.Empty) != Guid.Empty)
            {
                CMBVahed.SelectedValue = _str.VGuid;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // The focus check means only a change the user makes writes the price back, not
            // selection changes raised by data binding.
            if (!CMBPrice.Focused)
            {
                return;
            }

            // An empty string is written when CurrentPrice is null.
            await _str.SetPriceStringAsync(EnSystem.POS, CurrentPrice?.PriceString ?? "");
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
}
