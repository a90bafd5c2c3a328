/*
 * Lets the user assign a keyboard shortcut to any item of a given ToolStrip menu. The constructor
 * fills the key list and mirrors the menu into the tree view. Selecting a leaf node loads its
 * saved shortcut, looked up by the form name of Shortcut and the node's name. Saving adds the
 * ticked modifier flags to the chosen key's code and writes the record, or zeroes an existing
 * record when nothing is chosen.
 */
using EntityCache.Business.Accounting;

using Serilog;

using System;
using System.Windows.Forms;

namespace AccountingUi.ShortCutManagement
{
    internal partial class FRMSettings : FormCustom.Cache.CacheBaseForm
    {
        #region Propertice
        /// <summary>
        /// Source menu for the tree; item names become node keys, which are then used as shortcut
        /// names.
        /// </summary>
        ToolStrip _menu;
        /// <summary>
        /// Supplies FormName for every lookup and is itself saved when the selected node has no
        /// record yet.
        /// </summary>
        ShortCutBusiness Shortcut { get; set; }
        #endregion

        #region Method
        /// <summary>
        /// Adds one root node per top-level item, keyed by its Name without "&amp;", then recurses
        /// through the drop-downs via Ts; exceptions are logged and rethrown to the constructor.
        /// </summary>
        public bool Progress()
        {
            try
            {
                // ToolStrip
                foreach (ToolStripMenuItem item in _menu.Items)
                {
                    TreeNode nod = TV.Nodes.Add(item.Name.Replace("&", ""), item.Text);
                    foreach (var dropDownItem in item.DropDownItems)
                    {
                        Ts(dropDownItem, nod);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public void Ts(object p, TreeNode node)
        {
            try
            {
                if (p == null) return;
                // Exact type match, so separators and subclasses of ToolStripMenuItem are skipped
                // together with their children.
                if (p.GetType() != new ToolStripMenuItem().GetType()) return;

                ToolStripMenuItem item = ((ToolStripMenuItem)p);
                TreeNode nod = node.Nodes.Add(item.Name, item.Text);

                foreach (var dropDownItem in item.DropDownItems)
                {
                    Ts(dropDownItem, nod);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void FillKeys()
        {
            try
            {
                // Lists the Keys names for codes 48 to 123, e.g. 48 is D0, 65 is A and 112 is F1.
                for (int i = 48; i < 124; i++)
                {
                    CMBKeys.Items.Add(((Keys)i).ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Constractor
        public FRMSettings(string contextGuid, ShortCutBusiness shortcut, System.Windows.Forms.ToolStrip menue) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                // Both fields must be set before Progress, which reads _menu.
                _menu = menue;
                Shortcut = shortcut;

                FillKeys();
                Progress();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        private void CMBKeys_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Arrows and any other non-digit key pass through to the combo box; only D0–D9
                // (48–57) and NumPad0–NumPad9 (96–105) are swallowed and written as their key
                // name.
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                    return;
                if (!(((int)e.KeyCode >= 48) & ((int)e.KeyCode <= 57)) && !(((int)e.KeyCode >= 96) & ((int)e.KeyCode <= 105)))
                    return;

                e.Handled = true;
                e.SuppressKeyPress = true;
                CMBKeys.Text = e.KeyCode.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void TV_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Only leaf nodes can be edited.
                panel1.Enabled = e.Node.Nodes.Count == 0;
                var item =
                await ShortCutBusiness.GetAsync(ContextGuid, Shortcut.FormName, e.Node.Name);

                if (item == null)
                {
                    CHBAlt.Checked = CHBCtrl.Checked = CHBShift.Checked = false;
                    CMBKeys.Text = "";
                    return;
                }

                // ShortCutKey stores modifiers and key code as one Keys value; e.g. 131155 is
                // Control (131072) plus S (83), giving Ctrl ticked and "S".
                KeyEventArgs arg = new KeyEventArgs((Keys)item.ShortCutKey);
                CHBAlt.Checked = arg.Alt;
                CHBCtrl.Checked = arg.Control;
                CHBShift.Checked = arg.Shift;
                CMBKeys.Text = arg.KeyCode.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNSave_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                var ob = TV.SelectedNode.Name;
                int key = 0;
                // Modifiers are added as Keys flag bits, e.g. Ctrl+Shift gives 0x30000.
                if (CHBAlt.Checked) key += (int)Keys.Alt;
                if (CHBCtrl.Checked) key += (int)Keys.Control;
                if (CHBShift.Checked) key += (int)Keys.Shift;

                // حذف میانبر موجود
                if (key <= 0 && string.IsNullOrEmpty(CMBKeys.Text) && TV.SelectedNode != null)
                {
                    // With no modifier and no key text, an existing record is saved with key 0;
                    // the finally block still closes the form.
                    var found = await ShortCutBusiness.GetAsync(ContextGuid, Shortcut.FormName, TV.SelectedNode.Name);

                    if (found != null)
                    {
                        found.ShortCutKey = 0;
                        res.AddReturnedValue(await found.SaveAsync());
                        return;
                    }
                }

                // Finds the key code whose name equals the combo text and adds it to the
                // modifiers; text naming no key saves nothing and the form still closes with OK.
                for (int i = 0; i < 255; i++)
                {
                    if (((Keys)i).ToString() != CMBKeys.Text) continue;
                    key += i;

                    var it = await ShortCutBusiness.GetAsync(ContextGuid, Shortcut.FormName, ob);
                    if (it == null)
                    {
                        // The passed-in Shortcut object is renamed and saved, so the caller's
                        // instance changes.
                        it = Shortcut;
                        it.Name = ob;
                    }
                    it.ShortCutKey = key;
                    // Display fields are cleared on every save.
                    it.BackColor = "";
                    it.ForeColor = "";
                    it.ImageSrc = "";
                    it.Description = "";
                    it.Func = "";
                    it.Modified = DateTime.Now;

                    res.AddReturnedValue(await it.SaveAsync());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The form stays open to show errors, and closes with OK only when no save
                // reported one.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }

            }
        }

        private async void FRMSettings_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set, so the form sees keys first; Escape cancels and other keys go
                // to KeyManagment.
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else
                {
                    Setting.Key.Key.KeyManagment key = new Setting.Key.Key.KeyManagment(ContextGuid, this);
                    await key.PressAsync(e);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
