/*
 * Lets the user assign keyboard shortcuts to the commands of a caller's menu strip. The
 * constructor mirrors the menu into a tree keyed by item Name. Selecting a leaf loads the stored
 * shortcut for the caller's form name and node name into the modifier boxes and key combo. Saving
 * packs them into one Keys integer, writes it through ShortCutBusiness, and closes the form with
 * OK unless an error was reported.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.ShortCutManagement
{    
    internal partial class FRMSettings : FormCustom.AccountingBaseForm
    {

        /// <summary>
        /// Supplied by the caller: its FormName scopes every lookup, and this same object is
        /// renamed and saved when the selected node has no stored record.
        /// </summary>
        private ShortCutBusiness Shortcut { get; set; }
        private ToolStrip _menu;
        private IContainer components;
        private TreeView TV;
        private GroupBox groupBox1;
        private ComboBox CMBKeys;
        private CheckBox CHBShift;
        private CheckBox CHBCtrl;
        private CheckBox CHBAlt;
        private Panel panel1;
        private Button BTNSave;

        public bool Progress()
        {
            try
            {
                foreach (ToolStripMenuItem myChildMenuItem in _menu.Items)
                {
                    // Top-level items are cast straight to ToolStripMenuItem, while deeper items
                    // are type-checked in Ts. Only here are "&" marks stripped from the node key,
                    // and that key is the name used for lookup and save.
                    var node = TV.Nodes.Add(myChildMenuItem.Name.Replace("&", ""), myChildMenuItem.Text);
                    foreach (var p in myChildMenuItem.DropDownItems)
                    {
                        Ts(p, node);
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

        public void Ts(Object p, TreeNode node)
        {
            try
            {
                if (p == null) return;
                // Exact type match, so separators, other strip items and ToolStripMenuItem
                // subclasses get no node, and their children are skipped.
                if (p.GetType() != new ToolStripMenuItem().GetType()) return;
                var t = (ToolStripMenuItem)p;
                var nt = node.Nodes.Add(t.Name, t.Text);
                foreach (var j in t.DropDownItems)
                {
                    Ts(j, nt);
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
                // Keys values 48 to 123 run from D0 to F12, covering digits, letters and the
                // numpad; values with no named member appear as plain numbers.
                for (int t = 48; t < 124; t++)
                {
                    CMBKeys.Items.Add(((Keys)t).ToString());
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public FRMSettings(string contextGuid, ShortCutBusiness shortcut, ToolStrip menue) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                _menu = menue;
                Shortcut = shortcut;

                FillKeys();
                Progress();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void CMBKeys_KeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right ||
                    e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                    return;
                }
                // Only top-row and numpad digits are caught; every other key keeps the combo box's
                // default handling.
                if (!((e.KeyCode >= Keys.D0 && (!(e.KeyCode > Keys.D9))) | (e.KeyCode >= Keys.NumPad0 && (!(e.KeyCode > Keys.NumPad9)))))
                {
                    return;
                }
                e.Handled = true;
                e.SuppressKeyPress = true;
                // Writes the key name, such as "NumPad5", so the text matches an entry from
                // FillKeys and the name search on save.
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

                // Only leaf nodes can be edited; a parent still loads its stored value, but the
                // controls stay disabled.
                panel1.Enabled = (e.Node.Nodes.Count == 0);
                
                var sh = await ShortCutBusiness.GetAsync(ContextGuid, Shortcut.FormName, e.Node.Name);
                if (sh == null)
                {
                    CHBAlt.Checked = CHBCtrl.Checked = CHBShift.Checked = false;
                    CMBKeys.Text = "";
                    return;
                }

                // KeyEventArgs splits the stored integer: Ctrl+S is Keys.Control 131072 plus
                // Keys.S 83, so 131155 gives Control true and KeyCode S.
                var key = new KeyEventArgs((Keys)sh.ShortCutKey);
                CHBAlt.Checked = key.Alt;
                CHBCtrl.Checked = key.Control;
                CHBShift.Checked = key.Shift;
                CMBKeys.Text = key.KeyCode.ToString();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNSave_Click(object sender, EventArgs e)
        {
            
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                var name = TV.SelectedNode.Name;
                // Each modifier is its own bit, so adding them acts like OR.
                var codekey = 0;
                if (CHBAlt.Checked) codekey += (int)Keys.Alt;
                if (CHBCtrl.Checked) codekey += (int)Keys.Control;
                if (CHBShift.Checked) codekey += (int)Keys.Shift;
                // No modifier and an empty key means clear: an existing record is saved with
                // ShortCutKey 0. If there is no record, the loop finds no key named "" and nothing
                // is saved.
                if (codekey <= 0 && string.IsNullOrEmpty(CMBKeys.Text) && TV.SelectedNode != null)
                {
                    var m = await ShortCutBusiness.GetAsync(ContextGuid, Shortcut.FormName, TV.SelectedNode.Name);
                    if (m != null)
                    {
                        m.ShortCutKey = 0;
                        returnedSaveFuncInfo.AddReturnedValue(await m.SaveAsync(default));
                        return;
                    }
                }
                // Finds the Keys value whose name equals the combo text. With Ctrl and "F5",
                // codekey becomes 131072 + 116 = 131188. If no name matches, nothing is saved, yet
                // the form still closes with OK.
                for (int t = 0; t < 255; t++)
                {
                    if (((Keys)t).ToString() != CMBKeys.Text) continue;
                    codekey += t;
                    var sc = await ShortCutBusiness.GetAsync(ContextGuid, Shortcut.FormName, name);
                    if (sc == null)
                    {
                        sc = Shortcut;
                        sc.Name = name;
                    }

                    sc.ShortCutKey = codekey;
                    // Display fields are blanked on every save, whether the record is new or
                    // existing.
                    sc.BackColor = "";
                    sc.ForeColor = "";
                    sc.ImageSrc = "";
                    sc.Description = "";
                    sc.Func = "";
                    sc.Modified = DateTime.Now;
                    returnedSaveFuncInfo.AddReturnedValue(await sc.SaveAsync(default));

                }

                return;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            finally
            {
                // Also runs after the early return above; an error keeps the form open with a
                // message.
                if (returnedSaveFuncInfo.HasError)
                {
                   await  this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo);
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
                // KeyPreview is set, so keys reach this handler before the focused control. Escape
                // cancels, and any other key goes to KeyManagment for this form.
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }

                var km = new AccountingUi.Setting.Key.Key.KeyManagment(ContextGuid, this, 0);
                await km.PressAsync(e);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.TV = new TreeView();
            this.groupBox1 = new GroupBox();
            this.panel1 = new Panel();
            this.BTNSave = new Button();
            this.CMBKeys = new ComboBox();
            this.CHBAlt = new CheckBox();
            this.CHBShift = new CheckBox();
            this.CHBCtrl = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TV
            // 
            this.TV.Location = new Point(211, 12);
            this.TV.Name = "TV";
            this.TV.RightToLeft = RightToLeft.Yes;
            this.TV.RightToLeftLayout = true;
            this.TV.Size = new Size(441, 384);
            this.TV.TabIndex = 0;
            this.TV.AfterSelect += new TreeViewEventHandler(this.TV_AfterSelect);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(193, 390);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.BTNSave);
            this.panel1.Controls.Add(this.CMBKeys);
            this.panel1.Controls.Add(this.CHBAlt);
            this.panel1.Controls.Add(this.CHBShift);
            this.panel1.Controls.Add(this.CHBCtrl);
            this.panel1.Enabled = false;
            this.panel1.Location = new Point(6, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(179, 359);
            this.panel1.TabIndex = 4;
            // 
            // BTNSave
            // 
            this.BTNSave.Location = new Point(3, 309);
            this.BTNSave.Name = "BTNSave";
            this.BTNSave.Size = new Size(173, 47);
            this.BTNSave.TabIndex = 5;
            this.BTNSave.Text = "[ذخیره]";
            this.BTNSave.UseVisualStyleBackColor = true;
            this.BTNSave.Click += new EventHandler(this.BTNSave_Click);
            // 
            // CMBKeys
            // 
            this.CMBKeys.FormattingEnabled = true;
            this.CMBKeys.Location = new Point(10, 35);
            this.CMBKeys.Name = "CMBKeys";
            this.CMBKeys.Size = new Size(157, 21);
            this.CMBKeys.TabIndex = 3;
            this.CMBKeys.KeyDown += new KeyEventHandler(this.CMBKeys_KeyDown);
            // 
            // CHBAlt
            // 
            this.CHBAlt.AutoSize = true;
            this.CHBAlt.Location = new Point(10, 12);
            this.CHBAlt.Name = "CHBAlt";
            this.CHBAlt.Size = new Size(38, 17);
            this.CHBAlt.TabIndex = 0;
            this.CHBAlt.Text = "Alt";
            this.CHBAlt.UseVisualStyleBackColor = true;
            // 
            // CHBShift
            // 
            this.CHBShift.AutoSize = true;
            this.CHBShift.Location = new Point(120, 12);
            this.CHBShift.Name = "CHBShift";
            this.CHBShift.Size = new Size(47, 17);
            this.CHBShift.TabIndex = 2;
            this.CHBShift.Text = "Shift";
            this.CHBShift.UseVisualStyleBackColor = true;
            // 
            // CHBCtrl
            // 
            this.CHBCtrl.AutoSize = true;
            this.CHBCtrl.Location = new Point(63, 12);
            this.CHBCtrl.Name = "CHBCtrl";
            this.CHBCtrl.Size = new Size(41, 17);
            this.CHBCtrl.TabIndex = 1;
            this.CHBCtrl.Text = "Ctrl";
            this.CHBCtrl.UseVisualStyleBackColor = true;
            // 
            // FRMSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(664, 408);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.TV);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMSettings";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[تنظیم کلیدهای میانبر]";
            this.KeyDown += new KeyEventHandler(this.FRMSettings_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
