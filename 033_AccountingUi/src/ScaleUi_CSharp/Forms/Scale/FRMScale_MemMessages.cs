/*
 * Lists the memory writes still queued on the scale service and lets the user drop one of them or
 * all of them. The service is resolved once, when the form is created, from
 * ScaleInitializer.ServiceProvider. If the scale services were not initialized it is null, and
 * every action returns without doing anything, which leaves the grid empty. LoadDataAsync runs
 * when the form is shown, on Refresh and after each delete, and each time it replaces the grid's
 * DataSource with at most MaxRows items. Errors the service reports are shown in a message box;
 * exceptions are only logged.
 */
using AccountingUi.UC;
using Microsoft.Extensions.DependencyInjection;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Windows.Forms;

namespace ScaleUi_CSharp.Forms.Scale
{
    /// <summary>
    /// The memory writes waiting on the scale service (products sent to the scales and not yet
    /// written), from the scale tray menu; a row or all of them can be dropped.
    /// </summary>
    public class FRMScale_MemMessages : Form
    {
        /// <summary>
        /// The largest number of rows requested from the service per load.
        /// </summary>
        private const int MaxRows = 1000;
        private readonly DataGridView grid = ListFormParts.NewGrid(false);
        /// <summary>
        /// Resolved once, when the field is initialized; if the provider is built later, this form
        /// keeps its null service.
        /// </summary>
        private readonly Message_WriteMemService service = ScaleInitializer.ServiceProvider?.GetService<Message_WriteMemService>();

        public FRMScale_MemMessages()
        {
            ListFormParts.SetLook(this, "پیام های ارسال به حافظه ترازو", 800, 500);
            grid.AddBoundColumn(nameof(ScaleMessage_WriteMem.ScaleId), "ترازو");
            grid.AddBoundColumn(nameof(ScaleMessage_WriteMem.MemNo), "حافظه");
            grid.AddBoundColumn(nameof(ScaleMessage_WriteMem.Code), "کد کالا");
            grid.AddBoundColumn(nameof(ScaleMessage_WriteMem.Name), "نام کالا");
            grid.AddBoundColumn(nameof(ScaleMessage_WriteMem.UnitPrice), "قیمت");
            grid.AddBoundColumn(nameof(ScaleMessage_WriteMem.TryCount), "تعداد تلاش");
            grid.AddBoundColumn(nameof(ScaleMessage_WriteMem.DateSh), "تاریخ");
            var bar = ListFormParts.NewButtonBar();
            var btnRefresh = ListFormParts.NewButton("بروزرسانی");
            var btnDelete = ListFormParts.NewButton("حذف");
            var btnDeleteAll = ListFormParts.NewButton("حذف همه");
            btnRefresh.Click += async (s, e) => await LoadDataAsync();
            btnDelete.Click += btnDelete_Click;
            btnDeleteAll.Click += btnDeleteAll_Click;
            bar.Controls.AddRange(new Control[] { btnRefresh, btnDelete, btnDeleteAll });
            Controls.Add(grid);
            Controls.Add(bar);
            // Shown fires once, so the first load happens when the window first appears; later
            // loads come from the buttons.
            Shown += async (s, e) => await LoadDataAsync();
        }

        private async System.Threading.Tasks.Task LoadDataAsync()
        {
            try
            {
                if (service == null) return;
                // The cast fixes the first argument's type as short? while passing no value for
                // it.
                var res = await service.GetAllAsync((short?)null, MaxRows, false);
                if (res.HasError)
                {
                    MessageBox.Show(this, res.GetErrorMessage());
                    return;
                }
                // The whole list is replaced on every load; the current row is not restored.
                grid.DataSource = res.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Needs a current row bound to a ScaleMessage_WriteMem; without one, nothing
                // happens.
                if (service == null || grid.CurrentRow?.DataBoundItem is not ScaleMessage_WriteMem item) return;
                var res = await service.DeleteAsync(item.Id, false);
                // The grid reloads even after an error, so it always shows what the service now
                // holds.
                if (res.HasError) MessageBox.Show(this, res.GetErrorMessage());
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnDeleteAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (service == null) return;
                // Only a Yes answer deletes anything.
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("همه پیام ها حذف شوند؟"), Text, MessageBoxButtons.YesNo) != DialogResult.Yes) return;
                var res = await service.DeleteAllAsync();
                if (res.HasError) MessageBox.Show(this, res.GetErrorMessage());
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
