/*
 * Works out per-row values for an Excel product import: the product code to use, the Guid of a
 * PrdVahedBusiness record, and the list of product groups. GetProductCodeAsync picks a code
 * according to the CMBNoCode and CMBDuplicateCode selections. LoadProductGroupsAsync sets those
 * selections' defaults. GetUnitGuidAsync finds a PrdVahedBusiness record by name, or creates one.
 * Each method logs exceptions with Serilog and returns a fallback instead of throwing: an empty
 * string, Guid.Empty, or nothing.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.Products.Excel
{
	public partial class FRMProducts_AddExcel : FormCustom.AccountingBaseForm
	{
		private async Task<string> GetProductCodeAsync(string Code)
		{
			try
			{
				// An empty code gives "" when CMBNoCode is at index 0; at any other index it gives
				// the next code from ProductBusiness.
				if (string.IsNullOrEmpty(Code))
				{
					if (CMBNoCode.SelectedIndex == 0)
						return "";

					return (await ProductBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty, CancellationToken.None, "")).ToString();
				}

				var product = await ProductCompactBusiness.GetAsync(ContextGuid, Code, EnSystem.Accounting, true, "", null, CancellationToken.None);

				// A code that matches no stored product is used as given.
				if (product == null || product?.Guid == Guid.Empty)
					return Code;

				// At index 0, an existing inactive product is reactivated and its full record
				// saved, and the row's code becomes "".
				if (CMBDuplicateCode.SelectedIndex == 0)
				{
					if (!(product?.Status ?? true))
					{
						product.Status = true;

						var fullProduct = await ProductBusiness.GetAsync(ContextGuid, product.Guid, CancellationToken.None, "");
						if (fullProduct != null)
						{
							fullProduct.Status = true;
							await fullProduct.SaveAsync(true, 0, CancellationToken.None, EnSystem.Catering, true, false, "", "", 60000, null, null, 10, "", null, false, null, null);
						}
					}

					return "";
				}

				// Index 1 issues a fresh code; any other index reuses the existing product's
				// IdProduct.
				if (CMBDuplicateCode.SelectedIndex == 1)
					return (await ProductBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty, CancellationToken.None, "")).ToString();

				// Only the compact object's Status changes here; nothing is saved.
				if (!(product?.Status ?? true))
					product.Status = true;

				return product?.IdProduct ?? "";
			}
			catch (Exception Ex)
			{
				Serilog.Log.Error(Ex, "");
			}

			return "";
		}

		private async Task<Guid> GetUnitGuidAsync(string input)
		{
			Guid result = Guid.Empty;
			try
			{
				// Null, empty or whitespace-only input falls back to EMPName.
				if (string.IsNullOrEmpty(input?.Trim()))
					input = EMPName;

				var prdVahedBusiness = await PrdVahedBusiness.GetByNameAsync(ContextGuid, input, CancellationToken.None, "");

				result = prdVahedBusiness == null ? Guid.Empty : prdVahedBusiness.Guid;

				if (result != Guid.Empty)
					return result;

				// With no match, a new active record named with the FixString form of the input is
				// saved, and its new Guid is returned.
				var pRD_Vahed_Temp = new PrdVahedBusiness(ContextGuid);
				pRD_Vahed_Temp.Guid = Guid.NewGuid();
				pRD_Vahed_Temp.Status = true;
				pRD_Vahed_Temp.Description = "";
				pRD_Vahed_Temp.Name = PacketParser.CurrencyText.FixString(input);
				prdVahedBusiness = pRD_Vahed_Temp;
				await prdVahedBusiness.SaveAsync(EnSystem.Catering, 0, true, true, default(Priority), false, CancellationToken.None, 10, "");
				result = prdVahedBusiness.Guid;
				prdVahedBusiness = null;
			}
			catch (Exception Ex)
			{
				Serilog.Log.Error(Ex, "");
			}

			return result;
		}

		private async Task LoadProductGroupsAsync(CancellationToken token)
		{
			try
			{
				CmbGroup.Focus();
				var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, "");
				// A missing cashier user or access entry counts as true, so every group loads;
				// false drops groups whose Special flag is set.
				bool? product_DastrasiBeKalahayeKhas = (await cashier.GetUserAsync(token, ""))?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas;
				if (product_DastrasiBeKalahayeKhas ?? true)
				{
					lst_PrdGroup = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter
					{
						System = system
					}, CancellationToken.None, "");
				}
				else
					lst_PrdGroup = (await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter
					{
						System = system
					}, CancellationToken.None, "")).Where(p => p.Special == false);
				ProductsgroupBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(lst_PrdGroup);
				CMBDuplicateName.SelectedIndex = 0;
				CMBDuplicateCode.SelectedIndex = 0;
				CMBNoCode.SelectedIndex = 1;
			}
			catch (Exception Ex)
			{
				Serilog.Log.Error(Ex, "");
			}
		}
	}
}
