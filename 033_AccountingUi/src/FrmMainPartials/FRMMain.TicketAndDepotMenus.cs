/*
 * Menu and notification click handlers for the main form, each opening a child form for one area:
 * wages, call center, reports, products, coupons, orders, customers, tickets and depot documents.
 * Most pass the form's ContextGuid and hand the new form to Master.DisplayFrm, while the coupon,
 * auto-update and call-center handlers await ShowAsync instead. Handlers that open editors for new
 * records first build a default entity through a business class, and the async ones await that
 * before the form exists. Only some handlers wrap their work in try/catch and log exceptions
 * through Log().
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Sanad;
using FormCustom;
using FormCustom.Cache;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Entities;
using PayamakUi;
using Serilog;
using AccountingUi.DepotReceipt;
using PacketParser.Issabel;
using EntityCache.Business.Tickets;
using AccountingUi.SiteManagement.Ticket.Ticket;
using EntityCache.Business.Accounting.DepotReceipt;

namespace AccountingUi.FrmMainPartials;

public partial class FRMMain:AccountingBaseForm, IMasterBaseForm
{
    private void picNotification_Click(object sender, EventArgs e)
    {
        try
        {
            // Pops the notification menu at the mouse's screen position, so it opens next to the
            // picture that was clicked.
            mnuNotification.Show(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
        }
        catch (Exception ex)
        {
            ex.Log();
        }
    }
        
    private void mnuWage_Click(object sender, EventArgs e)
    {
        try
        {
            Wage.frmWageMain frm = new Wage.frmWageMain(ContextGuid, false);
            Master.DisplayFrm(frm,true);
        }
        catch (Exception ex)
        {
            ex.Log();
        }
    }

    private async void cmManagmentIsabbel_Click(object sender, EventArgs e)
    {
        try
        {

            // The window gets a newly built call-center instance and is shown with this form's
            // Owner as its owner, not with this form as the coupon list is.
            await new Solveren.IsbellCenter.frmSolverenCenterMain(ContextGuid,
                    new PacketParser.Issabel.SolvereneCallCenterBase())
                .ShowAsync(Owner);
        }
        catch (Exception exception)
        {
            exception.Log();
        }
    }

    private void _RPTResid_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(
            new Report.Filter_Forms.FRMFilterForms(ContextGuid, ENFilterType.ReportResid), true);
    }

    private void mnuSumKol_Click(object sender, EventArgs e)
    {
        // Opens the account filter form at the Kol level, passing Guid.Empty as its Guid argument
        // and the current Access.
        Master.DisplayFrm(
            new Report.Filter_Forms.FRMFilter_Hesab(ContextGuid, ENHesabLevel.Kol, Guid.Empty, Access,true), true);
    }

    private void mnuProductVariation_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new Products.Variation.frmProductAttributeMain(ContextGuid), true);
    }

    private async void cmCoupon_Click(object sender, EventArgs e)
    {
        try
        {
            await new DiscountCoupon.frmListCoupon(ContextGuid).ShowAsync(this);
        }
        catch (Exception exception)
        {
            exception.Log();
        }
    }

    private async void mnuPreBuy_Click(object sender, EventArgs e)
    {
        // Arguments run left to right, so the current cashier is awaited first, then a new
        // PishFactor order is generated with the cached Source; both finish before the factor form
        // is built and shown.
        Master.DisplayFrm(new factor.FRM_Factor(await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid), 
                ContextGuid,
                await EntityCache.Business.OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.PishFactor,
                    EntityCache.ClsCache.GetCache(ContextGuid).Source), Access, false)
            , true);
    }

    private void mnuVisitPriod_Click(object sender, EventArgs e)
    {
        // Opens the same visit-period form as mnuCustomerVisitPriod_Click, with the same
        // arguments.
        Master.DisplayFrm(new Customers.Customers.frmVisitPriod(ContextGuid, Access), true);
    }

    private void mnuSanadStatusReportNotif_Click(object sender, EventArgs e)
    {
        try
        {
            Master.DisplayFrm(new SanadStatusReport.frmSanadStatusReportErrorTime(ContextGuid, Access), true);
            // InitVisitPriodAsync is started on the thread pool with _source and is not awaited,
            // so this handler returns at once, and exceptions from that task do not reach the
            // catch below.
            Task.Run(() => { return InitVisitPriodAsync(_source); });
        }
        catch (Exception exception)
        {
            exception.Log();
        }
    }

    private async void mnuAutoUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            await new AutoUpdate.frmAutoUpdate_01(ContextGuid, ENSource.Server).ShowAsync(this);
        }
        catch (Exception exception)
        {
            exception.Log();
        }
    }

    private void mnuCustomerRoles_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new Customers.Role.frmCustomerRoleMain(ContextGuid, false), true);
    }

    private void mnuCustomerVisitPriod_Click(object sender, EventArgs e)
    {
        // Same form and arguments as mnuVisitPriod_Click, reached from another menu entry.
        Master.DisplayFrm(new Customers.Customers.frmVisitPriod(ContextGuid, Access), true);
    }

    private void CMListHesabGroup_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new HesabGroup.frmHesabGroupList(ContextGuid),true);
    }

    private void mnuTicket_Click(object sender, EventArgs e)
    {
        // The ticket editor starts from a default ticket generated with Guid.Empty as its second
        // argument.
        Master.DisplayFrm(new SiteManagement.Ticket.Ticket.frmTicket(ContextGuid,TicketBusiness.GenerateDefault(ContextGuid, Guid.Empty)), true);
    }

    private void mnuTicketList_Click(object sender, EventArgs e)
    {
        // Passes null as the list form's second argument.
        Master.DisplayFrm(new SiteManagement.Ticket.Ticket.frmTicketList(ContextGuid,null),true);
    }

    private void mnuTicketPart_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new SiteManagement.Ticket.FrmTicketPartList(ContextGuid, false),true);
    }

    private void mnuTicketTarget_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(new SiteManagement.Ticket.TicketTarget.frmTicketTargetMain(ContextGuid, false),true);
    }

    private async void mnuInsertDepotHavale_Click(object sender, EventArgs e)
    {
        // A new Havale-type depot document is generated and awaited before the shared depot
        // receipt editor opens on it.
        Master.DisplayFrm(new DepotReceipt.frmDepotReceipt(ContextGuid, await DepotReceiptBusiness.GenerateNewDepotReceiptAsync(ContextGuid,EnDepotReceiptType.Havale),false), true);
    }

    private async void mnuInsertDepotReceipt_Click(object sender, EventArgs e)
    {
        // Same editor as the Havale handler; only the generated document's type differs, here
        // Receipt.
        Master.DisplayFrm(new DepotReceipt.frmDepotReceipt(ContextGuid,await DepotReceiptBusiness.GenerateNewDepotReceiptAsync(ContextGuid,EnDepotReceiptType.Receipt),false), true);
    }

    private void mnuDepotHavaleList_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(
            new DepotReceipt.frmDepotReceiptFilter(ContextGuid,
                new PacketParser.Filters.DepotReceiptFilter()
                {
                    Type = EnDepotReceiptType.Havale, 
                }, false, false),true);
    }

    private void mnuDepotReceiptList_Click(object sender, EventArgs e)
    {
        Master.DisplayFrm(
            new DepotReceipt.frmDepotReceiptFilter(ContextGuid,
                new PacketParser.Filters.DepotReceiptFilter()
                {
                    Type = EnDepotReceiptType.Receipt
                }, false, false),true);
    }
}
