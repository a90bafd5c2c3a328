using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using FormCustom.Assistance;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Cashier
{
    /// <summary>
    /// The customer groups (the cashier's default group is picked among them): lists the active groups,
    /// adds one by name (F2); OK (Enter, a double click) closes with OK so the caller reloads its groups.
    /// Written from its caller (frmCashierNew.ViewCashierGroup).
    /// </summary>
    public class FrmGroupMot : ListWindowBase
    {
        private readonly EnSystem _system;

        /// <summary>
        /// Null when no row is selected.
        /// </summary>
        public CusGroupBusiness Current => Selected<Row>()?.Item;

        public FrmGroupMot(string contextGuid, EnSystem system) : base(contextGuid, "گروه های اشخاص", 500, 420, autoColumns: true)
        {
            _system = system;
            // The click handler only sets a result, so it is wrapped in a completed task to fit
            // AddButton's async signature.
            AddButton("تایید", () => { Accept(); return Task.CompletedTask; });
            AddButton("جدید (F2)", AddAsync);
            // An async void handler; AddAsync catches and logs its own errors, so none reach the
            // UI thread.
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter: e.Handled = true; Accept(); break;
                    case Keys.F2: e.Handled = true; await AddAsync(); break;
                }
            };
        }

        protected override Task OnRowDoubleClickAsync()
        {
            Accept();
            return Task.CompletedTask;
        }

        private void Accept()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Groups with an empty Guid are left out, and the rest are sorted by name and wrapped as
        /// Rows for display.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => ((await CusGroupBusiness.GetAllAsync(ContextGuid, _system, true, false)) ?? Enumerable.Empty<CusGroupBusiness>())
                .Where(q => q.Guid != Guid.Empty)
                .OrderBy(q => q.Name)
                .Select(q => new Row { Item = q, Name = q.Name })
                .ToList();

        private async Task AddAsync()
        {
            try
            {
                var name = "";
                // A cancelled dialog or a blank name adds nothing.
                if (InputBoxCSharp.ShowInputDialog(ref name, PacketParser.Utilities.GetTranslate("نام گروه")) != DialogResult.OK
                    || string.IsNullOrWhiteSpace(name)) return;
                // The name is trimmed, so "  Retail " is saved as "Retail", and the new group is
                // created active.
                var group = new CusGroupBusiness(ContextGuid) { Name = name.Trim(), Status = true };
                var ret = await group.SaveAsync(_system, true, 0);
                // On a failed save the error is shown and the list is not reloaded.
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, PacketParser.Utilities.GetTranslate("خطا در ثبت گروه"));
                    return;
                }
                // The list is reloaded so the new group appears in its sorted place.
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            public CusGroupBusiness Item { get; set; }
            [DisplayName("نام گروه")] public string Name { get; set; }
        }
    }
}
