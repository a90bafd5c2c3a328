/*
 * Assigns an accounting code and tafsil group to the customer being edited, and fills the form's
 * customer-group list. SetCodeAsync takes the code held on Str and lets RefreshCodeAsync adjust
 * the text box. It then picks the group from Str.GroupGuid or the combo, and swaps in the group's
 * next code when another tafsil already holds that code. LoadGroupAsync fetches groups, hides
 * special ones from users without access, and binds them once the window handle exists. Both
 * methods log and swallow exceptions.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities;

namespace AccountingUi.Customers.Customers;

public partial class frmCustomerNewMaster : AccountingBaseForm
{
    private async Task SetCodeAsync()
    {
        try
        {
            TxtCode.Text = (await Str.GetCodeAsync(EnSystem.Acc)).ToString();
            await RefreshCodeAsync();
            // Storing the refreshed code here means the Str.GetCodeAsync call in the
            // existing-customer branch compares against this value.
            await Str.SetCodeAsync(EnSystem.Acc, ParseToLong(TxtCode.Text));
            // A new Guid is the fallback, so the next-code lookup and the final assignment still
            // get a group when neither Str nor the combo supplies one.
            var tafsilGroupGuid = Guid.NewGuid();
            if (Str.GroupGuid != Guid.Empty)
            {
                var group = await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);
                tafsilGroupGuid = group.TafsilGroupGuid;
            }

            // For a new record the combo choice overrides Str.GroupGuid. Since Str.Guid is empty,
            // any tafsil already using the code counts as a clash.
            if (Str.Guid == Guid.Empty)
            {
                if (cmb_group.SelectedValue != null)
                {
                    var group = await CusGroupBusiness.GetAsync(ContextGuid, (Guid)cmb_group.SelectedValue);
                    tafsilGroupGuid = group.TafsilGroupGuid;
                }

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, ParseToLong(TxtCode.Text));
                if (tafsil != null && tafsil.Guid != Str.Guid)
                {
                    TxtCode.Text = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Acc, tafsilGroupGuid))?.value.ToString();
                }
            }
            else
            {
                var cus = await CusBusiness.GetAsync(ContextGuid, EnSystem.Acc, Str.Guid);
                var code = 0L;
                if (cus != null)
                {
                    code = await cus.GetCodeAsync(EnSystem.Acc);
                }

                // The code is rechecked only when the customer's stored code is non-zero and
                // differs from Str's, e.g. 1005 stored against 1007.
                if (code != 0)
                {
                    var codeMain = await Str.GetCodeAsync(EnSystem.Acc);
                    if (code != codeMain)
                    {
                        var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, ParseToLong(TxtCode.Text));
                        if (tafsil != null && tafsil.Guid != Str.Guid)
                        {
                            TxtCode.Text = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Acc, tafsilGroupGuid))?.value.ToString();
                        }
                    }
                }
            }

            Str.TafsilGroupGuid = tafsilGroupGuid;
            await Str.SetCodeAsync(EnSystem.Acc, ParseToLong(TxtCode.Text));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async Task LoadGroupAsync(CancellationToken token)
    {
        try
        {
            // This check repeats after the awaits because the form can close while the queries
            // run.
            if (IsDisposed || token.IsCancellationRequested)
                return;

            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            var user = await cashier.GetUserAsync();
            // A missing user counts as no access, so special groups are filtered out.
            var UserInGroup = user?.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas ?? false;

            var groups = await CusGroupBusiness.GetAllAsync(ContextGuid, system, true, true);
            if (!UserInGroup)
                groups = groups?.Where(p => !p.Special);
            groups = groups?.ToSortableBindingList(token);

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
            // leaving early on disposal or cancellation.
            while (!this.IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // The data source is assigned on the UI thread without waiting for it.
            BeginInvoke(new Action(() =>
            {
                CoustomersgroupBindingSource.DataSource = groups;
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
