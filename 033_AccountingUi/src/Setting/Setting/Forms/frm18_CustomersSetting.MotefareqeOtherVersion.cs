/*
 * Loads the customers whose GUIDs are stored as a comma-separated list in the local customer
 * settings, fetching each one in turn. It then waits for the form's window handle and binds the
 * result to the grid on the UI thread. The method stops quietly at several checkpoints if the form
 * is disposed or the token is cancelled, so a closed form is never touched. Errors raised before
 * the UI step are logged and swallowed.
 */
using AccountingUi.Classes;
using BehComponents;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using NPLink;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DataBase;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Serilog;
using AccountingDal.Settings;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using FormCustom.UC.Grid;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm18_CustomersSetting : frmSettingBaseForm
    {

        private async Task LoadCustomerMotefareqeAsync(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }
            try
            {
                // A null setting object, customer section or list string yields null here, which
                // ends the load before any lookup.
                List<string> customerMotefareqeList = LocalSetting?.Customers?.CustomerMotefaregheGuidList?.Split(',').ToList();
                if (customerMotefareqeList is null || customerMotefareqeList.Any() is false)
                {
                    return;
                }
                // Each entry is stripped of these characters before parsing, so an entry wrapped
                // in square brackets or quotes still parses as a GUID, while entries that still
                // fail to parse are skipped.
                string[] patternsToRemove = new string[] { "@", "[", "]", @"\", @"\ ", @" \", "\"" };
                List<CusCompactBusiness> customerList = new List<CusCompactBusiness>();
                foreach (string item in customerMotefareqeList)
                {
                    if (IsDisposed is true || token.IsCancellationRequested)
                    {
                        return;
                    }
                    string selstr = item;
                    foreach (string pattern in patternsToRemove) { selstr = selstr.Replace(pattern, string.Empty); }
                    if (Guid.TryParse(selstr, out Guid guid))
                    {
                        // Lookups run one after another; a GUID with no matching customer is left
                        // out rather than added as null.
                        CusCompactBusiness? cus = await CusCompactBusiness.GetAsync(ContextGuid, system, guid, null, "", token);
                        if (cus != null)
                        {
                            customerList.Add(cus);
                        }
                    }
                }

                if (IsDisposed is true || token.IsCancellationRequested)
                {
                    return;
                }
                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists;
                // the delay ignores the token, so cancellation is noticed only at the next loop
                // check.
                while (IsDisposed is false && token.IsCancellationRequested is false)
                {
                    if (IsHandleCreated is true)
                    {
                        break;
                    }

                    await Task.Delay(100);
                }

                if (IsDisposed is true || token.IsCancellationRequested)
                {
                    return;
                }

                // The delegate runs later on the UI thread, outside this method's try block, so
                // the outer catch does not see its exceptions.
                BeginInvoke(() =>
                {
                    if (IsDisposed is true || token.IsCancellationRequested)
                    {
                        return;
                    }
                    try
                    {
                        this.DGCustomerMotafareghe.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font, true);
                        CustomerBindingSource.DataSource = customerList?.ToSortableBindingList(token);

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        // Because this runs on the UI thread after the outer try has finished, the
                        // rethrown exception goes to the UI thread's exception handling after
                        // being logged.
                        throw;
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
