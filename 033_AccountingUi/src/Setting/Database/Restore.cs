/*
 * Restores the company database from a backup file and then adjusts the restored data.
 * RestoreAsync can gather consent and a file through dialogs, then clears SqlClient pools and runs
 * the restore. Only if Acc_LocalSetting exists does it go on to rewrite three local settings,
 * switch off a cashier setting in Acc_Cashier rows and blank the stored web-service credentials.
 * CheckDbAsync guards those steps by checking that a table exists. The finally block completes the
 * wait task and reports the outcome: dialogs in UI mode, an exception otherwise.
 */
using JallaLio.Persistence.Repositories;
using FormCustom;
using FormCustom.ManagementPassword;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using UserSettings = PacketParser.Settings.Accounting.UserSettings.UserSettings;
using FRMGetPass = FormCustom.ManagementPassword.frmManagementPass;
namespace AccountingUi.Setting.Database
{
    public class Restore
    {
        /// <summary>
        /// Runs a full restore of the company database from a backup file. With handleUiActions it
        /// asks for the password, a confirmation and a file, and the chosen file replaces the path
        /// argument. Without it, path is used as given, no dialog or message is shown, and a failed
        /// restore throws.
        /// </summary>
        public static async Task RestoreAsync(string connectionString, string contextGuid,
            System.Windows.Forms.Form owner, bool handleUiActions, string path, CancellationToken token = default)
        {
            // Handed to the waiter in UI mode; finally completes it on every path, including
            // cancellations, early returns and exceptions, with res.HasError as its result.
            var restoreTaskComplation = new TaskCompletionSource<bool>();
            var res = new ReturnedSaveFuncInfo();
            // Set when the user backs out of any dialog; finally then shows no message and throws
            // nothing, so cancelling is not reported as a failure.
            bool operationCancelledByUser = false;
            try
            {
                if (handleUiActions)
                {
                    var m = new FRMGetPass(contextGuid);
                    FormCustom.Utilities.CheckVisibility(owner);
                    if (m.ShowDialog(owner) != DialogResult.OK)
                    {
                        operationCancelledByUser = true;
                        return;
                    }

                    var message = "در صورت بازگردانی اطلاعات کلیه اطلاعات سال مالی فعلی از بین میرود " +
                                  Environment.NewLine + " مایل به ادامه هستید؟";
                    var msg = new FrmShowErrorMessage(contextGuid, message, "هشدار سیستم", MessageBoxButtons.YesNo);
                    if (msg.ShowDialog(owner) != DialogResult.Yes)
                    {
                        operationCancelledByUser = true;
                        return;
                    }

                    msg.Dispose();

                    var openFile = new OpenFileDialog();
                    if (openFile.ShowDialog(owner) != DialogResult.OK)
                    {
                        operationCancelledByUser = true;
                        return;
                    }


                    // The chosen file replaces the path argument for the rest of the method.
                    path = openFile.FileName;
                }


                // Empties this process's SqlClient connection pools, so pooled connections to the
                // database being replaced are released before the restore starts.
                SqlConnection.ClearAllPools();

                if (handleUiActions)
                {
                    // The waiter receives the completion task and no reference to it is kept;
                    // nothing here closes it except completing that task.
                    _ = new Waiter("بازگردانی اطلاعات", owner, restoreTaskComplation.Task, true);
                }

                // The restore result is merged into res; a failure shows up as res.HasError, and
                // the return below still passes through finally, which reports the error.
                res.AddReturnedValue(await BackUpDLL.DataBaseAction.Instance.ReStoreDbAsync(
                        JallaLio.AssistanceClasses.BackupSettingsRepo.GetInstance(contextGuid),
                        Application.StartupPath, connectionString, path, true, ENSource.UiProgram),
                    ReturnedState.Error);
                if (res.HasError)
                {
                    return;
                }

                // If Acc_LocalSetting is missing or the lookup fails, the remaining steps are
                // skipped while res holds no error, so finally reports success.
                if (!await CheckDbAsync(connectionString, "Acc_LocalSetting"))
                {
                    return;
                }

                // NPWeb003 is saved with acc_GetGlobalResource and the global resource value among
                // its arguments, while NPWeb002 and DbGuid get empty strings in every value
                // argument.
                await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "NPWeb003", "",
                    "acc_GetGlobalResource", JallaLio.AssistanceClasses.GetResource.GetGlobalResource,
                    token);
                await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "NPWeb002", "", "", "",
                    token);
                await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "DbGuid", "", "", "",
                    token);


