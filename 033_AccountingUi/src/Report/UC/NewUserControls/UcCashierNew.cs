/*
 * Fills the base filter's drop-down with cashiers for a context and reads back the Guid of the
 * chosen one.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The user (cashier) box of the report filters: the active cashiers by name.
    /// </summary>
    public class UcCashierNew : UcComboFilterNew
    {
        public UcCashierNew() : base("[کاربر]") { }

        /// <summary>
        /// Null when no item is chosen.
        /// </summary>
        public Guid? CashierGuid => (Guid?)SelectedValue;

        public async Task InitAsync(string contextGuid, Guid? cashierGuid, CancellationToken token = default)
        {
            try
            {
                var list = await CashierBusiness.GetAllAsync(contextGuid, true, token);
                // The items appear sorted by name once the form has a handle. cashierGuid, when
                // not null, preselects the matching cashier.
                await SetItemsAsync(list, q => q.Guid, q => q.Name, cashierGuid, token);
            }
            catch (Exception ex)
            {
                // A failed load is only logged, and the box keeps its earlier items.
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }
    }
}
