/*
 * Builds a sell order from the selected products and opens it in the factor form. It first loads
 * the current cashier and user, a new sell order with defaults, and the cashier's customer guid.
 * It then checks sell-insert access and a non-empty product list. Each product becomes one detail
 * line, and all lines are added to the order together. The customer comes from the cashier, or
 * from a picker dialog when the cashier has none. Any exception is logged and stored in the
 * returned result.
 */
using AccountingUi.Customers.Customers;
using AccountingUi.factor;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;
namespace AccountingUi.Products.Product;

public partial class FrmProductMain : AccountingBaseForm
{
	private async Task<ReturnedSaveFuncInfo> Send2FactorAsync(List<Guid> productGuids, double qt)
	{
		var res = new ReturnedSaveFuncInfo();
		try
		{
			var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
			var user = await cashier.GetUserAsync();
			var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.Sell,
				ClsCache.GetCache(ContextGuid).Source, null, "", null, true, true);
			var cusGuid = await cashier.GetCusGuidAsync(system);

			if (!user.UserAccess.Sell.Sell_Insert)
				await res.AddErrorAsync(Utilities.GetTranslate("شما دسترسی به صدور فاکتور فروش ندارید"));
			if (productGuids.Count <= 0)
				await res.AddErrorAsync(Utilities.GetTranslate("کالایی جخت اضافه شدن به فاکتور انتخاب نشده است"));
			// Both checks run before this return, so a caller can receive both errors at once.
			if (res.HasError) return res;

			var detList = new List<OrderDetailBusiness>();
			var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
			for (var i = 0; i <= productGuids.Count - 1; i++)
			{
				var prd = await ProductCompactBusiness.GetAsync(ContextGuid, productGuids[i], system, null, "", default, true);
				var det = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, order);
				// A non-positive qt means each product's own Amount is used; for example, qt=0
				// takes prd.Amount, while qt=2.5 gives 2.5m.
				await det.SetQuantityAsync(system, qt <= 0d ? prd.Amount : (decimal)qt);
				await det.SetProductGuidAsync(system, productGuids[i], settings.Sells.AddOriginalPriceToOrder);
				await det.SetPriceAsync(system, prd.Sell1);
				detList.Add(det);
			}

			await order.AddDetListAsync(detList, true, system);
			order.FactorType = Document.Sell;
			order.UserAccGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);

			// A Guid.Empty customer counts as no customer and goes to the dialog; cancelling the
			// dialog leaves the order with Guid.Empty.
			if (cusGuid.HasValue && cusGuid.Value != Guid.Empty)
			{
				var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, cusGuid.Value);
				await order.SetTafsilGuid(tafsil?.Guid ?? Guid.Empty, system);
			}
			else
			{
				var frm = new FrmCustomerMainNew(ContextGuid, Access, true);
				if (frm.ShowDialog(this) == DialogResult.OK)
					await order.SetTafsilGuid(frm.SelectedGuid, system);
				else
					await order.SetTafsilGuid(Guid.Empty, system);
			}

			var frmFactor = new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order, Access, false);
			await ((CacheBaseForm)frmFactor).ShowAsync(this);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			// On failure the exception goes into res instead of being rethrown.
			res.AddReturnedValue(ex);
		}
		return res;
	}
}
