/*
 * Resolves and applies the customer for a sell-invoice control, either from a typed numeric code,
 * from the current cashier, or from defaults when loading. Each method awaits data lookups in
 * sequence and ends by handing a customer Guid to SetCustomerAsync, using Guid.Empty when nothing
 * is found. The code lookup checks the cancellation token and the control's disposed state after
 * every await, so a superseded or closed control stops before touching the UI. All three methods
 * log and swallow exceptions.
 */
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using PacketParser;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Sell_.UC;

public partial class UCFactor : UserControl, INpDisposable, IDisposable
{
    /// <summary>
    /// Tries three lookups in order, stopping at the first hit: a customer with this code, then the
    /// first tafsil record matching the code, then a customer card whose number is the code as
    /// text.
    /// </summary>
    private async Task SetCustomerByCodeAsync(long code, CancellationToken token)
    {
        try
        {
            if (token.IsCancellationRequested || base.IsDisposed)
            {
                return;
            }
            CusCompactBusiness item = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Account, code);
            if (token.IsCancellationRequested || base.IsDisposed)
            {
                return;
            }
            if (item == null)
            {
                if (token.IsCancellationRequested || base.IsDisposed)
                {
                    return;
                }
                List<TafsilNumberBusiness> list = await TafsilNumberBusiness.GetInfoAsync(ContextGuid, code, true);
                if (token.IsCancellationRequested || base.IsDisposed)
                {
                    return;
                }
                if (list != null && list.Any())
                {
                    // With several tafsil matches, only the first one's TafsilGuid is used.
                    item = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Account, list.FirstOrDefault().TafsilGuid);
                }
            }
            if (token.IsCancellationRequested || base.IsDisposed)
            {
                return;
            }
            if (item == null)
            {
                CusCardBusiness crd = await CusCardBusiness.GetAsync(ContextGuid, code.ToString());
                if (token.IsCancellationRequested || base.IsDisposed)
                {
                    return;
                }
                if (crd != null)
                {
                    item = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Account, crd.CusGuid);
                }
            }
            if (!token.IsCancellationRequested && !base.IsDisposed)
            {
                // Runs even when all lookups failed, passing Guid.Empty, and does not move focus.
                await SetCustomerAsync(item?.Guid ?? Guid.Empty, focus: false);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async Task SetCashierContextAsync(string contextGuid, IMenuAccess _menu, IMessageSender _sender)
    {
        try
        {
            // Access must be set first, because SetContextGuidAsync is passed it.
            Access = _menu;
            CashierBusiness cash = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
            await SetContextGuidAsync(contextGuid, Access, _sender, true);
            // With no current cashier, the customer is set to Guid.Empty.
            Guid? cusGuid = (cash != null) ? await cash.GetCusGuidAsync(EnSystem.Account) : null;
            await SetCustomerAsync(cusGuid ?? Guid.Empty, true);
            await TXTVisitor.SetOrderAsync(factor, Access);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async Task LoadDefaultsAsync(Guid custGuid)
    {
        try
        {
            CustomerRoleBusiness role = null;
            AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            CusCompactBusiness customer = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Account, custGuid);
            if (customer != null)
            {
                role = await customer.GetRoleAsync();
                // Only sets the customer when the order has no TafsilGuid yet, so a customer
                // already on the invoice is not replaced.
                if ((_order?.TafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    await SetCustomerAsync(custGuid, true);
                }
            }
            lblDate.Text = Calendar.MiladiToShamsi(DateTime.Now);
            lblId2.Text = (await _order.GetId2Async(EnSystem.Account)).ToString();
            // The global SellTypeGuid setting takes precedence over the customer role's price
            // type. If neither is set, CMBPriceType keeps its current selection.
            if ((setting.Factors?.SellTypeGuid ?? Guid.Empty) != Guid.Empty)
            {
                CMBPriceType.SelectedValue = setting.Factors.SellTypeGuid.Value;
            }
            else if (role?.PriceTypeGuid != null)
            {
                CMBPriceType.SelectedValue = role.PriceTypeGuid.Value;
            }
            // With no customer found, the text is set to null.
            TxtCode.Text = customer?.Code.ToString();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
