/*
 * Adjusts the order-list form for the current filter: it shows a floating label with the selected
 * order's delivery message, enables ribbon buttons and menu items by factor type, source, settings
 * and access level, and colors grid rows by check state and payment reminder. Each method first
 * returns if the form is disposed or the token is cancelled. Each catches exceptions in its main
 * body and logs them through Serilog. The methods read the shared fields filter, SelectedOrder,
 * _filteredOrder and DGrid, which must be populated before they run. ApplyFactorTypeCommands also
 * starts LoadSanadStatusReportAsync on a thread-pool task without awaiting it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Access;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Point = System.Drawing.Point;
using ENSource = PacketParser.Entities.ENSource;
using Task = System.Threading.Tasks.Task;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain : FormCustom.AccountingBaseForm
    {
        private void ShowDeliveryMessageHint(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed || SelectedOrder == null)
                {
                    return;
                }
                // The label is hidden and cleared before anything else, so an order with an empty
                // message leaves no hint from the previously selected row.
                LBLDesc.Hide();
                LBLDesc.Text = "";
                // This reads DGrid.CurrentRow; if the grid has no current row, the exception goes
                // to the catch below and the label stays hidden.
                Rectangle cellDisplayRectangle = DGrid.GetCellDisplayRectangle(DG_Description.Index, DGrid.CurrentRow.Index, true);
                int width = DG_Description.Width;
                OrderReportBusiness selectedOrder = SelectedOrder;
                string text = selectedOrder?.DeliveryShortMessage ?? "";
                // Long messages are cut, so a 150-character message shows its first 100 characters
                // plus "...", 103 in total.
                if (text.Length > 100)
                {
                    text = text.Substring(0, 100) + "...";
                }
                if (!string.IsNullOrEmpty(text))
                {
                    // The hint sits to the right of the description column and 120 pixels below
                    // the cell's top. For example, a cell at (200, 50) in a 180-pixel-wide column
                    // gives (380, 170).
                    Point point = new Point(cellDisplayRectangle.X + width, cellDisplayRectangle.Y + 120);
                    // If the computed point is above the grid's top edge, it is pushed down by the
                    // label's height plus 30 pixels.
                    if (point.Y < DGrid.Top)
                    {
                        point.Y += LBLDesc.Height + 30;
                    }
                    LBLDesc.Location = point;
                    LBLDesc.Text = text;
                    // BringToFront keeps the label from being drawn under the grid.
                    LBLDesc.BringToFront();
                    LBLDesc.Show();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void ApplyFactorTypeCommands(AccessLevel access, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // The window title is a fixed prefix plus the display name of the factor type,
                // passed through GetTranslate as one string.
                Text = PacketParser.Utilities.GetTranslate(" لیست " + PacketParser.Utilities.GetDisplay(filter.FactorType));
                // The status panel is usable only for sell factors; every other type disables it.
                pnlStatus.Enabled = filter.FactorType == Document.SellFactor;
                switch (filter.FactorType)
                {
                    case Document.SellFactor:
                        // For sell factors, only RB_BTNCalcSood depends on a permission. The other
                        // three buttons are always enabled.
                        RB_BTNCalcSood.Enabled = access.Sell.Sell_CalcSood;
                        RB_BTNElamTasvie.Enabled = true;
                        RB_BTNFactorAgg.Enabled = true;
                        RB_BTNPeyvastFactor.Enabled = true;
                        break;
                    case Document.BuyFactor:
                        // Buy factors and back-sell share EnablePardakht. Visitor and agent
                        // requests, and types with no case, change no button here.
                        EnablePardakht();
                        break;
                    case Document.BackSell:
                        EnablePardakht();
                        break;
                    case Document.VisitorRequest:
                    case Document.AgentRequest:
                        break;
                }
                // This is fire-and-forget. The same token lets the report load stop on
                // cancellation, and exceptions thrown inside that task do not reach this catch.
                Task.Run(() => LoadSanadStatusReportAsync(token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void ApplySanadMenuAccess(CancellationToken token, ENSource source, AccGlobalSettings setting, AccessLevel access)
        {
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            try
            {
                // The three tax menus are reset to disabled first, so only the SellFactor and
                // BackSell cases can turn them back on.
                mnuSendOrderToTaxService.Enabled = false;
                mnuTrackingTaxOrder.Enabled = false;
                mnuTaxReport.Enabled = false;
                // Wrapping filter?.Status in GetValueOrDefault turns a null filter or a null
                // status into false, so the item is hidden.
                cmSend2Server.Visible = source == ENSource.Web && (filter?.Status).GetValueOrDefault();
                // The kardex item needs four things: its grid column visible, a ProductionUnit
                // source, a true status, and a type that is neither PishFactor nor PreBuy.
                mnuKardexAffective.Enabled = dgKardexAffective.Visible && source == ENSource.ProductionUnit
                    && (filter?.Status).GetValueOrDefault()
                    && filter.FactorType != Document.PishFactor
                    && filter.FactorType != Document.PreBuy;
                mnuSanadAffective.Enabled = dgSanadAffective.Visible && source == ENSource.ProductionUnit
                    && (filter?.Status).GetValueOrDefault();
                // Each case sets mnuChangeSanadStatus from that type's permission. Types without a
                // case leave it in whatever state it already had.
                switch (filter.FactorType)
                {
                    case Document.SellFactor:
                        // The tax menus are enabled only when the source is ProductionUnit and the
                        // tax service is switched on in the settings.
                        mnuSendOrderToTaxService.Enabled = source == ENSource.ProductionUnit && setting.TaxService.TaxServiceEnable;
                        mnuTrackingTaxOrder.Enabled = source == ENSource.ProductionUnit && setting.TaxService.TaxServiceEnable;
                        mnuTaxReport.Enabled = source == ENSource.ProductionUnit && setting.TaxService.TaxServiceEnable;
                        mnuChangeSanadStatus.Enabled = access.Sell.Sell_ChangeStatusSanad;
                        break;
                    case Document.BackBuy:
                        mnuChangeSanadStatus.Enabled = access.BackBuy.BackBuy_ChangeStatusSanad;
                        break;
                    case Document.BuyFactor:
                        mnuChangeSanadStatus.Enabled = access.Buy.Buy_ChangeStatusSanad;
                        break;
                    case Document.BackSell:
                        mnuSendOrderToTaxService.Enabled = source == ENSource.ProductionUnit && setting.TaxService.TaxServiceEnable;
                        mnuTrackingTaxOrder.Enabled = source == ENSource.ProductionUnit && setting.TaxService.TaxServiceEnable;
                        mnuTaxReport.Enabled = source == ENSource.ProductionUnit && setting.TaxService.TaxServiceEnable;
                        mnuChangeSanadStatus.Enabled = access.BackSell.BackSell_ChangeStatusSanad;
                        break;
                    case Document.PishFactor:
                        mnuChangeSanadStatus.Enabled = access.PishFacotr.PishFactor_ChangeStatusSanad;
                        break;
                    case Document.Pardakhtani:
                        mnuChangeSanadStatus.Enabled = access.Zayeat.Zayeat_ChangeStatusSanad;
                        break;
                    case Document.AmaniVarede:
                        mnuChangeSanadStatus.Enabled = access.AmaniVarede.AmaniVarede_ChangeStatusSanad;
                        break;
                    case Document.AmaniSadere:
                        mnuChangeSanadStatus.Enabled = access.AmaniSadere.AmaniSadere_ChangeStatusSanad;
                        break;
                    case Document.PreBuy:
                        mnuChangeSanadStatus.Enabled = access.PreBuy.PreBuy_ChangeStatusSanad;
                        break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void ApplyReminderColors(CancellationToken token, int reminderDay)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // An empty grid needs no coloring.
                if (DGrid.RowCount == 0)
                {
                    return;
                }
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    // The token is checked on every row, so coloring a long grid can stop partway
                    // through.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        break;
                    }
                    // Rows whose check cell is null keep their current style untouched.
                    if (DGrid[DGChecked.Index, i].Value != null)
                    {
                        // The base color comes from the check state. The reminder rules below may
                        // then override it.
                        DGrid.Rows[i].DefaultCellStyle.BackColor = ((bool)DGrid[DGChecked.Index, i].Value) ? Color.LightBlue : Color.White;
                        // Reminder colors apply only to sell factors, and only when reminderDay is
                        // positive.
                        if (filter.FactorType == Document.SellFactor && reminderDay > 0)
                        {
                            int? reminder = (int?)DGrid[DgReminder.Index, i].Value;
                            // A null reminder, or one above reminderDay, keeps the base color.
                            // With reminderDay 5, a reminder of 3 turns the row Khaki, 7 keeps the
                            // base color, and 0 or -2 go on to the payment check.
                            if (reminder.HasValue && !(reminder > reminderDay))
                            {
                                if (reminder > 0 && reminder <= reminderDay)
                                {
                                    DGrid.Rows[i].DefaultCellStyle.BackColor = Color.Khaki;
                                    continue;
                                }
                                if (reminder <= 0)
                                {
                                    // The row's Guid is used to find its order in _filteredOrder.
                                    // An empty Guid, or no matching order, keeps the base color.
                                    Guid guid = (Guid)DGrid[Dg_Guid.Index, i].Value;
                                    if (!(guid == Guid.Empty))
                                    {
                                        OrderReportBusiness orderReportBusiness = _filteredOrder?.FirstOrDefault((OrderReportBusiness q) => q.Guid == guid);
                                        if (orderReportBusiness != null)
                                        {
                                            // The amount paid is AttachmentSum plus the prices of
                                            // all linked sanads. For example, 400 in attachments
                                            // plus linked sanads of 300 and 200 gives 900; against
                                            // a TotalSum of 1000 the row turns LightCoral.
                                            decimal paid = orderReportBusiness.AttachmentSum;
                                            if (orderReportBusiness.LinkedSanad?.Any() == true)
                                            {
                                                paid += orderReportBusiness.LinkedSanad.Select((WebTableRelationShip q) => q.Price).Sum((decimal q) => q);
                                            }
                                            if (paid < orderReportBusiness.TotalSum)
                                            {
                                                DGrid.Rows[i].DefaultCellStyle.BackColor = Color.LightCoral;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
