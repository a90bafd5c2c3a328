/*
 * Two event handlers of FRMCheck for payable cheques. Switching tabs cancels any earlier search
 * and starts a new async search, shown in a Waiter dialog. The context-menu action turns the
 * selected cheques into one RasGiriBusiness and edits it in FRMRasgiri.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PayamakDAL;
using SmartAssembly.Attributes;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System.Windows.Forms;
using System.Threading;
using System.Linq;
using System.ComponentModel;
using System;
using EntityCache;
using AccountingDal;
using AccountingUi.RasGiri;
using EntityCache.Models;

namespace AccountingUi.Check.Check
{
    public partial class FRMCheck : FormCustom.AccountingBaseForm
    {

        private void TCCheckSH_SelectedIndexChanged(object sender, TabStripTabChangedEventArgs e)
        {
            try
            {

                // Signals cancellation to the previous search before the field is replaced; on the
                // first switch the field is null and ?. skips the call.
                _ChequeSh_SearchToken?.Cancel();
                // The new source cancels itself after 60000 ms (60 seconds).
                _ChequeSh_SearchToken = new CancellationTokenSource(60000);
                var token = _ChequeSh_SearchToken.Token;
                // The search task starts here and is handed to Waiter with a translated caption.
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری اسناد پرداختنی"), this, SearchOnCheckShAsync(token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Async void: nothing awaits this handler, so its exceptions must be caught and logged
        /// here.
        /// </summary>
        private async void cmCheckSh_RasGiri_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                var rasgiri = new RasGiriBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(),
                    BaseDateM = DateTime.Now
                };

                var checksh = await CheckShGetSelectedListAsync();
                // A null or empty selection returns without opening the dialog.
                if (checksh == null || !checksh.Any()) return;


                // Each selected cheque becomes one detail row, so two cheques give two rows dated
                // by their due date.
                foreach (var item in checksh)
                {
                    rasgiri.AddItem(new RasGiriDetBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        DateM = item.DateSaresid,
                        Price = item.Price,
                        Description = item.RowDesc

                    });
                }
                // Set again after the await, so it holds the time just before the dialog opens.
                rasgiri.BaseDateM = DateTime.Now;

                var frm = new FRMRasgiri(ContextGuid, rasgiri);
                FormCustom.Utilities.CheckVisibility(this);
                frm.ShowDialog(this);
                // ShowDialog does not dispose the form, so it is disposed explicitly.
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


    }
}
