/*
 * Restores the accounting database from a backup file the user picks, then resets some settings
 * inside the restored data. RestoreAsync asks in turn for a password, a Yes/No warning and a file.
 * It shows a waiter tied to a TaskCompletionSource and awaits the restore. If the Acc_LocalSetting
 * table exists, it then rewrites three local-setting keys and calls the two update helpers. The
 * helpers and CheckDbAsync catch and log their own exceptions, so they never mark the restore as
 * failed. Any failure recorded in RestoreAsync ends with an error dialog followed by termination
 * of the current process.
 */
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Services.Management.Service;
using JallaLio;
using JallaLio.AssistanceClasses;
using JallaLio.Entities;
using JallaLio.Persistence.Repositories;
using BackUpDLL;
using FormCustom;
using FormCustom.ManagementPassword;
using FormCustom.Waiting;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Database
{
    public class Restore
    {
        /// <summary>
        /// A declined password, warning or file dialog sets operationCancelledByUser, so finally
        /// shows no message.
        /// </summary>
        public static async Task RestoreAsync(string connectionString,string contextGuid,Form owner,CancellationToken token=default)
        {
            // The waiter watches this task, and the finally block completes it on every exit path,
            // including a cancelled dialog, so the waiter is never left waiting.
            TaskCompletionSource<bool> restoreTaskComplation = new TaskCompletionSource<bool>();
            
            var res = new ReturnedSaveFuncInfo();
            // res carries no error on a cancel, so this flag is the only way finally can tell a
            // user cancel apart from a success.
            var operationCancelledByUser = false;
            
            try
            {
                FRMGetPass q = new FRMGetPass(contextGuid);
                FormCustom.Utilities.CheckVisibility( owner);
                // Nothing else is shown or touched unless the password dialog returns OK.
                if (q.ShowDialog(owner) != DialogResult.OK)
                {
                    operationCancelledByUser = true;
                    return;
                }

                var txt = "در صورت بازگردانی اطلاعات کلیه اطلاعات سال مالی فعلی از بین میرود \r\n مایل به ادامه هستید؟";
                FrmShowErrorMessage f = new FrmShowErrorMessage(contextGuid, txt, "هشدار سیستم", MessageBoxButtons.YesNo, true,enLanguage: LanguageTypes.Persian);
                if (f.ShowDialog(owner) != DialogResult.Yes) { operationCancelledByUser = true; return; }
                // f is disposed only on the Yes path; the cancel path returns before this line.
                f.Dispose();
                
                var fileName = "";
                OpenFileDialog ofd = new OpenFileDialog();
                if (ofd.ShowDialog(owner) != DialogResult.OK) { operationCancelledByUser = true; return; }
                fileName = ofd.FileName;
                // Marks pooled SqlClient connections for disposal, so idle connections held by
                // this process are not left open on the database while it is replaced.
                SqlConnection.ClearAllPools();

                // No reference is kept to the waiter; it follows restoreTaskComplation.Task, which
                // finally completes.
                new Waiter("بازگردانی اطلاعات", owner, restoreTaskComplation.Task,enSource:EnWaiterType.Visible);

                var restoreResult = await DataBaseAction.Instance.ReStoreDbAsync(BackupSettingsRepo.GetInstance(contextGuid),
                    Application.StartupPath,
                    connectionString, fileName);
                // From here on, res.HasError alone decides whether finally reports success or
                // failure.
                res.AddReturnedValue(restoreResult);
                
                if (res.HasError)
                    return;

                // A missing table returns with res still free of errors, so the success message
                // shows even though no settings are rewritten.
                if (!await CheckDbAsync(connectionString, "Acc_LocalSetting"))
                    return;

                await LocalSettingPersistenceRepository.SaveAsync(
                    contextGuid,
                    connectionString,
                    "NPWeb003", "","acc_GetGlobalResource",
                    GetResource.GetGlobalResource,token);
                

                // NPWeb002 and DbGuid are both saved with empty strings in every value slot.
                await LocalSettingPersistenceRepository.SaveAsync(
                    contextGuid,
                    connectionString,
                    "NPWeb002", "", "", "", token);

                await LocalSettingPersistenceRepository.SaveAsync(
                    contextGuid,
                    connectionString,
                    "DbGuid", "", "", "", token);
                
                
                // The state update runs before the user update; an error in either is only logged.
                await UpdateSignalRStateAsync(connectionString);
                await UpdateSignalRUser(contextGuid,connectionString,token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Recording the exception in res makes finally take the failure branch.
                res.AddReturnedValue(ex,"");
            }
            finally
            {
                // Completes the waiter's task before any dialog opens; TrySetResult does not throw
                // even if the task is already complete.
                restoreTaskComplation.TrySetResult(res.HasError);
                if (!operationCancelledByUser)
                {
                    if (res.HasError)
                    {
                        res.AddError(EnSystem.NwmsAndAccounting,
                            "بازگردانی اطلاعات با شکست مواجه شد \r\nلطفا اطمینان حاصل فرمایید که کلیه کاربران شبکه از نرم افزار خارج شده اند و نسخه دیگری از نرم افزار در حال اجرا نمی باشد \r\nدر صورت تکرار خطا سیستم را ری استارت نمایید.\r\nدقت داشته باشید که بازگردانی اطلاعات الزاما باید بر روی کامپیوتر سرور انجام شود و کلاینت ها امکان بازگردانی اطلاعات را ندارند");
                        // Ends every other process whose lowercased name contains any of the three
                        // fragments; the Id check skips the current process, which is ended
                        // separately below.
                        var processList = Process.GetProcesses();
                        foreach (var p in processList)
                        {
                            if (p.ProcessName.ToLower().Contains("telvebex")
                                || p.ProcessName.ToLower().Contains("scale")
                                || p.ProcessName.ToLower().Contains("payamak"))
                            {
                                if(p.Id!=Process.GetCurrentProcess().Id)
                                    p.Kill();
                            }
                        }
                        FrmShowErrorMessage ff = new FrmShowErrorMessage(contextGuid, res, "خطا در بازگردانی اطلاعات", MessageBoxButtons.OK, false);
                        FormCustom.Utilities.CheckVisibility( owner);
                        ff.ShowDialog(owner);

                        // Runs only after the user closes the error dialog, so the failure message
                        // is always seen before the process ends.
                        Process.GetCurrentProcess().Kill();
                    }
                    else
                    {
                        FrmShowErrorMessage ff = new FrmShowErrorMessage(contextGuid, "بازگردانی اطلاعات با موفقیت انجام شد", "پیغام سیستم", MessageBoxButtons.OK, false);
                        ff.ShowDialog(owner);
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets OtherSettings.NPACCEnable to false in each Acc_Cashier row whose Setting is
        /// non-empty and parses to a non-null UserSettings, then writes each changed row back.
        /// </summary>
        private static async Task UpdateSignalRStateAsync(string connectionString)
        {
            try
            {
                if (!await CheckDbAsync(connectionString, "Acc_Cashier"))
                    return;

                // Rows are gathered first because the reader must be closed before the same
                // connection can run the updates.
                List<Tuple<Guid, UserSettings>> tup = new List<Tuple<Guid, UserSettings>>();
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("Select * from Acc_Cashier", cn))
                    {
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (dr.Read())
                            {
                                // A row whose Guid column is not a Guid throws here, which jumps
                                // to the catch before any update has run.
                                var guid = (Guid) dr["Guid"];
                                var setting = dr["Setting"].ToString();
                                if (!string.IsNullOrEmpty(setting))
                                {
                                    UserSettings us = Json.FromJson<UserSettings>(setting);
                                    if (us != null)
                                    {
                                        us.OtherSettings.NPACCEnable = false;
                                        tup.Add(new Tuple<Guid, UserSettings>(guid, us));
                                    }
                                }
                            }

                            dr.Close();
                            if (tup.Count > 0)
                            {
                                foreach (var item in tup)
                                {
                                    cmd.CommandText = "Update Acc_Cashier Set Setting=@Setting Where Guid=@Guid";
                                    // Clearing the parameters on each pass makes every update bind
                                    // only the current row's values.
                                    cmd.Parameters.Clear();
                                    // The stored value is the settings object's ToString output,
                                    // or an empty string if the object is null.
                                    cmd.Parameters.AddWithValue("@Setting", item.Item2?.ToString() ?? "");
                                    cmd.Parameters.AddWithValue("@Guid", item.Item1);
                                    await cmd.ExecuteNonQueryAsync();
                                }
                            }
                            cn.Close();
                        }
                    }
                
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        
        /// <summary>
        /// Returns true only when table information comes back non-null and non-empty for the
        /// single table name; a null result, an empty result or an exception all give false.
        /// </summary>
        private static async Task<bool> CheckDbAsync(string connectionString,string tableName)
        {
            try
            {
                var res = await SqlServerTableInformation.GetAllAsync(connectionString,new[] {tableName});
                if (res == null || res.Count <= 0)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return false;
        }
        /// <summary>
        /// Blanks NPACCUserName and NPACCPassword in the JSON stored under
        /// AccGALTEMEX_WebServiceSettings; a missing value or JSON that fails to parse leaves the
        /// stored value unchanged.
        /// </summary>
        private static async Task UpdateSignalRUser(string contextGuid,string connectionString,CancellationToken token)
        {
            try
            {
                string en = await LocalSettingPersistenceRepository.GetValueAsync(contextGuid,connectionString,
                    "AccGALTEMEX_WebServiceSettings",token);
                
                if(string.IsNullOrEmpty(en))
                    return;
                
                var st = Json
                    .FromJson<GALTEMEX_WebServiceSettings>(en);
                
                if (st == null)
                    return;
                
                st.NPACCUserName = "";
                st.NPACCPassword = "";

                await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "AccGALTEMEX_WebServiceSettings",
                    Json.ToStringJson(st,false),"","", token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
