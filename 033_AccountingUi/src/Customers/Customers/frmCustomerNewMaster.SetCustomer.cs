/*
 * Fills in the customer code and detail group for the form's Str object, and loads the customer
 * groups bound to the group list. SetCustomer seeds TxtCode from Str, refreshes it, then resolves
 * the detail group from Str's group or, for a new customer, the selected combo group. If another
 * detail record already holds the code, it takes the next code in that group. Finally it writes
 * the group and the code back to Str. RefreshGroups loads the groups for the current cashier's
 * user, waits for the form's handle, and binds the list on the UI thread. Both methods log
 * exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using sys = System;

namespace AccountingUi.Customers.Customers;

public partial class frmCustomerNewMaster : AccountingBaseForm
{
	public async Task SetCustomer()
	{
		try
		{
			this.TxtCode.Text = (await this.Str.GetCodeAsync( EnSystem.Accounting," ")).ToString();

			await this.RefreshCodeAsync();

			// ParseToLong returns 0 when the text is not a number, so a blank or non-numeric code
			// is stored as 0.
			await this.Str.SetCodeAsync( EnSystem.Accounting,PacketParser.Utilities.ParseToLong(this.TxtCode.Text, 0), " ");

			// This empty Guid is only a placeholder. It is replaced by the group's
			// TafsilGroupGuid whenever Str or the combo names a group.
			Guid tafsilGroupGuid = Guid.Empty;

			// Str's own group is resolved first; for a new customer it is overridden by the combo
			// selection below.
			if (this.Str.GroupGuid != Guid.Empty)
			{
				tafsilGroupGuid = (await CusGroupBusiness.GetAsync(this.ContextGuid, this.Str.GroupGuid, CancellationToken.None)).TafsilGroupGuid;
			}

			// An empty Str.Guid means a customer not saved yet.
			if (this.Str.Guid == Guid.Empty)
			{
				if (this.cmb_group.SelectedValue != null)
				{
					tafsilGroupGuid = (await CusGroupBusiness.GetAsync(this.ContextGuid, (Guid)this.cmb_group.SelectedValue, CancellationToken.None)).TafsilGroupGuid;
				}

				TafsilBusiness tafsilBusiness2 = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.Accounting, PacketParser.Utilities.ParseToLong(this.TxtCode.Text, 0), " ", CancellationToken.None, "SetCodeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerNewMaster.cs");

				// The code collides when it belongs to a detail record other than this customer;
				// for example, if "1005" is taken, NextCodeInGroupAsync supplies the group's next
				// free code.
				if (tafsilBusiness2 != null && tafsilBusiness2.Guid != this.Str.Guid)
				{
					ReturnedSaveFuncInfoWithValue<long> returnedSaveFuncInfoWithValue = await TafsilBusiness.NextCodeInGroupAsync(this.ContextGuid, EnSystem.Accounting, tafsilGroupGuid, CancellationToken.None);

					this.TxtCode.Text = returnedSaveFuncInfoWithValue?.value.ToString();
				}
			}
			else
			{
				// For a saved customer, its stored code decides whether the uniqueness check is
				// needed.
				CusBusiness cusBusiness = await CusBusiness.GetAsync(this.ContextGuid, EnSystem.Accounting, this.Str.Guid, CancellationToken.None);

				long num = 0L;
				if (cusBusiness != null)
				{
					num = await cusBusiness.GetCodeAsync(EnSystem.Accounting," ");
				}

				// The code is re-checked only when the stored code is 0 or differs from Str's
				// code; an unchanged code already belongs to this customer.
				if (num == 0L || num != await this.Str.GetCodeAsync(EnSystem.Accounting," "))
				{
					TafsilBusiness tafsilBusiness3 = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.Accounting, PacketParser.Utilities.ParseToLong(this.TxtCode.Text, 0), " ", CancellationToken.None, "SetCodeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Customers\\Customers\\frmCustomerNewMaster.cs");

					if (tafsilBusiness3 != null && tafsilBusiness3.Guid != this.Str.Guid)
					{
						ReturnedSaveFuncInfoWithValue<long> returnedSaveFuncInfoWithValue = await TafsilBusiness.NextCodeInGroupAsync(this.ContextGuid, EnSystem.Accounting, tafsilGroupGuid, CancellationToken.None);

						this.TxtCode.Text = returnedSaveFuncInfoWithValue?.value.ToString();
					}
				}
			}

			// Both branches end here, so the group and the final TxtCode value are always written
			// back to Str.
			this.Str.TafsilGroupGuid = tafsilGroupGuid;

			await this.Str.SetCodeAsync(EnSystem.Accounting, PacketParser.Utilities.ParseToLong(this.TxtCode.Text, 0), " ");
		}
		catch (sys::Exception Exp)
		{
			Log.Error(Exp, "");
		}
	}

	private async Task RefreshGroups(CancellationToken token)
	{
		try
		{
			// Disposal and cancellation are checked again after each await, because the form may
			// close while groups load.
			if (this.IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token, "");

			UserAccBusiness user = await cashier.GetUserAsync(token, "");

			// A null user or missing access gives false, which hides special groups.
			bool withSpecialTaf = user?.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas ?? false;

			IEnumerable<CusGroupBusiness> groups = await CusGroupBusiness.GetAllAsync(this.ContextGuid, this.system, new bool?(true), true, token, "");

			if (!withSpecialTaf)
			{
				var iEnumerable = groups;
				groups = ((iEnumerable != null)? iEnumerable.Where(delegate(CusGroupBusiness p)
				{
					bool result2;

					if (!p.Special)
					{
						result2 = true;
					} else
					{
						result2 = false;
					}

					return result2;
				}): null);
			}

			var iEnumerable2 = groups;
			groups = ((iEnumerable2 != null)? iEnumerable2.ToSortableBindingList(token): null);

			if (this.IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			// BeginInvoke needs a window handle, so this polls every 100 ms until the handle
			// exists or the work is cancelled.
			while (!this.IsHandleCreated)
			{
				await Task.Delay(100);

				if (this.IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
			}

			if (this.IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			// The binding source is bound to the UI thread that owns the form's controls.
			this.BeginInvoke(new sys.Action(delegate
			{
				this.CoustomersgroupBindingSource.DataSource = groups;
			}));
		}
		catch (sys::Exception Exp)
		{
			Log.Error(Exp, "");
		}
	}
}
