/*
 * Shows a message box from any thread. A null, disposed or handle-less form, or any exception,
 * leads to a message box with no owner window. Otherwise the call is sent to the form's thread
 * with Invoke, and the form becomes the owner only while it is visible.
 */
using System;
using System.Windows.Forms;

namespace FormCustom
{
    public static class UiSafeExtensions
    {
        /// <summary>
        /// نمایش پیام با محافظت در برابر Thread-Safety
        /// </summary>
        public static void ShowSafeMessageBox(this Form form, string message, string title = "خطای سیستمی", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Error)
        {
            try
            {
                if (form == null || form.IsDisposed)
                {
                    MessageBox.Show(message, title, buttons, icon);
                    return;
                }

                if (!form.IsHandleCreated)
                {
                    MessageBox.Show(message, title, buttons, icon);
                    return;
                }

                if (form.InvokeRequired)
                {
                    // Invoke blocks the calling thread until the user closes the box.
                    form.Invoke(new Action(() => ShowMessageInternal(form, message, title, buttons, icon)));
                }
                else
                {
                    ShowMessageInternal(form, message, title, buttons, icon);
                }
            }
            catch
            {
                // An exception, for example from Invoke on a form disposed in the meantime, still
                // shows the message, without an owner, on the calling thread.
                MessageBox.Show(message, title, buttons, icon);
            }
        }

        private static void ShowMessageInternal(Form form, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // A hidden form is not used as the owner; the box is shown without an owner instead.
            if (form.Visible)
                MessageBox.Show(form, message, title, buttons, icon);
            else
                MessageBox.Show(message, title, buttons, icon);
        }
    }
}
