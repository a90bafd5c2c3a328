/*
 * Runs two read-only stored procedures and turns their rows into objects: a filtered voucher
 * report, and an installment summary for one voucher. Both public methods follow the same path.
 * They take a context tied to tranName, pass SqlParameters to a procedure, and map each row.
 * Error-message text that signals cancellation becomes OperationCanceledException, and other
 * errors are logged and rethrown. The context is disposed only when tranName is empty; otherwise
 * the caller's transaction still owns it.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Newtonsoft.Json.Linq;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using PacketParser.Exceptions;

namespace JallaLio.Persistence.Repositories
{
    internal partial class SanadPersistanceRepository : SanadPersistanceRepositoryBase
    {

        public override async Task<IEnumerable<SanadReportBusiness>> GetAllAsync(SanadFilter filter, CancellationToken token, string tranName)
        {
            var result = new List<SanadReportBusiness>();

            var context = await dbContext.GetContextAsync(tranName, 300000).ConfigureAwait(false);
            try
            {
                var refrencedId = 0;
                // When a number list is given, it is first stored through StimulQueryBusiness, and
                // the returned value is passed as @RefrencedId; with no list the procedure
                // receives 0.
                if (filter?.NumberList?.Any() == true)
                {
                    var saveResult = await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(ContextGuid
                            , filter.NumberList, token, tranName)
                        .ConfigureAwait(false);
                    refrencedId = saveResult?.value ?? 0;

                    // Pending context changes are saved before the procedure runs, not after it.
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
                }

                // The range, text and code parameters are always added whatever their values,
                // while @StatusId falls back to 0 when StatusId is null.
                List<SqlParameter> commandParams = new List<SqlParameter>
                {
                    new SqlParameter("@Number_1",filter.NumberFrom),
                    new SqlParameter("@Number_2",filter.NumberTo),
                    new SqlParameter("@Sum1", filter.SumFrom),
                    new SqlParameter("@Sum2", filter.SumTo),
                    new SqlParameter("@Description", filter.Description),
                    new SqlParameter("@Debit_Min",filter.DebitFrom),
                    new SqlParameter("@Debit_Max", filter.DebitTo),
                    new SqlParameter("@Credit_Min", filter.CreditFrom),
                    new SqlParameter("@Credit_Max", filter.CreditTo),
                    new SqlParameter("@RowDescription",filter.RowDescription),
                    new SqlParameter("@HesabCode1", filter.MoeinCodeFrom),
                    new SqlParameter("@HesabCode2",filter.MoeinCodeTo),
                    new SqlParameter("@HesabFullCode1",filter.TafsilCodeFrom),
                    new SqlParameter("@HesabFullCode2",filter.TafsilCodeTo),
                    new SqlParameter("@StatusId",filter?.StatusId??0),
                    new SqlParameter("@RefrencedId",refrencedId),
                };
                // Optional parameters are added only when set, and a Guid.Empty counts as unset,
                // so the procedure gets no value for that filter.
                if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                {
                    commandParams.Add(new SqlParameter("@cashierGuid", filter.CashierGuid));
                }

                if (filter.MoeinGuid != null && filter.MoeinGuid != Guid.Empty)
                {
                    commandParams.Add(new SqlParameter("@MoeinGuid", filter.MoeinGuid));
                }

                if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                {
                    commandParams.Add(new SqlParameter("@tafsilGuid", filter.TafsilGuid));
                }
                if (filter.DateFrom != null)
                {
                    commandParams.Add(new SqlParameter("@Date1", filter.DateFrom));
                }
                if (filter.DateTo != null)
                {
                    commandParams.Add(new SqlParameter("@Date2", filter.DateTo));
                }

                if (filter.SanadStatus != null)
                {
                    commandParams.Add(new SqlParameter("@SanadST", filter.SanadStatus));
                }

                // The procedure is run with a command timeout of 300 and the caller's token.
                using (var dr = await context.ExecuteReaderAsync("sp_Sanad_Auto_Filter", commandParams, tranName
                  , token, CommandType.StoredProcedure, 300
                  ).ConfigureAwait(false))
                {                    
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Cancellation or disposal during the read returns null instead of the
                        // rows read so far, so callers must handle a null result.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return null;
                        }

                        result.Add(LoadSanadReportBusiness(dr, token));
                    }

                    // Voucher types are filtered in memory after every row is read, not by the
                    // procedure. With SanadTypeList holding only ManualVoucher, a result of three
                    // rows where one is manual keeps that one row.
                    if (filter?.SanadTypeList?.Any() == true)
                    {
                        result = result.Where(q => filter.SanadTypeList.Contains(q.SanadType)).ToList();
                    }

                    dr.Close();
                }
                
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Cancellation that arrives only as message text becomes
                // OperationCanceledException; other errors are logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context obtained for a named transaction stays open for its owner, so it is
                // disposed only when no transaction name was given.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }

            return result;
        }
        public override async Task<IEnumerable<SanadGhestViewModel>> GetAllSanadGhestAsync(Guid sanadGuid, CancellationToken token, string tranName)
        {
            var result = new List<SanadGhestViewModel>();

            // Unlike GetAllAsync, no timeout is passed when getting the context, and the command
            // uses the default timeout.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> commandParams = new List<SqlParameter>
                {
                    new SqlParameter("@SanadGuid",sanadGuid)
                };

                using (var dr = await context.ExecuteReaderAsync("sp_Sanad_Ghest_TopGrid", commandParams, tranName
                  , token, CommandType.StoredProcedure
                  ).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // As in GetAllAsync, cancellation or disposal mid-read yields null, not a
                        // partial list.
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return null;
                        }

                        result.Add(LoadDataSanadGhest(dr));
                    }

                    dr.Close();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Copies one row into a view model. A DBNull column leaves the property at its default. A
        /// non-null value must match the cast type exactly: Code a long, AghsatCount an int, and
        /// the three sums decimals. Any other type throws InvalidCastException, which is logged and
        /// rethrown.
        /// </summary>
        private SanadGhestViewModel LoadDataSanadGhest(DbDataReader dr)
        {
            try
            {
                var sanadGhestVM = new SanadGhestViewModel();
                if (dr["Guid"] != DBNull.Value)
                {
                    // The row's Guid column is stored as the view model's TafsilGuid.
                    sanadGhestVM.TafsilGuid = (Guid)dr["Guid"];
                }
                if (dr["Code"] != DBNull.Value)
                {
                    sanadGhestVM.TafsilCode = (long)dr["Code"];
                }
                if (dr["Name"] != DBNull.Value)
                {
                    sanadGhestVM.TafsilName = dr["Name"].ToString();
                }
                if (dr["AghsatCount"] != DBNull.Value)
                {
                    sanadGhestVM.AghsatCount = (int)dr["AghsatCount"];
                }
                if (dr["TotalAghsatSum"] != DBNull.Value)
                {
                    sanadGhestVM.TotalAghsatSum = (decimal)dr["TotalAghsatSum"];
                }
                if (dr["SanadCreditSum"] != DBNull.Value)
                {
                    sanadGhestVM.SanadCreditSum = (decimal)dr["SanadCreditSum"];
                }
                if (dr["SanadDebitSum"] != DBNull.Value)
                {
                    sanadGhestVM.SanadDebitSum = (decimal)dr["SanadDebitSum"];
                }

                return sanadGhestVM;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
