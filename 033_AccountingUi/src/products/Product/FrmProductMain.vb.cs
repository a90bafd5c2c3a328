/*
 * Loads the product list, the product group menu and the cashier's user settings for this form.
 * Each loader fetches data from the business layer off the UI thread and checks disposal and the
 * cancellation token between awaits. The two list loaders poll until the window handle exists
 * before they marshal grid and menu updates onto the UI thread with BeginInvoke. LoadProductsAsync
 * builds one filter from the selected group and its subgroups, the search text and the cashier's
 * sort setting, then narrows the results further in memory.
 */
using AccountingUi;
using DevComponents.Editors;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Cache;
using EntityCache.Filters;
using EntityCache.Models;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.LkService;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace AccountingUi.Products.Product
{
	public partial class FrmProductMain : FormCustom.AccountingBaseForm
	{
		public async Task LoadProductsAsync(CancellationToken token)
		{
			// Progress marker that is written into the error log, so a logged failure shows which
			// stage was reached.
			int line = 0;

			try
			{
				var settingV6 = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
				var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);

				if (cashier == null)
				{
					// This exception is caught by the general catch below and logged rather than
					// passed to the caller.
					throw new ArgumentNullException(nameof(CashierBusiness));
				}

				// BeginInvoke at the end needs a window handle, so this polls every 100 ms until
				// the handle exists or the form is disposed or cancelled.
				while (!(IsDisposed || token.IsCancellationRequested))
				{
					if (this.IsHandleCreated)
					{
						
						break;
					}
					await Task.Delay(100);
				}

				line = 10;
				if (IsDisposed || token.IsCancellationRequested)
					return;

				List<Guid> lstGroup = new List<Guid>();

				if (this.SelectedGroupGuid != Guid.Empty)
				{
					lstGroup.Add(this.SelectedGroupGuid);
				}

				line = 20;
				// Iterates over a copy because AddRange inside the loop grows lstGroup. For
				// example, starting from [G], a result of [G, A, B] gives [G, G, A, B], and the
				// Distinct below reduces it to [G, A, B].
				foreach (var guid in lstGroup?.ToList() ?? new List<Guid>())
				{
					if (guid != Guid.Empty)
					{
						line = 300;
						var q = await EntityCache.Business.PrdGroupBusiness.GetAsync(ContextGuid, guid, default, "");
						if (q != null)
						{
							line = 301;
							var g = await q.GetAllPrdGroupBusinessesAndSelfAsync(system);
							var lstSetGroup = g ?? new List<EntityCache.Business.PrdGroupBusiness>();
							line = 302;
							lstGroup.AddRange(lstSetGroup.Select(p => p.Guid));

							line = 303;
							if (IsDisposed || token.IsCancellationRequested)
								return;
							line = 400;
						}
					}
				}

				lstGroup = lstGroup?.Distinct()?.ToList();

				line = 450;
				if (IsDisposed || token.IsCancellationRequested)
					return;

				line = 451;
				// The search box text and the initial search string are joined and trimmed, then
				// passed with the literal character set to the utility before filtering.
				string searchText = PacketParser.Utilities.RemoveCharactersForLinkSearch((SearchString + " " + _initializeSearchString).Trim(), "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,");
				if (filter == null)
				{
					filter = new ProductCompactFilter();
				}
				filter.SearchText = searchText;
				filter.Order = _orderBusiness;
				filter.GroupGuids = lstGroup;
				filter.SearchLocation = SearchLocation;
				filter.ProductSearchOption = ProductSearchOption;
				// Falls back to the enum default when the cashier has no product settings.
				filter.Sort = cashier.Settings?.Products?.ProductSort ?? default(ProductSort);
				var lst = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, filter, token);
				var d = lst;

				if (token.IsCancellationRequested || IsDisposed)
					return;
				line = 452;
				// When lists of selected products are set, results are limited to products whose
				// Guid appears in those lists. If the lists contribute no Guids, the results are
				// left unfiltered.
				if (_selectedListGuid?.Any() == true)
				{
					var prdGuidList = new List<Guid>();
					foreach (var selectedGuid in _selectedListGuid)
					{
						if (token.IsCancellationRequested || IsDisposed)
							return;
						var z = await EntityCache.Business.Accounting.PrdSelectedBusiness.GetAsync(ContextGuid, selectedGuid);
						if (z != null)
						{
							prdGuidList.AddRange(z.DetList?.Select(v => v.GetPrdGuid()));
						}
					}
					if (prdGuidList?.Any() == true)
					{
						d = d?.Where(p => prdGuidList.Contains(p.Guid));
					}
				}

				line = 50;
				// The value 100 cast to EnProductType disables type filtering. Any other value
				// keeps only products of that type.
				if (_prdType != (EnProductType)100)
				{
					d = d?.Where(p => p.Type == _prdType);
				}

				// The grid binds at most _top rows, while _lstProducts below keeps the whole
				// filtered result.
				listForBind = AccountingUi.EntitiesForDisplay.ProductCompactForDisplay.CastList(d)?.Take((int)_top)?.ToSortableBindingList(token);

				if (token.IsCancellationRequested || IsDisposed)
					return;
				_lstProducts = d?.ToList();

				if (IsDisposed || token.IsCancellationRequested)
					return;

				line = 55;
				// EndInvoke below blocks until this UI work finishes. Focus goes to the grid when
				// no _selectedPref is set and rows exist, and otherwise to the search box.
				var res = BeginInvoke((Action)(() =>
				{
					if (IsDisposed || token.IsCancellationRequested)
						return;
					dataPagerAllPrice.PageSize = 30;

					SetGridPresentation2();
					LabelMsg.Visible = false;

					if (grd.SelectedRows.Count == 0 && grd.RowCount > 0)
						grd.Rows[0].Selected = true;

					if (_selectedPref == Guid.Empty && grd.RowCount > 0)
					{
						grd.Focus();
					}
					else
					{
						SearchStringTextbox.Focus();
					}
				}));
				if (IsDisposed || token.IsCancellationRequested)
					return;
				EndInvoke(res);

				line = 82;
				if (IsDisposed || token.IsCancellationRequested)
					return;
			}
			catch (OperationCanceledException ex)
			{

			}
			catch (Exception ex)
			{
				// Errors that occur after cancellation are not logged. A cancellation exception is
				// caught separately above and ignored.
				if (!token.IsCancellationRequested)
				{
					Log.Error(ex, $"#Line_{line}");
				}
			}
		}
		public async Task LoadProductGroupsAsync(Guid parent, CancellationToken token)
		{
			try
			{
				await Task.Delay(100);

				if (IsDisposed || token.IsCancellationRequested)
					return;

				// At the root, or when the back item was chosen, every group matching this system
				// and product type is loaded. Otherwise the menu shows a back item carrying
				// ReturnGuid, followed by the child groups of the parent.
				if (parent == Guid.Empty || parent == ReturnGuid)
				{
					LstGroup = (await EntityCache.Business.PrdGroupBusiness.GetAllAsync(ContextGuid, new PacketParser.Filters.ProductGroupFilter() { System = this.system, Type = _prdType }, token))?.List.ToList();
				}
				else
				{
					LstGroup = new List<PrdGroupBusiness>();
					{
						var backItem = new PrdGroupBusiness(
						ContextGuid);
						backItem.Name = PacketParser.Utilities.GetTranslate("[بازگشت]");
						backItem.Guid = ReturnGuid;
						LstGroup.Add(backItem);
					}

					var group = await EntityCache.Business.PrdGroupBusiness.GetAsync(ContextGuid, parent);
					if (group != null)
					{
						var groups = await group.GetPrdGroupBusinessesAsync();
						if (groups != null)
						{
							LstGroup.AddRange(groups);
						}
					}
				}

				// Names longer than 22 characters are cut to 20, so a 25-character name becomes 20
				// while a 22-character name stays whole. Null entries compare as false and are
				// skipped.
				for (int i = 0; i <= LstGroup.Count - 1; i++)
				{
					if ((LstGroup[i]?.Name.Length) > 22)
					{
						LstGroup[i].Name = LstGroup[i].Name.Substring(0, 20);
					}
				}

				if (IsDisposed || token.IsCancellationRequested)
					return;

				while (!(IsDisposed || token.IsCancellationRequested))
				{
					if (this.IsHandleCreated)
					{
						
						break;
					}
					await Task.Delay(100);
				}

				if (IsDisposed || token.IsCancellationRequested)
					return;

				// Rebuilding the menu touches controls, so it runs on the UI thread. The call does
				// not wait for it to finish.
				BeginInvoke((Action)(() =>
				{
					PopulateProductGroupMenuFromDatabase();

				}));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
		public async Task LoadAccountSettingsAsync()
		{
			try
			{
				PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.LkService.AccountingPackageClass> x =
					await AccountingPackageClass.GetValueFromSettingV6Async(system) ?? new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.LkService.AccountingPackageClass>() { Value = new PacketParser.LkService.AccountingPackageClass() };

				// A missing cashier or user throws here, and the catch below only logs it, so
				// user.Fill is skipped.
				EntityCache.Business.Accounting.CashierBusiness cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid) ?? throw new Exception("cashier == null");

				EntityCache.Business.Accounting.UserAccBusiness user = await EntityCache.Business.Accounting.UserAccBusiness.GetAsync(ContextGuid, user: system.User) ?? throw new Exception("user == null");

				user.Fill(cashier);
			}
			catch (Exception ex)
			{
				Log.Error(ex,string.Format("#Line_{0}", DateTime.Now.Year));
			}
		}
	}
}
