/*
 * Loads journal report detail rows by running the stored procedure sp_VRozname_SelectByDate with
 * whichever filter values are set, then turns each returned row into a SanadDetReportBusiness
 * through LoadDataReportAsync. If the filter has a number list, that list is first saved through
 * StimulQueryBusiness.SaveAsync, and the returned group id is passed to the procedure. The
 * database context comes from tranName and is disposed at the end only when tranName is empty.
 * Cancellation failures reach the caller as OperationCanceledException, while any other error is
 * logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using EntityCache.Business.Global;
using JallaLio.Persistence.Repositories;

namespace JallaLio.Persistence.Repositories
{
    internal partial class SanadPersistanceRepository : SanadPersistanceRepositoryBase
    {
		public async Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(string tranName, RoznameFilter filter, CancellationToken token)
		{
			List<SanadDetReportBusiness> result = new List<SanadDetReportBusiness>();
            using JaegerMonitor jaegerMonitor = new JaegerMonitor("GetAllRoznameSanadDetAsync");
            var dbContext = await this.dbContext.GetContextAsync(tranName, 300000, "GetAllRoznameSanadDetAsync").ConfigureAwait(continueOnCapturedContext: false);
            // Stays 0 when there is no number list or when SaveAsync returns null, and 0 is still
            // sent as @NumbersRefrencedId.
            int numbersReferencedGroupId = 0;
            try
            {
                if (filter?.NumberList?.Any() == true)
                {
                    numbersReferencedGroupId = (await StimulQueryBusiness.SaveAsync(ContextGuid, filter.NumberList, token, tranName).ConfigureAwait(continueOnCapturedContext: false))?.value ?? 0;
                    // Commits the saved number list on this same context before the procedure
                    // runs.
                    await dbContext.SaveChangesAsync(token).ConfigureAwait(continueOnCapturedContext: false);
                }

                // @NumbersRefrencedId is the only parameter that is always sent; every other
                // parameter is added only when its filter value is set.
                List<SqlParameter> parameters = new List<SqlParameter>()
			{
			        new SqlParameter("@NumbersRefrencedId", numbersReferencedGroupId)
			};

                // A null filter makes every check below false, so only @NumbersRefrencedId is
                // sent.
                if (filter?.DateFrom != null)
                {
                    parameters.Add(new SqlParameter("@D1", filter.DateFrom.Value));
                }
                if (filter?.DateTo != null)
                {
                    parameters.Add(new SqlParameter("@D2", filter.DateTo.Value));
                }
                // Range bounds are sent only when strictly positive, so zero or a negative value
                // leaves that side open; for example, DebitFrom 0 with DebitTo 500 adds only
                // @DebitTo.
                if (filter?.DebitFrom > decimal.Zero)
                {
                    parameters.Add(new SqlParameter("@DebitFrom", filter.DebitFrom));
                }
                if (filter?.DebitTo > decimal.Zero)
                {
                    parameters.Add(new SqlParameter("@DebitTo", filter.DebitTo));
                }

                if (filter?.CreditFrom > decimal.Zero)
                {
                    parameters.Add(new SqlParameter("@CreditFrom", filter.CreditFrom));
                }
                if (filter?.CreditTo > decimal.Zero)
                {
                    parameters.Add(new SqlParameter("@CreditTo", filter.CreditTo));
                }

                if (filter?.NumberFrom > 0)
                {
                    parameters.Add(new SqlParameter("@NumberFrom", filter.NumberFrom));
                }
                if (filter?.NumberTo > 0)
                {
                    parameters.Add(new SqlParameter("@NumberTo", filter.NumberTo));
                }

                // Both null and empty descriptions are left out.
                if (!string.IsNullOrEmpty(filter?.RowDescription))
                {
                    parameters.Add(new SqlParameter("@RowDescription", filter.RowDescription));
                }

                if (filter?.KolCodeFrom > 0)
                {
                    parameters.Add(new SqlParameter("@KolCodeFrom", filter.KolCodeFrom));
                }
                if (filter?.KolCodeTo > 0)
                {
                    parameters.Add(new SqlParameter("@KolCodeTo", filter.KolCodeTo));
                }

                if (filter?.MoeinCodeFrom > 0)
                {
                    parameters.Add(new SqlParameter("@MoeinCodeFrom", filter.MoeinCodeFrom));
                }
                if (filter?.MoeinCodeTo > 0)
                {
                    parameters.Add(new SqlParameter("@MoeinCodeTo", filter.MoeinCodeTo));
                }

                if (filter?.TafsilCodeFrom > 0)
                {
                    parameters.Add(new SqlParameter("@TafsilCodeFrom", filter.TafsilCodeFrom));
                }
                if (filter?.TafsilCodeTo > 0)
                {
                    parameters.Add(new SqlParameter("@TafsilCodeTo", filter.TafsilCodeTo));
                }

                using DbDataReader dbDataReader = await dbContext.ExecuteReaderAsync("sp_VRozname_SelectByDate", parameters, tranName, token, System.Data.CommandType.StoredProcedure, 300, "GetAllRoznameSanadDetAsync").ConfigureAwait(continueOnCapturedContext: false);
                // Rows are numbered from 1 because ++times increments before the call, so the
                // first row gets 1, the second 2, and so on.
                int times = 0;
                while (await dbDataReader.ReadAsync(token).ConfigureAwait(continueOnCapturedContext: false))
                {
                    // Disposal or cancellation during the read returns null rather than a partial
                    // list or an exception, so callers must handle null; the finally block still
                    // runs.
                    if (base.IsDisposed || token.IsCancellationRequested)
                    {
                        result = null;
                        return result;
                    }
                    // LoadDataReportAsync reads the reader's current row, so it must complete
                    // before the next ReadAsync.
                    result.Add(await LoadDataReportAsync(ContextGuid, dbDataReader, ++times, null, null, null, false, token, "").ConfigureAwait(continueOnCapturedContext: false));
                }
                dbDataReader.Close();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex) when (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            catch (Exception ex)
            {
                // The error is logged, and the bare throw keeps the original stack trace.
                WebErrorLog.Instance.StartLog(ex, "", "GetAllRoznameSanadDetAsync");
                throw;
            }
            finally
            {
                // A context tied to a named transaction is left open for the caller to use.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync("GetAllRoznameSanadDetAsync").ConfigureAwait(continueOnCapturedContext: false);
                }
            }

			return result;
		}
	}
}
