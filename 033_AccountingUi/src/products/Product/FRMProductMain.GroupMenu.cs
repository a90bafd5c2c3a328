/*
 * Handles the product-group context menu and the search-location combo on the product main form.
 * Each menu handler first loads the current cashier's user and returns silently unless the access
 * flag it checks is exactly true. It then acts on SelectedGroupGuid, opens a dialog or
 * confirmation, and reloads the group grid through LoadGroupsAsync under a 60-second token. Delete
 * gathers errors in a ReturnedSaveFuncInfo and decides in its finally block whether to show them
 * or reload. The combo handler stores the chosen SearchLocation and restarts data loading,
 * cancelling any load still running.
 */
using AccountingUi.Products.products_group;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product
{
	public partial class FrmProductMain : AccountingBaseForm
	{
		private async void cmGRP_Delete_Click(object sender, EventArgs e)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			// Declared outside the try so the finally block can reload at this level; it stays
			// Guid.Empty if the method exits before the parent is read.
			Guid parentGuid = default(Guid);
			try
			{
				try
				{
					CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
					UserAccBusiness user = await cashier.GetUserAsync();
					if (user?.UserAccess?.ProductGroup?.Role_Delete != true)
					{
						return;
					}
					if (DGGroup.RowCount <= 0 || SelectedGroupGuid == Guid.Empty)
					{
						res.AddError(PacketParser.Utilities.GetTranslate("هیچ گروهی جهت حذف کردن انتخاب نشده است."), "");
						return;
					}
					res.AddReturnedValue(await PrdGroupBusiness.CheckChildAndParentAsync(ContextGuid, SelectedGroupGuid));
					if (res.HasError)
					{
						return;
					}
					// The parent is read before the status change so the grid can be reloaded at
					// the level that held the removed group.
					parentGuid = PrdGroupBusiness.Get(ContextGuid, SelectedGroupGuid)?.ParentGuid ?? Guid.Empty;
					if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به حذف گروه کالا هستید ؟"), PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
					{
						return;
					}
					// The group is taken out by setting its status to false through
					// ChangeStatusAsync.
					res.AddReturnedValue(await PrdGroupBusiness.ChangeStatusAsync(ContextGuid, system, SelectedGroupGuid, false));
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					res.AddReturnedValue(ex);
				}
			}
			finally
			{
				// The finally block runs on every exit, so an early return with no error still
				// reloads the grid. Denied permission or a "No" answer reaches this point and
				// reloads.
				if (res.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(res, PacketParser.Utilities.GetTranslate("خطا در حذف گروه کالا"));
				}
				else
				{
					// Each reload gets a fresh source that cancels itself after 60000 ms, which is
					// 60 seconds.
					CancellationToken token = new CancellationTokenSource(60000).Token;
					await LoadGroupsAsync(parentGuid, token);
				}
			}
		}

		private async void cmGRP_Edit_Click(object sender, EventArgs e)
		{
			try
			{
				CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
				UserAccBusiness user = await cashier.GetUserAsync();
				if (user?.UserAccess?.Product?.Product_Upadte != true)
				{
					return;
				}
				// The parent is read before the dialog opens, so the reload shows the level the
				// group sat in before editing.
				Guid parentGuid = (await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid))?.ParentGuid ?? Guid.Empty;
				if (DGGroup.RowCount <= 0)
				{
					return;
				}
				PrdGroupBusiness prdGroupBusiness = await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid);
				FRMProductsGroup frm = new FRMProductsGroup(prdGroupBusiness);
				FormCustom.Utilities.CheckVisibility(this);
				if (frm.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				CancellationToken token = new CancellationTokenSource(60000).Token;
				await LoadGroupsAsync(parentGuid, token);
				if (DGGroup.Rows.Count <= 0)
				{
					return;
				}
				// The loop does not stop at the first match, so if several rows carry the same
				// Guid, the last one becomes current.
				for (int i = 0; i <= DGGroup.RowCount - 1; i++)
				{
					if (DGGroup[DGGroup_Guid.Index, i].Value != null && (Guid)DGGroup[DGGroup_Guid.Index, i].Value == frm.PrdGroupGuid && DGGroup[DGGroup_Name.Index, i] != null)
					{
						DGGroup.CurrentCell = DGGroup[DGGroup_Name.Index, i];
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void cmGRP_New_Click(object sender, EventArgs e)
		{
			try
			{
				CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
				UserAccBusiness user = await cashier.GetUserAsync();
				if (user?.UserAccess?.Product?.Product_Insert != true)
				{
					return;
				}
				// The reload level is the parent of the selected group, or Guid.Empty when no
				// group is found.
				Guid guid = (await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid))?.ParentGuid ?? Guid.Empty;
				PrdGroupBusiness prdGroupBusiness = new PrdGroupBusiness(ContextGuid)
				{
					Type = _prdType
				};
				FRMProductsGroup frm = new FRMProductsGroup(prdGroupBusiness);
				FormCustom.Utilities.CheckVisibility(this);
				if (frm.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				CancellationToken token = new CancellationTokenSource(60000).Token;
				await LoadGroupsAsync(guid, token);
				// Guid.Empty means the dialog produced no group to select, so there is nothing to
				// highlight.
				if (DGGroup.Rows.Count <= 0 || frm.PrdGroupGuid == Guid.Empty)
				{
					return;
				}
				for (int i = 0; i <= DGGroup.RowCount - 1; i++)
				{
					if (DGGroup[DGGroup_Guid.Index, i].Value != null && (Guid)DGGroup[DGGroup_Guid.Index, i].Value == frm.PrdGroupGuid && DGGroup[DGGroup_Name.Index, i] != null)
					{
						DGGroup.CurrentCell = DGGroup[DGGroup_Name.Index, i];
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void cmbstring_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// SelectedIndex -1, meaning nothing is selected, is mapped to location 0.
				SearchLocation = (SearchLocation)((cmbstring.SelectedIndex != -1) ? cmbstring.SelectedIndex : 0);
				// The option is saved only when the combo has focus, so changes made from code are
				// not persisted.
				if (cmbstring.Focused)
				{
					await SaveSearchOptionAsync();
				}
				if (_searchOnTechnicalInfo)
				{
					return;
				}
				// Any earlier load is cancelled before its source is replaced, so only the newest
				// load keeps running.
				_tokenLoadData?.Cancel();
				_tokenLoadData = new CancellationTokenSource(60000);
				CancellationToken token = _tokenLoadData.Token;
				// LoadDataAsync runs on the thread pool while the Waiter shows the loading message
				// over this form.
				new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(() => LoadDataAsync(token)));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
