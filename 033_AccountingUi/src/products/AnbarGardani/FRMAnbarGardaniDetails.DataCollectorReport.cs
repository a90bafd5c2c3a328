/*
 * Imports data-collector readings into the form's current document. A dialog gathers the raw data
 * and a first depot, the parser turns them into detail rows, and rows with a positive QtEzafe or
 * QtKasr are appended before the grid reloads. Parser results and caught exceptions go into one
 * ReturnedSaveFuncInfo, which is shown only when it holds an error or warning.
 */
using AccountingDal.AnbarGardani;
using AccountingUi.Assistance;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Accounting;
using EntityCache.Entities;
using FormCustom.Froms.LkManage;
using FormCustom.Froms.Partial;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DataBaseEntities;
using PacketParser.Entities;
using PacketParser.UserManager;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FRMAnbarGardaniDetails : LkUiFactory
    {
        async void mnuDataCollector_Click(System.Object sender, System.EventArgs e)
        {
            var returnReport = new ReturnedSaveFuncInfo();
            try
            {
                var _frmManage = new frmDataCollectorParser(ContextGuid, Access, Document.Prd_AnbarGardaniHeader);
                // Cancelling the dialog leaves the detail list untouched and shows nothing.
                if (_frmManage.ShowDialog(this) != DialogResult.OK) return;
                var result = await DataCollectorDataParser.ParseDataAnbarGardaniAsync(ContextGuid, _frmManage.Data, _frmManage.FirstDepotGuid, system);
                returnReport.AddReturnedValue(result);
                if (!returnReport.HasError && result?.value?.Any() == true)
                {
                    // Rows are kept when either quantity is above zero: QtEzafe 0 with QtKasr 2 is
                    // kept, and 0 with 0 is dropped.
                    var dataList = result.value.Where(p => p.QtEzafe > 0 || p.QtKasr > 0).ToList();
                    _cls.AddRangeToDetList(dataList, true);
                    // The reload runs on a pool thread and is not awaited, so the report step
                    // below does not wait for it.
                    Task.Run(() => LoadDataAsync(false));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnReport.AddReturnedValue(ex);
            }

            if (returnReport.HasError || returnReport.HasWarning)
                await this.ShowReturnedSavedFuncInfoAsync(returnReport);
        }
    }
}
