/*
 * Builds a pre-buy order from product order points and opens it in the factor form, and handles
 * deletion of the selected product group. SendToPreBuyAsync checks the current cashier and its
 * user's pre-buy insert right, turns each model entry into an order detail, attaches the cashier's
 * customer when one is set, and reports whether the dialog was confirmed. The group delete handler
 * checks the delete right, the selection and CheckChildAndParentAsync, asks for confirmation, then
 * calls ChangeStatusAsync with false. Its finally block either shows the collected errors or
 * reloads the groups under the parent of the chosen group.
 */
using AccountingUi.factor;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

namespace AccountingUi.Products.Product
{
	public partial class FrmProductMain : AccountingBaseForm
	{
		/// <summary>
		/// Returns false for null or empty input, a missing insert right, a cancelled dialog or any
		/// logged exception, and true only when the factor dialog closes with OK.
		/// </summary>
		private async Task<bool> SendToPreBuyAsync(List<ProductOrderPointModel> model)
		{
			bool result;
			try
			{
				if (model?.Any() == true)
				{
					CashierBusiness nafActivatedCashiers = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid, default(CancellationToken));
					if (nafActivatedCashiers == null)
					{
						// Throwing here lands in the catch below, so a missing cashier or user is
						// logged and yields false instead of propagating.
						throw new NullReferenceException("currentCashier");
					}
					UserAccBusiness usr = await nafActivatedCashiers.GetUserAsync();
					if (usr == null)
					{
						throw new NullReferenceException("user");
					}
					if (usr.UserAccess.PreBuy.PreBuy_Insert)
					{
						OrderBusiness factor = await OrderBusiness.GenerateNewWithDefaultsAsync(base.ContextGuid, system, Document.PreBuy, ClsCache.GetCache(base.ContextGuid).Source, null, "", null, true, true);
						List<OrderDetailBusiness> detList = new List<OrderDetailBusiness>();
						AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(base.ContextGuid);
						foreach (ProductOrderPointModel item in model)
						{
							ProductCompactBusiness product = await ProductCompactBusiness.GetAsync(base.ContextGuid, item.ProductGuid, system, null, "", default(CancellationToken), true);
							OrderDetailBusiness det = await OrderDetailBusiness.GetOrderDetailBusinessAsync(base.ContextGuid, factor);
							// A positive order point is used as the quantity; otherwise the stock
							// amount is negated, so a product with OrderPoint 0 and Amount -5 gets
							// quantity 5.
							if (item.OrderPoint > 0m)
							{
								await det.SetQuantityAsync(system, item.OrderPoint);
							}
							else
							{
								await det.SetQuantityAsync(system, -product.Amount);
							}
							await det.SetProductGuidAsync(system, item.ProductGuid, setting.Sells.AddOriginalPriceToOrder);
							// Falls back to a unit price of 1 when the last buy price is zero or
							// negative.
							await det.SetPriceAsync(system, (product.BuyLast > 0m) ? product.BuyLast : 1m);
							detList.Add(det);
						}
						factor.AddDetList(detList, true, system);
						factor.FactorType = Document.PreBuy;
						factor.UserAccGuid = nafActivatedCashiers.Guid;
						// The customer is looked up only for a non-empty cashier customer guid; if
						// TafsilBusiness.GetAsync finds nothing, Guid.Empty is set just as for no
						// customer.
						if ((await nafActivatedCashiers.GetCusGuidAsync(system)).HasValue && await nafActivatedCashiers.GetCusGuidAsync(system) != Guid.Empty)
						{
							string contextGuid = base.ContextGuid;
							EnSystem system2 = system;
							Guid? guid = await nafActivatedCashiers.GetCusGuidAsync(system);
							TafsilBusiness customer = await TafsilBusiness.GetAsync(contextGuid, system2, (guid.HasValue) ? guid.GetValueOrDefault() : Guid.Empty, "", default(CancellationToken));
							await factor.SetTafsilGuid(customer?.Guid ?? Guid.Empty, system, false);
						}
						else
						{
							await factor.SetTafsilGuid(Guid.Empty, system, false);
						}
						FRM_Factor frm_Factor = new FRM_Factor(nafActivatedCashiers, base.ContextGuid, factor, Access, false);
						result = frm_Factor.ShowDialog() == DialogResult.OK;
					}
					else
					{
						result = false;
					}
				}
				else
				{
					result = false;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				result = false;
			}
			return result;
		}

		private async void cmGRP_Delete_Click(object sender, EventArgs e)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			// Stays empty unless the selected group's parent was read, so early returns make the
			// finally block reload from the top level.
			Guid parentGuid = default(Guid);
			try
			{
				try
				{
					UserAccBusiness user = await (await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid, default(CancellationToken))).GetUserAsync();
					// Returning here adds no error, so the finally block still reloads the groups.
					if (user?.UserAccess?.Product?.ProductGroup_Delete != true)
					{
						return;
					}
					if (DGGroup.RowCount <= 0 || SelectedGroupGuid == Guid.Empty)
					{
						// The error is shown by the finally block, not here.
						res.AddError(PacketParser.Utilities.GetTranslate("هیچ گروهی جهت حذف کردن انتخاب نشده است."), "");
						return;
					}
					ReturnedSaveFuncInfo returnedSaveFuncInfo = await PrdGroupBusiness.CheckChildAndParentAsync(base.ContextGuid, SelectedGroupGuid);
					res.AddReturnedValue(returnedSaveFuncInfo, ReturnedState.UnKnown);
					if (res.HasError)
					{
						return;
					}
					// The parent is read before the status change so the reload afterwards lands
					// on the deleted group's parent.
					Guid? guid = PrdGroupBusiness.Get(base.ContextGuid, SelectedGroupGuid)?.ParentGuid;
					parentGuid = ((guid.HasValue) ? guid.GetValueOrDefault() : Guid.Empty);
					if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به حذف گروه کالا هستید ؟"), PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
					{
						return;
					}
					ReturnedSaveFuncInfo res2 = await PrdGroupBusiness.ChangeStatusAsync(base.ContextGuid, EnSystem.Product, SelectedGroupGuid, false);
					res.AddReturnedValue(res2, ReturnedState.UnKnown);
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					res.AddReturnedValue(ex, "");
				}
			}
			finally
			{
				if (res.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(res, PacketParser.Utilities.GetTranslate("خطا در حذف گروه کالا"));
				}
				else
				{
					// The reload is cancelled if it takes longer than 60 seconds.
					await LoadGroupsAsync(parentGuid, new CancellationTokenSource(60000).Token);
				}
			}
		}
	}
}
