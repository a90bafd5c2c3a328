/*
 * Splits a status report list into document-status and cheque-status entries and fills the two
 * access controls with them, each paired with the user's default access byte for manual documents
 * or for cheques. The method polls until the form has a window handle, because BeginInvoke needs
 * one, and then queues one UI-thread update. It gives up early if the form is disposed or the
 * token is cancelled, and it logs errors instead of throwing them.
 */
using AccountingUi._Common;
using AccountingUi.Properties;
using EntityCache.Business;
using EntityCache.Business.Report;
using EntityCache.cacheEntity;
using FormCustom.Cache;
using FormCustom.Controls;
using PacketParser.Access;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.User
{
    public partial class frmUserNew : FormCustom.AccountingBaseForm
    {
        private async Task LoadSanadStatus(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            try
            {
                // A null listStatus leaves both lists null, and the matching setup calls below are
                // then skipped.
                List<SanadStatusReportBusiness> sanadStatus = listStatus?
                    .Where(p => p.AsType == Document.sanad)?.ToList();

                List<SanadStatusReportBusiness> sanadChequeStatus = listStatus?
                    .Where(p => p.AsType == Document.check)?.ToList();

                byte? sanadAccess = _user?.UserAccess?.ManualSanad?.SanadStatusDefaultAccess;
                byte? sanadChequeAccess = _user?.UserAccess?.Check?.SanadStatusDefaultAccess;

                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        // The delay does not take the token, so a cancellation is seen only on the
                        // next pass, up to 100 ms later.
                        await Task.Delay(100);
                        continue;
                    }

                    if (IsDisposed || token.IsCancellationRequested) return;

                    // The queued delegate runs later on the UI thread, so exceptions it raises do
                    // not reach the catch below.
                    BeginInvoke(new Action(() =>
                    {
                        if (sanadStatus != null)
                        {
                            clsHelper.SetupUcAccessCheckboxComboUcList(
                                ucSanadAccess, sanadAccess, sanadStatus, null, null);
                        }

                        if (sanadChequeStatus != null)
                        {
                            clsHelper.SetupUcAccessCheckboxComboUcList(
                                ucSanadChequeAccess, sanadChequeAccess, sanadChequeStatus, null, null);
                        }
                    }));

                    break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
