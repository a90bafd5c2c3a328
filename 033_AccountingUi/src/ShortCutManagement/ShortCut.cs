/*
 * Applies and edits the menu shortcuts of one window, identified by the form name given at
 * construction. DisplaySettings builds a new, enabled shortcut record for that form and shows the
 * settings dialog modally with the menu. ProgressAsync reads all stored shortcuts and keeps those
 * for this form that have an item name. It then finds each named item anywhere in the menu tree
 * and assigns its key, moving to the owner's UI thread when needed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.ShortCutManagement
{
    /// <summary>
    /// The shortcut keys of a window's menu: DisplaySettings opens the editor (FRMSettings) over the
    /// menu, ProgressAsync puts the stored keys (ShortCutBusiness, by window and item name) on the
    /// menu's items.
    /// </summary>
    public class ShortCut : IHasContext
    {
        private readonly ToolStrip _menu;
        private readonly string _formName;

        public string ContextGuid { get; }

        public ShortCut(string contextGuid, ToolStrip menu, string formName)
        {
            ContextGuid = contextGuid;
            _menu = menu;
            _formName = formName;
        }

        public void DisplaySettings(IWin32Window owner)
        {
            var shortcut = new ShortCutBusiness(ContextGuid) { FormName = _formName, Guid = Guid.NewGuid(), Enable = true, Status = true };
            using var frm = new FRMSettings(ContextGuid, shortcut, _menu);
            frm.ShowDialog(owner);
        }

        public async Task ProgressAsync(Control owner)
        {
            try
            {
                var keys = (await ShortCutBusiness.GetAllAsync(ContextGuid))?
                    .Where(q => q.FormName == _formName && !string.IsNullOrEmpty(q.Name)).ToList();
                // There is nothing to apply when no stored key matches this form or when no menu
                // was given.
                if (keys == null || keys.Count == 0 || _menu == null)
                    return;
                Action apply = () =>
                {
                    foreach (var key in keys)
                    {
                        // Passing true makes Find search submenus as well. A name that matches no
                        // item, or matches an item that is not a menu item, is skipped.
                        if (_menu.Items.Find(key.Name, true).FirstOrDefault() is not ToolStripMenuItem item)
                            continue;
                        try
                        {
                            item.ShortcutKeys = (Keys)key.ShortCutKey;
                        }
                        catch (Exception ex)
                        {
                            // A stored key WinForms does not take as a shortcut is left off.
                            Log.Warning(ex, "");
                        }
                    }
                };
                // After the await the code may be running on another thread. When the owner's
                // handle exists and a thread switch is needed, the update is posted to the UI
                // thread; otherwise it runs here directly.
                if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
                    owner.BeginInvoke(apply);
                else
                    apply();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
