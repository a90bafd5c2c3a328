/*
 * Each handler runs one conflict check for the current ContextGuid. It loads that check's records
 * while a Waiter is shown over Owner, then either shows a translated nothing-to-review message or
 * builds the check's review form and passes it to ShowErrorForm. ShowErrorForm receives a tuple of
 * the form, the value 1 and a ReturnedState. ContextGuid, Owner and Access are shared class state
 * that the handlers read but do not change. If loading fails, the exception goes to WebErrorLog
 * and the handler returns early, before the message or form step.
 */
using AccountingUi.Moghayerat.Moghayerat22;
using AccountingUi.Moghayerat.Moghayerat23;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Moghayerat.Manager;

public partial class ConflictHolder
{
    #region Conflict781

    /// <summary>
    /// The loaded records here only decide whether the review form opens. frmMoghayerat22 is built
    /// from ContextGuid and Access alone, so it does not receive the list.
    /// </summary>
    private async Task btn22_OnClick(object sender, EventArgs e)
    {
        System.Collections.Generic.List<clsMoghayerat22> data;
        // The Waiter is scoped to this block, so it is disposed before the message or form
        // appears. The early return in the catch also leaves the block, which disposes it on
        // failure too.
        using (var waiter = new FormCustom.Waiting.Waiter(Utilities.GetTranslate(@"درحال پردازش ..."), Owner))
        {
            data = new System.Collections.Generic.List<clsMoghayerat22>();
            try
            {
                data = await clsMoghayerat22.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the awaited handler finishes
                // normally, with neither the message nor the review form.
                WebErrorLog.Instance.StartLog(ex);
                return;
            }
        }

        // A null result and an empty list both mean nothing was found.
        if (data?.Any() != true)
        {
            Owner.ShowMessage(Utilities.GetTranslate(@"داده ای جهت بازنگری وجود ندارد"));
        }
        else
        {
            // The tuple holds the form, the short value 1 and a ReturnedState. Checks 22 through
            // 26 pass ReturnedState.State, check 27 passes Correct and check 28 passes Forgive.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat22(ContextGuid, Access), 1, ReturnedState.State));
        }
    }

    #endregion

    #region Conflict782

    private async Task btn23_OnClick(object sender, EventArgs e)
    {
        System.Collections.Generic.List<clsMoghayerat23> data;
        using (var waiter = new FormCustom.Waiting.Waiter(Utilities.GetTranslate(@"درحال پردازش ..."), Owner))
        {
            data = new System.Collections.Generic.List<clsMoghayerat23>();
            try
            {
                data = await clsMoghayerat23.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return;
            }
        }

        if (data?.Any() != true)
        {
            Owner.ShowMessage(Utilities.GetTranslate(@"داده ای جهت بازنگری وجود ندارد"));
        }
        else
        {
            // Unlike check 22, the list that was already loaded is handed to the form, together
            // with Access.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat23(ContextGuid, data, Access), 1, ReturnedState.State));
        }
    }

    #endregion

    #region Conflict783

    private async Task btn24_OnClick(object sender, EventArgs e)
    {
        System.Collections.Generic.List<clsMoghayerat24> data;
        using (var waiter = new FormCustom.Waiting.Waiter(Utilities.GetTranslate(@"درحال پردازش ..."), Owner))
        {
            data = new System.Collections.Generic.List<clsMoghayerat24>();
            try
            {
                data = await clsMoghayerat24.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return;
            }
        }

        if (data?.Any() != true)
        {
            Owner.ShowMessage(Utilities.GetTranslate(@"داده ای جهت بازنگری وجود ندارد"));
        }
        else
        {
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat24(ContextGuid, data, Access), 1, ReturnedState.State));
        }
    }

    #endregion

    #region Conflict784

    private async Task btn25_OnClick(object sender, EventArgs e)
    {
        System.Collections.Generic.List<clsMoghayerat25> data;
        using (var waiter = new FormCustom.Waiting.Waiter(Utilities.GetTranslate(@"درحال پردازش ..."), Owner))
        {
            data = new System.Collections.Generic.List<clsMoghayerat25>();
            try
            {
                data = await clsMoghayerat25.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return;
            }
        }

        if (data?.Any() != true)
        {
            Owner.ShowMessage(Utilities.GetTranslate(@"داده ای جهت بازنگری وجود ندارد"));
        }
        else
        {
            // From check 25 onward, the forms are built without Access and get only ContextGuid
            // and the loaded data.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat25(ContextGuid, data), 1, ReturnedState.State));
        }
    }

    #endregion

    #region Conflict785

    private async Task btn26_OnClick(object sender, EventArgs e)
    {
        clsMoghayerat26 data;
        using (var waiter = new FormCustom.Waiting.Waiter(Utilities.GetTranslate(@"درحال پردازش ..."), Owner))
        {
            // data starts as a fresh instance, not null. Only a null returned by GetAsync shows
            // the nothing-to-review message.
            data = new();
            try
            {
                // GetAsync returns a single object rather than a list, so no Any test applies. Any
                // non-null result, even one with no content, opens the review form.
                data = await clsMoghayerat26.GetAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return;
            }
        }

        if (data == null)
        {
            Owner.ShowMessage(Utilities.GetTranslate(@"داده ای جهت بازنگری وجود ندارد"));
        }
        else
        {
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat26(ContextGuid, data), 1, ReturnedState.State));
        }
    }

    #endregion

    #region Conflict786

    private async Task btn27_OnClick(object sender, EventArgs e)
    {
        System.Collections.Generic.List<clsMoghayerat27> data;
        using (var waiter = new FormCustom.Waiting.Waiter(Utilities.GetTranslate(@"درحال پردازش ..."), Owner))
        {
            data = new System.Collections.Generic.List<clsMoghayerat27>();
            try
            {
                data = await clsMoghayerat27.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return;
            }
        }

        if (data?.Any() != true)
        {
            Owner.ShowMessage(Utilities.GetTranslate(@"داده ای جهت بازنگری وجود ندارد"));
        }
        else
        {
            // This is the only handler that passes ReturnedState.Correct.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat27(ContextGuid, data), 1, ReturnedState.Correct));
        }
    }

    #endregion

    #region Conflict787

    private async Task btn28_OnClick(object sender, EventArgs e)
    {
        // This is a using declaration rather than a using block, so the Waiter stays undisposed
        // until the method exits. That means it is still alive when ShowMessage or ShowErrorForm
        // runs, unlike in the other handlers.
        using var waiter = new FormCustom.Waiting.Waiter(Utilities.GetTranslate(@"درحال پردازش ..."), Owner);
        var data = new System.Collections.Generic.List<clsMoghayerat28>();
        try
        {
            data = await clsMoghayerat28.GetAllAsync(ContextGuid);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return;
        }

        if (data?.Any() != true)
        {
            Owner.ShowMessage(Utilities.GetTranslate(@"داده ای جهت بازنگری وجود ندارد"));
        }
        else
        {
            // ReturnedState.Forgive is passed only by this check.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat28(ContextGuid, data), 1, ReturnedState.Forgive));
        }
    }

    #endregion
}
