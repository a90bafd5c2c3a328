/*
 * Runs the accounting database's SQL resource scripts through RunScript.Instance.RunAsync, passing
 * each script under its own key together with the context's backup settings, and gathers every
 * outcome into one ReturnedSaveFuncInfo. Most public methods wrap a single script in the same
 * shape: they make a connection, run the script, log and record any exception, then close the
 * connection in finally. FixNewAsync is the main upgrade path: it picks a branch from the stored
 * database version, then runs a fixed sequence of table, view, function, trigger, procedure and
 * data scripts, and finally seeds ResidST. RunScriptOnTransferAsync runs a similar sequence for a
 * transfer, with CRC checks off, and ends by running the dropv5 script.
 */
using JallaLio;
using JallaLio.AssistanceClasses;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakUi;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using System.IO;
using BackUpDLL.Assistance;
using BackUpDLL;
using Serilog.Events;

namespace AccountingDal.Fendador
{
    /// <summary>
    /// Stateless holder of static methods; each call builds its own SqlConnection from the string
    /// it is given, so calls share no connection.
    /// </summary>
    public class clsData
    {

       

        /// <summary>
        /// Uses the caller's checkCrcBeforeExecution flag, while FillDataAfterTransferAsync,
        /// DropV5Async and TransferNotesAsync always pass true. Exceptions are logged and stored in
        /// the result, never rethrown, so callers must check the returned object for errors.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateDatabaseConstraintsAsync(string  contextGuid, string connection, bool checkCrcBeforeExecution)
        {
            var ret = new ReturnedSaveFuncInfo();
            // The connection is not opened here; RunAsync gets both this object and the raw
            // connection string.
            var cn = new SqlConnection(connection);
            try
            {
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_createconstraints", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.createconstraints, cn, connection,null));
            }
            catch (Exception exception)
            {
                Log.Error(exception , "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // Runs on success and on failure, and the close outcome is merged into the same
                // result.
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }


        /// <summary>
        /// Same pattern as UpdateDatabaseConstraintsAsync, but always asks for the CRC check.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FillDataAfterTransferAsync(string contextGuid, string connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            try
            {
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FillNewDataAfterTransfer", true, ENSource.Client, AccountingDal.Properties.Resources.FillNewDataAfterTransfer, cn, connection, null));
            }
            catch (Exception exception)
            {
                Log.Error(exception , "");
                ret.AddReturnedValue(exception);

            }
            finally
            {
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }


        /// <summary>
        /// Runs the dropv5 script alone. RunScriptOnTransferAsync also runs it, as the last step of
        /// its sequence.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DropV5Async(string contextGuid, string connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            try
            {
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_dropv5", true, ENSource.Client, AccountingDal.Properties.Resources.dropv5, cn, connection, null));
            }
            catch (Exception exception)
            {
                Log.Error(exception , "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }


        /// <summary>
        /// Wraps one script under its key, with the CRC check always on.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Exec_TempQueriesThanShouldRemovedOrChangedOnNextVersions(string contextGuid, string connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            try
            {
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_tempqueriesthanshouldremovedorchangedonnextversions", true, ENSource.Client, AccountingDal.Properties.Resources.tempqueriesthanshouldremovedorchangedonnextversions, cn, connection, null));
            }
            catch (Exception exception)
            {
                Log.Error(exception , "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }


        /// <summary>
        /// Runs the same fixdata script as FixNewAsync, under the same key, but without the 300
        /// timeout used there.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateDatabaseColumnsAsync(string  contextGuid, string connection, bool checkCrcBeforeExecution)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            try
            {
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fixdata", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.fixdata, cn, connection,null));
            }
            catch (Exception exception)
            {
                Log.Error(exception , "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }


        /// <summary>
        /// Upgrades or creates the schema according to dbVersion. If it equals the converted "5589"
        /// string, the database is backed up and migrated. If it is zero or less, a new database is
        /// built. Any other value below 5600 is rejected. Values from 5600 up skip straight to the
        /// common scripts. A thrown exception skips every later script, but it is only recorded in
        /// the result. Failures returned by RunAsync are merged in without stopping, so the
        /// following scripts still run.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixNewAsync(string  contextGuid, string connection, long dbVersion, EnSystem system, string startUpPath, bool checkCrcBeforeExecution)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            try
            {
                // Unlike the single-script methods, this one opens the connection before the
                // shared object is handed to every RunAsync call below.
                await cn.OpenAsync();
                
                if (dbVersion == "5589".VersionStringToLong(false))
                {
                    // The backup comes before any migration script. Its errors are only logged, so
                    // a failed backup does not stop the migration.
                    await BackUpBeforeTransferAsync(contextGuid, connection, startUpPath);
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadortablesv6", true, ENSource.Client, AccountingDal.Properties.Resources.fendadortablesv6, cn, connection,null));
                    // The v5 script runs only when all three old tables exist. If GetAllAsync
                    // returns null or nothing, the v5 step is skipped and the method goes on.
                    var oldTables = new List<string>() {"HesabTree", "Customers", "Products"};
                    var tbl = await SqlServerTableInformation.GetAllAsync(connection, oldTables.ToArray());
                    if (tbl !=null && tbl.Any())
                    {
                        // Partial presence fails the whole upgrade. For example, 2 of 3 tables
                        // found gives a message with "(3)" and "found:2", plus the serial, server
                        // and database name.
                        if (tbl.Any() && tbl.Count == oldTables.Count)
                        {
                            ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadortablesv5", true, ENSource.Client, AccountingDal.Properties.Resources.fendadortablesv5, cn, connection,null)); 
                        }
                        else
                        {
                            // Caught by the catch below, so it ends up logged and in the result
                            // instead of leaving the method.
                            throw new Exception($"lk({RegistryManager.GetLkSerial()})//checked for exists ({oldTables.Count}) tables found:{tbl.Count}//{cn.DataSource}/{cn.Database}");
                        }
                        
                    }
                    
                }
                else if (dbVersion <= 0)
                {
                    // A new database gets the create script and then the v6 table script. The
                    // second call is registered under the key "acc_" instead of
                    // "acc_fendadortablesv6".
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_createnewdatabase", true, ENSource.Client, AccountingDal.Properties.Resources.createnewdatabase, cn, connection, null)); 
                    
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_", true, ENSource.Client, AccountingDal.Properties.Resources.fendadortablesv6, cn, connection, null));
                    
                }
                else if (dbVersion < 5600)
                {
                    // Versions that are above zero, not the "5589" value and below 5600 end the
                    // upgrade here, before any common script runs.
                    throw new Exception($"Version:{dbVersion}");
                }
                
                
                // Common steps for every accepted branch, in order: new-version tables, views,
                // functions, triggers, stored procedures, then fixdata. This is the same object
                // order RunScriptOnTransferAsync uses.
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FendadorTables_NewVersion", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.FendadorTables_NewVersion, cn, connection,null));
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadorviews", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.fendadorviews, cn, connection,null));
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadorfunctions", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.fendadorfunctions, cn, connection,null));
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadortriggers", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.fendadortriggers, cn, connection,null));
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadorstoredprocedures", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.fendadorstoredprocedures, cn, connection,null));
                // fixdata is the only script here given an explicit timeout (300), passed as the
                // named timeOut argument.
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fixdata", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.fixdata, cn, connection,null, timeOut:300));
                
                // FixResidStAsync
                ret.AddReturnedValue(await FixResidStAsync(connection));
                
                // Only EnSystem.Accounting6 gets the extra script; any other value adds nothing.
                switch (system)
                {case EnSystem.Accounting6:
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FendadorFromAccountingMain", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.FendadorFromAccountingMain, cn, connection,null));
                        break;
                }

            }
            catch (Exception exception)
            {
                Log.Error(exception , "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // Closes the connection that was opened at the start, whichever branch ran or
                // threw.
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }

        /// <summary>
        /// Writes a backup whose file name is built from the entry executable's name and the
        /// current Shamsi date and time. It swallows every exception after logging, so callers
        /// cannot tell whether the backup happened.
        /// </summary>
        private static async Task BackUpBeforeTransferAsync(string contextGuid, string connectionString , string startUpPath)
        {
            try
            {
                var backUpbaseInfo = "5.5.8.9";
                // If there is no entry assembly, path stays null. Concatenating the date onto a
                // null string in C# still gives just the date text.
                var path = Path.GetFileName(Assembly.GetEntryAssembly()?.Location)?.Replace(".exe", "__");
                var dateNow = Calendar.MiladiToShamsi(DateTime.Now).Replace("/", "_");
                // Worked example: entry file "App.exe", Shamsi date "Y/M/D", time 9:05. This gives
                // "App__" + "Y_M_D" + "__9 - 5", with hour and minute not zero-padded.
                dateNow = dateNow + "__" + DateTime.Now.Hour + " - " + DateTime.Now.Minute;
                path += dateNow;
                var fInfo = new FileInfo(path);
                // FileInfo treats everything after the last dot as the extension. "App__Y_M_D__9 -
                // 5" has no dot, so ".NP" is appended. A name like "My.App.exe" yields the
                // extension ".App__Y_M_D__9 - 5", which is then replaced to give "My.NP".
                if (!string.IsNullOrEmpty(fInfo.Extension))
                {
                    path = path.Replace(fInfo.Extension, ".NP");
                }
                else
                {
                    path += ".NP";
                }
                
                // The version string is handed to BackUpConfig's constructor. A fresh Guid is set
                // for each backup.
                var configBk = new BackUpConfig(backUpbaseInfo)
                {
                    StartUpPath = startUpPath, ConnectionString = connectionString, Source = ENSource.Client,
                    Path = path, Guid = Guid.NewGuid()
                };
                await DataBaseAction.Instance.BackupDbAsync(configBk, BackupSettingsRepo.GetInstance(contextGuid));
            }
            catch (Exception e)
            {
                Log.Error(e , "");
            }
        }

        /// <summary>
        /// Seeds the two default ResidST rows, but only when the table exists and is empty. Missing
        /// table or existing rows both return an empty, error-free result.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> FixResidStAsync(string connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            SqlTransaction tr = null;
            try
            {
                
                // Checks that the table exists before querying it. This runs before the connection
                // is opened, so an absent table costs no open or transaction.
                var tbl = await SqlServerTableInformation.GetAllAsync(connection, "ResidST");
                if ( tbl == null || !tbl.Any())
                {
                    return ret;
                }

                var cmd = new SqlCommand("Select count(1) from ResidST", cn);
                await cn.OpenAsync();
                // The count and the inserts share one transaction, so the rows are written only if
                // the commit below is reached.
                tr = cn.BeginTransaction();
                cmd.Transaction = tr;
                var count = (int)await cmd.ExecuteScalarAsync();
                if (count > 0)
                {
                    // This early return still passes through finally. There ret has no error, so
                    // no rollback is called, and the connection is closed.
                    return ret;
                }
                await cmd.ExecuteNonQueryAsync();
                // Two INSERT statements are sent as one batch, concatenated with no separator,
                // which T-SQL accepts. They set fixed IDs 1 and 2, both with ST = 1.
                cmd.CommandText = @"INSERT INTO [dbo].[ResidST] ([ID], [Name], [ST], [Description]) VALUES (1, N'در جریان', 1, NULL)" +
                                  @"INSERT INTO [dbo].[ResidST] ([ID], [Name], [ST], [Description]) VALUES (2, N'تکمیل', 1, NULL)";
                await cmd.ExecuteNonQueryAsync();
                // ret only gains errors in the catch, so this check cannot stop the commit on the
                // normal path.
                if (ret.HasError)
                {
                    return ret;
                }
                tr.Commit();
            }
            catch (Exception e)
            {
                Log.Error(e , "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Rollback is attempted only when an error was recorded. tr is null if the failure
                // came before BeginTransaction, and the null-conditional then adds a null result.
                if (ret.HasError)
                {
                    ret.AddReturnedValue(tr?.RollBackTran());
                }
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }

              /// <summary>
              /// Builds the full schema for a transfer with every CRC check off: create database,
              /// v6 tables, new-version tables, views, functions, triggers, procedures, then
              /// dropv5. It runs neither fixdata nor the ResidST seeding. When withAccScript is
              /// true it also runs ScriptManager.RunAccountingScriptAsync on the connection string.
              /// </summary>
              public static async Task<ReturnedSaveFuncInfo> RunScriptOnTransferAsync(string contextGuid, string connection, bool withAccScript = false)
        {
            
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Here the connection is released by using/Dispose, not by CloseConnection in a
                // finally, and the close step adds nothing to the result.
                using (var cn = new SqlConnection(connection))
                {
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_createnewdatabase", false, ENSource.Client, AccountingDal.Properties.Resources.createnewdatabase, cn, connection, null));
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadortablesv6", false, ENSource.Client, AccountingDal.Properties.Resources.fendadortablesv6, cn, connection, null));
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FendadorTables_NewVersion", false, ENSource.Client, AccountingDal.Properties.Resources.FendadorTables_NewVersion, cn, connection, null));
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadorviews", false, ENSource.Client, AccountingDal.Properties.Resources.fendadorviews, cn, connection, null));
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadorfunctions", false, ENSource.Client, AccountingDal.Properties.Resources.fendadorfunctions, cn, connection, null));
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadortriggers", false, ENSource.Client, AccountingDal.Properties.Resources.fendadortriggers, cn, connection, null));
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_fendadorstoredprocedures", false, ENSource.Client, AccountingDal.Properties.Resources.fendadorstoredprocedures, cn, connection, null));

                    // dropv5 comes after all the new-version object scripts in this sequence.
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_dropv5", false, ENSource.Client, AccountingDal.Properties.Resources.dropv5, cn, connection, null));

                    if (withAccScript)
                    {
                        // Gets only the context and connection string, not the connection object
                        // used by the scripts above.
                        ret.AddReturnedValue(await ScriptManager.RunAccountingScriptAsync(contextGuid, connection));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e , "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Wraps the single script stored under the key "acc_FendadorBeforCacheInit" (key spelled
        /// as shown), using the caller's CRC flag.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FendadorBeforeCacheInitAsync(string  contextGuid, string connection, bool checkCrcBeforeExecution)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            try
            {
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FendadorBeforCacheInit", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.FendadorBeforCacheInit, cn, connection,null));
            }
            catch (Exception exception)
            {
                Log.Error(exception , "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }

        /// <summary>
        /// Same single-script pattern for the cheque-operation script, with the CRC flag taken from
        /// the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FillChequeOperationAsync(string contextGuid, string connection, bool checkCrcBeforeExecution)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            try
            {
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FillChequeOperation", checkCrcBeforeExecution, ENSource.Client, AccountingDal.Properties.Resources.FillChequeOperation, cn, connection, null));
            }
            catch (Exception exception)
            {
                Log.Error(exception , "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }

        /// <summary>
        /// Same single-script pattern for the notes-transfer script, with the CRC check always on.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferNotesAsync(string contextGuid, string connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            var cn = new SqlConnection(connection);
            try
            {
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_TransferNotes", true, ENSource.Client, AccountingDal.Properties.Resources.TransferNotes, cn, connection, null));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                ret.AddReturnedValue(cn?.CloseConnection());
            }
            return ret;
        }

    }
}
