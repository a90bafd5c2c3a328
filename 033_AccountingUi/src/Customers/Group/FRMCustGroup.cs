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

namespace AccountingUi.Customers.Group
{
    /// <summary>
    /// The person groups (name, description), edited in the grid: a new row adds a group (under the persons' detail
    /// group), Save stores the rows that changed, Delete makes the current one inactive. A double click chooses the
    /// current group (Guid, DialogResult.OK). Opened by the person windows' group button.
    /// </summary>
    public class FRMCustGroupMain : EditableListWindowBase<CusGroupBusiness>
    {
        public Guid Guid { get; private set; }

        public FRMCustGroupMain(string contextGuid) : base(contextGuid, "گروه های اشخاص", 600, 450)
        {
            DGrid.AddBoundColumn(nameof(CusGroupBusiness.Name), "عنوان");
            DGrid.AddBoundColumn(nameof(CusGroupBusiness.Description), "توضیحات");
        }

        protected override Task OnRowDoubleClickAsync()
        {
            if (CurrentRow is CusGroupBusiness group)
            {
                Guid = group.Guid;
                DialogResult = DialogResult.OK;
                Close();
            }
            return Task.CompletedTask;
        }

        protected override CusGroupBusiness NewRow() => FRMCustGroup.NewGroup(ContextGuid);

        protected override async Task<IEnumerable<CusGroupBusiness>> ReadRowsAsync()
            => (await CusGroupBusiness.GetAllAsync(ContextGuid, system, true, false))?.OrderBy(p => p.Name);

        protected override bool IsComplete(CusGroupBusiness row) => !string.IsNullOrWhiteSpace(row.Name);

        protected override Task<ReturnedSaveFuncInfo> SaveRowAsync(CusGroupBusiness row) => row.SaveAsync(system, true, 0);

        protected override Task<ReturnedSaveFuncInfo> RemoveRowAsync(CusGroupBusiness row)
        {
            row.Status = false;
            return row.SaveAsync(system, true, 0);
        }
    }

    /// <summary>One person group (name, description): a new one, or the one of the Guid given; OK saves it (Str).</summary>
    public class FRMCustGroup : AccountingBaseForm
    {
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtDescription = new TextBox { Dock = DockStyle.Fill };

        public CusGroupBusiness Str { get; private set; }

        public FRMCustGroup(string contextGuid) : this(contextGuid, NewGroup(contextGuid))
        {
        }

        public FRMCustGroup(string contextGuid, Guid guid) : this(contextGuid, CusGroupBusiness.Get(contextGuid, guid) ?? NewGroup(contextGuid))
        {
        }

        public FRMCustGroup(string contextGuid, CusGroupBusiness group) : base(contextGuid)
        {
            Str = group ?? NewGroup(contextGuid);
            txtName.Text = Str.Name;
            txtDescription.Text = Str.Description;
            var table = ListFormParts.NewFieldTable(90);
            ListFormParts.AddRow(table, "عنوان", txtName);
            ListFormParts.AddRow(table, "توضیحات", txtDescription);
            ListFormParts.AddOkCancelBody(this, table, "ثبت", SaveAsync);
            ListFormParts.SetDialogLook(this, "گروه اشخاص", 360, 150);
        }

        internal static CusGroupBusiness NewGroup(string contextGuid) => new CusGroupBusiness(contextGuid)
        {
            Guid = Guid.NewGuid(),
            Status = true,
            TafsilGroupGuid = PacketParser.DefaultsCoding.ParentDefaults.TafsilLevelGuids.PersonsAndCompany
        };

        private async Task SaveAsync()
        {
            try
            {
                Str.Name = txtName.Text.Trim();
                Str.Description = txtDescription.Text.Trim();
                var res = await Str.SaveAsync(system, true, 0);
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
