using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Hotel;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Hotel
{
    /// <summary>
    /// The halls (the places that hold the rooms), edited in the grid: the title and the hall it stands
    /// in. A new row adds a hall, Save stores the rows that changed, Delete makes the current one inactive.
    /// </summary>
    public class frmHallList : EditableListWindowBase<HallBusiness>
    {
        private readonly DataGridViewComboBoxColumn _colMaster;

        public frmHallList(string contextGuid) : base(contextGuid, "مدیریت سالن ها", 700, 450)
        {
            DGrid.AddBoundColumn(nameof(HallBusiness.Title), "عنوان");
            _colMaster = new DataGridViewComboBoxColumn
            {
                DataPropertyName = nameof(HallBusiness.MasterGuid),
                HeaderText = PacketParser.Utilities.GetTranslate("زیر مجموعه"),
                DisplayMember = nameof(HallBusiness.Title),
                ValueMember = nameof(HallBusiness.Guid),
                ValueType = typeof(Guid)
            };
            DGrid.Columns.Add(_colMaster);
        }

        protected override HallBusiness NewRow() => new HallBusiness(ContextGuid) { Guid = Guid.NewGuid(), MasterGuid = Guid.Empty };

        protected override async Task<IEnumerable<HallBusiness>> ReadRowsAsync()
        {
            var list = (await HallBusiness.GetAllAsync(ContextGuid, new HallFilter { Status = true, IsLoadGuidEmpty = true }))?.ToList()
                       ?? new List<HallBusiness>();
            if (list.All(p => p.Guid != Guid.Empty))
                list.Add(new HallBusiness(ContextGuid) { Guid = Guid.Empty, Title = "[انتخاب نشده]" });
            // The halls to choose as the one a hall stands in: every hall, and "[not chosen]" (Guid.Empty).
            _colMaster.DataSource = list.Select(p => new HallBusiness(ContextGuid) { Guid = p.Guid, Title = p.FullName ?? p.Title }).ToList();
            var rows = list.Where(p => p.Guid != Guid.Empty).OrderBy(p => p.FullName).ToList();
            foreach (var item in rows)
                item.MasterGuid ??= Guid.Empty;
            return rows;
        }

        protected override bool IsComplete(HallBusiness row) => !string.IsNullOrWhiteSpace(row.Title);

        protected override Task<ReturnedSaveFuncInfo> SaveRowAsync(HallBusiness row)
        {
            if (row.MasterGuid == Guid.Empty || row.MasterGuid == row.Guid)
                row.MasterGuid = null;
            return row.SaveAsync(system);
        }

        protected override Task<ReturnedSaveFuncInfo> RemoveRowAsync(HallBusiness row)
        {
            row.Status = false;
            if (row.MasterGuid == Guid.Empty)
                row.MasterGuid = null;
            return row.SaveAsync(system);
        }
    }
}