                // Both helpers catch and log their own exceptions, so a failure in either leaves
                // res clean and the restore still counts as successful.
                await UpdateSignalRStateAsync(connectionString);
                await UpdateSignalRUser(contextGuid, connectionString, token);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                res.AddReturnedValue(e);
            }
            finally
            {
                // TrySetResult completes the task once without throwing; its result is true when
                // the restore failed.
                restoreTaskComplation.TrySetResult(res.HasError);
                if (!operationCancelledByUser)
                {
                    if (res.HasError)
                    {
                        // The guidance text is appended to res, so the error dialog shows it
                        // together with the errors already collected.
                        res.AddError(EnSystem.Application,
                            "بازگردانی اطلاعات با شکست مواجه شد " +
                            Environment.NewLine +
                            "لطفا اطمینان حاصل فرمایید که کلیه کاربران شبکه از نرم افزار خارج شده اند و نسخه دیگری از نرم افزار در حال اجرا نمی باشد " +
                            Environment.NewLine +
                            "در صورت تکرار خطا سیستم را ری استارت نمایید." +
                            Environment.NewLine + "دقت داشته باشید که بازگردانی اطلاعات الزاما باید بر روی کامپیوتر سرور انجام شود و کلاینت ها امکان بازگردانی اطلاعات را ندارند");
                        if (handleUiActions)
                        {
                            // Any other process whose lower-cased name contains telvebex, scale or
                            // payamak is killed, so a name such as Scale also matches.
                            foreach (Process process in Process.GetProcesses())
                            {
                                if (process.ProcessName.ToLower().Contains("telvebex") ||
                                    process.ProcessName.ToLower().Contains("scale") ||
                                    process.ProcessName.ToLower().Contains("payamak"))
                                {
                                    // The current process is spared here so it can still show the
                                    // error dialog.
                                    if (process.Id != Process.GetCurrentProcess().Id)
                                    {
                                        process.Kill();
                                    }
                                }
                            }


                            var msg = new FrmShowErrorMessage(contextGuid, res, "خطا در بازگردانی اطلاعات");
                            FormCustom.Utilities.CheckVisibility(owner);
                            msg.ShowDialog(owner);

                            // After the error dialog is dismissed the application terminates
                            // itself, so the caller's await never resumes on this path.
                            Process.GetCurrentProcess().Kill();
                        }
                        else
                        {
                            // Non-UI callers get this exception instead of a dialog; the
                            // underlying error was logged and is kept only in res, not attached as
                            // an inner exception.
                            throw new InvalidOperationException("Database restore failed.");
                        }
                    }
                    else if (handleUiActions)
                    {
                        var msg = new FrmShowErrorMessage(contextGuid, "بازگردانی اطلاعات با موفقیت انجام شد", "پیغام سیستم");
                        msg.ShowDialog(owner);
                    }
                }
            }
        }


        /// <summary>
        /// Sets OtherSettings.IXRIVANEnable to false in every Acc_Cashier row whose Setting parses
        /// as JSON. Rows with an empty or unparseable Setting are left unchanged.
        /// </summary>
        private static async Task UpdateSignalRStateAsync(string connectionString)
        {
            try
            {
                if (!await CheckDbAsync(connectionString, "Acc_Cashier"))
                {
                    return;
                }

                // Rows are collected first and written only after dr.Close(), because the same
                // command and connection are reused for the updates and a command cannot execute
                // again while its reader is open.
                var newState = new List<Tuple<Guid, UserSettings>>();
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("Select * from Acc_Cashier", cn))
                    {
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (dr.Read())
                            {
                                var guid = (Guid) dr["Guid"];
                                var setting = dr["Setting"].ToString();
                                if (!string.IsNullOrEmpty(setting))
                                {
                                    var sesSetting = Json.FromJson<UserSettings>(setting);
                                    if (sesSetting != null)
                                    {
                                        // If OtherSettings is null this throws, and the catch
                                        // below ends the method before any row has been updated,
                                        // since all reads finish before the first write.
                                        sesSetting.OtherSettings.IXRIVANEnable = false;
                                        newState.Add(new Tuple<Guid, UserSettings>(guid, sesSetting));
                                    }
                                }
                            }

                            dr.Close();

                            if (newState.Count > 0)
                            {
                                foreach (var tuple in newState)
                                {
                                    // Each row is written back by Guid with the text returned by
                                    // tuple.Item2.ToString(); parameters are cleared on each pass
                                    // so they do not pile up.
                                    cmd.CommandText =
                                        "Update Acc_Cashier Set Setting=@Setting Where Guid=@Guid";
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.AddWithValue("@Setting", (object)tuple.Item2.ToString() ?? DBNull.Value);
                                    cmd.Parameters.AddWithValue("@Guid", tuple.Item1);
                                    await cmd.ExecuteNonQueryAsync();
                                }
                            }


                            cn.Close();
                        }
                    }
                }

                
            }
            catch (Exception e)
            {
                // An exception during the update loop is logged and ends it, so rows after the
                // failing one keep their old Setting.
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Returns true only when GetAllAsync yields a non-null, non-empty collection for the table
        /// name; a null result, an empty one or an exception all give false, the last after
        /// logging.
        /// </summary>
        private static async Task<bool> CheckDbAsync(string connectionString,string tableName)
        {
            try
            {
                var tables= await JallaLio.AssistanceClasses.SqlServerTableInformation.GetAllAsync(
                    connectionString, tableName);
                if (tables == null || tables.Count <= 0)
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /*this function is added just for NP[SMS alert system ....
         in this method we reset the 'UserName and Password' that used to connect NP[SMS alirt system to the NP[ACC hub
         and we should reset it because it should be assigne to each device by the administrator*/
        private static async Task UpdateSignalRUser(string contextGuid,string connectionString,CancellationToken token)
        {
            try
            {
                var setting = await LocalSettingPersistenceRepository.GetValueAsync(contextGuid,connectionString,
                    "AccGALTEMEX_WebServiceSettings",token);
                // An empty or missing value leaves the stored settings untouched.
                if (string.IsNullOrEmpty(setting))
                {
                    return;//there is no setting to proceed
                }

                var GALTEMEX_WebServiceSettings = Json.FromJson<GALTEMEX_WebServiceSettings>(setting);
                if (GALTEMEX_WebServiceSettings == null)
                {
                    return;
                }

                // Only the two credential fields are blanked; the rest of the parsed object is
                // serialized back with ToStringJson under the same key.
                GALTEMEX_WebServiceSettings.NPACCUserName = "";
                GALTEMEX_WebServiceSettings.NPACCPassword = "";

                await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString,
                    "AccGALTEMEX_WebServiceSettings", GALTEMEX_WebServiceSettings.ToStringJson(), "", "",
                    token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }

}
