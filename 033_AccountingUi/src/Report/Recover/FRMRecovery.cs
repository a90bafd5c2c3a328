/*
 * Lists saved drafts of documents and deletes all drafts of the selected document. Rows come
 * either from a list passed to the constructor or from a SaveTempBusiness query using the filter.
 * They are sorted newest first by DateM and bound to DGrid, with each Row carrying its model in a
 * hidden Item column. Deleting asks for confirmation, calls RemoveRangeAsync for the document's
 * Guid and type, and then reloads the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;

namespace AccountingUi.Report.Recover
{
    /// <summary>
    /// The drafts kept while documents were being entered (بازیابی اطلاعات), those the filter finds (or the list
    /// given): the document's kind, number, date, time and description. Delete removes the drafts of the chosen
    /// document; the list reloads after.
    /// </summary>
    public class FRMRecovery : ReportGridForm
    {
        private readonly SaveTempFilter _filter;
        /// <summary>
        /// When set, this list replaces the query on every load, and successful deletes are removed
        /// from it here. When null, each load queries again with _filter.
        /// </summary>
        private IEnumerable<SaveTempViewModel> _list;

        public FRMRecovery(string contextGuid, SaveTempFilter filter, IMenuAccess access) : this(contextGuid, null, filter, access)
        {
        }

        public FRMRecovery(string contextGuid, IEnumerable<SaveTempViewModel> list, SaveTempFilter filter, IMenuAccess access)
            : base(contextGuid, access, "بازیابی اطلاعات", 760, 440, null, withSum: false, hiddenColumn: nameof(Row.Item))
        {
            _list = list;
            // A null filter becomes an empty SaveTempFilter, so the query always has a filter
            // object.
            _filter = filter ?? new SaveTempFilter();
            // The Delete key runs the same action as the button.
            AddAction("حذف (Del)", Keys.Delete, DeleteAsync);
        }

        protected override async Task LoadReportAsync()
        {
            var list = _list ?? await SaveTempBusiness.GetAllAsync(ContextGuid, _filter);
            // The form may close during the query. Binding is skipped in that case.
            if (IsDisposed)
                return;
            DGrid.DataSource = (list ?? Enumerable.Empty<SaveTempViewModel>())
                .OrderByDescending(q => q.DateM)
                .Select(q => new Row { Item = q, Type = q.AsTypeStr, Id2 = q.Id2, DateSh = q.DateSh, Time = q.Time, Description = q.Description })
                .ToList();
        }

        private async Task DeleteAsync()
        {
            // Does nothing when no row is current.
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("اطلاعات موقت این سند حذف شود؟"), Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Removal is by the document's Guid and type, so every draft of that document goes,
            // not only the selected row.
            var ret = await SaveTempBusiness.RemoveRangeAsync(ContextGuid, row.Item.AsGuid, row.Item.AsType);
            if (ret.HasError)
                MessageBox.Show(this, ret.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                _list = _list?.Where(q => q.AsGuid != row.Item.AsGuid || q.AsType != row.Item.AsType).ToList();
            await ReloadAsync();
        }

        private sealed class Row
        {
            /// <summary>
            /// Item has no DisplayName because its column is hidden by the base constructor. It
            /// carries the model that DeleteAsync needs.
            /// </summary>
            public SaveTempViewModel Item { get; set; }
            [DisplayName("نوع سند")] public string Type { get; set; }
            [DisplayName("شماره")] public int Id2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("ساعت")] public string Time { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
        }
    }
}
