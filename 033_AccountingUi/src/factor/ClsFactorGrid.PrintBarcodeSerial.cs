/*
 * Prepares and previews barcode or serial label prints for the items of the current order. Both
 * methods print the checked items, or every item if none is checked, and map each one into
 * temporary print rows that are saved under ContextGuid. They then save a list of item Guids
 * through StimulQueryBusiness. The number that save returns is passed to the report so the preview
 * can find those rows, together with the order's Guid and factor type.
 */
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Mapping.Global;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PrintV6;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor;

public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable, IDisposable
{
    private async Task _ExecutePrintBarCod(StiType type)
    {
        try
        {
            // A null order, or an order with no items, returns without showing anything.
            if (_order?.ListKala?.Any() != true)
                return;

            var list = new List<TempBarcodePrintBusiness>();
            var productItems = _order.ListKala?.Where(q => q.IsChecked);

            // When no row is checked, the whole item list is printed instead.
            if (productItems?.Any() != true)
                productItems = _order.ListKala;

            foreach (var context in productItems)
            {
                // One item can map to several temporary rows, so they are appended with AddRange.
                list.AddRange(await TempBarcodePrintMapper.Instance.MapBarcodeListAsync(
                    ContextGuid, context));
            }

            // If mapping produced no rows, this save is skipped, but the Guid save and the preview
            // below still run.
            if (list?.Any() == true)
            {
                var _saveResult = await TempBarcodePrintBusiness.SaveRangeAsync(ContextGuid, list);
                if (_saveResult.HasError)
                {
                    this.ShowError(await _saveResult.GetErrorMessageAsync(), "خطا");
                    return;
                }
            }

            var _grdSaveProducts = new List<Guid>();
            foreach (var _product in productItems)
            {
                // Adds one entry per whole unit: a quantity of 3 adds the item's Guid three times,
                // and a quantity below 1 adds none.
                for (int i = 0; i < (int)_product.Quantity; i++)
                {
                    _grdSaveProducts.Add(_product.Guid);
                }
            }

            // The returned value becomes RefrenceId on the report.
            ReturnedSaveFuncInfoWithValue<int> _result = await StimulQueryBusiness.SaveAsync(ContextGuid, _grdSaveProducts);
            if (_result.HasError)
            {
                this.ShowError(await _result.GetErrorMessageAsync(), "خطا");
                return;
            }

            // Gets the report for the requested type and ties it to this order through SanadGuid
            // and SanadType.
            var _reporion = await ReportGenerator.GetFactoryAsync(ContextGuid, type);
            _reporion.SanadGuid = _order.Guid;
            _reporion.SanadType = (int)_order.FactorType;
            _reporion.RefrenceId = _result.value;
            await _reporion.PrintPreviewAsync((CacheBaseForm)this.FindForm(), true);
        }
        catch (Exception _error)
        {
            // Exceptions are only logged, so the user sees no message when one occurs.
            Log.Error(_error, "");
        }
    }

    /// <summary>
    /// Follows the barcode flow, but maps serial rows instead of barcode rows.
    /// </summary>
    private async Task _ExecutePrintSerial(StiType type)
    {
        try
        {
            if (_order?.ListKala?.Any() != true)
                return;

            var _list = new List<TempBarcodePrintBusiness>();
            var _kalas = _order.ListKala?.Where(q => q.IsChecked);

            if (_kalas?.Any() != true)
                _kalas = _order.ListKala;

            foreach (var _kala in _kalas)
            {
                _list.AddRange(
                    await TempBarcodePrintMapper.Instance.MapSerialListAsync(
                        ContextGuid, _kala));
            }

            if (_list?.Any() == true)
            {
                var _saveResult = await TempBarcodePrintBusiness.SaveRangeAsync(ContextGuid, _list);
                if (_saveResult.HasError)
                {
                    this.ShowError(await _saveResult.GetErrorMessageAsync(), "خطا");
                    return;
                }

            }

            var _grdSaveProducts = new List<Guid>();
            // Unlike the barcode flow, each item's Guid is added only once, whatever its quantity.
            foreach (var _product in _kalas)
            {
                _grdSaveProducts.Add(_product.Guid);
            }

            ReturnedSaveFuncInfoWithValue<int> _result = await StimulQueryBusiness.SaveAsync(ContextGuid, _grdSaveProducts);
            if (_result.HasError)
            {
                this.ShowError(await _result.GetErrorMessageAsync(), "خطا");
                return;
            }

            var _reporion = await ReportGenerator.GetFactoryAsync(ContextGuid, type);
            _reporion.SanadGuid = _order.Guid;
            _reporion.SanadType = (int)_order.FactorType;
            _reporion.RefrenceId = _result.value;
            await _reporion.PrintPreviewAsync((CacheBaseForm)this.FindForm(), true);
        }
        catch (Exception _error)
        {
            Log.Error(_error, "");
        }
    }
}
