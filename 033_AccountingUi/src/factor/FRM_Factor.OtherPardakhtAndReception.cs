/*
 * Opens the treasury dialog (Khazane.frmKhazane) for the order's pardakht or reception, seeded
 * with the total parsed from TXTTotalSum. On OK it copies the dialog's tafsil and any date drift
 * beyond 30 seconds back to the order, refreshes the form, stores the dialog's item on the order
 * and adds or removes that document in the order's linked sanads. Failures are logged and
 * swallowed, and the form is always marked as changed.
 */
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Helper;
using EntityCache.Helper.ElementProperty;
using EntityCache.SubSystemBusiness;
using EntityCache.Utilities;
using EntityCache.Utilities.ControlEdit;
using EntityCache.Utilities.DatabaseQueries;
using FormCustom;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Data;
using PacketParser.Entities;
using PacketParser.Entities.History;
using PacketParser.Entities.Interfaces;
using PacketParser.Finance.Pos;
using PacketParser.Helper.Data;
using PacketParser.Helper.Data.Entity;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PayamakDAL;
using PayamakDAL.PosDAL;
using PayamakPresentation.Company;
using PayamakUi;
using PayamakUi.GlobalForms;
using PosCommunicationStandard.Entities;
using PosCommunicationStandard.PacketHandlers;
using ResourceManagement;
using Serilog;
using Stimulsoft.Data.Adapters;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using SubSystemHandler;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Stimulsoft.Report.StiOptions.Export;
using static Stimulsoft.Report.StiOptions.Viewer;
using static PacketParser.Utilities;
using Account = PacketParser.Finance.Account;

namespace AccountingUi.factor;

public partial class FRM_Factor : MessageSenderCacheBaseForm
{
    #region --->>Pardakht

    private async Task AddPardakhtAsync()
    {
        // Keeps the pardakht's Guid from before the dialog, so the unlink at the end uses that
        // Guid.
        Guid realPardakhtGuid;

        // The using declaration disposes the monitor when the method exits; the threshold is in
        // microseconds (60000 µs = 60 ms).
        using var jm = new JaegerMonitor(nameof(AddPardakhtAsync), maxMicrosecondThreshold: 60000);
        try
        {
            var pardakht = await _order.GetPardakhtAsync(system, default, "");
            pardakht.IsTemp = chbIsTemp.Checked;
            realPardakhtGuid = pardakht.Guid;

            var frm = new Khazane.frmKhazane(ContextGuid, pardakht, Access, true, ParseToDecimal(TXTTotalSum.Text))
                { FactorSum = ParseToDecimal(TXTTotalSum.Text) };
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Times out 60000 ms after creation, which is after the dialog has closed.
                var cancellationToken = new CancellationTokenSource(60000).Token;
                // Loads the tafsil onto the dialog's item before its TafsilGuid is compared below.
                await frm.KhazaneItem.GetTafsilAsync(system, cancellationToken, "", true);

                // Only a non-empty tafsil that differs from the order's current one is written
                // back, so an untouched dialog does not re-save the order.
                if (frm.KhazaneItem.TafsilGuid != Guid.Empty &&
                    frm.KhazaneItem.TafsilGuid != _order.GetTafsilGuid())
                    await _order.SetTafsilGuid(frm.KhazaneItem.TafsilGuid, system);

                // A drift of 45 s moves the order's date to the pardakht's date; a drift of 20 s
                // in either direction leaves it unchanged.
                var time = pardakht.Date.Subtract(_order.GetDate());

                if (Math.Abs(time.TotalSeconds) > 30)
                    await _order.SetDateAsync(pardakht.Date, system);

                await EnablePardakhtAsync();
                await DisplayCustomerLablesAsync(cancellationToken, true);
                await RefreshPardakhtAsync();
                // Stores the dialog's edited item on the order in place of the instance fetched
                // above.
                _order.SetPardakht((PardakhtBusiness)frm.KhazaneItem);
                await _order.GetLinkedSanadAsync(system); //for making sure if it is not loaded

                // A positive sum links the pardakht at its Sum; a zero or negative sum removes any
                // existing link.
                if (frm.KhazaneItem.Sum > 0)
                    await _order.AddToLinkedSanadsAsync(pardakht.Guid, Document.Pardakht, pardakht.Sum);
                else
                    _order.RemoveFromLinkedSanad(pardakht.Guid, Document.Pardakht);

                // With no detail rows (or a null list), the link is removed by the saved Guid,
                // even if it was just added above.
                if (!(pardakht?.DetailList?.Any() ?? false))
                    _order.RemoveFromLinkedSanad(realPardakhtGuid, Document.Pardakht);
            }
        }
        catch (Exception e)
        {
            // Exceptions are swallowed, so the caller's await completes normally.
            Log.Error(e, "");
        }
        finally
        {
            // Runs on cancel and on error too, so the form is flagged as changed either way.
            IsFormContentsChanged = true;
        }
    }

    #endregion

    #region --->>Reciption

    /// <summary>
    /// Follows the same flow as AddPardakhtAsync. It differs in fetching with EnSystem.Accounting,
    /// having no monitor, no tafsil load or linked-sanad preload, and passing the token to the
    /// refresh.
    /// </summary>
    private async Task AddReception()
    {
        Guid realReceptionGuid;
        try
        {
            var reception = await _order.GetReceptionAsync(EnSystem.Accounting);
            reception.IsTemp = chbIsTemp.Checked;
            realReceptionGuid = reception.Guid;

            var frm = new Khazane.frmKhazane(ContextGuid, reception, Access, true, ParseToDecimal(TXTTotalSum.Text))
                { FactorSum = ParseToDecimal(TXTTotalSum.Text) };

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The 60000 ms timeout starts here, after the dialog has closed.
                var cancellationToken = new CancellationTokenSource(60000).Token;
                if (frm.KhazaneItem.TafsilGuid != Guid.Empty &&
                    frm.KhazaneItem.TafsilGuid != _order.GetTafsilGuid())
                    await _order.SetTafsilGuid(frm.KhazaneItem.TafsilGuid, system);

                var time = reception.Date.Subtract(_order.GetDate());
                if (Math.Abs(time.TotalSeconds) > 30)
                    await _order.SetDateAsync(reception.Date, system);

                await EnableReceptionAsync();
                await DisplayCustomerLablesAsync(cancellationToken, true);
                await RefreshReceptionAsync(cancellationToken);
                _order.SetReception((ReceptionBusiness)frm.KhazaneItem);

                if (frm.KhazaneItem.Sum > 0)
                    await _order.AddToLinkedSanadsAsync(reception.Guid, Document.Reciption, reception.Sum);
                else
                    _order.RemoveFromLinkedSanad(reception.Guid, Document.Reciption);

                // Same rule as for pardakht: no detail rows means the reception is unlinked by its
                // original Guid.
                if (!(reception?.DetailList?.Any() ?? false))
                    _order.RemoveFromLinkedSanad(realReceptionGuid, Document.Reciption);
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
        finally
        {
            // Marks the form changed even when the dialog was cancelled or an exception was
            // logged.
            IsFormContentsChanged = true;
        }
    }

    #endregion
}
