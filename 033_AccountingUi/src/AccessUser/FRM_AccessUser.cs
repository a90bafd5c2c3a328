/*
 * Shows a user group's permissions as a two-level checkbox tree built by reflection over its
 * AccessLevel, and saves the edited checks back into it. FillTree tags each section node with the
 * section object and each child node with the PropertyInfo of its bool. SaveAsync uses exactly
 * those tags to write every child's check back before saving the group. Tree_AfterCheck only
 * spreads a section's check to its children, and a section's own check is never saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.AccessUser
{
    /// <summary>
    /// The access levels of a user group: one branch per section of its AccessLevel (sale, buy, bank,
    /// user ...), one check per permission of that section. OK writes the checks back and saves the group.
    /// </summary>
    public class FRM_AccessUser : AccountingBaseForm
    {
        /// <summary>
        /// The group being edited. Its UserAccess is changed in place, so the object passed in
        /// holds the new checks even when saving fails.
        /// </summary>
        private readonly UserAccBusiness _user;
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, RightToLeftLayout = true };
        /// <summary>
        /// Set while Tree_AfterCheck checks the children, so their own AfterCheck events return at
        /// once.
        /// </summary>
        private bool _checking;

        public FRM_AccessUser(string contextGuid, UserAccBusiness user) : base(contextGuid)
        {
            _user = user;
            ListFormParts.SetLook(this, "سطوح دسترسی " + (user?.Name ?? ""), 500, 650);
            var bar = ListFormParts.NewButtonBar();
            var btnOk = ListFormParts.NewButton("تایید");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnOk.Click += async (s, e) => await SaveAsync();
            btnCancel.Click += (s, e) => Close();
            bar.Controls.AddRange(new Control[] { btnOk, btnCancel });
            tree.AfterCheck += Tree_AfterCheck;
            Controls.Add(tree);
            Controls.Add(bar);
            Load += (s, e) => FillTree();
        }

        /// <summary>Each section (an object property of AccessLevel, each object once) with its bool permissions.</summary>
        private void FillTree()
        {
            try
            {
                if (_user == null)
                    return;
                // A group with no access data gets a new AccessLevel, and the tree then shows that
                // object's default values.
                _user.UserAccess ??= new PacketParser.Access.AccessLevel();
                var seen = new HashSet<object>();
                // Sections are public, readable and writable, non-indexed properties of a class
                // type other than string. The HashSet skips a section object already shown under
                // another property, so each object appears once.
                foreach (var section in _user.UserAccess.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                             .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.PropertyType.IsClass && p.PropertyType != typeof(string)))
                {
                    var value = section.GetValue(_user.UserAccess);
                    if (value == null || !seen.Add(value))
                        continue;
                    var flags = value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.PropertyType == typeof(bool) && p.CanRead && p.CanWrite).ToList();
                    // A section with no readable and writable bool property gets no branch.
                    if (flags.Count == 0)
                        continue;
                    var node = new TreeNode(section.Name) { Tag = value };
                    foreach (var flag in flags)
                        node.Nodes.Add(new TreeNode(flag.Name) { Tag = flag, Checked = (bool)flag.GetValue(value) });
                    // A section starts checked only when all its permissions are checked; for
                    // example, 3 of 4 checked leaves it unchecked.
                    node.Checked = node.Nodes.Cast<TreeNode>().All(n => n.Checked);
                    tree.Nodes.Add(node);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Checking a section checks all its permissions.</summary>
        private void Tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Checks set in code arrive with action Unknown and are ignored; that covers FillTree
            // and the children set below. Clicks on a permission are ignored too, so changing one
            // permission never changes its section.
            if (_checking || e.Action == TreeViewAction.Unknown || e.Node.Parent != null)
                return;
            _checking = true;
            foreach (TreeNode child in e.Node.Nodes)
                child.Checked = e.Node.Checked;
            _checking = false;
        }

        private async Task SaveAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (_user == null)
                    return;
                foreach (TreeNode section in tree.Nodes)
                foreach (TreeNode flag in section.Nodes)
                    ((PropertyInfo)flag.Tag).SetValue(section.Tag, flag.Checked);
                // Marks the group as edited before saving it.
                _user.ServerStatus = ServerStatusForClient.EditDataInServerDb;
                res.AddReturnedValue(await _user.SaveAsync(true, EnSystem.ClientUi, Priority.Normal));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            // On error the message is shown and the window stays open with the checks as edited.
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
