/*
 * Fills in the customer form's code box and group list. GenerateCodeAsync takes the proposed code
 * from Str and refreshes it. It then picks the tafsil group: Str's group first, overridden by the
 * combo selection for an unsaved record. If another tafsil already holds the code, it swaps in the
 * next free code in that group, then writes the group and code back to Str. LoadGroupsAsync loads
 * the groups, hides Special ones from users without access, waits for the window handle, then
 * binds the combo on the UI thread and refreshes the code.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CacheBaseForm = FormCustom.Cache.CacheBaseForm;

namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerNew : CacheBaseForm
    {
		private async Task GenerateCodeAsync()
		{
			try
			{
				// Starts from the code Str proposes for system value 2; RefreshCodeAsync may
				// change the box before it is stored back.
				TxtCode.Text = (await Str.GetCodeAsync((EnSystem)2, "")).ToString();
				await RefreshCodeAsync();
				// ParseToLong falls back to 0, so non-numeric text is stored as code 0.
				await Str.SetCodeAsync((EnSystem)2, PacketParser.Utilities.ParseToLong(TxtCode.Text, 0L));
				// This random Guid is kept only when neither Str nor the combo names a group.
				Guid tafsilGroupGuid = Guid.NewGuid();
				if (Str.GroupGuid != Guid.Empty)
				{
					CusGroupBusiness group = await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);
					tafsilGroupGuid = group.TafsilGroupGuid;
				}
				// An empty Guid marks a record that has not been saved yet.
				if (Str.Guid == Guid.Empty)
				{
					if (cmb_group.SelectedValue != null)
					{
						CusGroupBusiness selectedGroup = await CusGroupBusiness.GetAsync(ContextGuid, (Guid)cmb_group.SelectedValue);
						tafsilGroupGuid = selectedGroup.TafsilGroupGuid;
					}
					TafsilBusiness tafsil = await TafsilBusiness.GetAsync(ContextGuid, (EnSystem)2, PacketParser.Utilities.ParseToLong(TxtCode.Text, 0L));
					if (tafsil != null)
					{
						// For an unsaved record Str.Guid is empty, so any tafsil found with this
						// code counts as a clash.
						if (tafsil.Guid != Str.Guid)
						{
							ReturnedSaveFuncInfoWithValue<long> obj = await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, (EnSystem)2, tafsilGroupGuid);
							string text;
							// A null result clears the box, and the final SetCodeAsync then stores
							// 0.
							if (obj == null)
							{
								text = null;
							}
							else
							{
								text = obj.value.ToString();
							}
							TxtCode.Text = text;
						}
					}
				}
				else
				{
					CusBusiness cus = await CusBusiness.GetAsync(ContextGuid, (EnSystem)2, Str.Guid);
					long num = 0L;
					if (cus != null)
					{
						num = await cus.GetCodeAsync((EnSystem)2);
					}
					// Only re-checks when the saved code is 0 or differs from Str's current code;
					// for example, saved 105 against current 105 leaves the text alone.
					bool flag = num == 0;
					if (flag || num != (await Str.GetCodeAsync((EnSystem)2)))
					{
						TafsilBusiness tafsil = await TafsilBusiness.GetAsync(ContextGuid, (EnSystem)2, PacketParser.Utilities.ParseToLong(TxtCode.Text, 0L));
						if (tafsil != null)
						{
							if (tafsil.Guid != Str.Guid)
							{
								ReturnedSaveFuncInfoWithValue<long> obj = await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, (EnSystem)2, tafsilGroupGuid);
								string text2;
								if (obj == null)
								{
									text2 = null;
								}
								else
								{
									text2 = obj.value.ToString();
								}
								TxtCode.Text = text2;
							}
						}
					}
				}
				Str.TafsilGroupGuid = tafsilGroupGuid;
				await Str.SetCodeAsync((EnSystem)2, PacketParser.Utilities.ParseToLong(TxtCode.Text, 0L));
			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, so any changes made before the failure stay
				// in place.
				Log.Error(ex, "");
			}
		}

		private async Task LoadGroupsAsync(CancellationToken token)
		{
			try
			{
				// The same check repeats after each await because the form can close in the
				// meantime.
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				UserAccBusiness user = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
				// A null user counts as having no access to Special groups.
				bool isSpecial = user?.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas ?? false;
				IEnumerable<CusGroupBusiness> groups = await CusGroupBusiness.GetAllAsync(ContextGuid, system, true, true);
				if (!isSpecial)
				{
					groups = groups?.Where((CusGroupBusiness p) => !p.Special);
				}
				// Builds the binding list here, off the UI thread, before it is bound.
				groups = groups?.ToSortableBindingList(token);
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				// BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
				}
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				// The async delegate runs as an Action, so its own try block is the only place its
				// errors are caught.
				BeginInvoke((Action)async delegate
				{
					try
					{
						if (token.IsCancellationRequested || !IsHandleCreated)
						{
							return;
						}
						// Caps the dropdown height: 5 groups give 150, 12 give 300, and null gives
						// 1.
						cmb_group.DropDownHeight = (groups == null) ? 1 : ((groups.Count() > 9) ? 300 : (groups.Count() * 30));
						// The handler is detached so that setting the value here does not trigger
						// cmb_group_SelectedIndexChanged.
						cmb_group.SelectedIndexChanged -= cmb_group_SelectedIndexChanged;
						cmb_group.SelectedValue = Str?.GroupGuid;
						cmb_group.SelectedIndexChanged += cmb_group_SelectedIndexChanged;
						cmb_group.DisplayMember = "Title";
						cmb_group.ValueMember = "Guid";
						cmb_group.DataSource = groups;
						await RefreshCodeAsync(token);
					}
					catch (Exception ex2)
					{
						Log.Error(ex2, "");
					}
				});
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
    }
}
