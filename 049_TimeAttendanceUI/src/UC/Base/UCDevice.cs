/*
 * Lists the devices of the control's context in a grid and lets the user add, edit or delete them,
 * or open the punch-receiving form for one. LoadDataAsync reads the devices into _devices, and
 * Search shows those that match the search box. Add, edit and delete check the current user's
 * device rights and open their dialog or confirmation. A saved dialog or a delete then reloads the
 * list. The Exit button only raises Exit_UserControl, so closing is left to the host.
 */
using BehComponents;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Forms.Device;
using TimeAttendanceUI.Forms.Other;

namespace TimeAttendanceUI.UC.Base
{
    /// <summary>
    /// The device list of the device window (FrmDeviceMain): the devices found by the search box, with add (Insert),
    /// edit (F7), delete and receive-punches buttons, each within the user's device permissions.
    /// </summary>
    public class UCDevice : UserControl, IHasContext
    {
        /// <summary>
        /// Holds the whole loaded list, while the grid shows a filtered copy. The insert check
        /// counts this list, not the rows shown.
        /// </summary>
        private List<DeviceInfo> _devices = new List<DeviceInfo>();

        public string ContextGuid { get; set; }

        public delegate void Exit_UserControlEventHandler();

        public event Exit_UserControlEventHandler Exit_UserControl;

        public TextBox TxtSearch { get; } = new TextBox { Dock = DockStyle.Top };
        private readonly DataGridView DGrid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly FlowLayoutPanel PanelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };

        public UCDevice(string contextGuid)
        {
            ContextGuid = contextGuid;
            foreach (var (name, text) in new[] { ("DeviceNo", "[کد دستگاه]"), ("DeviceName", "[نام دستگاه]"), ("Ip", "[آی پی]"), ("SerialNumberStr", "[سریال]"), ("Model", "[مدل]"), ("Desc", "[توضیحات]") })
                DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = name, Name = name, HeaderText = Utilities.GetTranslate(text) });
            AddButton("BtnAdd", "[جدید (Insert)]", (s, e) => Insert());
            AddButton("BtnEdit", "[ویرایش (F7)]", (s, e) => UpDate());
            AddButton("BtnDelete", "[حذف (Del)]", (s, e) => Delete());
            AddButton("BtnReceive", "[دریافت تردد]", (s, e) => Receive());
            AddButton("BtnExit", "[خروج (Esc)]", (s, e) => Exit_UserControl?.Invoke());
            TxtSearch.TextChanged += (s, e) => Search();
            DGrid.DoubleClick += (s, e) => UpDate();
            Controls.Add(DGrid);
            Controls.Add(TxtSearch);
            Controls.Add(PanelButtons);
        }

        private void AddButton(string name, string text, EventHandler click)
        {
            var button = new DevComponents.DotNetBar.ButtonX { Name = name, Text = Utilities.GetTranslate(text), Size = new Size(110, 30) };
            button.Click += click;
            PanelButtons.Controls.Add(button);
        }

        /// <summary>
        /// The device bound to the grid's current row, or null when no row is current.
        /// </summary>
        private DeviceInfo Selected => DGrid.CurrentRow?.DataBoundItem as DeviceInfo;

        public async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _devices = await DeviceInfo.GetAllAsync(ContextGuid, token);
            }
            catch (Exception ex)
            {
                // A failed read is logged and empties the list, so the grid clears instead of
                // showing stale devices.
                Log.Error(ex, "");
                _devices = new List<DeviceInfo>();
            }
            // The read may resume off the UI thread, so once the control has a handle the grid is
            // filled through BeginInvoke. Before that, Search runs directly.
            if (IsHandleCreated) BeginInvoke(new Action(Search));
            else Search();
        }

        private void Search()
        {
            var words = PacketParser.Text.SplitString(PacketParser.Text.FixString(TxtSearch.Text).Trim(), " ");
            // Each search word must appear somewhere in one joined text of number, name, IP,
            // serial and description, compared case-sensitively. For example, "door 10" matches a
            // device named "Front door" whose IP contains "10". Model is shown in the grid but is
            // not part of the searched text.
            DGrid.DataSource = _devices.Where(d => words.All(w => $"{d.DeviceNo} {d.DeviceName} {d.Ip} {d.SerialNumberStr} {d.Desc}".Contains(w))).ToList();
        }

        /// <summary>
        /// Read on each use, so the rights checked are those of the user selected at the time of
        /// the click.
        /// </summary>
        private static PacketParser.Attendance.Access.AccessLevelClass Access => UserAttendance.SelectedUser.AccessLevelMerg;

        public async void Insert()
        {
            // These handlers are async void, so every error is caught and logged here, since none
            // could reach a caller.
            try
            {
                // CanInsert is asked about the count the list would reach after adding: with 4
                // devices loaded, it is asked about 5.
                if (!Access.Device.DeviceInsert || !Access.Device.CanInsert(Access, _devices.Count + 1))
                {
                    MessageBoxFarsi.Show("[سطح دسترسی یا قفل شما اجازه تعریف دستگاه جدید را نمی دهد]", "هشدار");
                    return;
                }
                await ShowDeviceAsync(new FrmDevice(ContextGuid));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public async void UpDate()
        {
            try
            {
                // No selection or no edit right ends the call silently, with no message.
                if (Selected == null || !Access.Device.DeviceUpdate) return;
                await ShowDeviceAsync(new FrmDevice(ContextGuid, Selected.Id));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async Task ShowDeviceAsync(FrmDevice frm)
        {
            // The list is reloaded only when the dialog returns OK; a cancelled dialog leaves the
            // grid unchanged.
            if (await frm.ShowAsync(FindForm()) == DialogResult.OK)
                await LoadDataAsync(default);
            frm.Dispose();
        }

        public async void Delete()
        {
            try
            {
                // The device is taken before the confirmation, so the one deleted is the one
                // selected at the click.
                var device = Selected;
                if (device == null || !Access.Device.DeviceDelete) return;
                if (FMessageBox.Show("[مایل به حذف دستگاه انتخاب شده هستید ؟]", "هشدار", FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Warning,
                        FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
                // A failed delete is reported, and the list is reloaded whether or not the delete
                // succeeded.
                if (!await device.DeleteAsync())
                    TimeAttendanceDAL.Utility.Utility.MessageBoxShowError("[حذف دستگاه با خطا مواجه شد]", ContextGuid);
                await LoadDataAsync(default);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void Receive()
        {
            try
            {
                // Receiving needs only a selection. The form is shown modally over the parent form
                // and disposed after it closes, and the list is not reloaded afterwards.
                if (Selected == null) return;
                var frm = new FrmWaitGetDeviceInfo(ContextGuid, Selected);
                await frm.ShowAsync(FindForm());
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
