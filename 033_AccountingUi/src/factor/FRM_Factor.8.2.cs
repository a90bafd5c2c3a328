using AccountingDAL.ReportCls;
using DevComponents.DotNetBar.Keyboard;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Cheques;
using EntityCache.Business.Core;
using EntityCache.Business.Forooshgah;
using EntityCache.Business.Kalas;
using EntityCache.Business.ListOfValues;
using EntityCache.Business.Print;
using EntityCache.Business.SystemSafety;
using EntityCache.DataTransferObject;
using EntityCache.Report;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.DataTransferObject;
using PacketParser.Entities.EntityStStyle;
using PacketParser.Entities.JalaliDateTime;
using PacketParser.Entities.NotApearEntityStStyle;
using PacketParser.Entities.NotSending;
using PacketParser.Enums;
using PacketParser.Extension;
using PacketParser.Interfaces;
using PacketParser.Interfaces.Model;
using PacketParser.Logging;
using PacketParser.Numerical;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.AllBranch;
using PacketParser.Settings.InSetting;
using PacketParser.Utilities;
using PacketParser.Utilities.Threading;
using PayamakUi;
using PayamakUi.Class;
using PayamakUi.DataTransferObject;
using PayamakUi.Ui;
using Serilog;
using Stimulsoft.Base.Drawing;
using EntityCache.Business.MarketTab;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.DataTransferObject.Accounting;
using EntityCache.DataTransferObject.FactorMali;
using EntityCache.DataTransferObject.MaliTransactions.BoardkharjOnvan;
using EntityCache.DataTransferObject.MaliTransactions.HesabBandiTarkib;
using EntityCache.DataTransferObject.MaliTransactions.MasafForm;
using EntityCache.DataTransferObject.MaliTransactions.RankBropBime;
using PacketParser.ObserverPattern;
using PacketParser.Services;
using AccountingUi.posline;
using AccountingUi.Banking;
using AccountingUi.Khazane;
using PayamakUi.MessageBox;
using AccountingDAL;
using EntityCache.DataTransferObject.Banking;
using System.Security.Cryptography;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        private async Task AddPardakhtAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // One 60-second token covers the party lookup and the label refresh below,
                // including the time the user spends in the dialog, so a long dialog session
                // leaves little or no time for those calls.
                var token = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token;
                var pardakhtBusiness = await _order.GetPardakhtAsync(system);
                var guid = pardakhtBusiness.Guid;

                var frm = new Khazane.frmKhazane(ContextGuid, pardakhtBusiness, Access, true, TXTTotalSum.Text.ParseToDecimal())
                {
                    FactorSum = TXTTotalSum.Text.ParseToDecimal()
                };
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The party must be loaded before its Guid is compared with the invoice party.
                    await frm.KhazaneItem.GetTafsilAsync(system, token);
                    // An empty party from the dialog never clears the invoice party, and an
                    // unchanged one causes no write.
                    if (frm.KhazaneItem.TafsilGuid != Guid.Empty && frm.KhazaneItem.TafsilGuid != _order.GetTafsilGuid()) await _order.SetTafsilGuid(frm.KhazaneItem.TafsilGuid, system, false);
                    // The invoice date follows the treasury document only when the two differ by
                    // more than 30 seconds, so sub-second or small clock differences do not
                    // rewrite the invoice date.
                    if (Math.Abs(pardakhtBusiness.Date.Subtract(_order.GetDate()).TotalSeconds) > 30 *1)
                        await _order.SetDateAsync(pardakhtBusiness.Date, system);

                    await EnablePardakhtAsync();
                    await DisplayCustomerLablesAsync(token);
                    await RefreshPardakhtAsync();

                    // The document Guid was captured before the dialog; if the dialog left the
                    // document with no detail rows (or null), its link to the invoice is dropped
                    // so no empty payment document stays attached.
                    if (pardakhtBusiness?.DetailList?.Any() != true)
                        _order.RemoveFromLinkedSanad(guid, Document.AccDocPardakht2);
                }
            }
            catch (Exception exception)
            {
                // Any failure, including an expired token, is only logged; the caller sees no
                // exception.
                Log.Error(exception, "");
            }
            finally
            {
                // Set in finally, so the form counts as changed even when the dialog is cancelled
                // or a step throws.
                IsFormContentsChanged = true;
            }
        }

        private async Task AddReceptionAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var token = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token;
                var receptionBusiness = await _order.GetReceptionAsync(EnSystem.Khazane, "", false);
                var guid = receptionBusiness.Guid;

                var frm = new Khazane.frmKhazane(ContextGuid, receptionBusiness, Access, true, TXTTotalSum.Text.ParseToDecimal())
                {
                    FactorSum = TXTTotalSum.Text.ParseToDecimal()
                };
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Unlike the payment path, the party is not loaded here before the comparison.
                    if (frm.KhazaneItem.TafsilGuid != Guid.Empty && frm.KhazaneItem.TafsilGuid != _order.GetTafsilGuid()) await _order.SetTafsilGuid(frm.KhazaneItem.TafsilGuid, system, false);
                    if (Math.Abs(receptionBusiness.Date.Subtract(_order.GetDate()).TotalSeconds) > 30 *1)
                        await _order.SetDateAsync(receptionBusiness.Date, system);

                    await EnableReceptionAsync();
                    await DisplayCustomerLablesAsync(token);
                    await RefreshReceptionAsync(token);

                    // The receipt is removed from the invoice links under the cash-receipt
                    // document type, matching the payment rule above.
                    if (receptionBusiness?.DetailList?.Any() != true)
                        _order.RemoveFromLinkedSanad(guid, Document.AccDocCashReceipt);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            finally
            {
                IsFormContentsChanged = true;
            }
        }
    }
}
