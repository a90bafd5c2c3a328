/*
 * Extension methods that show FrmShowErrorMessage dialogs over a CacheBaseForm, or over the form
 * that holds a UserControl, carrying a ReturnedSaveFuncInfo result, a plain message, an error or a
 * warning. The synchronous variants check that the owner is not disposed, has a handle, is on its
 * UI thread and is visible and enabled, then call ShowDialog. Most async variants instead poll
 * every 100 ms for a handle, bounded by a 60-second CancellationTokenSource, then marshal dialog
 * creation with BeginInvoke or Invoke and await the dialog's DialogResultTask. Exceptions inside
 * the display methods' try blocks are logged through Serilog's Log.Error and turned into Cancel or
 * None rather than rethrown. Each dialog receives the owning CacheBaseForm's ContextGuid, and two
 * small helpers convert between Color and #RRGGBB text.
 */
using FormCustom;
using FormCustom.Cache;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;


namespace System.Windows.Forms
{
    /// <summary>
    /// Because the class is declared in the System.Windows.Forms namespace, these extension methods
    /// are in scope wherever that namespace is imported.
    /// </summary>
    public static class AggregatorExtention
    {

        /// <summary>
        /// Shows the result modally over the control's parent form. The caller-info parameters are
        /// filled in by the compiler and are used only to build the exception messages that end up
        /// in the log.
        /// </summary>
        public static DialogResult ShowReturnedSavedFuncInfoForUserControl<T>(this T uc, ReturnedSaveFuncInfo returnedInfo,
           string title = "پیغام سیستم",
           [System.Runtime.CompilerServices.CallerMemberName] string? memberName = "",
           [System.Runtime.CompilerServices.CallerFilePath] string? sourceFilePath = "") where T : UserControl, INpDisposable
        {
            try
            {
                if (uc != null)
                {
                    // IsDisposed is read through INpDisposable, the interface the generic
                    // constraint requires, rather than through the UserControl member.
                    if (((INpDisposable)uc).IsDisposed)
                    {
                        throw new ObjectDisposedException("UserControl(uc)/Name:" + uc.Name + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}");
                    }

                    // Each guard throws into the catch below, so a control with no handle, one
                    // called from another thread, or one that is hidden or disabled produces a log
                    // entry and Cancel instead of a dialog.
                    if (!uc.IsHandleCreated) { throw new Exception("handller for userControl(" + uc.Name + ") was not created!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); }
                    if (uc.InvokeRequired) { throw new Exception("UserControl(" + uc.Name + ") invoke required!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); }
                    if (!uc.Visible || !uc.Enabled) { throw new Exception("UserControl(" + uc.Name + ") is invisible! or not enabled!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); };

                }

                // FindForm must return a CacheBaseForm or the cast throws, giving Cancel.
                // ShowDialog(uc) blocks until the dialog closes and returns its result.
                var f = new FrmShowErrorMessage(((CacheBaseForm)uc.FindForm()).ContextGuid, returnedInfo, title).ShowDialog(uc);
                return f;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Async counterpart that waits for the control's handle instead of requiring it up front,
        /// then shows a modeless dialog on the UI thread and awaits its DialogResultTask.
        /// </summary>
        public static async Task<DialogResult> ShowReturnedSavedFuncInfoForUserControlAsync<T>(this T uc, ReturnedSaveFuncInfo returnedInfo, string title = "پیغام سیستم",
           [System.Runtime.CompilerServices.CallerMemberName] string? memberName = "",
           [System.Runtime.CompilerServices.CallerFilePath] string? sourceFilePath = "") where T : UserControl, INpDisposable
        {
            try
            {
                if (uc == null)
                {
                    throw new NullReferenceException("Uc is null!!");
                }
                // A single 60000 ms token bounds both the handle polling and the wait for the
                // dialog to be created. Once TrySetResult has run, a later cancellation no longer
                // changes frm.Task.
                var token = new CancellationTokenSource(60000);
                if (((INpDisposable)uc).IsDisposed)
                {
                    throw new ObjectDisposedException("UserControl(uc)/Name:" + uc.Name + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}");
                }
                // The do-while always delays at least once, even when the handle already exists.
                // For example, a handle created 250 ms later is seen on the third 100 ms check.
                do
                {
                    await Task.Delay(100);
                    if (uc.IsDisposed || token.IsCancellationRequested)
                    {
                        return DialogResult.Cancel;
                    }
                } while (!uc.IsHandleCreated);
                if (!uc.Visible || !uc.Enabled) { throw new Exception("UserControl(" + uc.Name + ") is invisible! or not enabled!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); };
                var frm = new TaskCompletionSource<FrmShowErrorMessage>();
                // If the token fires before the delegate sets a result, the TaskCompletionSource
                // is cancelled, and the await below throws into the catch.
                token.Token.Register(() => frm.TrySetCanceled());
                if (uc.IsDisposed || token.IsCancellationRequested)
                {
                    return DialogResult.Cancel;
                }
                // BeginInvoke queues the delegate on the control's UI thread and returns at once,
                // so this method never blocks that thread while the dialog is built.
                uc.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The dialog is constructed inside the delegate so that it is created on
                        // the UI thread.
                        var f = new FrmShowErrorMessage(((CacheBaseForm)uc.FindForm()).ContextGuid, returnedInfo, title);
                        // The result is set after Show, so a Show failure reaches the catch and
                        // the awaiting caller gets Cancel.
                        f.Show(uc);
                        frm.TrySetResult(f);
                    }
                    catch (Exception es)
                    {
                        Log.Error(es, "");
                        // Handing the exception to the TaskCompletionSource makes the outer await
                        // rethrow it, so the caller still receives Cancel.
                        frm.TrySetException(es);
                    }
                }));
                // The control is re-checked after queuing. Returning here does not withdraw the
                // delegate that is already queued.
                if (uc.IsDisposed || token.IsCancellationRequested)
                {
                    return DialogResult.Cancel;
                }
                // The first await yields the dialog once the queued delegate creates it, and the
                // second completes only when that dialog reports its result. If the delegate
                // throws before TrySetResult, or the 60 seconds pass first, frm.Task faults or is
                // cancelled, and the catch returns Cancel.
                var result = await (await frm.Task).DialogResultTask.Task;

                return result;
            }
            catch (Exception exception)
            {

                Log.Error(exception, "");
                return DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Shows the saved-function result modally over a form (the time-attendance fiscal-year window reports a
        /// failed opening this way). Returns Cancel on any failure and never throws.
        /// </summary>
        public static DialogResult ShowReturnedSavedFuncInfo<T>(this T frm, ReturnedSaveFuncInfo returnedInfo, string title = "پیغام سیستم")
            where T : CacheBaseForm
        {
            try
            {
                // A hidden form is not passed as the owner, so in that case the dialog opens
                // without an owner window.
                return new FrmShowErrorMessage(frm.ContextGuid, returnedInfo, title).ShowDialog(frm.Visible ? frm : null);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Shows a modeless dialog directly on the calling thread and awaits its DialogResultTask.
        /// The guards require that this runs on frm's UI thread and that frm already has a handle
        /// and is visible and enabled.
        /// </summary>
        public static async Task<DialogResult> ShowReturnedSavedFuncInfoAsync<T>(this T frm, ReturnedSaveFuncInfo returnedInfo, string title = "پیغام سیستم",
    [System.Runtime.CompilerServices.CallerMemberName] string? memberName = "",
    [System.Runtime.CompilerServices.CallerFilePath] string? sourceFilePath = "") where T : CacheBaseForm, INpDisposable
        {
            try
            {
                FormCustom.Utilities.CheckVisibility(frm, "ShowReturnedSavedFuncInfoAsync");
                // The guard block runs only for a non-null frm. The catch below uses frm?. so that
                // building the log message cannot itself throw.
                if (frm != null)
                {
                    if (frm != null && ((INpDisposable)frm).IsDisposed)
                    {
                        throw new ObjectDisposedException("frm/Name:" + frm.Name + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}");

                    }

                    if (frm != null && !frm.IsHandleCreated) { throw new Exception("handller for frm(" + frm.Name + ") was not created!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); }
                    if (frm != null && frm.InvokeRequired) { throw new Exception("frm(" + frm.Name + ") invoke required!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); }
                    if (frm != null && !frm.Visible || !frm.Enabled) { throw new Exception("frm(" + frm.Name + ") is invisible! or not enabled!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); };

                }
                var f = new FrmShowErrorMessage(((CacheBaseForm)frm).ContextGuid, returnedInfo, title);
                // Show returns immediately. The await completes when the dialog sets
                // DialogResultTask, which leaves the UI thread free while the message is open.
                f.Show(frm);
                return await f.DialogResultTask.Task;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "frmName:" + frm?.Name + "\r\nfrm.Text:" + frm?.Text + $"\r\nmemberName is {memberName}\r\nsourceFilePath =" + sourceFilePath);
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Form counterpart of the async UserControl method: it polls for the handle, marshals
        /// creation through BeginInvoke and awaits the dialog's result.
        /// </summary>
        public static async Task<DialogResult> ShowInvokedReturnedSavedFuncInfoAsync<T>(this T frm, ReturnedSaveFuncInfo returnedInfo, string title = "پیغام سیستم",
           [System.Runtime.CompilerServices.CallerMemberName] string? memberName = "",
           [System.Runtime.CompilerServices.CallerFilePath] string? sourceFilePath = "") where T : CacheBaseForm, INpDisposable
        {
            try
            {
                if (frm == null) { throw new NullReferenceException("Frm is null!!"); }
                // Only the token is kept, but the 60-second timer of its source still cancels it.
                var token = new CancellationTokenSource(60000).Token;
                do
                {
                    await Task.Delay(100);
                    if (frm.IsDisposed || token.IsCancellationRequested)
                    {
                        return DialogResult.Cancel;
                    }
                } while (!frm.IsHandleCreated);
                if (((INpDisposable)frm).IsDisposed)
                {
                    throw new ObjectDisposedException("frm/Name:" + frm.Name + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}");

                }
                if (!frm.Visible || !frm.Enabled) { throw new Exception("frm(" + frm.Name + ") is invisible! or not enabled!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); };
                var frmTask = new TaskCompletionSource<FrmShowErrorMessage>();
                token.Register(() => frmTask.TrySetCanceled());
                frm.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // For a form, FindForm returns the form itself, so this reads frm's own
                        // ContextGuid.
                        var f = new FrmShowErrorMessage(((CacheBaseForm)frm.FindForm()).ContextGuid, returnedInfo, title);
                        // The result is set after Show, so a Show failure reaches the catch and
                        // the awaiting caller gets Cancel.
                        f.Show(frm);
                        frmTask.TrySetResult(f);
                    }
                    catch (Exception es)
                    {
                        Log.Error(es, "");
                        frmTask.TrySetException(es);
                    }

                }));
                // Only disposal is re-checked here. A timeout is handled by the token callback,
                // which cancels frmTask.
                if (frm.IsDisposed)
                {
                    return DialogResult.Cancel;
                }
                // This uses the same two-stage await as the UserControl variant: first the created
                // dialog, then its result.
                var result = await (await frmTask.Task).DialogResultTask.Task;

                return result;
            }
            catch (Exception exception)
            {

                // Logs the form name, its text and the caller information together with the
                // exception.
                Log.Error(exception, "frmName:" + frm?.Name + "\r\nfrm.Text:" + frm?.Text + $"\r\nmemberName is {memberName}\r\nsourceFilePath =" + sourceFilePath);
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// The cast runs outside any try block, so a parent that is not a CacheBaseForm throws
        /// InvalidCastException to the caller. A null form is passed on to the overload below.
        /// </summary>
        public static DialogResult ShowMessage(this UserControl userControl, string message, string title = "پیغام سیستم")
        {
            return ShowMessage((CacheBaseForm)userControl.FindForm(), message, title);
        }

        public static DialogResult ShowMessage(this CacheBaseForm? frm, string message, string title = "پیغام سیستم",
            [System.Runtime.CompilerServices.CallerMemberName] string? memberName = "",
            [System.Runtime.CompilerServices.CallerFilePath] string? sourceFilePath = "")
        {
            try
            {
                // Same guard sequence as the UserControl methods. A disposed form, a missing
                // handle, the wrong thread, or a hidden or disabled form each becomes a logged
                // Cancel.
                if (frm != null)
                {
                    if (((INpDisposable)frm).IsDisposed)
                    {
                        throw new ObjectDisposedException("frm/Name:" + frm.Name + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}");

                    }

                    if (!frm.IsHandleCreated) { throw new Exception("handller for frm(" + frm.Name + ") was not created!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); }
                    if (frm.InvokeRequired) { throw new Exception("frm(" + frm.Name + ") invoke required!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); }
                    if (!frm.Visible || !frm.Enabled) { throw new Exception("frm(" + frm.Name + ") is invisible! or not enabled!" + $"/MemberName:{memberName}/sourceFilePath:{sourceFilePath}"); };

                }
                FormCustom.Utilities.CheckVisibility(frm, "ShowMessage");
                var f = new FrmShowErrorMessage(frm.ContextGuid, message, title);
                // Modal display: the call blocks until the user closes the dialog, and its result
                // is returned unchanged.
                var shw = f.ShowDialog(frm);
                return shw;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Unlike the other async methods, this one shows the dialog modally through Invoke, so the
        /// returned task completes only after the dialog closes. When it is called on the UI
        /// thread, Invoke runs the delegate directly.
        /// </summary>
        public static async Task<DialogResult> ShowErrorAsync<T>(this T frm, string errorMessage, string title = "خطا") where T : CacheBaseForm, INpDisposable
        {
            // None, rather than Cancel, signals that no dialog result was obtained: a timeout,
            // disposal or an exception before the assignment all leave it as None.
            DialogResult result = DialogResult.None;
            try
            {
                var token = new CancellationTokenSource(60000).Token;
                // This while loop, unlike the do-while loops above, does not delay when the handle
                // already exists.
                while (!frm.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (((INpDisposable)frm).IsDisposed || token.IsCancellationRequested)
                    {
                        return result;
                    }
                }
                FormCustom.Utilities.CheckVisibility(frm, "ShowErrorAsync");
                frm.Invoke(new Action(() =>
                {
                    // AddError tags the message with EnSystem.Accounting. Invoke waits for the
                    // delegate to finish, so the captured result is set before it is returned.
                    result = new FrmShowErrorMessage(frm.ContextGuid, new ReturnedSaveFuncInfo().AddError(EnSystem.Accounting, errorMessage), title).ShowDialog(frm);
                }));
            }
            catch (Exception są)
            {
                Log.Error(są, "");
            }
            return result;
        }

        /// <summary>
        /// Synchronous error dialog. Invoke runs the delegate on frm's UI thread and waits for it,
        /// so this can be called from any thread. It returns None when frm is null or disposed, or
        /// when an exception is caught.
        /// </summary>
        public static DialogResult ShowError(this CacheBaseForm frm, string errorMessage, string title = "خطا")
        {
            DialogResult ret = DialogResult.None;
            try
            {
                if (frm == null || frm.IsDisposed)
                {
                    return ret;
                }
                FormCustom.Utilities.CheckVisibility(frm, "ShowError");
                frm.Invoke(new Action(() =>
                {
                    // Checked again because the form can be disposed between the outer check and
                    // the moment the delegate runs on the UI thread.
                    if (frm == null || frm.IsDisposed)
                    {
                        return;
                    }
                    ret = new FrmShowErrorMessage(frm.ContextGuid, new ReturnedSaveFuncInfo().AddError(EnSystem.Accounting, errorMessage), title).ShowDialog(frm);

                }));
            }
            catch (Exception są)
            {
                Log.Error(są, "");
            }
            return ret;
        }

        /// <summary>
        /// The cast runs before the callee's try block, so a parent that is not a CacheBaseForm
        /// throws here. The text is shown as an error whatever the parameter name says.
        /// </summary>
        public static DialogResult ShowError(this UserControl userControl, string warningMessage, string title = "خطا")
        {
            return ShowError((CacheBaseForm)userControl.FindForm(), warningMessage, title);
        }

        /// <summary>
        /// Generic warning variant: it waits for the handle, shows a modeless warning through
        /// BeginInvoke and awaits the dialog's result without returning it.
        /// </summary>
        public static async Task ShowWarningAsync<T>(this T frm, string warningMessage, string title = "هشدار") where T : CacheBaseForm, INpDisposable
        {
            try
            {
                FormCustom.Utilities.CheckVisibility(frm, "ShowWarningAsync");
                var token = new CancellationTokenSource(60000).Token;
                await Task.Delay(100); //جهت جلوگیری از بهم خوردن زمان نمایش فرم های باز شده در طی برنامه
                while (!frm.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (((INpDisposable)frm).IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                FormCustom.FrmShowErrorMessage? resultForm = null;
                if (((INpDisposable)frm).IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                var r = frm.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again on the UI thread, because disposal or a timeout can happen
                        // while the delegate waits in the queue.
                        if (((INpDisposable)frm).IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        resultForm = new FrmShowErrorMessage(frm.ContextGuid, new ReturnedSaveFuncInfo().AddWarning(warningMessage), title);
                        resultForm.Show(frm);
                    }
                    catch (Exception es)
                    {
                        Log.Error(es, "");
                    }
                }));
                // EndInvoke waits for the queued delegate to finish, so the delegate's assignment
                // to resultForm happens before the await below reads it.
                frm.EndInvoke(r);
                await resultForm.DialogResultTask.Task;
            }
            catch (Exception są)
            {
                Log.Error(są, "");
            }
        }

        /// <summary>
        /// The warning dialog is built on the calling thread, shown through BeginInvoke, and its
        /// DialogResultTask is awaited. The method returns None when frm is disposed at entry or an
        /// exception is caught, and Cancel on a timeout or when frm is disposed before the dialog
        /// is shown.
        /// </summary>
        public static async Task<DialogResult> ShowWarningAsync(this CacheBaseForm? frm, string warningMessage, string title = "هشدار")
        {
            var result = DialogResult.None;
            try
            {
                var token = new CancellationTokenSource(60000).Token;
                FormCustom.Utilities.CheckVisibility(frm, "ShowWarningAsync");
                // Each call appends an underscore and a new GUID whose hyphens are replaced, so
                // "FrmA" becomes "FrmA_" followed by 32 hex digits in underscore-joined groups.
                // Repeated calls keep adding suffixes.
                frm.Name = frm.Name + "_" + Guid.NewGuid().ToString().Replace("-", "_");//کرش نگیرد.
                if (frm == null || frm.IsDisposed)
                {
                    return result;
                }
                while (!frm.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (frm.IsDisposed || token.IsCancellationRequested)
                    {
                        return DialogResult.Cancel;
                    }
                }
                // Created before BeginInvoke so that the DialogResultTask awaited below exists
                // whether or not the delegate ever shows the dialog.
                var frmWarning = new FormCustom.FrmShowErrorMessage(frm.ContextGuid, new ReturnedSaveFuncInfo().AddWarning(warningMessage), title);
                frm.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (frm == null || frm.IsDisposed || token.IsCancellationRequested)
                        {
                            // The task is completed with Cancel before the dialog is disposed, so
                            // the await below finishes instead of waiting on a dialog that is
                            // never shown.
                            frmWarning.DialogResultTask.TrySetResult(DialogResult.Cancel);
                            frmWarning.Dispose();
                            return;
                        }
                        frmWarning.Show(frm);

                    }
                    catch (Exception egr)
                    {
                        Log.Error(egr, "");
                    }
                }));

                result = await frmWarning.DialogResultTask.Task;
            }
            catch (Exception są)
            {
                Log.Error(są, "");
            }
            return result;
        }

        /// <summary>
        /// Returns the CacheBaseForm overload's task without awaiting it. The cast throws
        /// synchronously when the parent is not a CacheBaseForm.
        /// </summary>
        public static Task<DialogResult> ShowWarningAsync(this UserControl userControl, string warningMessage, string title = "هشدار")
        {
            return ShowWarningAsync((CacheBaseForm)userControl.FindForm(), warningMessage, title);
        }
        /// <summary>
        /// Formats R, G and B as two uppercase hex digits each and drops alpha. For example,
        /// Color.FromArgb(128, 192, 192, 192) gives #C0C0C0.
        /// </summary>
        public static string HexConverter(this System.Drawing.Color c)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
        }

        /// <summary>
        /// change html rgb in to red,green,blue (like #c0c0c0)
        /// </summary>
        /// <param name="hex">string like: #c0c0c0</param>
        /// <returns></returns>
        public static System.Drawing.Color RGBConverter(this string hex)
        {
            // ColorTranslator.FromHtml also accepts HTML colour names, and text it cannot parse
            // throws uncaught to the caller. For example, "#c0c0c0" gives R = G = B = 192.
            return System.Drawing.ColorTranslator.FromHtml(hex);
        }
    }
}
