/*
 * Turns a list of product order-point rows into a new order of type Document.پیش_خرید and shows it
 * in FRM_Factor, returning true only when that dialog closes with OK. It first resolves the
 * current cashier and that cashier's user, and returns false if the user lacks the PreBuy insert
 * right. It then builds one detail per distinct product, folding repeated products into the first
 * detail for that product. The customer comes from the cashier when one is set; otherwise the user
 * picks one in a dialog. Any exception is logged and turns into false.
 */
using AccountingUi.Customers.Customers;
using AccountingUi.factor;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product;

public partial class FrmProductMain : AccountingBaseForm
{
	private async Task<bool> SendToPreBuyAsync(List<ProductOrderPointModel> model)
	{
		try
		{
			if (model?.Any() != true)
			{
				return false;
			}
			CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
			if (currentCashier == null)
			{
				// This throw and the one for the user below are caught by the method's own catch,
				// so the caller sees false.
				throw new NullReferenceException("currentCashier");
			}
			UserAccBusiness user = await currentCashier.GetUserAsync();
			if (user == null)
			{
				throw new NullReferenceException("user");
			}
			if (!user.UserAccess.PreBuy.PreBuy_Insert)
			{
				return false;
			}
			Guid? cusGuid = await currentCashier.GetCusGuidAsync(system);
			AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
			OrderBusiness order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.پیش_خرید, ClsCache.GetCache(ContextGuid).Source);
			List<OrderDetailBusiness> details = new List<OrderDetailBusiness>();
			foreach (ProductOrderPointModel item in model)
			{
				if (item == null)
				{
					continue;
				}
				// Only the first row for a product creates a detail; later rows for the same
				// product adjust that detail's quantity and skip the price lookup.
				OrderDetailBusiness existingDetail = details?.FirstOrDefault((OrderDetailBusiness d) => d.ProductGuid == item.ProductGuid);
				ProductCompactBusiness product = await ProductCompactBusiness.GetAsync(ContextGuid, item.ProductGuid, system, null, "", default, true);
				if (existingDetail != null)
				{
					if (item.OrderPoint > 0)
					{
						await existingDetail.SetQuantityAsync(system, existingDetail.Quantity + item.OrderPoint);
					}
					else
					{
						// When OrderPoint is zero or less, the quantity comes from the negated
						// product Amount; for example, an Amount of -4 adds 4.
						await existingDetail.SetQuantityAsync(system, existingDetail.Quantity - product.Amount);
					}
					continue;
				}
				OrderDetailBusiness detail = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, order);
				await detail.SetProductGuidAsync(system, item.ProductGuid, settings.Sells.AddOriginalPriceToOrder);
				await detail.SetDepotGuidAsync(item.DepotGuid);
				if (item.OrderPoint > 0)
				{
					await detail.SetQuantityAsync(system, item.OrderPoint);
				}
				else
				{
					await detail.SetQuantityAsync(system, -product.Amount);
				}
				decimal num = (await ProductPriceRelationBusiness.GetLastBuyAsync(ContextGuid, system, item.ProductGuid))?.Price ?? 0m;
				// The last buy price is used; a missing or non-positive price falls back to 1.
				await detail.SetPriceAsync(system, ((num > 0m) ? num : 1m));
				details.Add(detail);
			}
			await order.AddDetListAsync(details, true, system);
			order.FactorType = Document.پیش_خرید;
			order.UserAccGuid = currentCashier.Guid;
			if (cusGuid.HasValue && cusGuid.Value != Guid.Empty)
			{
				TafsilBusiness obj = await TafsilBusiness.GetAsync(ContextGuid, system, cusGuid.Value);
				// If no tafsil is found for the cashier's customer, the order gets Guid.Empty.
				await order.SetTafsilGuid(obj?.Guid ?? Guid.Empty, system);
			}
			else
			{
				FrmCustomerMainNew customerForm = new FrmCustomerMainNew(ContextGuid, Access, true);
				if (customerForm.ShowDialog(this) != DialogResult.OK)
				{
					// Cancelling the picker still opens the order, with Guid.Empty as its tafsil.
					await order.SetTafsilGuid(Guid.Empty, system);
				}
				else
				{
					await order.SetTafsilGuid(customerForm.SelectedGuid, system);
				}
			}
			return new FRM_Factor(currentCashier, ContextGuid, order, Access).ShowDialog() == DialogResult.OK;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			return false;
		}
	}
}
