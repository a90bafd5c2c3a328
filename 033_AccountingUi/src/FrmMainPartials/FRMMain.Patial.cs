/*
 * Each of the main form's three task-returning helpers starts one asynchronous step: connecting
 * the entity cache under the form's context GUID, showing the CLSYadavariCheck dialog with this
 * form, or showing the recovery form. Callers can await or combine the returned tasks.
 */
using Serilog;
using AccountingDal.Access.Interfaces;
using AccountingUi.Check.Report;
using AccountingUi.Setting;
using CheckPrint;
using DevComponents.DotNetBar;
using EntityCache;
using FormCustom;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.EventArgs.LoginResponseEventArgs;
using static PacketParser.EventArgs.LoginResponseEventArgs.AutomationSettingsDto;
using Point = System.Drawing.Point;
using BackUpDLL;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
        #region open Forms
        async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> openEntityCacheTask()
        {
            // Awaits the connection and hands back its result unchanged, so the caller inspects
            // the wrapped login response itself.
            return await EntityCacheConfigCommon.ConnectAsync(contextGuid: base.ContextGuid);
        }

        Task checkYadavariTask()
        {
            // The task is returned directly rather than awaited here, leaving completion handling
            // to the caller.
            return CLSYadavariCheck.ShowAsync(contextGuid: ContextGuid, this);
        }
        Task recoveryTask()
        {
            return this.ShowRecoveryFormAsync();
        }
        #endregion
    }
}
