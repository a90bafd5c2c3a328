/*
 * Builds the accounting-document rows for a back-sell order and appends them to a list the caller
 * supplies. GetBackSellCoverAsync walks the order's product lines, then its service lines, then
 * the order-level amounts in a fixed order: fare, B1 to B4, tax, Avarez, discount. It adds one or
 * two ViewSanadDetailCoverBusiness rows per item. Every row repeats the same header values from
 * the order (SanadNo, SanadSt, date, FactorType, description, cashier), and gets its own new Guid
 * and its own Id2 from GetId2Async. Nothing is returned: the result is the rows added to list, and
 * any exception is logged and rethrown.
 */
#region using

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using PacketParser;
using PacketParser.Entities;

#endregion

namespace EntityCache.Business.OrderDepot.OrderSanad;

public abstract partial class OrderSanadGeneratorBase : IOrderSanadGenerator
{
	/// <summary>
	/// The list is only appended to, never cleared, so rows already in it stay ahead of the new
	/// ones. The token and tranName are passed to every awaited lookup. If both line lists are
	/// empty and every order-level amount is zero or less, the list is left unchanged. The method
	/// is virtual, so a derived generator can replace the whole row layout.
	/// </summary>
	protected virtual async Task GetBackSellCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system, CancellationToken token, string tranName)
	{
		// The try covers every await, including the per-row GetId2Async and the tafsil lookups. If
		// one of them fails partway, the rows added before the failure remain in the caller's
		// list.
		try
		{
			// Each product line gives a debit row when RowSum is nonzero. It always gives a credit
			// row, so a line adds one or two rows.
			foreach (var dt in order.ListProduct)
			{
				// The test is != rather than >, so a negative RowSum still produces a debit row,
				// carrying a negative Debit. A RowSum of zero skips only this row; the credit row
				// below is still added.
				if (dt.RowSum != decimal.Zero)
				{
					// Debits ProductMoeinGuid with the tafsil resolved from the product line. The
					// amount is RowSum minus TotalVisitorPrice plus TaxImpactonCost; for example,
					// 1000 - 50 + 20 gives a Debit of 970. The credit account fields name the
					// order's own Moein and Tafsil, but Credit is zero on this row. When
					// SteppedDiscount is non-empty, it goes through ForceLTR and is appended to
					// the line description inside a fixed Persian label.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.ProductMoeinGuid,
						DebitTafsilGuid = await dt.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.Kala,
						AsTypeDocument = order.FactorType,
						Debit = dt.RowSum - dt.TotalVisitorPrice + dt.TaxImpactonCost,
						Credit = decimal.Zero,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.MoeinGuid,
						CreditTafsilGuid = order.TafsilGuid,
						SanadDesc = order.Description,
						RDesc = string.IsNullOrEmpty(dt.SteppedDiscount)
							? dt.Description
							: dt.Description + " (تخفیف: " + ForceLTR(dt.SteppedDiscount) + " درصد)",
						DateMoaser = order.GetDate(),
						DetailGuid = dt.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = dt.DecimalGuid,
						DecimalPrice = dt.DecimalPrice,
						DecimalQt = dt.DecimalQt,
						DepotGuid = dt.DepotGuid,
						Modified = DateTime.Now,
						Price = dt.Price,
						ProductGuid = dt.ProductGuid,
						Qt = dt.Quantity,
						Qt2 = dt.V2Qt.GetValueOrDefault(),
						RBazaryab = decimal.Zero,
						RDiscount = dt.Discount,
						Serial = dt.Serial,
						Status = true,
						VahedGuid = dt.VGuid
					});
				}

				// Added for every product line, whatever the RowSum. The order's own Moein and
				// Tafsil sit in the debit account fields, and the amount goes in Credit as
				// RowSumWithTax. That is a different formula from the debit row above, so the two
				// amounts need not match. In the example, RowSumWithTax could be 1090 against the
				// 970 debit.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.MoeinGuid,
					DebitTafsilGuid = order.TafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Kala,
					AsTypeDocument = order.FactorType,
					Debit = decimal.Zero,
					Credit = dt.RowSumWithTax,
					CashierGuid = order.UserAccGuid,
					SanadNo = order.SanadNo,
					SanadSt = order.SanadSt,
					Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
					CreditMoeinGuid = order.MoeinGuid,
					CreditTafsilGuid = order.TafsilGuid,
					SanadDesc = order.Description,
					RDesc = string.IsNullOrEmpty(dt.SteppedDiscount)
						? dt.Description
						: dt.Description + " (تخفیف: " + ForceLTR(dt.SteppedDiscount) + " درصد)",
					DateMoaser = order.GetDate(),
					DetailGuid = dt.Guid,
					Guid = Guid.NewGuid(),
					DecimalGuid = dt.DecimalGuid,
					DecimalPrice = dt.DecimalPrice,
					DecimalQt = dt.DecimalQt,
					DepotGuid = dt.DepotGuid,
					Modified = DateTime.Now,
					Price = dt.Price,
					ProductGuid = dt.ProductGuid,
					Qt = dt.Quantity,
					Qt2 = dt.V2Qt.GetValueOrDefault(),
					RBazaryab = decimal.Zero,
					RDiscount = dt.Discount,
					Serial = dt.Serial,
					Status = true,
					VahedGuid = dt.VGuid
				});
			}

			// Service lines follow the same two-row pattern as products. The only difference is
			// that the debit row uses ServiceMoeinGuid. AsType stays DocumentDet.Kala for these
			// rows too.
			foreach (var dt in order.ListService)
			{
				// As with products, any nonzero RowSum, negative included, adds the debit row.
				// Zero skips it, and the credit row is still added.
				if (dt.RowSum != decimal.Zero)
				{
					// Debit is RowSum minus TotalVisitorPrice plus TaxImpactonCost, posted to
					// ServiceMoeinGuid with the tafsil resolved from the service line.
					list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
					{
						DebitMoeinGuid = order.ServiceMoeinGuid,
						DebitTafsilGuid = await dt.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
						Date = order.GetDate(),
						AsGuid = order.Guid,
						AsType = DocumentDet.Kala,
						AsTypeDocument = order.FactorType,
						Debit = dt.RowSum - dt.TotalVisitorPrice + dt.TaxImpactonCost,
						Credit = decimal.Zero,
						CashierGuid = order.UserAccGuid,
						SanadNo = order.SanadNo,
						SanadSt = order.SanadSt,
						Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
						CreditMoeinGuid = order.MoeinGuid,
						CreditTafsilGuid = order.TafsilGuid,
						SanadDesc = order.Description,
						RDesc = string.IsNullOrEmpty(dt.SteppedDiscount)
							? dt.Description
							: dt.Description + " (تخفیف: " + ForceLTR(dt.SteppedDiscount) + " درصد)",
						DateMoaser = order.GetDate(),
						DetailGuid = dt.Guid,
						Guid = Guid.NewGuid(),
						DecimalGuid = dt.DecimalGuid,
						DecimalPrice = dt.DecimalPrice,
						DecimalQt = dt.DecimalQt,
						DepotGuid = dt.DepotGuid,
						Modified = DateTime.Now,
						Price = dt.Price,
						ProductGuid = dt.ProductGuid,
						Qt = dt.Quantity,
						Qt2 = dt.V2Qt.GetValueOrDefault(),
						RBazaryab = decimal.Zero,
						RDiscount = dt.Discount,
						Serial = dt.Serial,
						Status = true,
						VahedGuid = dt.VGuid
					});
				}

				// Added for every service line. It credits RowSumWithTax, with the order's own
				// Moein and Tafsil in the debit account fields.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.MoeinGuid,
					DebitTafsilGuid = order.TafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Kala,
					AsTypeDocument = order.FactorType,
					Debit = decimal.Zero,
					Credit = dt.RowSumWithTax,
					CashierGuid = order.UserAccGuid,
					SanadNo = order.SanadNo,
					SanadSt = order.SanadSt,
					Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
					CreditMoeinGuid = order.MoeinGuid,
					CreditTafsilGuid = order.TafsilGuid,
					SanadDesc = order.Description,
					RDesc = string.IsNullOrEmpty(dt.SteppedDiscount)
						? dt.Description
						: dt.Description + " (تخفیف: " + ForceLTR(dt.SteppedDiscount) + " درصد)",
					DateMoaser = order.GetDate(),
					DetailGuid = dt.Guid,
					Guid = Guid.NewGuid(),
					DecimalGuid = dt.DecimalGuid,
					DecimalPrice = dt.DecimalPrice,
					DecimalQt = dt.DecimalQt,
					DepotGuid = dt.DepotGuid,
					Modified = DateTime.Now,
					Price = dt.Price,
					ProductGuid = dt.ProductGuid,
					Qt = dt.Quantity,
					Qt2 = dt.V2Qt.GetValueOrDefault(),
					RBazaryab = decimal.Zero,
					RDiscount = dt.Discount,
					Serial = dt.Serial,
					Status = true,
					VahedGuid = dt.VGuid
				});
			}

			// Fare rows are added only when Keraye is strictly positive. Zero or a negative value
			// adds nothing.
			if (order.Keraye > decimal.Zero)
			{
				// Both fare rows name FareMoeinGuid and FareTafsilGuid as the debit account and
				// the order's Moein and Tafsil as the credit account. This first row puts Keraye
				// in Debit and carries the translated fare label. DetailGuid is the order's Guid
				// because no line item exists. Product, unit and quantity fields are null or zero.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.FareMoeinGuid,
					DebitTafsilGuid = order.FareTafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Fare,
					AsTypeDocument = order.FactorType,
					Debit = order.Keraye,
					Credit = decimal.Zero,
					CashierGuid = order.UserAccGuid,
					SanadNo = order.SanadNo,
					SanadSt = order.SanadSt,
					Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
					CreditMoeinGuid = order.MoeinGuid,
					CreditTafsilGuid = order.TafsilGuid,
					SanadDesc = order.Description,
					RDesc = PacketParser.Utilities.GetTranslate("کرایه"),
					DateMoaser = order.GetDate(),
					DetailGuid = order.Guid,
					Guid = Guid.NewGuid(),
					DecimalGuid = null,
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
				// The second fare row carries the same Keraye amount, but in Credit, with an empty
				// RDesc. For example, a Keraye of 300 gives one row with Debit 300 and one with
				// Credit 300.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.FareMoeinGuid,
					DebitTafsilGuid = order.FareTafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Fare,
					AsTypeDocument = order.FactorType,
					Debit = decimal.Zero,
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
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
			}

			// B1 produces a single debit row with no matching credit row. The same holds for B2,
			// B3 and B4. Each is added only when its amount is strictly positive.
			if (order.B1 > decimal.Zero)
			{
				// Looks up the tafsil of the order's own TafsilGuid only to put its name into the
				// descriptions. If the lookup returns null, tafsil?.Name is null and the
				// concatenation renders it as empty text inside the parentheses.
				var tafsil = await TafsilBusiness
					.GetAsync(order.ContextGuid, system, order.TafsilGuid, token, tranName).ConfigureAwait(false);
				// Debits order.B1 to B1MoeinGuid and B1TafsilGuid. SanadDesc is the translated
				// label, the tafsil name in parentheses and then the order description. RDesc is
				// the same without the order description.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.B1MoeinGuid,
					DebitTafsilGuid = order.B1TafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.B1,
					AsTypeDocument = order.FactorType,
					Debit = order.B1,
					Credit = decimal.Zero,
					CashierGuid = order.UserAccGuid,
					SanadNo = order.SanadNo,
					SanadSt = order.SanadSt,
					Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
					CreditMoeinGuid = order.MoeinGuid,
					CreditTafsilGuid = order.TafsilGuid,
					SanadDesc = PacketParser.Utilities.GetTranslate("کسر بازاریابی") + " (" + tafsil?.Name + ") " +
					            order.Description,
					RDesc = PacketParser.Utilities.GetTranslate("کسر بازاریابی") + " (" + tafsil?.Name + ")",
					DateMoaser = order.GetDate(),
					DetailGuid = order.Guid,
					Guid = Guid.NewGuid(),
					DecimalGuid = null,
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
			}

			// Same single-row pattern as B1, using order.B2 and its own Moein and Tafsil.
			if (order.B2 > decimal.Zero)
			{
				// The lookup is repeated with the same arguments for each positive B amount, so up
				// to four identical tafsil reads can happen for one order.
				var tafsil = await TafsilBusiness
					.GetAsync(order.ContextGuid, system, order.TafsilGuid, token, tranName).ConfigureAwait(false);
				// AsType is DocumentDet.B1 here as well, so the B2 row is told apart from the B1
				// row only by its account fields and amount.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.B2MoeinGuid,
					DebitTafsilGuid = order.B2TafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.B1,
					AsTypeDocument = order.FactorType,
					Debit = order.B2,
					Credit = decimal.Zero,
					CashierGuid = order.UserAccGuid,
					SanadNo = order.SanadNo,
					SanadSt = order.SanadSt,
					Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
					CreditMoeinGuid = order.MoeinGuid,
					CreditTafsilGuid = order.TafsilGuid,
					SanadDesc = PacketParser.Utilities.GetTranslate("کسر بازاریابی") + " (" + tafsil?.Name + ") " +
					            order.Description,
					RDesc = PacketParser.Utilities.GetTranslate("کسر بازاریابی") + " (" + tafsil?.Name + ")",
					DateMoaser = order.GetDate(),
					DetailGuid = order.Guid,
					Guid = Guid.NewGuid(),
					DecimalGuid = null,
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
			}

			// Same pattern for order.B3.
			if (order.B3 > decimal.Zero)
			{
				// Same tafsil lookup as for B1, used only for the name in the descriptions.
				var tafsil = await TafsilBusiness
					.GetAsync(order.ContextGuid, system, order.TafsilGuid, token, tranName).ConfigureAwait(false);
				// Debits B3 to B3MoeinGuid and B3TafsilGuid with AsType DocumentDet.B1. Here RDesc
				// has no space between the label and the opening parenthesis, unlike B1 and B2.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.B3MoeinGuid,
					DebitTafsilGuid = order.B3TafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.B1,
					AsTypeDocument = order.FactorType,
					Debit = order.B3,
					Credit = decimal.Zero,
					CashierGuid = order.UserAccGuid,
					SanadNo = order.SanadNo,
					SanadSt = order.SanadSt,
					Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
					CreditMoeinGuid = order.MoeinGuid,
					CreditTafsilGuid = order.TafsilGuid,
					SanadDesc = PacketParser.Utilities.GetTranslate("کسر بازاریابی") + " (" + tafsil?.Name + ") " +
					            order.Description,
					RDesc = PacketParser.Utilities.GetTranslate("کسر بازاریابی") + "(" + tafsil?.Name + ")",
					DateMoaser = order.GetDate(),
					DetailGuid = order.Guid,
					Guid = Guid.NewGuid(),
					DecimalGuid = null,
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
			}

			// Same pattern for order.B4.
			if (order.B4 > decimal.Zero)
			{
				// Same tafsil lookup again, keyed on order.TafsilGuid.
				var tafsil = await TafsilBusiness
					.GetAsync(order.ContextGuid, system, order.TafsilGuid, token, tranName).ConfigureAwait(false);
				// Debits B4 to B4MoeinGuid and B4TafsilGuid with AsType DocumentDet.B1. Its RDesc
				// is formatted like B3's.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.B4MoeinGuid,
					DebitTafsilGuid = order.B4TafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.B1,
					AsTypeDocument = order.FactorType,
					Debit = order.B4,
					Credit = decimal.Zero,
					CashierGuid = order.UserAccGuid,
					SanadNo = order.SanadNo,
					SanadSt = order.SanadSt,
					Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
					CreditMoeinGuid = order.MoeinGuid,
					CreditTafsilGuid = order.TafsilGuid,
					SanadDesc = PacketParser.Utilities.GetTranslate("کسر بازاریابی") + " (" + tafsil?.Name + ") " +
					            order.Description,
					RDesc = PacketParser.Utilities.GetTranslate("کسر بازاریابی") + "(" + tafsil?.Name + ")",
					DateMoaser = order.GetDate(),
					DetailGuid = order.Guid,
					Guid = Guid.NewGuid(),
					DecimalGuid = null,
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
			}

			// Tax adds one debit row only, to TaxMoeinGuid and TaxTafsilGuid with AsType Vat, when
			// Tax is strictly positive. The if has no braces, so it guards just this single
			// list.Add.
			if (order.Tax > decimal.Zero)
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.TaxMoeinGuid,
					DebitTafsilGuid = order.TaxTafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Vat,
					AsTypeDocument = order.FactorType,
					Debit = order.Tax,
					Credit = decimal.Zero,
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
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
			// Avarez follows the fare pattern: two rows on AvarezMoeinGuid and AvarezTafsilGuid,
			// added only when Avarez is strictly positive.
			if (order.Avarez > decimal.Zero)
			{
				// First Avarez row: Debit is order.Avarez and RDesc is the translated label.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.AvarezMoeinGuid,
					DebitTafsilGuid = order.AvarezTafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Avarez,
					AsTypeDocument = order.FactorType,
					Debit = order.Avarez,
					Credit = decimal.Zero,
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
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
				// Second Avarez row: the same amount in Credit, with an empty RDesc.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.AvarezMoeinGuid,
					DebitTafsilGuid = order.AvarezTafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Avarez,
					AsTypeDocument = order.FactorType,
					Debit = decimal.Zero,
					Credit = order.Avarez,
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
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
			}

			// The discount pair is added only when order.Discount is strictly positive. Unlike
			// fare and Avarez, the debit account fields name the order's own Moein and Tafsil. The
			// credit account fields name DiscountMoeinGuid and DiscountTafsilGuid.
			if (order.Discount > decimal.Zero)
			{
				// First discount row: Debit is order.Discount, with AsType Takhfif and the
				// translated discount label.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.MoeinGuid,
					DebitTafsilGuid = order.TafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Takhfif,
					AsTypeDocument = order.FactorType,
					Debit = order.Discount,
					Credit = decimal.Zero,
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
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
				// Second discount row: the same amount in Credit, with an empty RDesc. For
				// example, a Discount of 40 yields Debit 40 on one row and Credit 40 on the next.
				list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
				{
					DebitMoeinGuid = order.MoeinGuid,
					DebitTafsilGuid = order.TafsilGuid,
					Date = order.GetDate(),
					AsGuid = order.Guid,
					AsType = DocumentDet.Takhfif,
					AsTypeDocument = order.FactorType,
					Debit = decimal.Zero,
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
					DecimalPrice = decimal.Zero,
					DecimalQt = decimal.Zero,
					DepotGuid = null,
					Modified = DateTime.Now,
					Price = decimal.Zero,
					ProductGuid = null,
					Qt = decimal.Zero,
					Qt2 = decimal.Zero,
					RBazaryab = decimal.Zero,
					RDiscount = decimal.Zero,
					Serial = "",
					Status = true,
					VahedGuid = null
				});
			}
		}
		catch (Exception e)
		{
			// Logs the exception before it leaves the method. Rows already appended to the list
			// are not removed.
			WebErrorLog.Instance.StartLog(e);
			// A bare throw rethrows the same exception with its original stack trace, so the
			// caller still sees the failure after it is logged.
			throw;
		}
	}
}
