/*
 * Lists the documents whose status has passed its error time and binds them to a grid. The form
 * loads them on Load, reloads them on F5 and closes on Escape. LoadDataAsync fetches the
 * error-time rows and the full status list. It turns the status list into a name lookup keyed by
 * document type and status id, then binds sorted Row objects to the grid.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Report;
using FormCustom.Cache;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.SanadStatusReport
{
    /// <summary>
    /// The documents whose status has passed its error time (the reminder of the main window's bell): document type
    /// and number, its date and time, its status and when the status turned into an error. Only the statuses the
    /// current user may see are listed (SanadStatusReportBusiness.GetAllErrorTimeAsync). F5 reloads.
    /// </summary>
    public class frmSanadStatusReportErrorTime : CacheBaseForm
    {
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }

        public frmSanadStatusReportErrorTime(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            DGrid = ListFormParts.NewGrid();
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "اسناد با زمان وضعیت سپری شده", 820, 480, centerParent: false);
            Load += async (s, e) => await LoadDataAsync();
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                    await LoadDataAsync();
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await SanadStatusReportBusiness.GetAllErrorTimeAsync(ContextGuid, Token);
                // GroupBy with First keeps one name per (type, id) pair, so duplicate statuses
                // cannot make ToDictionary throw. A null status list leaves statuses null, and
                // every row then falls back to its numeric id.
                var statuses = (await SanadStatusReportBusiness.GetAllAsync(ContextGuid, (Document?)null, (bool?)null, Token))?
                    .GroupBy(q => (q.AsType, q.Id)).ToDictionary(g => g.Key, g => g.First().Name);
                // Both awaits may finish after the form has closed, so binding to a disposed grid
                // is skipped.
                if (IsDisposed)
                    return;
                // A null list shows an empty grid, and rows come oldest error first by ErrorDateM.
                // A status missing from the lookup shows its id as text; for example, StatusId 7
                // with no matching name displays "7".
                DGrid.DataSource = (list ?? Enumerable.Empty<SanadStatusReportErrorTimeModel>())
                    .OrderBy(q => q.ErrorDateM)
                    .Select(q => new Row
                    {
                        Document = q.AsTypeForDisplay,
                        Number = q.Id2,
                        Date = q.SanadDateSh,
                        Time = q.SanadTime,
                        Status = statuses != null && statuses.TryGetValue((q.AsType, q.StatusId), out var name) ? name : q.StatusId.ToString(),
                        ErrorDate = q.ErrorDateSh,
                        ErrorTime = q.ErrorTime
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                // Only logged: the grid keeps whatever rows it showed before the failure.
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("نوع سند")] public string Document { get; set; }
            [DisplayName("شماره")] public long Number { get; set; }
            [DisplayName("تاریخ")] public string Date { get; set; }
            [DisplayName("ساعت")] public string Time { get; set; }
            [DisplayName("وضعیت")] public string Status { get; set; }
            [DisplayName("تاریخ خطا")] public string ErrorDate { get; set; }
            [DisplayName("ساعت خطا")] public string ErrorTime { get; set; }
        }
    }
}
