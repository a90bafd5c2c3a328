/*
 * Translates the texts shown by a WinForms control tree through PacketParser.LanguageAndCalendar's
 * GetValue. TranselateAsync waits for the control's handle, then uses BeginInvoke to start
 * CeckControlAsync on the UI thread. CeckControlAsync walks the child controls depth-first and
 * hands each one to ChangeControlTextAsync, which picks a branch by control type: grid headers,
 * ribbon, tab and strip items, or the control's Text and context menu. The config's
 * ChangeOriginalKey is passed to every GetValue call, and errors are logged with Serilog at each
 * level instead of being thrown.
 */
using DevComponents.DotNetBar;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace FormCustom
{
    public static partial class ControlUtilities
    {
        /// <summary>
        /// Returns as soon as the work is queued with BeginInvoke, so a caller awaiting it does not
        /// wait for the translation itself; the control's own Text is left alone because only its
        /// Controls collection is walked.
        /// </summary>
        public async static Task TranselateAsync(this Control control, BaseFormConfig config = null)
        {

            try
            {

                // Only ChangeOriginalKey is read in this file, so with the default config every
                // lookup passes true for it.
                if (config == null)
                {
                    config = new BaseFormConfig {
                        ChangeOriginalKey=true
                    };
                }

                // The token is only checked in the handle wait loop below; if no handle appears
                // within 60 seconds, the method returns without translating anything.
                var cancellationTokenSource = new System.Threading.CancellationTokenSource(60000); // wait for max 60 sec
                var token = cancellationTokenSource.Token;
                System.Console.WriteLine($"BaseForm_VisibleChanged started...");
                if (!PacketParser.LanguageAndCalendar.Instance.TranslateUi()) return;
                // A hidden control is skipped, and this method does not come back to it when it
                // later becomes visible.
                if (!control.Visible) return;
                System.Console.WriteLine($"BaseForm_VisibleChanged started. waiting for handle creation...");
                // Polls every 100 ms, so about 600 checks fit in the timeout; disposal during the
                // wait ends the method.
                while (!control.IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);

                    if (control.IsDisposed)
                        return;

                    if (token.IsCancellationRequested)
                        return;
                }
                System.Console.WriteLine($"BaseForm_VisibleChanged handlers has been created.");

                // BeginInvoke needs a live handle, so disposal is checked once more after the
                // loop.
                if (control.IsDisposed)
                    return;

                control.BeginInvoke(new Func<Task>(async () =>
                {
                    // The delegate runs later on the UI thread, so the control may have been
                    // disposed after it was queued.
                    if (control.IsDisposed) return;
                    try
                    {
                        System.Console.WriteLine($"BaseForm_VisibleChanged in invoke block.");
                        await ControlUtilities.CeckControlAsync(control.Controls, config);
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the queued delegate never reach the outer catch, which
                        // only covers the code up to the queueing.
                        Log.Error(ex, "");
                    }

                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


        }


        /// <summary>
        /// For a form holding a panel that holds a button, the panel is handled, then the button,
        /// then the panel's next sibling.
        /// </summary>
        private async static Task CeckControlAsync(Control.ControlCollection objects, BaseFormConfig config)
        {
            try
            {
                // Checked again at every level because the walk runs later, on the UI thread.
                if (!PacketParser.LanguageAndCalendar.Instance.TranslateUi()) return;
                foreach (Control item in objects)
                {
                    await ChangeControlTextAsync(item, config);
                    // Children are visited after the control's own handling.
                    if (item.Controls.Count > 0)
                    {
                        await CeckControlAsync(item.Controls, config);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Each branch handles one kind of control and returns; failures are logged here, so the
        /// caller's walk goes on with the next control.
        /// </summary>
        private async static Task ChangeControlTextAsync(Control item, BaseFormConfig config)
        {
            try
            {
                // Removes every ampersand, so "Save &As" becomes "Save As" before lookup; TextBox
                // text keeps its ampersands.
                if (item.Text.Contains("&") && !(item is TextBox))
                    item.Text = item.Text.Replace("&", "");

                if (item is DataGridView)
                {
                    DataGridView dg = item as DataGridView;
                    foreach (DataGridViewColumn dgvc in dg.Columns)
                    {
                        // Only header texts change; the grid's own Text and its cell values are
                        // not passed to GetValue.
                        dgvc.HeaderText = PacketParser.LanguageAndCalendar.Instance.GetValue(dgvc.HeaderText, config.ChangeOriginalKey);
                    }
                    return;
                }
                if (item is RibbonBar)
                {
                    RibbonBar rb = item as RibbonBar;
                    // Only the bar's direct Items are translated here.
                    foreach (BaseItem itemm in rb.Items)
                        itemm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(itemm.Text, config.ChangeOriginalKey);
                    return;
                }
                if (item is RibbonControl)
                {
                    RibbonControl rb = item as RibbonControl;
                    foreach (BaseItem itemm in rb.Items)
                        itemm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(itemm.Text, config.ChangeOriginalKey);
                    return;
                }

                // Named in full to tell it apart from the System.Windows.Forms TabControl, which
                // is handled by the default branch.
                if (item is DevComponents.DotNetBar.TabControl)
                {
                    DevComponents.DotNetBar.TabControl tb = item as DevComponents.DotNetBar.TabControl;
                    foreach (DevComponents.DotNetBar.TabItem itemm in tb.Tabs)
                        itemm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(itemm.Text, config.ChangeOriginalKey);
                    return;
                }


                if (item is StatusStrip)
                {
                    StatusStrip status = item as StatusStrip;
                    foreach (var itemm in status.Items)
                    {
                        if (itemm is ToolStripSplitButton)
                        {
                            ToolStripSplitButton itemmm = itemm as ToolStripSplitButton;
                            itemmm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(itemmm.Text, config.ChangeOriginalKey);
                            continue;
                        }
                        if (itemm is ToolStripStatusLabel)
                        {
                            ToolStripStatusLabel itemmm = itemm as ToolStripStatusLabel;
                            itemmm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(itemmm.Text, config.ChangeOriginalKey);
                            continue;
                        }
                        if (itemm is ToolStripDropDownButton)
                        {
                            ToolStripDropDownButton itemmm = itemm as ToolStripDropDownButton;
                            itemmm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(itemmm.Text, config.ChangeOriginalKey);
                            continue;
                        }

                        // This is caught below and logged, so the strip's remaining items keep
                        // their text.
                        throw new Exception("statusStrip.Items contains not defined type(" + itemm.GetType().Name + ")");
                    }
                    return;
                }
                if (item is ContextMenuStrip)
                {
                    ContextMenuStrip cms = item as ContextMenuStrip;
                    foreach (var itemm in cms.Items)
                    {
                        ToolStripItem tm = itemm as ToolStripItem;
                        tm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(tm.Text, config.ChangeOriginalKey);
                    }

                    return;
                }

                // Handles the UserControl's own context menu, but not its Text; its children are
                // visited by CeckControlAsync.
                if (item is UserControl)
                {
                    UserControl uc = item as UserControl;
                    if (uc.ContextMenuStrip != null && uc.ContextMenuStrip.Items.Count > 0)
                    {
                        foreach (ToolStripItem cm in uc.ContextMenuStrip.Items)
                        {
                            cm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(cm.Text, config.ChangeOriginalKey);
                        }
                    }

                    return;
                }

                // Default case: the control's own Text and the top-level items of any attached
                // context menu are translated.
                item.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(item.Text, config.ChangeOriginalKey);
                if (item.ContextMenuStrip != null && item.ContextMenuStrip.Items.Count > 0)
                {
                    foreach (ToolStripItem cm in item.ContextMenuStrip.Items)
                    {
                        cm.Text = PacketParser.LanguageAndCalendar.Instance.GetValue(cm.Text, config.ChangeOriginalKey);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

    }
}
