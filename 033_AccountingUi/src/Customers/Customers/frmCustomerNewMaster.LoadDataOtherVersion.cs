/*
 * Loads the data for this form and checks its code field. LoadDataAsync reads the settings, the
 * group, the tafsil group, the moein, a code and LastOrder, then waits for the window handle. It
 * then fills the dropdowns, prices and costs in parallel, and finally reloads the tafsil record
 * into Str on the UI thread. RefreshCodeAsync turns Timer_Code back on when the number in TxtCode
 * already belongs to a tafsil record other than Str. Both methods log exceptions and do not
 * rethrow them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualBasic.FileIO;
using Serilog;
using Telerik.WinControls.UI;
using Telerik.WinControls.Data;
using Telerik.WinControls.Localization;
using Telerik.WinControls;
using PayamakPanel.Controls.DialogPerson.DropDown;
using PayamakPanel.Manual;
using PayamakPanel;
using Payamak_Hesabdari;
using DevComponents.DotNetBar;
using PackItem.Info;
using PacketParser.BusinessLayer;
using PacketParser.DAL;
using PacketParser.DataLayer;
using PacketParser.Dtos;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.Extensions;
using PacketParser.Settings.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Model.Accounting;
using EntityCache.Model.Common;
using EntityCache.Model.Phone;
using EntityCache.Species;
using EntityCache;
using PriceAndCost2;
using FormCustom;
using JALLEDEX;

namespace AccountingUi.Customers.Customers
{
    public partial class frmCustomerNewMaster : AccountingBaseForm
    {
        /// <summary>
        /// The steps run in a fixed order: the handle wait comes before any control access, and Str
        /// is replaced only after all nine loaders finish. The token is checked only in the handle
        /// loop and before the final BeginInvoke, and it is also passed to GetCodeAsync.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                var group = await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);
                // When no group is found, Guid.Empty is passed instead of throwing a null
                // reference.
                var gp = await TafsilGroupBusiness.GetAsync(ContextGuid, group?.TafsilGroupGuid ?? Guid.Empty);

                MoeinBusiness moein = null;
                // moein stays null when no tafsil group was found.
                if (gp != null)
                {
                    Guid moeinGuid = await gp.GetMoeinGuidAsync();
                    moein = await MoeinBusiness.GetAsync(ContextGuid, moeinGuid);
                }

                var codeTafsili = await Str.GetCodeAsync(EnSystem.Hesabdari, "", token);
                // LastOrder is a form member, looked up by the Str.Guid current at this point.
                LastOrder = await OrderBusiness.GetLastOrderByTafsilGuidAsync(ContextGuid, Str.Guid, Document.Customer);
                // Polls every 300 ms until the handle exists, because InvokeIfNeeded and
                // BeginInvoke below need it. For example, a handle created at 700 ms is seen after
                // three delays, at about 900 ms. The method returns without loading if the form is
                // disposed or cancelled in the meantime.
                while (!IsHandleCreated)
                {
                    await Task.Delay(300);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                //show contact onload
                _ = Task.Run(async () => { await CusBusiness.ShowContactInfoAsync(ContextGuid, credential, txtMobile, txtPhones); });

                var taskLoadMetaData = LoadMetaDataAsync();
                var task2 = Task.Run(async () => { await LoadPricesAsync(); });
                var task3 = Task.Run(async () => { await LoadCostsAsync(); });
                // These loaders run on thread-pool threads, so each one clears its combo's Text
                // through InvokeIfNeeded before loading.
                var task4 = Task.Run(async () =>
                {
                    CmbCustomerGroup.InvokeIfNeeded(() => CmbCustomerGroup.Text = "");
                    await CmbCustomerGroup.LoadDataAsync(ContextGuid, CusGroupBusiness.GetAllGroupsAsync,
                        CusGroupBusiness.GetCurrentUserAccessedGroupsAsync, null, null, ContextGuid.ToString(), "");
                });

                var task5 = Task.Run(async () =>
                {
                    CmbCustomerCity.InvokeIfNeeded(() => CmbCustomerCity.Text = "");
                    await CmbCustomerCity.LoadDataAsync
                        (ContextGuid, GeographyBusiness.GetAllAsync, null, null, null, "");
                });

                var task6 = Task.Run(async () =>
                {
                    // ﺑﺎرﮔﻴﺮي ﻧﺤﻮه آﺷﻨﺎﻳﻲ ﻃﺮف در ﻛﺎﻣﺒﻴﻮﺑﺎﻛﺲ
                    CmbHow.InvokeIfNeeded(() => CmbHow.Text = "");
                    // The model's HelpCondition for the HowId column becomes the filter string for
                    // CmbHow.
                    var cmb = await FunctionBusiness.CreateModelAsync(ContextGuid, Document.Customer, Tables.Tafsil, "HowId", "AfterEdited");
                    await CmbHow.LoadDataAsync(ContextGuid, null, null, "", null, cmb.Model.HelpCondition, GroupOptions.Both,"");
                });

                var task7 = Task.Run(async () =>
                {
                    // ﺑﺎرﮔﻴﺮي نوع بازاریاب در ﻛﺎﻣﺒﻴﻮﺑﺎﻛﺲ
                    CmbSalesmanType.InvokeIfNeeded(() => CmbSalesmanType.Text = "");
                    await CmbSalesmanType.LoadDataAsync(ContextGuid, null, null,
                        null, null, $"[{Document.Customer}].[{ColumnTables.SalesmanTypeGuid}]", GroupOptions.Both);
                });

                var task8 = Task.Run(async () =>
                {
                    // ﺑﺎرﮔﻴﺮي نوع ارتباط در ﻛﺎﻣﺒﻴﻮﺑﺎﻛﺲ
                    CmbRelationType.InvokeIfNeeded(() => CmbRelationType.Text = "");
                    await CmbRelationType.LoadDataAsync(ContextGuid, null, null,
                        null, null, $"[{Document.Customer}].[{ColumnTables.RelationTypeGuid}]", GroupOptions.Both);
                });

                var task9 = Task.Run(async () =>
                {
                    CmbIntroducer.InvokeIfNeeded(() => CmbIntroducer.Text = "");
                    await CmbIntroducer.LoadDataAsync(ContextGuid, TafsilBusiness.GetIntroducersAsync, () =>TafsilBusiness.GetIntroducersByAccessAsync(ContextGuid), CmbIntroducer_ItemAdding,null, null, StaticTafsilGuid.Introducer.ToString());
                });

                // If any loader faults, its exception is rethrown here, Str is not reloaded, and
                // control goes to the catch.
                await Task.WhenAll(taskLoadMetaData, task2, task3, task4, task5, task6, task7, task8, task9);

                TafsilBusiness tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, Str.Guid);
                // BeginInvoke posts the assignment to the UI thread. Nothing awaits the Task
                // returned by the async lambda. TxtCode gets focus only when a record was found.
                if (!IsDisposed && !token.IsCancellationRequested)
                    BeginInvoke(
                        new Func<Task>(
                            async () =>
                            {
                                Str = tafsil;
                                if (Str != null)
                                {
                                    TxtCode.Focus();
                                }
                            }));
                
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the form keeps whatever the loaders had
                // filled.
                Log.Error(ex, "FrmCustomer/LoadDataAsync/Invoke");
            }
        }

        private async Task RefreshCodeAsync()
        {
            try
            {
                // Clears the colour and stops the timer first, so the timer stays off unless a
                // conflict is found below.
                TxtCode.ForeColor = Color.Black;
                Timer_Code.Enabled = false;

                Guid oldGuid = Guid.Empty;
                if (TxtCode.Text != null)
                {
                    // The text is parsed to a long, with 0 as the second argument, before the
                    // lookup by type and code.
                    var oldTafsil = await TafsilBusiness.GetByTypeAndCodeAsync(ContextGuid
                        , EnSystem.Hesabdari
                        , HesabType.Tafsil
                        , PacketParser.Utilities.ParseToLong(TxtCode.Text, 0));
                    oldGuid = oldTafsil?.Guid ?? Guid.Empty;
                }
                // If the code belongs to record A and Str is A, the timer stays off. If it belongs
                // to record B, the timer is enabled. If no record matches, the timer stays off.
                if (oldGuid != Guid.Empty && oldGuid != Str?.Guid)
                    Timer_Code.Enabled = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
