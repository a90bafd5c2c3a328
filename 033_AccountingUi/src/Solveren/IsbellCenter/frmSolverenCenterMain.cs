/*
 * Edits the call-centre server settings in a grid bound to a BindingList. ReadAsync loads them
 * through the context's Issabel client. New and Delete change the bound list directly, and Save
 * sends the whole list back through the same client, so nothing reaches the server before Save.
 */
using AccountingUi.UC;
using EntityCache.CallCenter;
using PacketParser.BusinessLayer;
using PacketParser.Issabel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Solveren.IsbellCenter
{
    /// <summary>
    /// مدیریت مرکز تماس (Issabel): the call-centre servers the service holds, edited in the grid; New adds the given
    /// server, Delete removes the selected one and Save sends the list back through the context's call-centre client.
    /// </summary>
    public class frmSolverenCenterMain : ListWindowBase
    {
        /// <summary>
        /// The item given to the constructor is added only by the first New click. It is cleared
        /// afterwards, so later clicks add fresh empty objects.
        /// </summary>
        private SolvereneCallCenterBase _newItem;

        public frmSolverenCenterMain(string contextGuid, SolvereneCallCenterBase newItem) : base(contextGuid, "مدیریت مرکز تماس")
        {
            _newItem = newItem;
            DGrid.ReadOnly = false;
            AddButton("جدید", () => { Rows?.Add(_newItem ?? new SolvereneCallCenterBase()); _newItem = null; return Task.CompletedTask; });
            AddButton("حذف", () => { if (Selected<SolvereneCallCenterBase>() is SolvereneCallCenterBase item) Rows?.Remove(item); return Task.CompletedTask; });
            AddButton("ذخیره", SaveAsync);
        }

        /// <summary>
        /// This is null until a read has bound a BindingList, which is why the buttons use ?. and
        /// Save returns early.
        /// </summary>
        private BindingList<SolvereneCallCenterBase> Rows => DGrid.DataSource as BindingList<SolvereneCallCenterBase>;

        protected override async Task<IList> ReadAsync()
        {
            var client = IssabelInstanceHolder.GetInstance(ContextGuid);
            var list = new List<SolvereneCallCenterBase>();
            // With no client, a message is shown and an empty list is bound.
            if (client == null)
                this.ShowMessage(PacketParser.Utilities.GetTranslate("اتصال به مرکز تماس برقرار نیست."), PacketParser.Utilities.GetTranslate("پیغام سیستم"));
            else
            {
                var res = await client.GetCallCenterSettings();
                // Values that come back together with an error are still listed before the error
                // is shown.
                if (res.value != null) list.AddRange(res.value);
                if (res.HasError) await this.ShowInvokedReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            }
            return new BindingList<SolvereneCallCenterBase>(list);
        }

        private async Task SaveAsync()
        {
            var client = IssabelInstanceHolder.GetInstance(ContextGuid);
            if (client == null || Rows == null)
                return;
            // EndEdit commits the cell being edited, so its value is in the list that is sent.
            DGrid.EndEdit();
            ReturnedSaveFuncInfo res = await client.SetCallCenterSettings(Rows.ToList());
            await this.ShowInvokedReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
        }
    }
}
