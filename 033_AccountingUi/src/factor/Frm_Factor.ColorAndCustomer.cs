/*
 * Lets the invoice form repaint its background once a window handle exists, and lets the user pick
 * the invoice's party. After a party is picked, its linked tafsil values are carried onto the
 * order. SelectCustomerAsync opens one of two pickers depending on the factor type and stores the
 * chosen tafsil on _order. It then starts a label refresh and fills the B1 and B2 tafsil and moein
 * fields: B1 comes from the party's visitor guid, and B2 comes from that visitor's SupervisorGuid.
 * A value already set on the order is replaced only after the user confirms. Both methods log
 * exceptions through WebErrorLog instead of rethrowing them.
 */
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Repos;
using PacketParser.Repos.Factor;
using PacketParser.RequestService;
using PacketParser.Response;
using PacketParser.Response.Supplier;
using PacketParser.Settings.Accounting;
using PayamakUi;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using AccountingDal.Access.Interfaces;
using AccountingUi.Banks.Cashier.ReceiveChequ;
using AccountingUi.Cashier.Forms;
using AccountingUi.Customers.Customers;
using AccountingUi.factor.Reports;
using AccountingUi.factor.UC;
using AccountingUi.Hesab;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.EntityService.ModulesData;
using AccountingUi.Fi.Cartable;
using AccountingUi.factor.Forms;

using System.Runtime.CompilerServices;

using AccountingUi.Hesab.Forms.Tafsil;
using PacketParser.Entities.Bank;
using DSearchType = PacketParser.Entities.Bank.DSearchType;
using AccountingUi.Banks.Receipt.Others.Forms;
using AccountingUi.Banks.Receipt.DraftsCommission;
using AccountingUi.Banks.Receipt.DispencatingPaysheet;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor;

public partial class Frm_Factor : MessageSenderCacheBaseForm
{
    #region Methods

