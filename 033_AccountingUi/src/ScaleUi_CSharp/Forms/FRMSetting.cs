/*
 * Edits the scale client's connection settings (the service address, its port and whether scale
 * pop-ups show) in a small OK/Cancel dialog. Create it through Initialize: the private constructor
 * only builds the controls, and the static factory loads the stored ScaleSettings (or a new
 * default object when none is stored) and fills the controls from it. On OK the edited values are
 * written back into that same settings object, saved, and announced through RaiseChanged. The
 * scale hubs are then dropped and reconnected at the new address only when the current cashier's
 * sell settings enable scale listening. Cancel or Escape closes with Cancel and saves nothing.
 */
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Settings.Accounting;
using PacketParser.SignalR;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ScaleUi_CSharp
{
    /// <summary>
    /// The scale client's settings from the scale tray menu: the scale service's address and port
    /// and whether its pop-ups show. OK saves them and reconnects the scale hubs when the current
    /// cashier listens to the scales (as the main settings window does).
    /// </summary>
    public class FRMSetting : CacheBaseForm
    {
        /// <summary>
        /// Set only by Initialize; btnOk_Click writes the edited values into this object, so it
        /// must be assigned before OK is pressed.
        /// </summary>
        private ScaleSettings _setting;
        private readonly TextBox txtAddress = new() { Dock = DockStyle.Top };
        /// <summary>
        /// The range 1–65535 is the range of valid TCP port numbers; Initialize clamps the stored
        /// value into it.
        /// </summary>
        private readonly NumericUpDown numPort = new() { Dock = DockStyle.Top, Minimum = 1, Maximum = 65535 };
        private readonly CheckBox chkShowNotification = new() { Dock = DockStyle.Top };

        private FRMSetting(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetDialogLook(this, "تنظیمات ترازو", 380, 220);
            chkShowNotification.Text = PacketParser.Utilities.GetTranslate("نمایش پیام های ترازو");
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            // With Dock = Top, the control added last sits highest, so each label is added after
            // its field to appear above it: address label, address, port label, port, then the
            // check box.
            panel.Controls.Add(chkShowNotification);
            panel.Controls.Add(numPort);
            panel.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("پورت سرویس ترازو"), Dock = DockStyle.Top, Height = 20 });
            panel.Controls.Add(txtAddress);
            panel.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("آدرس سرویس ترازو"), Dock = DockStyle.Top, Height = 20 });
            var bar = ListFormParts.NewButtonBar();
            var btnOk = ListFormParts.NewButton("تایید");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnOk.Click += btnOk_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            bar.Controls.Add(btnOk);
            bar.Controls.Add(btnCancel);
            Controls.Add(panel);
            Controls.Add(bar);
            // Enter runs OK and Escape runs Cancel.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public static async Task<FRMSetting> Initialize(string contextGuid)
        {
            var frm = new FRMSetting(contextGuid);
            // A missing stored setting is replaced by a new ScaleSettings, so _setting is never
            // null after this line.
            frm._setting = await LocalSettingBusiness.GetScaleSettingsAsync(contextGuid) ?? new ScaleSettings();
            frm.txtAddress.Text = frm._setting.BaseHubAddress;
            // NumericUpDown.Value throws when given a value outside Minimum..Maximum, so the
            // stored port is clamped first: for example, 0 shows as 1 and 70000 shows as 65535.
            frm.numPort.Value = Math.Min(65535, Math.Max(1, frm._setting.BaseHubPort));
            frm.chkShowNotification.Checked = frm._setting.ShowScaleNotification;
            return frm;
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Surrounding spaces are trimmed so that they do not end up in the hub URL.
                _setting.BaseHubAddress = txtAddress.Text.Trim();
                _setting.BaseHubPort = (int)numPort.Value;
                _setting.ShowScaleNotification = chkShowNotification.Checked;
                var res = await LocalSettingBusiness.SetScaleSettingsAsync(ContextGuid, _setting);
                // When the save fails, the form stays open and the current hub connections are
                // left untouched.
                if (res.HasError)
                {
                    MessageBox.Show(this, res.GetErrorMessage());
                    return;
                }
                // Listeners are told only after the save succeeded.
                _setting.RaiseChanged();
                // A null provider means ScaleInitializer.Initialize never ran; in that case the
                // settings are only saved and no connection is touched.
                if (ScaleInitializer.ServiceProvider != null)
                {
                    // The disconnect comes before the cashier check, so a cashier who does not
                    // listen to the scales ends with no hub connections.
                    await ScaleInitializer.Disconnect();
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                    // A missing cashier or missing nested settings count as scale listening being
                    // off.
                    if (cashier?.Settings?.Sell?.ScaleListenEnable ?? false)
                        await ScaleInitializer.ConnectAsync(new SignalRConnectionConfig { BaseHubIp = _setting.BaseHubAddress, BaseHubPort = _setting.BaseHubPort });
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the form stays open and the user sees no message.
                Log.Error(ex, "");
            }
        }
    }
}
