/*
 * Async click handlers that each review one kind of conflict check for the current ContextGuid.
 * Every handler follows the same path: it opens a please-wait Waiter over Owner, awaits the
 * matching class's GetAllAsync, and stops with a "no data to review" message if the result is null
 * or empty. Otherwise it builds the matching form from the same ContextGuid and the fetched rows,
 * and passes it to ShowErrorForm in a tuple with 1 and ReturnedState.None. Any exception raised
 * inside a handler is caught and logged through Serilog, so it never leaves the async void method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Moghayerat.Moghayerat36;
using AccountingUi.Moghayerat.Moghayerat37;
using AccountingUi.Moghayerat.Moghayerat38;
using AccountingUi.Moghayerat.Moghayerat39;
using AccountingUi.Moghayerat.Moghayerat40;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Moghayerat.Manager;

public partial class ConflictHolder {
    /// <summary>
    /// Handles the check-35 button. The Waiter is a using declaration, so it stays alive until the
    /// method exits. That covers the early return and the call to ShowErrorForm.
    /// </summary>
    private async void btn35_OnClick(object? sender, EventArgs e) {
        try {
            using Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, default(Task), true, EnWaiterType.PleaseWait, null, "btn35_OnClick");
            // The empty list is replaced by the awaited result on the next line, so the null check
            // below tests whatever GetAllAsync returns, not this initial instance.
            List<clsMoghayerat35>? lstConflictsData = new List<clsMoghayerat35>();
            // Rows are fetched for ContextGuid, the same key later handed to the form, so the form
            // reviews exactly the data loaded here.
            lstConflictsData = await clsMoghayerat35.GetAllAsync(ContextGuid);
            // A null result and an empty list are treated the same way: the user is told there is
            // nothing to review and no form is created.
            if (lstConflictsData == null || !lstConflictsData.Any()) {
                // The message is shown while the Waiter is still in scope; it is disposed only
                // when the return below leaves the method. The last argument names the calling
                // handler, as in the Waiter constructor.
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم", "btn35_OnClick");
                return;
            }

            // The form receives the already-loaded list rather than loading it again. Every
            // handler in this file passes the same second and third tuple values, 1 and
            // ReturnedState.None.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat35(ContextGuid, lstConflictsData), 1, ReturnedState.None));
        } catch (Exception ex) {
            // The log entry carries the exception but an empty message template, and nothing is
            // shown to the user. A failure in the Waiter, the fetch or the form constructor
            // therefore ends the click silently apart from the log.
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence as the check-35 handler, using the check-36 data class and form.
    /// </summary>
    private async void btn36_OnClick(object? sender, EventArgs e) {
        try {
            using Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, default(Task), true, EnWaiterType.PleaseWait, null, "btn36_OnClick");
            List<clsMoghayerat36>? lstConflictsData = new List<clsMoghayerat36>();
            lstConflictsData = await clsMoghayerat36.GetAllAsync(ContextGuid);
            // Null and empty results both end here with the informational message.
            if (lstConflictsData == null || !lstConflictsData.Any()) {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم", "btn36_OnClick");
                return;
            }

            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat36(ContextGuid, lstConflictsData), 1, ReturnedState.None));
        } catch (Exception ex) {
            // Any exception from the wait dialog, the fetch or the form is only logged.
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 37: wait indicator, fetch by ContextGuid, empty check, then the
    /// form.
    /// </summary>
    private async void btn37_OnClick(object? sender, EventArgs e) {
        try {
            using Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, default(Task), true, EnWaiterType.PleaseWait, null, "btn37_OnClick");
            List<clsMoghayerat37>? lstConflictsData = new List<clsMoghayerat37>();
            // The awaited list is what gets checked and passed on; the earlier empty list is
            // discarded.
            lstConflictsData = await clsMoghayerat37.GetAllAsync(ContextGuid);
            if (lstConflictsData == null || !lstConflictsData.Any()) {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم", "btn37_OnClick");
                return;
            }

            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat37(ContextGuid, lstConflictsData), 1, ReturnedState.None));
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 38.
    /// </summary>
    private async void btn38_OnClick(object? sender, EventArgs e) {
        try {
            using Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, default(Task), true, EnWaiterType.PleaseWait, null, "btn38_OnClick");
            List<clsMoghayerat38>? lstConflictsData = new List<clsMoghayerat38>();
            lstConflictsData = await clsMoghayerat38.GetAllAsync(ContextGuid);
            if (lstConflictsData == null || !lstConflictsData.Any()) {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم", "btn38_OnClick");
                return;
            }

            // The form is built only after a non-empty list has been confirmed.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat38(ContextGuid, lstConflictsData), 1, ReturnedState.None));
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 39.
    /// </summary>
    private async void btn39_OnClick(object? sender, EventArgs e) {
        try {
            using Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, default(Task), true, EnWaiterType.PleaseWait, null, "btn39_OnClick");
            List<clsMoghayerat39>? lstConflictsData = new List<clsMoghayerat39>();
            lstConflictsData = await clsMoghayerat39.GetAllAsync(ContextGuid);
            if (lstConflictsData == null || !lstConflictsData.Any()) {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم", "btn39_OnClick");
                return;
            }

            // ContextGuid and the fetched rows go to the form, just as in the other handlers.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat39(ContextGuid, lstConflictsData), 1, ReturnedState.None));
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 40.
    /// </summary>
    private async void btn40_OnClick(object? sender, EventArgs e) {
        try {
            using Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, default(Task), true, EnWaiterType.PleaseWait, null, "btn40_OnClick");
            List<clsMoghayerat40>? lstConflictsData = new List<clsMoghayerat40>();
            lstConflictsData = await clsMoghayerat40.GetAllAsync(ContextGuid);
            if (lstConflictsData == null || !lstConflictsData.Any()) {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم", "btn40_OnClick");
                return;
            }

            // ShowErrorForm is called while the Waiter from this method is still in scope.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat40(ContextGuid, lstConflictsData), 1, ReturnedState.None));
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 41, still using the using-declaration form of the Waiter.
    /// </summary>
    private async void btn41_OnClick(object? sender, EventArgs e) {
        try {
            using Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, default(Task), true, EnWaiterType.PleaseWait, null, "btn41_OnClick");
            List<clsMoghayerat41>? lstConflictsData = new List<clsMoghayerat41>();
            lstConflictsData = await clsMoghayerat41.GetAllAsync(ContextGuid);
            if (lstConflictsData == null || !lstConflictsData.Any()) {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم", "btn41_OnClick");
                return;
            }

            // The same tuple values, 1 and ReturnedState.None, are used here as in every other
            // handler.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat41(ContextGuid, lstConflictsData), 1, ReturnedState.None));
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// From here on the Waiter is held by a using statement block instead of a using declaration.
    /// The block spans the rest of the try, so the Waiter's lifetime is effectively the same. The
    /// third argument is written null rather than default(Task); for a reference type such as Task
    /// these are the same value.
    /// </summary>
    private async void btn55_OnClick(object? sender, EventArgs e) {
        try {
            // A return inside this block still disposes the Waiter on the way out, so the early
            // exit after the message also closes the wait indicator.
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn55_OnClick")) {
                List<clsMoghayerat55>? lstConflictsData = new List<clsMoghayerat55>();
                // The fetch runs inside the Waiter block, so the please-wait indicator covers the
                // whole await.
                lstConflictsData = await clsMoghayerat55.GetAllAsync(ContextGuid);

                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn55_OnClick");
                    return;
                }

                // The form is created and handed on inside the block, before the Waiter is
                // disposed.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat55(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            // Logged only; a fault anywhere inside the using block, including during disposal,
            // ends up here.
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same block-scoped sequence for check 56.
    /// </summary>
    private async void btn56_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn56_OnClick")) {
                List<clsMoghayerat56>? lstConflictsData = new List<clsMoghayerat56>();
                lstConflictsData = await clsMoghayerat56.GetAllAsync(ContextGuid);

                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn56_OnClick");
                    return;
                }

                // Same tuple values as the other handlers.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat56(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same block-scoped sequence for check 57.
    /// </summary>
    private async void btn57_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn57_OnClick")) {
                List<clsMoghayerat57>? lstConflictsData = new List<clsMoghayerat57>();
                lstConflictsData = await clsMoghayerat57.GetAllAsync(ContextGuid);

                // Null or empty data ends the handler after the message; the using block still
                // disposes the Waiter.
                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn57_OnClick");
                    return;
                }

                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat57(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 59. Here the list is declared with var, so its type is whatever
    /// GetAllAsync returns.
    /// </summary>
    private async void btn59_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn59_OnClick")) {
                // With var there is no separate initial list; the result is assigned directly and
                // then tested for null and emptiness.
                var lstConflictsData = await clsMoghayerat59.GetAllAsync(ContextGuid);

                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn59_OnClick");
                    return;
                }

                // The fetched result, with its inferred type, is passed straight to the check-59
                // form constructor.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat59(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same var-based sequence for check 61.
    /// </summary>
    private async void btn61_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn61_OnClick")) {
                var lstConflictsData = await clsMoghayerat61.GetAllAsync(ContextGuid);

                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn61_OnClick");
                    return;
                }

                // The form gets the same ContextGuid that was used for the fetch.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat61(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same block-scoped sequence for check 62, declaring the list type explicitly again.
    /// </summary>
    private async void btn62_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn62_OnClick")) {
                List<clsMoghayerat62>? lstConflictsData = new List<clsMoghayerat62>();
                lstConflictsData = await clsMoghayerat62.GetAllAsync(ContextGuid);

                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn62_OnClick");
                    return;
                }

                // The form is built only from a confirmed non-empty list.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat62(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 63.
    /// </summary>
    private async void btn63_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn63_OnClick")) {
                List<clsMoghayerat63>? lstConflictsData = new List<clsMoghayerat63>();
                lstConflictsData = await clsMoghayerat63.GetAllAsync(ContextGuid);

                // The empty check is the only gate before the form is built; no other validation
                // of the rows happens here.
                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn63_OnClick");
                    return;
                }

                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat63(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 65.
    /// </summary>
    private async void btn65_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn65_OnClick")) {
                List<clsMoghayerat65>? lstConflictsData = new List<clsMoghayerat65>();
                lstConflictsData = await clsMoghayerat65.GetAllAsync(ContextGuid);

                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn65_OnClick");
                    return;
                }

                // The same tuple values are passed as in the other handlers.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat65(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 66.
    /// </summary>
    private async void btn66_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn66_OnClick")) {
                List<clsMoghayerat66>? lstConflictsData = new List<clsMoghayerat66>();
                lstConflictsData = await clsMoghayerat66.GetAllAsync(ContextGuid);

                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn66_OnClick");
                    return;
                }

                // The form is handed to ShowErrorForm while the Waiter block is still open.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat66(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same sequence for check 67.
    /// </summary>
    private async void btn67_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn67_OnClick")) {
                List<clsMoghayerat67>? lstConflictsData = new List<clsMoghayerat67>();
                lstConflictsData = await clsMoghayerat67.GetAllAsync(ContextGuid);

                if (lstConflictsData == null || !lstConflictsData.Any()) {
                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم", "btn67_OnClick");
                    return;
                }

                // The form receives the rows fetched for ContextGuid.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat67(ContextGuid, lstConflictsData),
                    1, ReturnedState.None));
            }
        } catch (Exception ex) {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same var-based sequence for check 68.
    /// </summary>
    private async void btn68_OnClick(object? sender, EventArgs e) {
        try {
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), Owner, null, true, EnWaiterType.PleaseWait, null,
                       "btn68_OnClick")) {
            // Despite the shallower indentation, this code is still inside the Waiter's using
            // block. The "} }" before catch closes the using block first and then the try, so the
            // Waiter scope matches the other handlers.
            var lstConflictsData = await clsMoghayerat68.GetAllAsync(ContextGuid);

            if (lstConflictsData == null || !lstConflictsData.Any()) {
                Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                    "پیغام سیستم", "btn68_OnClick");
                return;
            }

            // The form is shown before the Waiter block closes, as in the other handlers.
            ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat68(ContextGuid, lstConflictsData),
                1, ReturnedState.None));
        } }catch (Exception ex) {
            // As in every handler, a failure is only written to the log.
            Log.Error(ex, "");
        }
    }
}