    /// <summary>
    /// Polls every 100 ms until a handle exists, because BeginInvoke needs one. It returns without
    /// painting if the form is disposed or the token is cancelled first. ConfigureAwait(false) may
    /// resume the loop off the UI thread, so BeginInvoke is what moves the BackColor change onto
    /// it. The task completes as soon as the change is queued, not when it is applied.
    /// </summary>
    public async Task SetColorFrmFactorAsync(Color color, CancellationToken token)
    {
        try
        {
            while (!IsHandleCreated)
            {
                await Task.Delay(100).ConfigureAwait(false);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }
            BeginInvoke(new Action(() =>
            {
                BackColor = color;
            }));
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Results go onto _order and into TXTVisitor. For the FrmCustomerMainNew picker, a confirmed
    /// choice also sets IsFormContentsChanged.
    /// </summary>
    private async Task SelectCustomerAsync(CancellationToken token)
    {
        using var jaegerMonitor = new PacketParser.Entities.JaegerMonitor();
        try
        {
            if (_order.FactorType == Document.FrmFactorKharidBehYekCustomer)
            {
                var frm = new FRMTafsil_Main(ContextGuid, Access, "");
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await _order.SetTafsilGuid(frm.SelectedGuid, system);

                }
            }
            else
            {
                var frm = new FrmCustomerMainNew(ContextGuid, await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid, default, ""), Access);
                // When the form is hidden, the method returns at once. The label refresh and the
                // B1/B2 steps are then skipped as well.
                if (Visible)
                {
                    FormCustom.Utilities.CheckVisibility(this);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        await _order.SetTafsilGuid(frm.SelectedGuid, system);
                        IsFormContentsChanged = true;
                    }
                }
                else
                {
                    return;
                }
            }
            // Not awaited, so the labels refresh alongside the lookups below. It also runs when
            // the dialog was cancelled, and the steps below then use the tafsil already on the
            // order.
            DisplayCustomerLablesAsync(token, true);

            var cus = await CusBusiness.GetAsync(ContextGuid, system, _order.GetTafsilGuid());
            if (cus is not null)
            {
                var visitorGuid = await cus.GetVisitorGuidAsync();
                // An empty visitor guid leaves B1 as it is. The code below still shows B1 and
                // looks up a customer with Guid.Empty.
                if (visitorGuid != Guid.Empty)
                {
                    // An empty B1 is filled without asking the user.
                    if ((_order.B1TafsilGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        await _order.SetB1TafsilGuidAsync(visitorGuid, system);
                    }
                    else
                    {
                        // These two lookups only supply names for the message. A missing current
                        // tafsil shows as an empty name.
                        var curentBazaryab = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Undefined, _order.B1TafsilGuid.Value);
                        var curentBazaryabn = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Undefined, visitorGuid);
                        // When the party's marketer already matches, or its tafsil cannot be
                        // found, no question is asked.
                        if (_order.B1TafsilGuid.Value != visitorGuid
                            && curentBazaryabn is not null
                            && MessageBox.Show(Utilities.GetTranslate("طرف حساب فاکتور به بازاریاب") + " " + Utilities.GetTranslate(curentBazaryabn.Name ?? "") + Utilities.GetTranslate("ارتباط دارد") +
                            "\r\n" + Utilities.GetTranslate("آیا مایل به تغییر بازاریاب از") +
                            "\r\n" + Utilities.GetTranslate(curentBazaryab?.Name ?? "") + "\r\n" + Utilities.GetTranslate("به") +
                            "\r\n" + Utilities.GetTranslate(curentBazaryabn.Name ?? "") + "\r\n"
                            + Utilities.GetTranslate("هستید؟"),
                               Utilities.GetTranslate("پیغام سیستم"),
                               MessageBoxButtons.YesNo,
                               MessageBoxIcon.Warning,
                               MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            await _order.SetB1TafsilGuidAsync(visitorGuid, system);
                        }
                    }
                }

                // Whatever B1 now holds is shown here: a new value, or the old one kept after a
                // No. Its code goes to TXTVisitor and its group's moein to B1MoeinGuid. If the
                // tafsil is not found, both are left untouched.
                var vg = await TafsilBusiness.GetAsync(ContextGuid, system, _order.B1TafsilGuid ?? Guid.Empty);
                if (vg is not null)
                {
                    TXTVisitor.Text = vg.Code.ToString();
                    // A tafsil without a known group resolves to Guid.Empty here. If that lookup
                    // returns null, B1MoeinGuid is cleared.
                    var ven = (await TafsilGroupBusiness.GetAsync(ContextGuid, vg?.TafsilGroupGuid ?? Guid.Empty, system));
                    if (ven is not null)
                    {
                        _order.B1MoeinGuid = await ven.GetMoeinGuidAsync();
                    }
                    else
                    {
                        _order.B1MoeinGuid = Guid.Empty;
                    }
                }

                // The visitor is looked up again, this time as a customer, to read its
                // SupervisorGuid. If no such customer exists, B2 is left untouched.
                var visitorCus = await CusBusiness.GetAsync(ContextGuid, system, visitorGuid);
                if (visitorCus is not null)
                {
                    if ((_order.B2TafsilGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        // SupervisorGuid is passed as read, even when it is empty.
                        await _order.SetB2TafsilGuidAsync(visitorCus.SupervisorGuid, system);
                    }
                    else
                    {
                        var curentBazaryab = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Undefined, _order.B2TafsilGuid.Value);
                        var curentBazaryabn = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Undefined, visitorCus.SupervisorGuid);
                        // Same rule as for B1: the user is asked only when the supervisor differs
                        // from B2 and its tafsil is found.
                        if (_order.B2TafsilGuid.Value != visitorCus.SupervisorGuid
                            && curentBazaryabn is not null
                            && MessageBox.Show(Utilities.GetTranslate("طرف حساب فاکتور به سوپروایزر") + " " + Utilities.GetTranslate(curentBazaryabn.Name ?? "")
                            + " " + Utilities.GetTranslate("ارتباط دارد") +
                            "\r\n" + Utilities.GetTranslate("آیا مایل به تغییر سوپروایزر از") +
                            "\r\n" + Utilities.GetTranslate(curentBazaryab?.Name ?? "") + "\r\n" + Utilities.GetTranslate("به") +
                            "\r\n" + curentBazaryabn.Name + "\r\n"
                            + Utilities.GetTranslate("هستید؟"),
                               Utilities.GetTranslate("پیغام سیستم"),
                               MessageBoxButtons.YesNo,
                               MessageBoxIcon.Warning,
                               MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            await _order.SetB2TafsilGuidAsync(visitorCus.SupervisorGuid, system);
                        }
                    }

                    // Unlike B1, the B2 moein is recomputed even when B2's tafsil is not found.
                    // The group lookup then uses Guid.Empty, and a null group clears B2MoeinGuid.
                    // No text box is updated for B2.
                    var cc = await TafsilBusiness.GetAsync(ContextGuid, system, _order.B2TafsilGuid ?? Guid.Empty);
                    var ven = (await TafsilGroupBusiness.GetAsync(ContextGuid, cc?.TafsilGroupGuid ?? Guid.Empty, system));
                    if (ven is not null)
                    {
                        _order.B2MoeinGuid = await ven.GetMoeinGuidAsync();
                    }
                    else
                    {
                        _order.B2MoeinGuid = Guid.Empty;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any change already written to _order before the failure stays in place.
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            return;
        }
    }

    #endregion
}
