/*
 * Builds the ledger detail rows for a purchase invoice and appends them as
 * ViewSanadDetailCoverBusiness entries to a list that the caller owns. GetBuyCoverAsync handles
 * the invoice's line items first. It then adds one row for each product detail-account group that
 * carries added costs. After that it adds rows for fare, tax, municipal levy, discount and the
 * five extra-cost slots, each only when its amount is positive. Every row copies the invoice's
 * guid, factor type, date, cashier, document number and status, and awaits order.GetId2Async for
 * its Id2, so the rows are produced one at a time in this fixed order. Any failure is logged and
 * rethrown, and rows appended before it stay in the list.
 */
using EntityCache.Business.Accounting.Sanad;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
	public abstract partial class OrderSanadGeneratorBase : IOrderSanadGenerator
	{
		/// <summary>
		/// Returns nothing and fills list in place. The list is neither cleared nor checked, so any
		/// rows already in it stay ahead of the new ones. The parameters system and tranName are
		/// only passed on to GetId2Async. token goes to that call and to GetProductTafsilGuidAsync,
		/// and this method does not test it itself. Each row gets a fresh Guid and its own
		/// DateTime.Now timestamp, so two runs over the same order never produce identical rows.
		/// </summary>
		protected async Task GetBuyCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system, CancellationToken token, string tranName)
		{
			// The whole build sits in one try block, so an exception from any await, property read
			// or string concatenation reaches the catch at the end.
			try
			{
				// Each line item adds up to two rows, one right after the other. The first is the
				// stock debit below, added only when RowSum is non-zero. The second is the seller
				// credit of RowSumWithTax, which is added for every item, even one whose amounts
				// are all zero. Both rows copy the item's guid, price, quantities, depot, serial
				// and unit so that a ledger row can be traced back to its line. Both also append
				// the translated seller-invoice-number label to SanadDesc when SellerFactorNo is
				// not empty. When SteppedDiscount is not empty, they append it, passed through
				// ForceLTR, to RDesc. Example: RowSum 0 with RowSumWithTax 0 still yields one
				// credit row of 0.
				foreach (var item in order.ListKala)
				{
					/*مرج حساب کالا و فاکتور*/
					if (item.RowSum != 0)
					{
						// The stock line debits the product account with the row's cost before
						// added costs, RowSum + TaxImpactonCost. For example, 1000 + 30 gives
						// 1030. Rows whose RowSum is exactly zero are skipped, but
						// negative RowSum rows still post.
						list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
						{
							DebitMoeinGuid = order.ProductMoeinGuid,
							DebitTafsilGuid = await item.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
							Date = order.GetDate(),
							AsGuid = order.Guid,
							AsType = DocumentDet.BuyFactor,
							AsTypeDocument = order.FactorType,
							Debit = item.RowSum + item.TaxImpactonCost,
							Credit = 0,
							CashierGuid = order.UserAccGuid,
							SanadNo = order.SanadNo,
							SanadSt = order.SanadSt,
							Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
							CreditMoeinGuid = order.MoeinGuid,
							CreditTafsilGuid = order.TafsilGuid,
							SanadDesc = String.IsNullOrEmpty(order.SellerFactorNo) ? order.Description : order.Description + "(" + PacketParser.Utilities.GetTranslate("شماره فاکتور فروشنده") + ": " + order.SellerFactorNo + ")",
							RDesc = String.IsNullOrEmpty(item.SteppedDiscount) ? item.Description : item.Description + " (تخفیف: " + ForceLTR(item.SteppedDiscount) + " درصد)",
							DateMoaser = order.GetDate(),
							DetailGuid = item.Guid,
							Guid = Guid.NewGuid(),
							DecimalGuid = item.DecimalGuid,
							DecimalPrice = item.DecimalPrice,
							DecimalQt = item.DecimalQt,
							DepotGuid = item.DepotGuid,
							Modified = DateTime.Now,
							Price = item.Price,
							ProductGuid = item.ProductGuid,
							Qt = item.Quantity,
							Qt2 = item.V2Qt ?? 0,
							RBazaryab = 0,
							RDiscount = item.Discount,
							Serial = item.Serial,
							Status = true,
							VahedGuid = item.VGuid,
						});
					}

					/*مرج فاکتور و عهده فروشنده*/
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.MoeinGuid,
						DebitTafsilGuid = order.TafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.BuyFactor,
						AsTypeDocument = order.FactorType,
						Debit = 0,
						Credit = item.RowSumWithTax,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.MoeinGuid,
						CreditTafsilGuid = order.TafsilGuid,
						SanadDesc = String.IsNullOrEmpty(order.SellerFactorNo) ? order.Description : order.Description + " (" + PacketParser.Utilities.GetTranslate("شماره فاکتور فروشنده") + ": " + order.SellerFactorNo + ")",
						RDesc = String.IsNullOrEmpty(item.SteppedDiscount) ? item.Description : item.Description + " (تخفیف: " + ForceLTR(item.SteppedDiscount) + " درصد)",
						DateMoaser = order.GetDate(),
						DetailGuid = item.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = item.DecimalGuid,
						DecimalPrice = item.DecimalPrice,
						DecimalQt = item.DecimalQt,
						DepotGuid = item.DepotGuid,
						Modified = DateTime.Now,
						Price = item.Price,
						ProductGuid = item.ProductGuid,
						Qt = item.Quantity,
						Qt2 = item.V2Qt ?? 0,
						RBazaryab = 0,
						RDiscount = item.Discount,
						Serial = item.Serial,
						Status = true,
						VahedGuid = item.VGuid,
					});
				}


				// The added-cost rows follow all the per-item rows. Here costs are summed by
				// product detail account instead of being posted per item.
				if (order.ListKala is not null && order.ListKala.Any())
				{
					// Items are grouped by the value of their ProductTafsilGuid property, and each
					// group key becomes the debit detail account of its row. Items skipped above
					// because their RowSum is zero still count toward their group's sum.
					var listVoyages = order.ListKala.GroupBy(q => q.ProductTafsilGuid);
					// On a non-empty list, GroupBy yields at least one group, so this inner test
					// holds whenever the outer one does.
					if (listVoyages is not null && listVoyages.Any())
					{
						foreach (var group in listVoyages)
						{
							// Only groups whose summed TotalHazinePrice is positive are posted.
							// Example: two items sharing a detail account with 200 and 50 give a
							// single row that debits 250. If the values were 100 and -100, the sum
							// is 0 and the group adds no row. The sum is computed again for Debit.
							if (group.Sum(q => q.TotalHazinePrice) > 0)
							{
								// The group row debits the product account and is tagged BuyProd.
								// It leaves both credit account fields null and every item field
								// empty or zero, because it stands for a group rather than a
								// single line. Its DetailGuid points at the order itself.
								list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
								{
									DebitMoeinGuid = order.ProductMoeinGuid,
									DebitTafsilGuid = group.Key,
									Date = order.GetDate(),
									AsGuid = order.Guid,
									AsType = DocumentDet.BuyProd,
									AsTypeDocument = order.FactorType,
									Debit = group.Sum(q => q.TotalHazinePrice),
									Credit = 0,
									CashierGuid = order.UserAccGuid,
									SanadNo = order.SanadNo,
									SanadSt = order.SanadSt,
									Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
									CreditMoeinGuid = null,
									CreditTafsilGuid = null,
									SanadDesc = order.Description,
									RDesc = "",
									DateMoaser = order.GetDate(),
									DetailGuid = order.Guid,
									Guid = Guid.NewGuid(),
									DecimalGuid = null,
									DecimalPrice = 0,
									DecimalQt = 0,
									DepotGuid = null,
									Modified = DateTime.Now,
									Price = 0,
									ProductGuid = null,
									Qt = 0,
									Qt2 = 0,
									RBazaryab = 0,
									RDiscount = 0,
									Serial = "",
									Status = true,
									VahedGuid = null,
								});
							}
						}
					}
				}

				// حمل کرایه
				if (order.Keraye > 0)
				{
					// Fare is posted as a credit of Keraye. The fare accounts go in the debit
					// fields and the invoice's own accounts in the credit fields. Example: Keraye
					// 120 gives Debit 0 and Credit 120. A fare of zero or less adds no row.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.FareMoeinGuid,
						DebitTafsilGuid = order.FareTafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.FactorDetBuyKaraye,
						AsTypeDocument = order.FactorType,
						Debit = 0,
						Credit = order.Keraye,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.MoeinGuid,
						CreditTafsilGuid = order.TafsilGuid,
						SanadDesc = order.Description,
						RDesc = "",
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}


				// مالیات
				if (order.Tax > 0)
				{
					// Tax is posted as a debit of Tax against the tax accounts. The invoice's
					// accounts go in the credit fields, and RDesc holds the translated
					// value-added-tax label. Example: Tax 90 gives Debit 90 and Credit 0. A tax of
					// zero or less adds nothing.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.TaxMoeinGuid,
						DebitTafsilGuid = order.TaxTafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.FactorDetBuyTex,
						AsTypeDocument = order.FactorType,
						Debit = order.Tax,
						Credit = 0,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.MoeinGuid,
						CreditTafsilGuid = order.TafsilGuid,
						SanadDesc = order.Description,
						RDesc = PacketParser.Utilities.GetTranslate("مالیات ارزش افزوده"),
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}

				// عوارض شهرداری
				if (order.Avarez > 0)
				{
					// The municipal levy follows the same pattern as tax. It debits Avarez against
					// the levy accounts and uses its own translated label. Example: Avarez 15
					// gives Debit 15 and Credit 0.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.AvarezMoeinGuid,
						DebitTafsilGuid = order.AvarezTafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.FactorDetBuyAvarez,
						AsTypeDocument = order.FactorType,
						Debit = order.Avarez,
						Credit = 0,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.MoeinGuid,
						CreditTafsilGuid = order.TafsilGuid,
						SanadDesc = order.Description,
						RDesc = PacketParser.Utilities.GetTranslate("عوارض شهرداری"),
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}

				// تخفیف
				if (order.Discount > 0)
				{
					// A positive discount produces two rows with the same amount. Both are tagged
					// FactorDetBuyDis, both carry the invoice's accounts in the debit fields and
					// both carry the discount accounts in the credit fields. This first row holds
					// the amount as Debit and has the translated discount label in RDesc.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.MoeinGuid,
						DebitTafsilGuid = order.TafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.FactorDetBuyDis,
						AsTypeDocument = order.FactorType,
						Debit = order.Discount,
						Credit = 0,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.DiscountMoeinGuid,
						CreditTafsilGuid = order.DiscountTafsilGuid,
						SanadDesc = order.Description,
						RDesc = PacketParser.Utilities.GetTranslate("تخفیف"),
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});

					// The second row holds the same amount as Credit, with an empty RDesc.
					// Example: Discount 40 gives Debit 40 in the row above and Credit 40 here.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.MoeinGuid,
						DebitTafsilGuid = order.TafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.FactorDetBuyDis,
						AsTypeDocument = order.FactorType,
						Debit = 0,
						Credit = order.Discount,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.DiscountMoeinGuid,
						CreditTafsilGuid = order.DiscountTafsilGuid,
						SanadDesc = order.Description,
						RDesc = "",
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}
				// هزینه های اضافی 1
				if (order.TotalHazine1 > 0)
				{
					// Each extra-cost slot, when positive, adds a Credit row for its total. The
					// row is tagged BuyProd, like the grouped added-cost rows, and carries the
					// invoice's accounts in the debit fields and the slot's own accounts in the
					// credit fields. Example: TotalHazine1 300 gives Debit 0 and Credit 300
					// against HazineMoeinGuid1 and HazineTafsilGuid1.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.MoeinGuid,
						DebitTafsilGuid = order.TafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.BuyProd,
						AsTypeDocument = order.FactorType,
						Debit = 0,
						Credit = order.TotalHazine1,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.HazineMoeinGuid1,
						CreditTafsilGuid = order.HazineTafsilGuid1,
						SanadDesc = order.Description,
						RDesc = "",
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}

				// هزینه های اضافی 2
				if (order.TotalHazine2 > 0)
				{
					// Slot 2 works like slot 1, reading TotalHazine2 and HazineMoeinGuid2 and
					// HazineTafsilGuid2. The slots are tested independently, so any combination of
					// them may post.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.MoeinGuid,
						DebitTafsilGuid = order.TafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.BuyProd,
						AsTypeDocument = order.FactorType,
						Debit = 0,
						Credit = order.TotalHazine2,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.HazineMoeinGuid2,
						CreditTafsilGuid = order.HazineTafsilGuid2,
						SanadDesc = order.Description,
						RDesc = "",
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}

				// هزینه های اضافی 3
				if (order.TotalHazine3 > 0)
				{
					// Slot 3 works the same way, with TotalHazine3 and the slot 3 accounts.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.MoeinGuid,
						DebitTafsilGuid = order.TafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.BuyProd,
						AsTypeDocument = order.FactorType,
						Debit = 0,
						Credit = order.TotalHazine3,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.HazineMoeinGuid3,
						CreditTafsilGuid = order.HazineTafsilGuid3,
						SanadDesc = order.Description,
						RDesc = "",
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}

				// هزینه های اضافی 4
				if (order.TotalHazine4 > 0)
				{
					// Slot 4 works the same way, with TotalHazine4 and the slot 4 accounts.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.MoeinGuid,
						DebitTafsilGuid = order.TafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.BuyProd,
						AsTypeDocument = order.FactorType,
						Debit = 0,
						Credit = order.TotalHazine4,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.HazineMoeinGuid4,
						CreditTafsilGuid = order.HazineTafsilGuid4,
						SanadDesc = order.Description,
						RDesc = "",
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}

				// هزینه های اضافی 5
				if (order.TotalHazine5 > 0)
				{
					// Slot 5 works the same way, with TotalHazine5 and the slot 5 accounts. It is
					// the last row this method appends.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.MoeinGuid,
						DebitTafsilGuid = order.TafsilGuid,
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.BuyProd,
						AsTypeDocument = order.FactorType,
						Debit = 0,
						Credit = order.TotalHazine5,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.HazineMoeinGuid5,
						CreditTafsilGuid = order.HazineTafsilGuid5,
						SanadDesc = order.Description,
						RDesc = "",
						DateMoaser = order.GetDate(),
						DetailGuid = order.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = null,
						DecimalPrice = 0,
						DecimalQt = 0,
						DepotGuid = null,
						Modified = DateTime.Now,
						Price = 0,
						ProductGuid = null,
						Qt = 0,
						Qt2 = 0,
						RBazaryab = 0,
						RDiscount = 0,
						Serial = "",
						Status = true,
						VahedGuid = null,
					});
				}
			}
			catch (Exception err)
			{
				// The exception is logged before it leaves the method. The rows added before the
				// failure are not removed from the caller's list.
				WebErrorLog.Instance.StartLog(err);
				// A bare throw rethrows the same exception with its original stack trace, so the
				// caller still sees the failure after it has been logged.
				throw;
			}
		}
	}
}
