/*
 * Keeps saving the open order as a temporary copy, once every SaveTempBusiness.Delay, until the
 * form is disposed, the token is cancelled or _orderHasBeenSaved is set. Each pass makes sure the
 * order has a Guid, swaps Btn_Temp's image on the form's thread, and then passes ContextGuid,
 * system and _order to SaveTempBusiness.SaveOrderAsync.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Classes;
using AccountingUi.Factor;
using AccountingUi.InputForms;
using AccountingUi.Reports;
using AccountingUi.Server;
using AccountingUi.SendMessages;
using AccountingUi.Services.PlugService;
using Accounting.Reports;
using ActivationInfoSpace;
using AD.ProjectSetting;
using BehComponents;
using BehComponents.MenusInit;
using BehComponents.UserAndAccess;
using BehComponents.Winform;
using Classes.Constants;
using Common;
using Common.Channels;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Global;
using FormCustom.SearchControls;
using Logging;
using NHibernateQuery.Query;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.BusinessLayer;
using PacketParser.DataBase;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Accounting.Settings;
using PacketParser.Entities.Accounting.SignalR;
using PacketParser.Entities.Core;
using PacketParser.Entities.HesabfaEntities;
using PacketParser.Entities.Monitoring.JaegerEntetis;
using PacketParser.Entities.Taskes;
using PacketParser.Enums;
using PacketParser.Enums.OverAll;
using PacketParser.Messages;
using PacketParser.Models;
using PacketParser.Models.PacketExtention;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PayamakUi;
using Printing;
using Printing.Funcs.BodyFuncs.Settings;
using ServiceCommon;
using ServiceCommon.Dto;
using ServiceDatabase.Querys.Accounting;
using ServiceDatabase.Querys.Sanad;
using ServiceDatabaseSqlServer;
using ServiceDatabaseSqlServer.Queries.Accounting;
using ServiceDatabaseSqlServer.Queries.Accounting.Get;
using Stimulsoft.Report.Dictionary;
using Telerik.Documents.Layout;
using Telerik.WinControls.UI;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// The token is only read between steps and not passed to Task.Delay, so a cancel takes
        /// effect only after the current wait ends.
        /// </summary>
        private async Task SaveTempAsync(CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !token.IsCancellationRequested && !_orderHasBeenSaved)
                {
                    await Task.Delay(SaveTempBusiness.Delay);
                    // The form may close, or the order may be saved, during the delay, so the stop
                    // conditions are checked again before doing any work.
                    if (IsDisposed || token.IsCancellationRequested || _orderHasBeenSaved) break;

                    // شرط حیاتی: تا Guid تنظیم نشود، SaveTemp را شروع نکن
                    if (_order.Guid == Guid.Empty)
                        _order.Guid = Guid.NewGuid();

                    // صبر کوتاه تا ContextGuid و UI مقداردهی شوند
                    await Task.Delay(100);

                    // If the handle is still missing, the save is skipped and the loop waits a
                    // full delay before trying again.
                    if (IsDisposed || token.IsCancellationRequested || _orderHasBeenSaved) break;
                    if (!IsHandleCreated) continue; // هنوز پنجره ساخته نشده

                    if (IsDisposed || token.IsCancellationRequested || _orderHasBeenSaved) break;

                    // Invoke needs a created handle and blocks until the image is set; if the form
                    // closes after the check above, Invoke throws and the catch ends the loop.
                    Invoke((Action)(() => Btn_Temp.Image = Resources.Enabale_save_temp(new Size(24, 24))));

                    if (IsDisposed || token.IsCancellationRequested || _orderHasBeenSaved) break;

                    // The same _order instance is passed on every pass, so each save carries its
                    // latest edits.
                    await SaveTempBusiness.SaveOrderAsync(ContextGuid, system, _order);
                }
            }
            catch (Exception e)
            {

                // Any failure stops autosaving for good; it is logged, not rethrown, so the
                // returned task completes normally.
                WebErrorLog.Instance.StartLog(e);
            }
        }
    }
}
