/*
 * Lets the user import collected device data into the current inventory-count sheet. The handler
 * shows the parser dialog, parses its data for the chosen depot and merges the result into the
 * shared detail list held in _cls, then reloads. Each failure, or any warning picked up on the
 * way, lands in one ReturnedSaveFuncInfo that the finally block shows to the user.
 */
using AccountingDal.AnbarGardani;
using AccountingUi.Assistance;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Froms;
using FormCustom.Froms.LkManage;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Stimulsoft.Base;
using Serilog;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FRMAnbarGardaniDetails : LkUiFactory
    {
        private async void mnuDataCollector_Click(object sender, EventArgs e)
        {
            var returnRes = new ReturnedSaveFuncInfo();
            try
            {
                frmDataCollectorParser frm = new frmDataCollectorParser(ContextGuid, this.Access, PacketParser.Entities.Document.AnbarGardani);
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                var retRes = await DataCollectorDataParser.ParseDataAnbarGardaniAsync(this.ContextGuid, frm.Data, frm.FirstDepotGuid, this.system);
                // The parse result is folded into returnRes so an error from the parser both stops
                // the import here and is reported by the finally block.
                returnRes.AddReturnedValue(retRes, ReturnedState.Non);
                if (returnRes.HasError)
                    return;
                // A null result, a null value list or an empty list all end the import quietly,
                // with nothing added.
                if (retRes?.value?.Any() != true)
                    return;

                // Rows with neither a surplus nor a shortage (both quantities zero or less) are
                // dropped, so matching items do not add empty detail rows.
                var anbarGardans = retRes.value.Where(p =>
                    p.QtEzafe > 0 || p.QtKasr > 0).ToList();

                _cls.AddRangeToDetList(anbarGardans, true);
                // The reload is started on the thread pool and not awaited, so the handler
                // finishes without waiting for the grid to refresh.
                Task.Run(() => LoadDataAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnRes.AddReturnedValue(ex, "");
            }
            finally
            {
                // Only errors and warnings open a message; a successful import shows nothing.
                if (returnRes.HasError|| returnRes.HasWarning)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnRes,"پیغام سیستم");
                }
            }
        }
    }
}
