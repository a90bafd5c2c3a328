using System;
using System.Threading.Tasks;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.factor
{
    public partial class FRM_Factor
    {
        /// <summary>
        /// A new invoice the current user may not register (the type's insert right and its status
        /// rule, OrderBusiness.CanInsertAsync) opens with saving disabled.
        /// </summary>
        private async Task UserAdd()
        {
            try
            {
                if (_order == null || _order.ChangeStatus != EntityChangeSt.New) return;
                if (!await _order.CanInsertAsync(token))
                    await RunOnUiThreadAsync(() => BTNSave.Enabled = false, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A saved invoice the current user may not change (the type's edit right, own invoices only,
        /// its status and date rules: OrderBusiness.CanUpdateAsync) opens with saving disabled.
        /// </summary>
        private async Task UserEdit()
        {
            try
            {
                if (_order == null || _order.ChangeStatus == EntityChangeSt.New) return;
                if (!await _order.CanUpdateAsync(token))
                    await RunOnUiThreadAsync(() => BTNSave.Enabled = false, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
