using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Global;
using FormCustom;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Report.Recover
{
    /// <summary>
    /// The drafts kept while documents were being entered (بازیابی اطلاعات), those the filter finds (or the list
    /// given): the document's kind, number, date, time and description. Delete removes the drafts of the chosen
    /// document; the list reloads after.
    /// </summary>
    public class FRMRecovery : AccountingBaseForm
    {
        private readonly SaveTempFilter _filter;
        private IEnumerable<SaveTempViewModel> _list;
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }

        public FRMRecovery(string contextGuid, SaveTempFilter filter, IMenuAccess access) : this(contextGuid, null, filter, access)
        {
        }

        public FRMRecovery(string contextGuid, IEnumerable<SaveTempViewModel> list, SaveTempFilter filter, IMenuAccess access) : base(contextGuid)
        {
            _list = list;
            _filter = filter ?? new SaveTempFilter();
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            var buttons = ListFormParts.NewButtonBar();
            var btnDelete = ListFormParts.NewButton("حذف (Del)");
            btnDelete.Click += async (s, e) => await DeleteAsync();
            buttons.Controls.Add(btnDelete);
            Controls.Add(DGrid);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "بازیابی اطلاعات", 760, 440);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.Delete)
                {
                    e.Handled = true;
                    await DeleteAsync();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = _list ?? await SaveTempBusiness.GetAllAsync(ContextGuid, _filter);
                _list = null;
                if (IsDisposed)
                    return;
                DGrid.DataSource = (list ?? Enumerable.Empty<SaveTempViewModel>())
                    .OrderByDescending(q => q.DateM)
                    .Select(q => new Row { Item = q, Type = q.AsTypeStr, Id2 = q.Id2, DateSh = q.DateSh, Time = q.Time, Description = q.Description })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DeleteAsync()
        {
            try
            {
                if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                    return;
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("اطلاعات موقت این سند حذف شود؟"), Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                var ret = await SaveTempBusiness.RemoveRangeAsync(ContextGuid, row.Item.AsGuid, row.Item.AsType);
                if (ret.HasError)
                    MessageBox.Show(this, ret.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            public SaveTempViewModel Item { get; set; }
            [DisplayName("نوع سند")] public string Type { get; set; }
            [DisplayName("شماره")] public int Id2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("ساعت")] public string Time { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
        }
    }
}
