/*
 * Runs three customer report stored procedures and turns each result row into a model object. Each
 * public method gets a database context by transaction name, runs its procedure through
 * ExecuteReaderAsync, reads rows while watching the cancellation token, and passes each row to a
 * private LoadData mapper. Each mapper copies only the columns that are not DBNull onto a new
 * object. Errors whose message mentions user cancellation or a closed connection become
 * OperationCanceledException; other errors are logged through WebErrorLog and rethrown. The
 * context is disposed only when no transaction name was given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
namespace JallaLio.Persistence.Repositories.Report
{
    /// <summary>
    /// Adds the three report queries to the base repository; the constructor passes its arguments
    /// to the base unchanged.
    /// </summary>
    internal class CustomerReportsPersistenceRepository : CustomerReportsPersistenceRepositoryBase
    {
        public CustomerReportsPersistenceRepository(ContextHolder context, EntityCache.Core.Repository.Accounting.ITableRelationShipRepository attachmentRepo)
            : base(context, attachmentRepo)
        {

        }
        /// <summary>
        /// Runs sp_Customer_BedehiGeneration over the Date1 to Date2 range with the darsad value,
        /// and returns one RasBedahiBusiness per row. With the default empty tranName, the method
        /// uses its own context and disposes it at the end.
        /// </summary>
        public override async Task<IEnumerable<EntityCache.Business.Customers.RasBedahiBusiness>> GetAllRasBedahi(string contextGuid, DateTime Date1, DateTime Date2, Int16 darsad, CancellationToken token, string tranName = "")
        {
            // Declared with using var, so the monitor lives until the method returns and covers
            // the query, the mapping and the finally block.
            using var p = new JaegerMonitor();
            // Obtained before the try, so a failure here is not logged by the catch below and
            // skips the dispose in finally.
            var dbContext = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<EntityCache.Business.Customers.RasBedahiBusiness> list = new();

                // The fourth parameter is not supplied by the caller; it is read from the cached
                // language configuration for contextGuid.
                List<SqlParameter> param = new()
                {
                    new SqlParameter("@Date1", Date1),
                    new SqlParameter("@Date2", Date2),
                    new SqlParameter("@Darsad", darsad),
                    new SqlParameter("@DigitAfterPoint", EntityCache.ClsCache.GetCache(contextGuid).MultiLanguageConfig.DigitAfterPoint)
                };

                using DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Customer_BedehiGeneration", param, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                // ReadAsync gets the token, and the check below also stops the loop between rows
                // if cancellation was requested after a row arrived.
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();


                    EntityCache.Business.Customers.RasBedahiBusiness q = LoadDataRasBedahi(dr);
                    if (q != null)
                        list.Add(q);
                }

                // The reader is closed explicitly before returning; the using declaration disposes
                // it again on exit.
                dr.Close();
                return list;
            }
            catch (OperationCanceledException)
            {
                // Cancellations are rethrown as they are, so they are never logged.
                throw;
            }
            catch (Exception e)
            {
                // Matches on message text: these two errors become a plain
                // OperationCanceledException with no inner exception, and they are not logged.
                if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                // With a named transaction, the context belongs to that transaction and must stay
                // open for its later commands.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync().ConfigureAwait(false);
                }
            }

        }

        /// <summary>
        /// A null date1 or date2 is sent to the procedure as a SQL NULL.
        /// </summary>
        public override async Task<List<TafsilCurrencyGardeshModel>> GetAllTafsilCurrencyAsync(Guid tafsilGuid, DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            using var p = new JaegerMonitor();
            var dbContext = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<TafsilCurrencyGardeshModel> list = new();
                // Only the customer guid and the optional date bounds are sent; the procedure
                // decides what a NULL bound means.
                List<SqlParameter> param = new()
                {
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                    new SqlParameter("@Date1", (object)date1 ?? DBNull.Value),
                    new SqlParameter("@Date2", (object)date2 ?? DBNull.Value)
                };

                using DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Acc_Customer_GardeshArzi", param, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();
                    // A row that fails to map throws out of the mapper and ends the whole read, so
                    // no partial list is returned.
                    TafsilCurrencyGardeshModel q = LoadDataTafsilCurrency(dr);
                    if (q != null)
                        list.Add(q);
                }

                dr.Close();
                return list;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync().ConfigureAwait(false);
                }
            }

        }

        /// <summary>
        /// Runs sp_GetCustomerVisitPriod with no parameters, so every visit period row the
        /// procedure returns is mapped before filtering.
        /// </summary>
        public override async Task<List<CustomerVisitPriodModel>> GetAllCustomerVisitPriodAsync(CancellationToken token, string tranName)
        {
            using var p = new JaegerMonitor();
            var dbContext = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<CustomerVisitPriodModel> list = new();
                using DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_GetCustomerVisitPriod", null, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();
                    CustomerVisitPriodModel model = LoadDataVisitPriod(dr);
                    if (model != null)
                        list.Add(model);
                }

                dr.Close();
                // Keeps only rows with a positive Term; for example, rows with Term 0 or -1 are
                // dropped and a row with Term 30 is kept.
                return list?.Where(q => q.Term > 0)?.ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync().ConfigureAwait(false);
                }
            }

        }

        #region TafsilCurrency
        /// <summary>
        /// Maps one sp_Acc_Customer_GardeshArzi row. A DBNull column leaves its property at the
        /// model's default. Each cast unboxes, so the column's CLR type must match exactly.
        /// </summary>
        private TafsilCurrencyGardeshModel LoadDataTafsilCurrency(DbDataReader dr)
        {
            try
            {
                TafsilCurrencyGardeshModel p = new();

                if (dr["SanadNo"] != DBNull.Value)
                {
                    // Unboxing to int throws InvalidCastException if the column arrives as another
                    // integer type, such as bigint.
                    p.SanadNo = (int)dr["SanadNo"];
                }

                if (dr["Date"] != DBNull.Value)
                {
                    p.DateM = (DateTime)dr["Date"];
                }

                if (dr["DecimalName"] != DBNull.Value)
                {
                    p.DecimalName = dr["DecimalName"].ToString();
                }
                if (dr["DecimalGuid"] != DBNull.Value)
                {
                    p.DecimalGuid = (Guid)dr["DecimalGuid"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    p.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["AsGuid"] != DBNull.Value)
                {
                    p.AsGuid = (Guid)dr["AsGuid"];
                }
                if (dr["AsType"] != DBNull.Value)
                {
                    // Unboxed directly to the Document enum, so the column's boxed type must be
                    // that enum's underlying type.
                    p.AsType = (Document)dr["AsType"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    p.Description = dr["Description"].ToString();
                }
                if (dr["Debit"] != DBNull.Value)
                {
                    // The amount columns arrive as double (SQL float); unboxing straight to
                    // decimal would throw, so the value is unboxed to double and then converted,
                    // e.g. 1250.75 becomes 1250.75m.
                    p.Debit = (decimal)(double)dr["Debit"];
                }
                if (dr["Credit"] != DBNull.Value)
                {
                    p.Credit = (decimal)(double)dr["Credit"];
                }
                if (dr["Mandeh"] != DBNull.Value)
                {
                    // The Mandeh column fills the Rem property.
                    p.Rem = (decimal)(double)dr["Mandeh"];
                }


                return p;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Same message-based cancellation mapping as the public methods; a cast failure in
                // this row is logged here and then logged again by the calling method's catch.
                if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        #endregion

        #region RasBedahi
        /// <summary>
        /// Maps one sp_Customer_BedehiGeneration row: Guid goes to CustomerGuid, Account to
        /// TafsilAccount, and code to TafsilCode.
        /// </summary>
        private EntityCache.Business.Customers.RasBedahiBusiness LoadDataRasBedahi(DbDataReader dr)
        {
            try
            {
                EntityCache.Business.Customers.RasBedahiBusiness p = new();

                if (dr["Guid"] != DBNull.Value)
                {
                    p.CustomerGuid = (Guid)dr["Guid"];
                }
                if (dr["Account"] != DBNull.Value)
                {
                    // Account and RasDays are unboxed as decimal, so the procedure must return
                    // them as decimal or numeric columns.
                    p.TafsilAccount = (decimal)dr["Account"];
                }

                if (dr["Fullname"] != DBNull.Value)
                {
                    p.Fullname = dr["Fullname"].ToString();
                }
                if (dr["GroupGuid"] != DBNull.Value)
                {
                    p.GroupGuid = (Guid)dr["GroupGuid"];
                }
                if (dr["RasDays"] != DBNull.Value)
                {
                    p.RasDays = (decimal)dr["RasDays"];
                }
                if (dr["TotalSood"] != DBNull.Value)
                {
                    // TotalSood stays a double here, unlike the amount columns in
                    // LoadDataTafsilCurrency, which are converted to decimal.
                    p.TotalSood = (double)dr["TotalSood"];
                }
                if (dr["DateRas"] != DBNull.Value)
                {
                    // DateRas is kept as text through ToString, with no date parsing.
                    p.DateRas = dr["DateRas"].ToString();
                }
                if (dr["code"] != DBNull.Value)
                {
                    p.TafsilCode = (long)dr["code"];
                }

                return p;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
        #endregion

        #region CustomerVisitPriod
        /// <summary>
        /// Maps one sp_GetCustomerVisitPriod row. Term must end up positive for the row to survive
        /// the filter in GetAllCustomerVisitPriodAsync.
        /// </summary>
        private CustomerVisitPriodModel LoadDataVisitPriod(DbDataReader dr)
        {
            try
            {
                CustomerVisitPriodModel p = new();

                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    p.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["LastVisitTime"] != DBNull.Value)
                {
                    p.LastVisitDateM = (DateTime)dr["LastVisitTime"];
                }
                if (dr["NextVisitTime"] != DBNull.Value)
                {
                    p.NextVisitDateM = (DateTime)dr["NextVisitTime"];
                }
                if (dr["PriodType"] != DBNull.Value)
                {
                    // PriodType goes through its text and ParseToShort with a fallback of 0 before
                    // it becomes EnVisitPeriod, so any numeric column type is accepted instead of
                    // a strict unbox.
                    p.PriodType = (EnVisitPeriod)(int)Utilities.ParseToShort(dr["PriodType"].ToString(), 0);
                }
                if (dr["TafsilName"] != DBNull.Value)
                {
                    p.TafsilName = dr["TafsilName"].ToString();
                }
                if (dr["Term"] != DBNull.Value)
                {
                    // Term is parsed from text with a fallback of 0, so a non-numeric value gives
                    // a row that the positive-Term filter then removes.
                    p.Term = Utilities.ParseToInt(dr["Term"].ToString(), 0);
                }
                if (dr["Account"] != DBNull.Value)
                {
                    p.Account = (decimal)dr["Account"];
                }
                if (dr["TafsilCode"] != DBNull.Value)
                {
                    p.TafsilCode = (long)dr["TafsilCode"];
                }

                if (dr["VisitorGuid"] != DBNull.Value)
                {
                    p.VisitorGuid = (Guid)dr["VisitorGuid"];
                }

                if (dr["VisitorName"] != DBNull.Value)
                {
                    p.VisitorName = dr["VisitorName"].ToString();
                }

                if (dr["TafsilNumber"] != DBNull.Value)
                {
                    long x = (long)dr["TafsilNumber"];
                    // Only positive numbers are kept as text; for example, 0 leaves TafsilNumber
                    // unset, while 1024 gives "1024".
                    if (x > 0)
                    {
                        p.TafsilNumber = x.ToString();
                    }
                }

                // A VisitorGuid equal to Guid.Empty is stored as null, so callers only need to
                // test for null to find rows with no visitor.
                if (p.VisitorGuid == Guid.Empty)
                {
                    p.VisitorGuid = null;
                }

                return p;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
        #endregion

    }
}
