/*
 * Edits one scale's connection settings and saves them through ScaleInfoService. The constructor
 * builds the field panel and copies the current values into the controls. btnOk_Click writes them
 * back, validates them, then saves, and closes with OK only when both steps succeed. The name and
 * number go through the IScaleInfo interface; the address, port, shop name and description go
 * through the ScaleInfo in _full.
 */
using AccountingUi.UC;
using FormCustom.Cache;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Scale.Entities.Interfaces;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Windows.Forms;

namespace AccountingUi.ScaleUi.Forms.Scale
{
    /// <summary>
    /// The connection settings of one scale (FrmScaleMain opens it once a scale type is chosen):
    /// name, number, address/serial port and port/speed; OK checks and saves it on the scale service.
    /// </summary>
    public class FRMScaleSetting : CacheBaseForm
    {
        private readonly IScaleInfo _cls;
        // The connection fields beyond the interface (FrmScaleMain hands a ScaleInfo).
        private readonly ScaleInfo _full;
        private readonly TextBox txtName = new() { Dock = DockStyle.Top };
        private readonly NumericUpDown numScaleId = new() { Dock = DockStyle.Top, Maximum = short.MaxValue };
        private readonly TextBox txtAddress = new() { Dock = DockStyle.Top };
        private readonly NumericUpDown numPort = new() { Dock = DockStyle.Top, Maximum = int.MaxValue };
        private readonly TextBox txtShopName = new() { Dock = DockStyle.Top };
        private readonly TextBox txtDescription = new() { Dock = DockStyle.Top };

        public FRMScaleSetting(string contextGuid, IScaleInfo cls) : base(contextGuid)
        {
            _cls = cls ?? new ScaleInfo();
            // When cls is a ScaleInfo, _cls and _full are the same object, so values written to
            // _full are part of what is validated and saved.
            _full = _cls as ScaleInfo ?? new ScaleInfo();
            ListFormParts.SetDialogLook(this, "تنظیمات ترازو" + " - " + _cls.ConnetcionType, 420, 360);
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            // Top-docked controls added later dock above those added earlier, so the fields are
            // added in reverse order to show the scale name first. AddField adds each label after
            // its control so the label sits above it.
            AddField(panel, "توضیحات", txtDescription);
            AddField(panel, "نام فروشگاه", txtShopName);
            AddField(panel, "پورت / سرعت", numPort);
            AddField(panel, "آدرس IP / پورت سریال", txtAddress);
            AddField(panel, "شماره ترازو", numScaleId);
            AddField(panel, "نام ترازو", txtName);
            var bar = ListFormParts.NewButtonBar();
            var btnOk = ListFormParts.NewButton("تایید");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnOk.Click += btnOk_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            bar.Controls.Add(btnOk);
            bar.Controls.Add(btnCancel);
            Controls.Add(panel);
            Controls.Add(bar);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            txtName.Text = _cls.Name;
            // Setting Value below the default Minimum of 0 throws, so a negative stored value is
            // shown as 0; for example, -1 becomes 0.
            numScaleId.Value = Math.Max(0, (int)_cls.ScaleId);
            txtAddress.Text = _full.IpSerialPortName;
            numPort.Value = Math.Max(0, _full.IpPortSerialSpeed);
            txtShopName.Text = _full.ShopName;
            txtDescription.Text = _full.Description;
        }

        private static void AddField(Panel panel, string title, Control control)
        {
            panel.Controls.Add(control);
            panel.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(title), Dock = DockStyle.Top, Height = 20 });
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                _cls.Name = txtName.Text.Trim();
                // numScaleId's Maximum of short.MaxValue keeps this cast in range.
                _cls.ScaleId = (short)numScaleId.Value;
                _full.IpSerialPortName = txtAddress.Text.Trim();
                _full.IpPortSerialSpeed = (int)numPort.Value;
                _full.ShopName = txtShopName.Text.Trim();
                _full.Description = txtDescription.Text.Trim();

                // A missing provider or service shows a message and leaves the form open without
                // saving.
                var service = ScaleInitializer.ServiceProvider?.GetService<ScaleInfoService>();
                if (service == null)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("ارتباط با سرویس ترازو برقرار نیست."));
                    return;
                }
                var res = await service.CheckValidationAsync(_cls);
                // Save runs only after validation passes. res then holds the result that failed,
                // or else the save result.
                if (!res.HasError)
                    res = await service.SaveAsync(_cls);
                if (res.HasError)
                {
                    MessageBox.Show(this, res.GetErrorMessage());
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // An exception is only logged; the form stays open with DialogResult unset.
                Log.Error(ex, "");
            }
        }
    }
}
