/*
 * Lists the shifts in a grid and handles search, add, edit, delete and picking one. The whole
 * active or deleted list is loaded once into _listData, and the search box only filters that
 * in-memory copy. Insert, Edit and Delete each call ReloadAsync after a change, and it cancels any
 * load still running before starting a new one. The Exit_UserControl event is raised both by the
 * exit button and by a successful pick. BtnSelect is public so the host can show it for select
 * mode; when it is visible, a double click picks the row instead of editing it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Salary.Shift;

namespace TimeAttendanceUI.Salary.UC
{
    /// <summary>
    /// The shift list of FrmShiftMain: search, add, edit and delete (a deleted shift is kept with St cleared, as the
    /// package list deletes), the active or the deleted shifts (SetStAsync), and the pick of one in select mode.
    /// </summary>
    public class UcShiftMain : UserControl
    {
        /// <summary>
        /// Has no parameters, so a handler that needs the picked shift must read SelectedItem
        /// itself.
        /// </summary>
        public delegate void ExitUserControlEventHandler();

        public event ExitUserControlEventHandler Exit_UserControl;

        public string ContextGuid { get; }
        public TextBox TxtSearch { get; } = new TextBox { Dock = DockStyle.Top };
        public Button BtnSelect { get; } = new Button { Text = "انتخاب", AutoSize = true };

        private readonly Font _font;
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
        };
        /// <summary>
        /// The full list from the last load, unfiltered. Show filters and sorts a new list from it
        /// each time.
        /// </summary>
        private List<Shifts> _listData = new List<Shifts>();
        /// <summary>
        /// Which list is loaded: true for active shifts, false for deleted ones. ReloadAsync reuses
        /// it, so a reload stays in the same mode.
        /// </summary>
        private bool _st = true;
        /// <summary>
        /// Belongs to the latest ReloadAsync. The first load started in the constructor uses no
        /// token and cannot be cancelled.
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        public UcShiftMain(string contextGuid, Font font)
        {
            ContextGuid = contextGuid;
            _font = font;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(Shifts.Code), HeaderText = "کد" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(Shifts.Name), HeaderText = "نام شیفت" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn
                { DataPropertyName = nameof(Shifts.Description), HeaderText = "توضیحات", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            if (font != null) _grid.Font = font;
            // Visibility of BtnSelect decides the meaning of a double click: a pick in select
            // mode, otherwise an edit.
            _grid.DoubleClick += (s, e) => { if (BtnSelect.Visible) SelectPerform(); else Edit(); };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(NewButton("جدید (Insert)", Insert));
            buttons.Controls.Add(NewButton("ویرایش (F7)", Edit));
            buttons.Controls.Add(NewButton("حذف (Del)", Delete));
            buttons.Controls.Add(BtnSelect);
            buttons.Controls.Add(NewButton("خروج", () => Exit_UserControl?.Invoke()));
            // With no current row the click does nothing, so Exit_UserControl never fires for an
            // empty pick.
            BtnSelect.Click += (s, e) => { if (SelectedItem != null) Exit_UserControl?.Invoke(); };
            // Each keystroke filters the loaded list again without going back to the database.
            TxtSearch.TextChanged += (s, e) => Show(_listData);

            Controls.Add(_grid);
            Controls.Add(TxtSearch);
            Controls.Add(buttons);
            _ = new Waiter("بارگذاری داده", this, SetStAsync(true, default));
        }

        private static Button NewButton(string text, Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            return button;
        }

        /// <summary>The shift of the current row; null when the list is empty.</summary>
        public Shifts SelectedItem => _grid.CurrentRow?.DataBoundItem as Shifts;

        /// <summary>True while the list shows the active shifts, false while it shows the deleted ones.</summary>
        public bool GetSt() => _st;

        /// <summary>Loads the active (true) or deleted (false) shifts and shows those the search text matches.</summary>
        public async Task SetStAsync(bool st, CancellationToken token)
        {
            try
            {
                _st = st;
                _listData = await Shifts.SelectAllAsync(ContextGuid, st, PackageEnumType.Attendance, "", token);
                // A cancelled or disposed control skips the grid update, so an older, slower load
                // cannot show after a newer one.
                if (!token.IsCancellationRequested && !IsDisposed) Invoke(new Action(() => Show(_listData)));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Show(List<Shifts> list)
        {
            var search = TxtSearch.Text.FixString().Trim();
            // Name, code and description are joined with spaces and searched as one text, and an
            // empty search shows everything. Codes sort as strings, so "10" comes before "9".
            _grid.DataSource = list.Where(p => search == "" || $"{p.Name} {p.Code} {p.Description}".FixString().Contains(search))
                .OrderBy(p => p.Code).ToList();
        }

        private async Task ReloadAsync()
        {
            // Cancelling first stops the previous load from updating the grid through the check in
            // SetStAsync.
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            await SetStAsync(_st, _loadDataToken.Token);
        }

        /// <summary>Opens FrmShift on a new shift whose code follows the highest code in the list.</summary>
        public async void Insert()
        {
            try
            {
                // Uses only the shifts currently loaded. With codes "3", "7" and "x" (which counts
                // as 0) the new code is 8, and an empty list gives 1 through DefaultIfEmpty.
                var code = _listData.Select(p => Utilities.ParseToInt(p.Code, 0)).DefaultIfEmpty(0).Max() + 1;
                using var frm = new FrmShift(ContextGuid, new Shifts { ContextGuid = ContextGuid, Code = code.ToString() }, _font, false);
                if (frm.ShowDialog() == DialogResult.OK) await ReloadAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>Opens FrmShift on the selected shift; a deleted shift opens read only.</summary>
        public async void Edit()
        {
            try
            {
                if (SelectedItem == null) return;
                // The last argument is true while the deleted list is shown.
                using var frm = new FrmShift(ContextGuid, SelectedItem, _font, !_st);
                if (frm.ShowDialog() == DialogResult.OK) await ReloadAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>After a confirmation, clears the selected shift's St (deleted shifts stay for the contracts that name them).</summary>
        public async void Delete()
        {
            try
            {
                var shift = SelectedItem;
                // Deleting is done only in the active list, since deleted shifts are already
                // cleared.
                if (shift == null || !_st) return;
                if (FMessageBox.Show(Utilities.GetTranslate("[مایل به حذف شیفت (های) انتخاب شده هستید ؟]"), "",
                        FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question,
                        FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;
                // The row is kept and only flagged, and the reload then drops it from the active
                // list.
                shift.St = false;
                await shift.SaveAsync();
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Goes through the button's click handler, so it gets the same empty-row check.
        /// </summary>
        public void SelectPerform() => BtnSelect.PerformClick();
    }
}
