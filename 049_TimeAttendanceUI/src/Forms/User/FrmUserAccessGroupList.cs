/*
 * Lists the stored access groups in a grid and lets the user add, rename or delete them. The
 * buttons and the Insert, F7, Del and Esc keys call the same methods. Each change prompts or
 * confirms, saves or deletes, and then reloads the whole list from storage. Selected reads the
 * group bound to the current row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Attendance.Access;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility.FarsiMessageBox;

namespace TimeAttendanceUI.Forms.User
{
    /// <summary>
    /// The users' access groups (گروه دسترسی): every stored group by name, with new (Insert), rename (F7) and delete
    /// (Del); a new group starts with an empty permission set.
    /// </summary>
    public class FrmUserAccessGroupList : BaseForm
    {
        /// <summary>
        /// With automatic columns turned off, only the Name column added below appears.
        /// </summary>
        private readonly DataGridView DGrid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly FlowLayoutPanel PanelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };

        public FrmUserAccessGroupList(string contextGuid) : base(contextGuid)
        {
            Text = "گروه دسترسی";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(500, 400);
            StartPosition = FormStartPosition.CenterParent;
            // KeyPreview lets the form's key handler see keys even while the grid has focus.
            KeyPreview = true;
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(UserAccessGroup.Name), HeaderText = "نام گروه" });
            AddButton("[جدید (Insert)]", (s, e) => Insert());
            AddButton("[ویرایش (F7)]", (s, e) => Rename());
            AddButton("[حذف (Del)]", (s, e) => Delete());
            AddButton("[خروج (Esc)]", (s, e) => Close());
            Controls.Add(DGrid);
            Controls.Add(PanelButtons);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Insert) Insert();
                else if (e.KeyCode == Keys.F7) Rename();
                else if (e.KeyCode == Keys.Delete) Delete();
                else if (e.KeyCode == Keys.Escape) Close();
            };
            // The list loads when the window opens, not in the constructor.
            Load += async (s, e) => await LoadDataAsync();
        }

        private void AddButton(string text, EventHandler click)
        {
            var button = new DevComponents.DotNetBar.ButtonX { Text = text, Size = new Size(110, 30) };
            button.Click += click;
            PanelButtons.Controls.Add(button);
        }

        /// <summary>
        /// This is null when there is no current row or its item isn't a UserAccessGroup. Rename
        /// and Delete then do nothing.
        /// </summary>
        private UserAccessGroup Selected => DGrid.CurrentRow?.DataBoundItem as UserAccessGroup;

        private async Task LoadDataAsync()
        {
            try
            {
                // Replacing the DataSource rebinds the grid to a fresh list, so it shows what is
                // stored after each change.
                DGrid.DataSource = await new UserAccessGroup(ContextGuid).GetAllAsync(CancellationToken.None);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // On failure the error is logged and the grid is cleared rather than left showing
                // stale rows.
                DGrid.DataSource = new List<UserAccessGroup>();
            }
        }

        private async Task SaveAsync(UserAccessGroup group, string name)
        {
            // A blank or null name returns without saving or reloading.
            if (string.IsNullOrWhiteSpace(name)) return;
            group.Name = name;
            // Existing permissions are kept. Only a missing set, as on a new group, becomes an
            // empty AccessLevelClass.
            group.Permisions ??= new AccessLevelClass();
            await group.SaveAsync(CancellationToken.None);
            await LoadDataAsync();
        }

        /// <summary>
        /// Insert, Rename and Delete are async void. Their errors are logged, not shown, and the
        /// list is left as it was.
        /// </summary>
        private async void Insert()
        {
            try
            {
                await SaveAsync(new UserAccessGroup(ContextGuid), await FrmPrompt.ShowDialogAsync(this, ContextGuid, "نام گروه:", "گروه دسترسی جدید"));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void Rename()
        {
            try
            {
                if (Selected is UserAccessGroup group)
                    await SaveAsync(group, await FrmPrompt.ShowDialogAsync(this, ContextGuid, "نام گروه:", group.Name));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void Delete()
        {
            try
            {
                if (!(Selected is UserAccessGroup group)) return;
                // The default button is the second one, so pressing Enter on the warning doesn't
                // delete.
                if (FMessageBox.Show("[مایل به حذف گروه انتخاب شده هستید ؟]", "هشدار", FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Warning,
                        FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
                // The group is deleted only after a Yes, and the list is then reloaded from
                // storage.
                await group.DeleteAsync(CancellationToken.None);
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
