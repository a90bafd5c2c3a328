/*
 * Colors the factor form by document type and lets the user pick the order's counterparty. It then
 * fills in the visitor and supervisor tafsil fields and their moein accounts from that
 * counterparty. SetColorFrmFactor reads the current cashier's order color settings and passes one
 * color to SetColorFrmFactorAsync under a fresh cancellation token, cancelling the token handed
 * out by the previous call. SelectCustomerAsync shows a picker dialog, writes the chosen tafsil
 * into _order, then derives the B1 fields from the customer's visitor and the B2 fields from that
 * visitor's supervisor. It asks before overwriting values that are already set. Both methods log
 * and swallow every exception, so callers never see a failure.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.factor.UC;
using JallaLio.Context;
using AccountingUi.Customers.Customers;
using AccountingUi.Hesab.Forms.Tafsil;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Model.UI_Models;
using JallaLio.View;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Models;
using EntityCache.Utilities;
using EntityCache.Utilities.TaskUtility.Async;
using FormCustom;
using Microsoft.EntityFrameworkCore;
using WeltaTix.Resource;
using PacketParser.Entities;
using PacketParser.Entities.PayamakModels.Enums;
using PacketParser.Entities.PayamakModels.ViewModels;
using PacketParser.Entities.Prints;
using PacketParser.Utilities;
using PayamakDAL.Context;
using PayamakDAL.Model;
using PayamakSettings.Entities;
using PayamakSettings.Enums;
using PayamakSettings.Resource;
using PayamakSettings.Services;
using PayamakSettings.Utilities;
using PayamakUi;
using PrintV6.Instruments;
using PrintV6.ReportConfigs.Enums;
using PrintV6.ReportConfigs.Interfaces;
using PrintV6.ReportConfigs.Search_And_Search_Text;
using Serilog;
using Serilog.Core;
using Softgroup.NetCalculator.TypeDataCalculator;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Print;
using Stimulsoft.Report.Viewer;
using Stimulsoft.Report.Winforms;
using SystemServices;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Services;
using PacketParser.Extentions;
using Newtonsoft.Json;
using PrintV6.Utilities;
using PayamakSettings.Model.Category;
using DevComponents.DotNetBar.SuperGrid;
using System.Security.Policy;
using TafsilWarehouseCode = JallaLio.Model.UI_Models.TafsilWarehouseCode;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Picks the order color setting that matches the document type. Document types with no
        /// case below leave the form color as it is.
        /// </summary>
        private async Task SetColorFrmFactor(Document strFactorType)
        {
            try
            {
                // Cancels the token given to the previous call before replacing it, so an earlier
                // color change that is still using it is signalled to stop.
                this._changeUiColorToken?.Cancel();
                // The new token also cancels itself after 60 * 1000 ms, that is one minute, even
                // if no later call replaces it.
                this._changeUiColorToken = new CancellationTokenSource(60 * 1000);
                var cancellationToken = this._changeUiColorToken.Token;
                // Each case below dereferences cashier.Settings.Order. A null cashier or null
                // settings throws, the catch logs it, and the color stays unchanged.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, default, "");
                switch (strFactorType)
                {
                    case Document.ORDER_BUY:
                        this.SetColorFrmFactorAsync(cashier.Settings.Order.OrderBuyColor.RGBConverter(), cancellationToken);
                        break;
                    case Document.ORDER_SCRAP:
                        this.SetColorFrmFactorAsync(cashier.Settings.Order.OrderZayeatColor.RGBConverter(), cancellationToken);
                        break;
                    case Document.Order:
                        // Sell orders linked to a Tolid with ExportCount above zero get
                        // RelatedTolidColor. A null _order or Tolid makes the lifted comparison
                        // false, so those orders fall through to OrderSellColor. For example,
                        // ExportCount 0 or null gives the sell color, and 3 gives the related
                        // color.
                        if (this._order?.Tolid?.ExportCount > 0)
                            this.SetColorFrmFactorAsync(cashier.Settings.Order.RelatedTolidColor.RGBConverter(), cancellationToken);
                        else
                            this.SetColorFrmFactorAsync(cashier.Settings.Order.OrderSellColor.RGBConverter(), cancellationToken);
                        break;
                    case Document.ORDER_BACK_SELL:
                        this.SetColorFrmFactorAsync(cashier.Settings.Order.OrderBackSellColor.RGBConverter(), cancellationToken);
                        break;
                    case Document.ORDER_BACK_BUY:
                        this.SetColorFrmFactorAsync(cashier.Settings.Order.OrderBackBuyColor.RGBConverter(), cancellationToken);
                        break;
                    case Document.PRE_FACTOR:
                        this.SetColorFrmFactorAsync(cashier.Settings.Order.PishFactorColor.RGBConverter(), cancellationToken);
                        break;
                    case Document.ORDER_AMANI_VOROD:
                        this.SetColorFrmFactorAsync(cashier.Settings.Order.OrderAmaniVorodColor.RGBConverter(), cancellationToken);
                        break;
                    case Document.ORDER_AMANI_KHOROJ:
                        this.SetColorFrmFactorAsync(cashier.Settings.Order.OrderAmaniKhorojColor.RGBConverter(), cancellationToken);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with an empty message and not rethrown, so a failed color load
                // leaves the previous colors on screen.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The steps after the dialog run even when the user cancels it. In that case they work
        /// from whatever tafsil _order already holds.
        /// </summary>
        private async Task SelectCustomerAsync(CancellationToken token)
        {
            // The monitor spans the whole method with a 60 * 1000 ms limit. It is disposed on
            // every exit, including the early returns.
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("SelectCustomerAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs", 60 * 1000))
            {
                try
                {
                    // Scrap orders take their counterparty from the tafsil picker, limited to the
                    // Tafsil3 level, instead of from the customer list.
                    if (this._order.FactorType == Document.ORDER_SCRAP)
                    {
                        FRMTafsil_Main frmTafsil_Main = new FRMTafsil_Main(this.ContextGuid, this.Access, "", null, EnMoeinTafsilRelationLevel.Tafsil3);
                        FormCustom.Utilities.CheckVisibility(this);

                        if (frmTafsil_Main.ShowDialog(this) == DialogResult.OK)
                        {
                            // Unlike the customer branch, a scrap selection does not set
                            // IsFormContentsChanged.
                            await this._order.SetTafsilGuid(frmTafsil_Main.SelectedGuid, this.system, true);
                        }
                    }
                    else
                    {
                        FrmCustomerMainNew frmCustomerMain = new FrmCustomerMainNew(this.ContextGuid, this.Access, true, null, null);
                        // The dialog is built before this check. If the form is hidden, the method
                        // returns without showing it and skips every later step. The scrap branch
                        // has no such check.
                        if (!this.Visible)
                            return;
                        FormCustom.Utilities.CheckVisibility(this);

                        if (frmCustomerMain.ShowDialog(this) == DialogResult.OK)
                        {
                            await this._order.SetTafsilGuid(frmCustomerMain.SelectedGuid, this.system, true);
                            this.IsFormContentsChanged = true;
                        }
                    }

                    // The label refresh gets the caller's token but is not awaited, so the steps
                    // below do not wait for it.
                    this.DisplayCustomerLablesAsync(token, true);

                    // The customer is looked up from the tafsil now stored on _order. When no
                    // customer is found, the visitor and supervisor fields keep their current
                    // values.
                    CusBusiness? customer = await CusBusiness.GetAsync(this.ContextGuid, this.system, this._order.GetTafsilGuid());
                    if (customer == null)
                        return;

                    // An empty visitor guid skips the visitor block. The lookups below still run,
                    // on the current B1TafsilGuid and on Guid.Empty.
                    Guid curVis = await customer.GetVisitorGuidAsync();
                    if (curVis != Guid.Empty)
                    {
                        // An empty visitor is filled in silently. The user is asked only when a
                        // different visitor is already set and the customer's visitor is found.
                        if ((this._order.B1TafsilGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            this._order.B1TafsilGuid = curVis;
                        }
                        else
                        {
                            TafsilBusiness? visitor;
                            // Both visitor lookups here use EnSystem.AccSetting, while the
                            // accountant lookup further down uses this.system.
                            visitor = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.AccSetting, this._order.B1TafsilGuid.Value);
                            TafsilBusiness customerVis = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.AccSetting, curVis);
                            // Equal guids, or a customer visitor with no tafsil, leave
                            // B1TafsilGuid untouched. A null visitor only blanks the old name in
                            // the prompt.
                            if (this._order.B1TafsilGuid.Value != curVis && customerVis != null)
                            {
                                DialogResult diag = MessageBox.Show(
                                    PacketParser.Utilities.GetTranslate("طرف حساب فاکتور به ویزیتور " + customerVis.Name + " ارتباط دارد\r\n") +
                                    PacketParser.Utilities.GetTranslate("آیا مایل به تغییر ویزیتور از \r\n") +
                                    visitor?.Name + "\r\n" + PacketParser.Utilities.GetTranslate("به\r\n") +
                                    customerVis.Name + "\r\n" + PacketParser.Utilities.GetTranslate("هستید؟"),
                                    PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning
                                );
                                if (diag == DialogResult.Yes)
                                    this._order.B1TafsilGuid = curVis;
                            }
                        }
                    }

                    // This runs on every path above, so it follows whichever visitor ends up on
                    // the order. When no tafsil matches, TXTVisitor and B1MoeinGuid are left as
                    // they were.
                    TafsilBusiness? accountant = await TafsilBusiness.GetAsync(this.ContextGuid, this.system, this._order.B1TafsilGuid ?? Guid.Empty);
                    if (accountant != null)
                    {
                        this.TXTVisitor.Text = accountant.Code.ToString();
                        // The moein comes from the visitor's tafsil group. A missing group sets
                        // B1MoeinGuid to Guid.Empty instead of keeping the old value.
                        var group = await TafsilGroupBusiness.GetAsync(this.ContextGuid, accountant?.TafsilGroupGuid ?? Guid.Empty);
                        if (group != null)
                            this._order.B1MoeinGuid = await group.GetMoeinGuidAsync();
                        else
                            this._order.B1MoeinGuid = Guid.Empty;
                    }

                    // The supervisor is read from the visitor's own customer record (curVis), not
                    // from the selected customer. For example, customer C with visitor V takes its
                    // B2 values from V's SupervisorGuid.
                    CusBusiness? supervisor = await CusBusiness.GetAsync(this.ContextGuid, this.system, curVis);
                    if (supervisor != null)
                    {
                        // Follows the same rule as the visitor: an empty B2TafsilGuid is filled
                        // without asking.
                        if ((this._order.B2TafsilGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            this._order.B2TafsilGuid = supervisor.SupervisorGuid;
                        }
                        else
                        {
                            TafsilBusiness? supervisorTafsil;
                            TafsilBusiness? customerAgent;
                            // Both supervisor lookups use EnSystem.AccSetting, matching the
                            // visitor lookups above.
                            supervisorTafsil = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.AccSetting, this._order.B2TafsilGuid.Value);
                            customerAgent = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.AccSetting, supervisor.SupervisorGuid);
                            // The prompt appears only when the guids differ and the supervisor's
                            // tafsil is found. Otherwise the existing supervisor stays.
                            if (this._order.B2TafsilGuid.Value != supervisor.SupervisorGuid)
                            {
                                if (customerAgent != null)
                                {
                                    DialogResult diag = MessageBox.Show(
                                  PacketParser.Utilities.GetTranslate("طرف حساب فاکتور به سوپروایزر " + customerAgent.Name + " ارتباط دارد\r\n") +
                                  PacketParser.Utilities.GetTranslate("آیا مایل به تغییر سوپروایزر از \r\n") +
                                  supervisorTafsil?.Name + "\r\n" + PacketParser.Utilities.GetTranslate("به\r\n") +
                                  customerAgent.Name + "\r\n" + PacketParser.Utilities.GetTranslate("هستید؟"),
                                  PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                                  MessageBoxButtons.YesNo,
                                  MessageBoxIcon.Warning
                             );
                                    if (diag == DialogResult.Yes)
                                        this._order.B2TafsilGuid = supervisor.SupervisorGuid;
                                }
                            }
                        }

                        // B2MoeinGuid is recomputed whenever the supervisor record exists, even if
                        // the user answered No, so it matches the supervisor left on the order. A
                        // missing tafsil or group gives Guid.Empty.
                        var accountant2 = await TafsilBusiness.GetAsync(this.ContextGuid, this.system, this._order.B2TafsilGuid ?? Guid.Empty);
                        var tafsilGroup2 = await TafsilGroupBusiness.GetAsync(this.ContextGuid, accountant2?.TafsilGroupGuid ?? Guid.Empty);
                        if (tafsilGroup2 != null)
                            this._order.B2MoeinGuid = await tafsilGroup2.GetMoeinGuidAsync();
                        else
                            this._order.B2MoeinGuid = Guid.Empty;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the lookups or setters is logged and swallowed. Fields
                    // already written to _order before the failure stay changed.
                    Log.Error(ex, "");
                }
            }
        }
    }
}
