/*
 * Lists every device in a grid and receives the punches of the ones the user ticks. The device
 * list loads asynchronously when the form opens. The Receive button or F2 runs Receive, which
 * gathers the ticked rows and opens one transfer window per device in turn. Each window is awaited
 * before the next one opens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceUI.Forms.Other
{
    /// <summary>
    /// Receives the punches of the devices the user ticks (دریافت اطلاعات تردد): each ticked device in turn through
    /// the transfer window FrmWaitGetDeviceInfo, which reads the device and stores what it read.
    /// </summary>
    public class FrmRecieveData : BaseForm
    {
        private readonly DataGridView DGrid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoGenerateColumns = false, MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        /// <summary>
        /// This column has no DataPropertyName, so the ticks live only in the grid cells. Receive
        /// finds them through this column's index.
        /// </summary>
        private readonly DataGridViewCheckBoxColumn ColChecked = new DataGridViewCheckBoxColumn { HeaderText = "انتخاب", FillWeight = 30 };
        private readonly FlowLayoutPanel PanelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };

        public FrmRecieveData(string contextGuid) : base(contextGuid)
        {
            Text = "[دریافت اطلاعات تردد ]";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(700, 400);
            StartPosition = FormStartPosition.CenterParent;
            DGrid.Columns.Add(ColChecked);
            foreach (var (name, text) in new[] { ("DeviceNo", "[کد دستگاه]"), ("DeviceName", "[نام دستگاه]"), ("Ip", "[آی پی]"), ("SyncTime", "[آخرین دریافت]") })
                DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = name, HeaderText = text, ReadOnly = true });
            AddButton("[دریافت (F2)]", (s, e) => Receive());
            AddButton("[خروج (Esc)]", (s, e) => Close());
            Controls.Add(DGrid);
            Controls.Add(PanelButtons);
            // This lets the form see F2 and Esc even while the grid has focus.
            KeyPreview = true;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F2) Receive();
                else if (e.KeyCode == Keys.Escape) Close();
            };
            Load += async (s, e) =>
            {
                List<DeviceInfo> devices = null;
                try
                {
                    devices = await DeviceInfo.GetAllAsync(ContextGuid, CancellationToken.None);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                // If loading fails, the error is logged and an empty list is bound, so the grid
                // shows no rows.
                DGrid.DataSource = devices ?? new List<DeviceInfo>();
            };
        }

        private void AddButton(string text, EventHandler click)
        {
            var button = new DevComponents.DotNetBar.ButtonX { Text = text, Size = new Size(110, 30) };
            button.Click += click;
            PanelButtons.Controls.Add(button);
        }

        private async void Receive()
        {
            try
            {
                // This commits a check box the user has just clicked. Without it, that cell can
                // still read as unticked.
                DGrid.EndEdit();
                // The pattern `is true` skips cells that were never touched (null) as well as
                // unticked ones.
                var devices = DGrid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[ColChecked.Index].Value is true)
                    .Select(r => (DeviceInfo)r.DataBoundItem).ToList();
                // Devices are handled one at a time. An exception from any window stops the
                // remaining devices and is logged below.
                foreach (var device in devices)
                {
                    var frm = new FrmWaitGetDeviceInfo(ContextGuid, device);
                    await frm.ShowAsync(this);
                    frm.Dispose();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
