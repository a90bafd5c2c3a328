/*
 * Base for automatic vouchers built from transfer tables. SaveOnAccounting5 reads the pending rows
 * of TableName, asks the subclass to build one voucher per row, and saves the vouchers one at a
 * time. Each save runs in its own named transaction, gives the voucher a new Guid, and then runs
 * ProcedureName with the old Guid. Errors are logged and gathered into ReturnedSaveFuncInfo
 * results rather than thrown, so one failing voucher does not stop the rest.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.AssistanceClasses;
using JallaLio.Model;
using EntityCache;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using EntityCache.Business;
using System;
using PacketParser.Entities;
using PacketParser;
using EntityCache.Business.Accounting.Sanad;
using System.Runtime.CompilerServices;

namespace SolraTix.Sanad
{
    public abstract class clsBaseSanad
    {
        #region Private Variables

        /// <summary>
        /// Pending rows are those with a null TransferDate; all columns are selected, and the
        /// subclass reads the ones it needs by name.
        /// </summary>
        private string Query => "Select * From " + TableName + " where TransferDate is null";
        /// <summary>
        /// Display name used in the progress messages; a TableName not in this list gives an empty
        /// string.
        /// </summary>
        private string PersianSanadName
        {
            get
            {
                try
                {
                    if (TableName == "BankBankEnteghal") { return "انتقال وجه بین بانکها"; }
                    else if (TableName == "BankBardashteNaghd") { return "برداشت وجه از بانک"; }
                    else if (TableName == "BankKasreKarmozd") { return "کسر کارمزد"; }
                    else if (TableName == "BankVarizeNaghd") { return "واریز وجه نقد به بانک"; }
                    else if (TableName == "SandoghSandoghEnteghal") { return "انتقال وجه بین صندوق ها"; }
                    else if (TableName == "BankVarizeSood") { return "واریز سود"; }
                }
                catch (Exception ex) { Log.Error(ex, ""); }
                return "";
            }
        }

        #endregion

        #region Protected Properties

        protected abstract JallaLio.ContextHolder DatabaseContext { get; set; }

        protected abstract string ContextGuid { get; set; }

        protected abstract string TableName { get; set; }

        protected abstract string ProcedureName { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the subclass's stored procedure with the given Guid, using the context looked up by
        /// the transaction name that SaveAsync opened. A failure is logged and added to the result
        /// rather than thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveActivityAsync(System.Guid sanadGuid, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            BaseModelContext tran = await DatabaseContext.GetContextAsync(tranName, 60 * 1000);
            try
            {
                List<SqlParameter> param = new List<SqlParameter>
                {
                    new SqlParameter("@Guid", sanadGuid)
                };

                res.AddReturnedValue(await tran.ExecuteNoneQueryAsync(ProcedureName, param, tranName, CancellationToken.None, "", CommandType.StoredProcedure, 30));
            }
            catch (Exception ex) { Log.Error(ex, ""); res.AddReturnedValue(ex); }
            return res;
        }

        /// <summary>
        /// Returns null when the table does not exist, and an empty list when it has no pending
        /// rows. Otherwise it returns one voucher per row that built without error. An error
        /// outside the row loop is logged, and whatever was read up to then is returned.
        /// </summary>
        private async Task<List<SanadBusiness>> GetAllAsync()
        {
            List<SanadBusiness> list = new List<SanadBusiness>();
            try
            {
                string connectionString = ContextGuid.GetSqlConnectionString();
                using SqlConnection cn = new SqlConnection(connectionString);
                if (!((await SqlServerTableInformation.GetAllAsync(connectionString, TableName))?.Any() ?? false))
                {
                    return null;
                }
                using SqlCommand cmd = new SqlCommand(Query, cn);
                await cn.OpenAsync();
                using SqlDataReader dr = await cmd.ExecuteReaderAsync();
                while (await dr.ReadAsync())
                {
                    // A row whose voucher cannot be built is skipped; it stays pending for a later
                    // run, and the rows after it are still read.
                    try { list.Add(await GenerateSanadAsync(ContextGuid, dr)); }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return list;
        }

        /// <summary>
        /// Errors do not escape; they go into the returned result, whose HasError also decides the
        /// transaction's outcome in finally.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(SanadBusiness sanad, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            string tranName = Guid.NewGuid().ToString();
            try
            {
                // The old Guid is kept because the stored procedure removes the legacy entries by
                // that Guid, and the voucher's lines name their source row by it. The saved
                // voucher gets a new Guid.
                System.Guid oldGuid = sanad.Guid;
                sanad.Guid = System.Guid.NewGuid();

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60 * 1000));
                // The voucher is saved as automatic and linked to its source by the last line's
                // AsType and the old Guid. Last() needs at least one line, which the two lines
                // added by each subclass provide.
                res.AddReturnedValue(await sanad.SaveAsync(EnSystem.Acc, token, isAutomaticSanad: true, tranName: tranName, lst: null, autoSanadItemsForSave: new Tuple<Document, System.Guid>[]{
                    new Tuple<Document, Guid>(sanad.ListSanad_Det.Last().AsType, oldGuid)
                }));
                // The legacy entries are removed only after the voucher saved without error.
                if (!res.HasError)
                {
                    res.AddReturnedValue(await RemoveActivityAsync(oldGuid, tranName));
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); res.AddReturnedValue(ex); }
            finally
            {
                // Runs even after an exception, passing HasError so the transaction's outcome
                // follows every step above.
                res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true));
            }
            return res;
        }

        /// <summary>
        /// Returns an existing voucher only when it has at least one line. A missing voucher, one
        /// with no lines, or a lookup error all give null, and the subclass then builds a new
        /// header.
        /// </summary>
        protected async Task<SanadBusiness> GetOldSanad(int sanadNo) 
        {
            try
            {
                SanadBusiness sanad = await SanadBusiness.GetAsync(ContextGuid, sanadNo);
                if(sanad != null && sanad.ListSanad_Det != null && sanad.ListSanad_Det.Any())
                {
                    return sanad;
                }
            }
            catch(System.Exception ex) { Log.Error(ex, ""); }
            return null;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// When sett.Sanad is true, it sets a result on the waiter's Sanad task and returns without
        /// reading any rows. Otherwise it saves the vouchers in list order and adds each result to
        /// res, so a failed save does not stop the loop.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveOnAccounting5(TransferSqquestAggregator transferwaiter, TransferSettings sett, Action<PercenteCompletedEventArgs> percentCompleted, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (sett.Sanad)
                {
                    transferwaiter.Sanad.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }
                transferwaiter.AddAccountInformation("شروع عملیات انتقال اسناد " + PersianSanadName);
                List<SanadBusiness> list = await GetAllAsync();
                // A null list (missing table) and an empty list both return an empty result with
                // no success message.
                if (list == null || !list.Any()) { return res; }
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                int current = 0;
                foreach (SanadBusiness sanad in list)
                {
                    current++;
                    res.AddReturnedValue(await SaveAsync(sanad, token));
                    if (percentCompleted != null)
                    {
                        // The token handed out with the previous progress report is cancelled
                        // before a new one is made, so only the latest report holds an uncancelled
                        // token.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource();
                        var invokeTokenS = invokeToken.Token;
                        percentCompleted?.Invoke(new PercenteCompletedEventArgs(list?.Count ?? 0, current, sanad.Description, invokeTokenS));
                    }
                }
                // The count is the number of vouchers read, including any whose save reported an
                // error.
                transferwaiter.AddAccountSuccess("پایان عملیات انتقال اسناد " + PersianSanadName + (" با انتقال " + string.Format("{0} سند",list?.Count??0)));
            }
            catch (Exception ex) { Log.Error(ex, ""); res.AddReturnedValue(ex); transferwaiter.AddAccountError("خطا در انتقال لیست اسناد " + PersianSanadName + " " + ex.Message); }
            return res;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds one voucher from the reader's current row. The caller keeps reading the same
        /// reader afterwards, so moving it forward here would skip rows. An exception thrown here
        /// skips only that row.
        /// </summary>
        protected abstract Task<SanadBusiness> GenerateSanadAsync(string contextGuid, SqlDataReader dr);

        #endregion
    }
}
