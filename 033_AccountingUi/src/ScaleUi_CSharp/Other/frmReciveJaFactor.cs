/*
 * Asks for a scale and a range, either two dates or two memory numbers, and asks the scale service
 * to read that scale's remaining sales again. On Load the scale list is filled from
 * ScaleInfoService. The receive button sends whichever range its radio button picks. Every outcome
 * of a receive, including the "no scale chosen" error, a service result or an exception, is
 * collected in one ReturnedSaveFuncInfo and shown in the finally block.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services;
using Serilog;

namespace ScaleUi_CSharp.Other
{
    /// <summary>
    /// Receives a scale's remaining sale invoices (جا مانده): the sales the scale holds between two dates or two memory
    /// numbers are read again through the scale service (Message_ReadSaleService.ReadSaleJamandeAsync).
    /// </summary>
    public class frmReciveJaFactor : CacheBaseForm
    {
        private ComboBox cmbScale;
        private RadioButton rbDate, rbMemory;
        private DateTimePicker dtFrom, dtTo;
        private NumericUpDown numFrom, numTo;
        private Button btnRecive, btnClose;

        public frmReciveJaFactor(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The controls are laid out by fixed positions in a 324×210 client area, with the date
        /// pair and the memory-number pair each side by side.
        /// </summary>
        private void InitializeComponent()
        {
            cmbScale = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(ScaleInfo.Name), Location = new Point(12, 12), Width = 300 };
            rbDate = new RadioButton { Text = "بر اساس تاریخ", Checked = true, Location = new Point(12, 45), AutoSize = true };
            dtFrom = new DateTimePicker { Location = new Point(12, 70), Width = 145 };
            dtTo = new DateTimePicker { Location = new Point(167, 70), Width = 145 };
            rbMemory = new RadioButton { Text = "بر اساس شماره حافظه", Location = new Point(12, 105), AutoSize = true };
            numFrom = new NumericUpDown { Location = new Point(12, 130), Width = 145, Maximum = int.MaxValue };
            numTo = new NumericUpDown { Location = new Point(167, 130), Width = 145, Maximum = int.MaxValue };
            btnRecive = new Button { Text = "دریافت", Location = new Point(12, 170), Width = 145 };
            btnClose = new Button { Text = "بستن", Location = new Point(167, 170), Width = 145 };
            btnRecive.Click += btnRecive_Click;
            btnClose.Click += (s, e) => Close();
            Load += frmReciveJaFactor_Load;
            Controls.AddRange(new Control[] { cmbScale, rbDate, dtFrom, dtTo, rbMemory, numFrom, numTo, btnRecive, btnClose });
            ClientSize = new Size(324, 210);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "دریافت فاکتورهای جا مانده";
        }

        private async void frmReciveJaFactor_Load(object sender, EventArgs e)
        {
            try
            {
                // The list is filled once, when the form loads; on an error it stays empty and the
                // result is shown to the user.
                var res = await ScaleInitializer.ServiceProvider.GetService<ScaleInfoService>().GetAllAsync();
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                    return;
                }
                cmbScale.DataSource = res.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnRecive_Click(object sender, EventArgs e)
        {
            // Collects the outcome of every path; the finally block shows it whether the method
            // returns early, finishes or throws.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (cmbScale.SelectedItem is not ScaleInfo scale)
                {
                    res.AddError("باسکول انتخاب نشده است");
                    // This return still runs the finally block, so the missing-scale error is
                    // shown.
                    return;
                }
                var service = ScaleInitializer.ServiceProvider.GetService<Message_ReadSaleService>();
                // The date range runs from the start of the From day to the last tick of the To
                // day: From 1 and To 3 of a month cover 00:00 on the 1st through 23:59:59.9999999
                // on the 3rd. Memory numbers are passed as entered; their Maximum of int.MaxValue
                // keeps the (int) cast in range.
                res.AddReturnedValue(rbDate.Checked
                    ? await service.ReadSaleJamandeAsync(dtFrom.Value.Date, dtTo.Value.Date.AddDays(1).AddTicks(-1), scale.Id)
                    : await service.ReadSaleJamandeAsync((int)numFrom.Value, (int)numTo.Value, scale.Id));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is added to the result so that the user sees it as well as the
                // log.
                res.AddReturnedValue(ex);
            }
            finally
            {
                await this.ShowReturnedSavedFuncInfoAsync(res);
            }
        }
    }
}
