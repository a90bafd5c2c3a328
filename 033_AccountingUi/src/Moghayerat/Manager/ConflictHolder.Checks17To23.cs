using AccountingDal.Fendador;
using clsMoghayerat22 = AccountingUi.Moghayerat.Moghayerat22.clsMoghayerat22;
using AccountingUi.Hesab.ErrorForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Moghayerat.Moghayerat21;
using AccountingUi.Moghayerat.Moghayerat22;
using AccountingUi.Moghayerat.Moghayerat23;
using EntityCache.Business.Customers;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models.Customer;
using PacketParser.Entities;
using PacketParser.Utility;
using Serilog;

namespace AccountingUi.Moghayerat.Manager;

public partial class ConflictHolder
{
    /// <summary>
    /// Loads this category's records behind a busy indicator, then opens the review form or reports
    /// that there is nothing to review. The other handlers follow the same pattern.
    /// </summary>
    public async Task btn17_OnClick()
    {
        // Owner must be a Form here and a CacheBaseForm in the finally block. Otherwise the cast
        // throws and the returned Task faults.
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner, null, true);
        var data = new List<clsMoghayerat17>();
        var failed = false;
        try
        {
            data = await clsMoghayerat17.GetAllAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            // A failed load is only logged, and neither the message nor the form is shown.
            Log.Error(ex, "");
            failed = true;
        }
        finally
        {
            // The indicator is closed before any message or form is shown, on both the success and
            // failure paths.
            waiter?.Dispose();
            // Both a null result and an empty list count as nothing to review.
            if (!failed && data?.Any() != true)
            {
                ((CacheBaseForm)this.Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
            }
            else if (!failed)
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat17(ContextGuid, data),
                    (short)ReturnedState.Information, ReturnedState.OK));
            }
        }
    }

    public async Task btn18_OnClick()
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner, null, true);
        var data = new List<CustomerRoleConflictModel>();
        var failed = false;
        try
        {
            // This category loads through CustomerRoleBusiness instead of a clsMoghayerat type.
            // Its form also receives Access.
            data = await CustomerRoleBusiness.GetAllMoghayeratAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            if (!failed && data?.Any() != true)
            {
                ((CacheBaseForm)this.Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
            }
            else if (!failed)
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat18(ContextGuid, data, Access),
                    (short)ReturnedState.Information, ReturnedState.OK));
            }
        }
    }

    public async Task btn19_OnClick()
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner, null, true);
        var data = new List<clsMoghayerat19>();
        var failed = false;
        try
        {
            data = await clsMoghayerat19.GetAllAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            if (!failed && data?.Any() != true)
            {
                ((CacheBaseForm)this.Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
            }
            else if (!failed)
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat19(ContextGuid, data),
                    (short)ReturnedState.Information, ReturnedState.OK));
            }
        }
    }

    public async Task btn20_OnClick()
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner, null, true);
        var data = new List<clsMoghayerat20>();
        var failed = false;
        try
        {
            data = await clsMoghayerat20.GetAllAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            if (!failed && data?.Any() != true)
            {
                ((CacheBaseForm)this.Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
            }
            else if (!failed)
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat20(ContextGuid, data),
                    (short)ReturnedState.Information, ReturnedState.OK));
            }
        }
    }

    public async Task btn21_OnClick()
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner, null, true);
        var data = false;
        var failed = false;
        try
        {
            // Only whether conflicts exist is checked here. No records are loaded or passed to the
            // form.
            data = await clsMoghayerat21.HasMoghayeratAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            if (!failed && !data)
            {
                ((CacheBaseForm)this.Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
            }
            else if (!failed)
            {
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                    new frmMoghayerat21(ContextGuid, Access),
                    (short)ReturnedState.Information, ReturnedState.OK));
            }
        }
    }

    public async Task btn22_OnClick()
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner, null, true);
        var data = new List<clsMoghayerat22>();
        var failed = false;
        try
        {
            data = await clsMoghayerat22.GetAllAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            if (!failed && data?.Any() != true)
            {
                ((CacheBaseForm)this.Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
            }
            else if (!failed)
            {
                // The loaded list only decides whether the form opens. The form receives
                // ContextGuid and Access, not the list.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat22(ContextGuid, Access),
                    (short)ReturnedState.Information, ReturnedState.OK));
            }
        }
    }

#if OTHER_VERSION // another version of check 23's handler (hands the window a PersonType list that no part holds); the one built is ConflictHolder.Checks23To28.cs's
    public async Task btn23_OnClick()
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner, null, true);
        var data = new List<clsMoghayerat23>();
        var failed = false;
        try
        {
            data = await clsMoghayerat23.GetAllAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            if (!failed && data?.Any() != true)
            {
                ((CacheBaseForm)this.Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
            }
            else if (!failed)
            {
                // Like category 22, the form does not receive the loaded list. It gets the result
                // of PersonType.GetAll(true) instead.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(
                    new frmMoghayerat23(ContextGuid, PersonType.GetAll(true), Access),
                    (short)ReturnedState.Information, ReturnedState.OK));
            }
        }
    }
#endif
}
