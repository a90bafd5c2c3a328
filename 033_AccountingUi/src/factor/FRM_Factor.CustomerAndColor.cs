using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Customers.Customers;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PayamakUi;
using Serilog;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Picks the counterparty for the order, then links the customer's visitor (B1) and that
        /// visitor's supervisor (B2) and sets their ledger accounts. Purchase orders pick from
        /// suppliers, all other types from customers.
        /// </summary>
        private async Task SelectCustomerAsync(CancellationToken token)
        {
            using var jaeger = new JaegerMonitor("SelectCustomerAsync");
            try
            {
                if (_order.FactorType == Document.OrderBuy)
                {
                    var frm = new FRMTafsil_Main(ContextGuid, Access, "", null,
                        EnMoeinTafsilRelationLevel.None,
                        EnTafsilLevel.None);
                    FormCustom.Utilities.CheckVisibility(this, "SelectCustomerAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
                    if (frm.ShowDialog(this) == DialogResult.OK)
                        await _order.SetTafsilGuid(frm.SelectedGuid, system, true);
                }
                else
                {
                    var frm = new FrmCustomerMainNew(ContextGuid, Access, true);
                    // A hidden form returns before any dialog opens, so nothing is picked, linked
                    // or redrawn.
                    if (!Visible)
                        return;

                    FormCustom.Utilities.CheckVisibility(this, "SelectCustomerAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        await _order.SetTafsilGuid(frm.SelectedGuid, system, true);
                        // Only the customer branch marks the form as changed.
                        IsFormContentsChanged = true;
                    }
                }

                // Not awaited, so the labels refresh while the lookups below continue.
                DisplayCustomerLablesAsync(token, true);
                var cusn = await EntityCache.Business.CusBusiness.GetAsync(ContextGuid, system,
                    _order.GetTafsilGuid());

                // Also reached when the dialog was cancelled, using the order's current
                // counterparty. When that is not a customer record, visitor and supervisor are
                // left unchanged.
                if (cusn == null)
                    return;

                Guid visitorGuid = await cusn.GetVisitorGuidAsync(null);
                if (visitorGuid != Guid.Empty)
                {
                    // An empty slot is filled silently. An existing visitor is replaced only after
                    // the user answers Yes.
                    if ((_order.B1TafsilGuid ?? Guid.Empty) == Guid.Empty)
                        await _order.SetB1TafsilGuidAsync(visitorGuid, system);
                    else
                    {
                        // Names for the prompt are read under EnSystem.DorvoVex, whatever the
                        // current system is.
                        TafsilBusiness oldVisitor = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, EnSystem.DorvoVex, _order.B1TafsilGuid.Value, "", default, "SelectCustomerAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
                        TafsilBusiness tafsilBusiness = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, EnSystem.DorvoVex, visitorGuid, "", default, "SelectCustomerAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");

                        // The prompt appears only when the linked visitor differs, and Yes is the
                        // default button.
                        if (_order.B1TafsilGuid != visitorGuid && tafsilBusiness != null && MessageBox.Show(PacketParser.Utilities.GetTranslate("طرف حساب فاکتور به ویزیتور " + tafsilBusiness.Name + " ارتباط دارد\r\n") + PacketParser.Utilities.GetTranslate("آیا مایل به تغییر ویزیتور از \r\n") + oldVisitor?.Name + "\r\n" + PacketParser.Utilities.GetTranslate("به\r\n") + tafsilBusiness.Name + "\r\n" + PacketParser.Utilities.GetTranslate("هستید؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            await _order.SetB1TafsilGuidAsync(visitorGuid, system);
                    }
                }

                // Read back from the order, so the code shown and the ledger account follow the
                // visitor the order now holds, including one kept after No.
                TafsilBusiness visitorTafsilBusiness = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, system, _order.B1TafsilGuid ?? Guid.Empty, "", default, "SelectCustomerAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");

                if (visitorTafsilBusiness != null)
                {
                    TXTVisitor.Text = visitorTafsilBusiness.Code.ToString();
                    var tafsilGroupBusiness = await EntityCache.Business.Accounting.TafsilGroupBusiness.GetAsync(ContextGuid, visitorTafsilBusiness?.TafsilGroupGuid ?? Guid.Empty, system);
                    // Without a group the account is cleared to Guid.Empty rather than left
                    // pointing at the previous visitor's account.
                    if (tafsilGroupBusiness != null) //گروه مشتری دارای گروه فعال پیش فرض
                    {
                        _order.B1MoeinGuid = await tafsilGroupBusiness.GetMoeinGuidAsync();
                    }
                    else
                    {
                        _order.B1MoeinGuid = Guid.Empty;
                    }
                }

                //اطلاعات سوپروایزر
                var cus = await EntityCache.Business.CusBusiness.GetAsync(ContextGuid, system, visitorGuid);
                // The supervisor comes from the visitor's customer record. When there is no
                // visitor or no such record, B2 and its account stay as they were.
                if (cus != null)
                {
                    if ((_order.B2TafsilGuid ?? Guid.Empty) == Guid.Empty)
                        await _order.SetB2TafsilGuidAsync(cus.SupervisorGuid, system);
                    else
                    {
                        TafsilBusiness oldSupervisor = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, EnSystem.DorvoVex, _order.B2TafsilGuid.Value, "", default, "SelectCustomerAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
                        TafsilBusiness tafsilBusiness = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, EnSystem.DorvoVex, cus.SupervisorGuid, "", default, "SelectCustomerAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");

                        // The prompt is skipped when the new supervisor's record cannot be found.
                        if (_order.B2TafsilGuid != cus.SupervisorGuid && tafsilBusiness != null && MessageBox.Show(PacketParser.Utilities.GetTranslate("طرف حساب فاکتور به سوپروایزر " + tafsilBusiness.Name + " ارتباط دارد\r\n") + PacketParser.Utilities.GetTranslate("آیا مایل به تغییر سوپروایزر از \r\n") + oldSupervisor?.Name + "\r\n" + PacketParser.Utilities.GetTranslate("به\r\n") + tafsilBusiness.Name + "\r\n" + PacketParser.Utilities.GetTranslate("هستید؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            await _order.SetB2TafsilGuidAsync(cus.SupervisorGuid, system);
                    }

                    var tafsilSupervisor = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, system, _order.B2TafsilGuid ?? Guid.Empty, "", default, "SelectCustomerAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
                    var tafsilGroupBusiness2 = await EntityCache.Business.Accounting.TafsilGroupBusiness.GetAsync(ContextGuid, tafsilSupervisor?.TafsilGroupGuid ?? Guid.Empty, system);
                    if (tafsilGroupBusiness2 != null) //گروه مشتری دارای گروه فعال پیش فرض
                    {
                        _order.B2MoeinGuid = await tafsilGroupBusiness2.GetMoeinGuidAsync();
                    }
                    else
                    {
                        _order.B2MoeinGuid = Guid.Empty;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure is logged and swallowed. Links already set before the failure stay
                // on the order.
                Log.Error(exception, "");
            }
        }

#if false // ChangeUiColorAsync: another version's colouring (its formData/TolidBusiness.ExportCount no built part holds); nothing calls it, the window colours through SetColorFrmFactorAsync.
        /// <summary>
        /// Colours the form by document type from the current cashier's settings. A type with no
        /// case leaves the colours unchanged.
        /// </summary>
        private async Task ChangeUiColorAsync(Document strFactorType)
        {
            try
            {
                // Cancels the previous colouring pass so an older call cannot repaint over this
                // one. The new token also expires on its own after 60000 ms (60 s).
                _changeUiColorToken?.Cancel();
                _changeUiColorToken = new CancellationTokenSource(60000);
                CancellationToken token = _changeUiColorToken.Token;

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                var formData = cashier.Settings;

                switch (strFactorType)
                {
                    case Document.PishFactor:
                        SetColorFrmFactorAsync(formData.Order.PishFactorColor.RGBConverter(), token);
                        break;
                    case Document.OrderBuy:
                        SetColorFrmFactorAsync(formData.Order.OrderBuyColor.RGBConverter(), token);
                        break;
                    case Document.Bought:
                        // A null order or Tolid makes the comparison false, so those cases fall to
                        // OrderSellColor.
                        if (_order?.Tolid?.ExportCount > 0)
                            SetColorFrmFactorAsync(formData.Order.RelatedTolidColor.RGBConverter(), token);
                        else
                            SetColorFrmFactorAsync(formData.Order.OrderSellColor.RGBConverter(), token);
                        break;
                    case Document.OrderBackSell:
                        SetColorFrmFactorAsync(formData.Order.OrderBackSellColor.RGBConverter(), token);
                        break;
                    case Document.OrderBackBuy:
                        SetColorFrmFactorAsync(formData.Order.OrderBackBuyColor.RGBConverter(), token);
                        break;
                    case Document.SaleExpressPish:
                        SetColorFrmFactorAsync(formData.Order.PishFactorColor.RGBConverter(), token);
                        break;
                    case Document.OrderAmaniVorod:
                        SetColorFrmFactorAsync(formData.Order.OrderAmaniVorodColor.RGBConverter(), token);
                        break;
                    case Document.OrderAmaniKhorooj:
                        SetColorFrmFactorAsync(formData.Order.OrderAmaniKhorojColor.RGBConverter(), token);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
#endif
    }
}
