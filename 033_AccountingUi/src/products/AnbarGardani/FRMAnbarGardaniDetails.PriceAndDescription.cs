/*
 * Handles two edits on this detail form: a button that fills in missing unit prices for rows that
 * record a quantity difference, and a description box whose changes flag the form as modified.
 * After the price pass, the button restarts the background label refresh.
 */
using AccountingDal;
using AccountingDal.Contracts;
using AccountingDal.Models;
using AccountingUi.Officeowner;
using JallaLio;
using SyvoNor_hesabdari.Properties;
using DNTPersianUtils.Core;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Flow;
using EntityCache.BusinessV7;
using EntityCache.SP;
using EntityCacheStandard;
using FormCustom.Froms;
using FormCustom.Froms.LkManage;
using LkStuffControll;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using NP.Service.Epl.LkCheck.Contracts;
using NP.Utility;
using PayamakSettings;
using PresentationControls;
using PresentationControls.ObjectPool;
using Serilog;
using Serilog.Formatting.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Runtime.Caching;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web.ModelBinding;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FRMAnbarGardaniDetails : LkUiFactory
    {
        private void btnUpdatePrice_Click(object sender, EventArgs e)
        {
            try
            {
                prgBar.Visible = true;
                // Maximum is the row count, or 0 when the list is null, so the per-row increment
                // ends exactly at Maximum.
                prgBar.Maximum = _listDetAll?.Count() ?? 0;
                prgBar.Value = 0;
                var i = 0;
                foreach (var det in (_listDetAll ?? new List<PrdAnbarGardaniDetBusiness>()))
                {
                    prgBar.Value = ++i;
                    if (det.UnitPrice <= Decimal.Zero)
                    {
                        // Only rows with a surplus or shortage get a placeholder price: UnitPrice
                        // 0 with QtKasr 2 becomes 1, while UnitPrice 0 with both quantities 0
                        // stays 0.
                        if (det.QtEzafe != Decimal.Zero || det.QtKasr != Decimal.Zero)
                        {
                            det.UnitPrice = 1;
                        }
                    }
                }

                // Cancelling the previous source stops an older refresh still running, so only the
                // latest one updates the labels.
                _refreshLableToken?.Cancel();
                // The new token also cancels itself after 60000 ms (60 seconds).
                _refreshLableToken = new CancellationTokenSource(60000);
                var tokenRefresh = _refreshLableToken.Token;
                // The refresh task is started without being awaited.
                _= Task.Run(() => RefreshLablesAsync(tokenRefresh));


                prgBar.Visible = false;
                Modified = true;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void TXTDesc_TextChanged(object sender, EventArgs e)
        {
            // Any text change counts as an edit, even one that restores the earlier text.
            Modified = true;
        }

    }
}
