using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Customers
{
    /// <summary>
    /// The person titles (Mr, Mrs, Company...), edited in the grid: a new row adds one, Save stores the rows that
    /// changed, Delete makes the current one inactive. A double click chooses the current title (Guid,
    /// DialogResult.OK). Opened by the person windows' title button.
    /// </summary>
    public class FRMCustTitleMain : EditableListWindowBase<CusTitleBusiness>
    {
        public Guid Guid { get; private set; }

        public FRMCustTitleMain(string contextGuid) : base(contextGuid, "عناوین اشخاص", 400, 450)
        {
            DGrid.AddBoundColumn(nameof(CusTitleBusiness.Name), "عنوان");
        }

        protected override Task OnRowDoubleClickAsync()
        {
            if (CurrentRow is CusTitleBusiness title)
            {
                Guid = title.Guid;
                DialogResult = DialogResult.OK;
                Close();
            }
            return Task.CompletedTask;
        }

        protected override CusTitleBusiness NewRow() => new CusTitleBusiness(ContextGuid) { Guid = Guid.NewGuid() };

        protected override async Task<IEnumerable<CusTitleBusiness>> ReadRowsAsync()
            => (await CusTitleBusiness.GetAllAsync(ContextGuid))?.OrderBy(p => p.Name);

        protected override bool IsComplete(CusTitleBusiness row) => !string.IsNullOrWhiteSpace(row.Name);

        protected override Task<ReturnedSaveFuncInfo> SaveRowAsync(CusTitleBusiness row) => row.SaveAsync(system, 0, true);

        protected override Task<ReturnedSaveFuncInfo> RemoveRowAsync(CusTitleBusiness row)
        {
            row.Status = false;
            return row.SaveAsync(system, 0, true);
        }
    }

    /// <summary>One person title: a new one, or the one of the Guid given; OK saves it and gives its Guid.</summary>
    public class FRMCustTitle : AccountingBaseForm
    {
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };
        private readonly CusTitleBusiness _title;

        public Guid Guid => _title.Guid;

        public FRMCustTitle(string contextGuid) : this(contextGuid, (CusTitleBusiness)null)
        {
        }

        public FRMCustTitle(string contextGuid, Guid guid) : this(contextGuid, CusTitleBusiness.Get(contextGuid, guid))
        {
        }

        public FRMCustTitle(string contextGuid, CusTitleBusiness title) : base(contextGuid)
        {
            _title = title ?? new CusTitleBusiness(contextGuid) { Guid = Guid.NewGuid() };
            txtName.Text = _title.Name;
            var table = ListFormParts.NewFieldTable(90);
            ListFormParts.AddRow(table, "عنوان", txtName);
            ListFormParts.AddOkCancelBody(this, table, "ثبت", SaveAsync);
            ListFormParts.SetDialogLook(this, "عنوان اشخاص", 320, 110);
        }

        private async Task SaveAsync()
        {
            try
            {
                _title.Name = txtName.Text.Trim();
                var res = await _title.SaveAsync(system, 0, true);
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
