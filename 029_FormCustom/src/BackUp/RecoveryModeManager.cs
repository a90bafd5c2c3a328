/*
 * Reads a database's recovery mode for a context and shows it on a pair of labels owned by a form.
 * The mode is fetched asynchronously. The code then polls until the form has a window handle and
 * posts the label update to the UI thread with BeginInvoke. Cancellation and disposal of the owner
 * are checked again after each wait, because either can happen while the query or a delay is
 * pending. Errors other than cancellation are logged instead of thrown.
 */
using JallaLio.AssistanceClasses;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using static PacketParser.Utilities;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.BackUp
{
    public static class RecoveryModeManager
    {
        /// <summary>
        /// Both label arguments are typed as object, so a pair of ToolStripLabel or a pair of Label
        /// can be passed; a mixed pair or any other type updates nothing.
        /// </summary>
        public static async Task GetRecoveryModeAsync(string contextGuid, CacheBaseForm owner, object lblRecoveryMode, object lblRecoveryMode2, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || owner == null || owner.IsDisposed) return;

                // The connection string comes from contextGuid through the GetSqlConnectionString
                // extension, and the token is handed on so the query can be canceled.
                var recoveryMode = await BaseDataBaseAction.Instance.GetRecoveryModeAsync(contextGuid.GetSqlConnectionString(), token);
                if (token.IsCancellationRequested || owner == null || owner.IsDisposed) return;

                // Wait until handle created
                while (!owner.IsHandleCreated)
                {
                    // ConfigureAwait(false) lets the loop resume off the UI thread, so the labels
                    // are touched only inside the BeginInvoke delegates below; BeginInvoke needs a
                    // window handle, which is why this loop waits for one.
                    await Task.Delay(100).ConfigureAwait(false);
                    if (token.IsCancellationRequested || owner == null || owner.IsDisposed) return;
                }

                if (token.IsCancellationRequested || owner == null || owner.IsDisposed) return;

                if (lblRecoveryMode is ToolStripLabel Label1 && lblRecoveryMode2 is ToolStripLabel Label2)
                {
                    owner.BeginInvoke(new Action(() =>
                    {
                        // The check runs again on the UI thread because the form may be disposed
                        // or the token canceled between posting the delegate and running it.
                        if (token.IsCancellationRequested || owner == null || owner.IsDisposed) return;
                        try
                        {
                            // For any mode other than None, both labels become visible and the
                            // first one shows the translated caption, a colon and the translated
                            // display name of the mode; the second label only has its visibility
                            // changed. For None, both labels are hidden.
                            if (recoveryMode != EnRecoveryMode.None)
                            {
                                Label1.Visible = Label2.Visible = true;
                                Label1.ForeColor = Color.Red;
                                Label1.Text = GetTranslate("وضعیت بازیابی دیتابیس") + ":" + GetTranslate(recoveryMode.GetDisplay());
                            }
                            else
                            {
                                Label1.Visible = Label2.Visible = false;
                            }
                        }
                        catch (OperationCanceledException) { }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                        }
                    }));
                }
                else if (lblRecoveryMode is Label Label3 && lblRecoveryMode2 is Label Label4)
                {
                    owner.BeginInvoke(new Action(() =>
                    {
                        if (token.IsCancellationRequested || owner == null || owner.IsDisposed) return;
                        try
                        {
                            if (recoveryMode != EnRecoveryMode.None)
                            {
                                Label3.Visible = Label4.Visible = true;
                                // Plain Labels get OrangeRed here, while tool strip labels get
                                // Red.
                                Label3.ForeColor = Color.OrangeRed;
                                Label3.Text = GetTranslate("وضعیت بازیابی دیتابیس") + ":" + GetTranslate(recoveryMode.GetDisplay());
                            }
                            else
                            {
                                Label3.Visible = Label4.Visible = false;
                            }
                        }
                        catch (OperationCanceledException) { }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                        }
                    }));
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
    }
}
