/*
 * Runs three stored procedures on a context from DatabaseContext and turns each result row into a
 * model with a per-row loader. Each query method builds its parameters, reads rows until the
 * reader ends, adds every non-null model to its list, and logs and rethrows any exception. In
 * finally, the context is disposed only when no transaction name was given, so a transaction's
 * context stays open for its owner. The two loaders shown handle failures differently:
 * LoadDataTafsilCurrency logs and rethrows, which fails the whole query, while LoadDataRasBedahi
 * returns null, so that row is dropped.
 */
using JallaLio.Model;
using EntityCache.Business.Customers;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Report
{
    internal partial class CustomerReportsPersistenceRepository : CustomerReportsPersistenceRepositoryBase
    {
        public CustomerReportsPersistenceRepository(ContextHolder context) : base(context)
        {
        }

        /// <summary>
        /// A row that LoadDataRasBedahi cannot read comes back null and is left out silently, so
        /// the list can be shorter than the number of rows the procedure returned.
        /// </summary>
        public override async Task<IEnumerable<RasBedahiBusiness>?> GetAllRasBedahi(string contextGuid,DateTime Date1, DateTime Date2, short darsad, CancellationToken token, string tranName = "")
        {
            using var monitor = new JaegerMonitor();

            List<RasBedahiBusiness>? buss = new List<RasBedahiBusiness>();
            // The context is disposed in finally only when tranName is empty; a named transaction
            // keeps its context.
            BaseModelContext _con = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter>? pars = new List<SqlParameter>
                {
                                new SqlParameter("@Date1", Date1),
                                new SqlParameter("@Date2", Date2),
                                new SqlParameter("@Darsad", darsad)
                            };
                // The using block disposes the reader even if a row fails to load, before the
                // exception is rethrown.
                using (DbDataReader dr = await _con.ExecuteReaderAsync("sp_Customer_BedehiGeneration", pars, tranName, token))
                {
                    while (await dr.ReadAsync())
                    {
                        RasBedahiBusiness? a = LoadDataRasBedahi(dr);
                        if (a != null)
                            buss.Add(a);
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await _con.DisposeAsync();
            }
            return buss;
        }

        /// <summary>
        /// Null dates are passed to the procedure as database nulls. Any exception
        /// is logged and rethrown.
        /// </summary>
        public override async Task<List<TafsilCurrencyGardeshModel>?> GetAllTafsilCurrencyAsync(Guid tafsilGuid,
                                                                                       DateTime? date1,
                                                                                       DateTime? date2,
                                                                                       CancellationToken token,
                                                                                       string tranName)
        {
            using var monitor = new JaegerMonitor();

            List<TafsilCurrencyGardeshModel> mdl = new List<TafsilCurrencyGardeshModel>();
            BaseModelContext _con = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter>? pars = new List<SqlParameter>
                {
                                new SqlParameter("@TafsilGuid", tafsilGuid),
                                new SqlParameter("@Date1", (object?)date1 ?? DBNull.Value),
                                new SqlParameter("@Date2", (object?)date2 ?? DBNull.Value)
                            };
                using (DbDataReader dr = await _con.ExecuteReaderAsync("sp_Acc_Customer_GardeshArzi", pars, tranName, token))
                {
                    while (await dr.ReadAsync())
                    {
                        TafsilCurrencyGardeshModel a = LoadDataTafsilCurrency(dr);
                        if (a != null)
                            mdl.Add(a);
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await _con.DisposeAsync();
            }
            return mdl;
        }

        public override async Task<List<CustomerVisitPriodModel>?> GetAllCustomerVisitPriodAsync(CancellationToken token,
                                                                                         string tranName)
        {
            using var monitor = new JaegerMonitor();

            List<CustomerVisitPriodModel>? models = new List<CustomerVisitPriodModel>();
            BaseModelContext con = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                // The procedure is called with a null parameter list.
                using (DbDataReader dr = await con.ExecuteReaderAsync("sp_GetCustomerVisitPriod", null, tranName, token))
                {
                    while (await dr.ReadAsync())
                    {
                        CustomerVisitPriodModel? p = LoadDataVisitPriod(dr);
                        if (p != null)
                            models.Add(p);
                    }
                    dr.Close();
                    // Models with a Term of 0 or less are dropped, so only positive periods are
                    // returned. For example, Terms 0, 3 and -1 leave just the model with Term 3.
                    models = models?.Where(q => q.Term > 0)?.ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await con.DisposeAsync();
            }
            return models;
        }

        #region ProperryMethods
        /// <summary>
        /// A column is read only when it is not DBNull, so a null column leaves the property at its
        /// default. Each cast unboxes an exact type, so a column whose CLR type differs from the
        /// cast throws InvalidCastException, which is logged and rethrown.
        /// </summary>
        TafsilCurrencyGardeshModel? LoadDataTafsilCurrency(DbDataReader dr)
        {
            try
            {
                TafsilCurrencyGardeshModel m = new TafsilCurrencyGardeshModel();
                if (dr["SanadNo"] != DBNull.Value)
                {
                    m.SanadNo = (int?)dr["SanadNo"];
                }
                if (dr["Date"] != DBNull.Value)
                {
                    m.DateM = (DateTime?)dr["Date"];
                }
                if (dr["DecimalName"] != DBNull.Value)
                {
                    m.DecimalName = dr["DecimalName"].ToString();
                }
                if (dr["DecimalGuid"] != DBNull.Value)
                {
                    m.DecimalGuid = (Guid)dr["DecimalGuid"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    m.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["AsGuid"] != DBNull.Value)
                {
                    m.AsGuid = (Guid)dr["AsGuid"];
                }
                if (dr["AsType"] != DBNull.Value)
                {
                    // The boxed value is unboxed straight to the Document enum. This works only
                    // when the column's type matches the enum's underlying type.
                    m.AsType = (Document)dr["AsType"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    m.Description = dr["Description"].ToString();
                }
                if (dr["Debit"] != DBNull.Value)
                {
                    // Debit, Credit and Mandeh must arrive as double; they are unboxed to double
                    // first and then converted to decimal.
                    m.Debit = (decimal)(double)dr["Debit"];
                }
                if (dr["Credit"] != DBNull.Value)
                {
                    m.Credit = (decimal)(double)dr["Credit"];
                }
                if (dr["Mandeh"] != DBNull.Value)
                {
                    // The Mandeh column fills the Rem property.
                    m.Rem = (decimal)(double)dr["Mandeh"];
                }
                return m;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Any failure here, such as a missing column or a mismatched type, returns null instead of
        /// throwing, so GetAllRasBedahi skips that row and nothing is logged.
        /// </summary>
        RasBedahiBusiness? LoadDataRasBedahi(DbDataReader dr)
        {
            try
            {
                RasBedahiBusiness mdl = new RasBedahiBusiness();
                if (dr["Guid"] != DBNull.Value)
                {
                    // The Guid column fills CustomerGuid, and the Account column fills
                    // TafsilAccount.
                    mdl.CustomerGuid = (Guid)dr["Guid"];
                }
                if (dr["Account"] != DBNull.Value)
                {
                    mdl.TafsilAccount = (decimal)dr["Account"];
                }
                if (dr["Fullname"] != DBNull.Value)
                {
                    mdl.Fullname = dr["Fullname"].ToString();
                }
                if (dr["GroupGuid"] != DBNull.Value)
                {
                    mdl.GroupGuid = (Guid)dr["GroupGuid"];
                }
                if (dr["RasDays"] != DBNull.Value)
                {
                    mdl.RasDays = (decimal)dr["RasDays"];
                }
                if (dr["TotalSood"] != DBNull.Value)
                {
                    mdl.TotalSood = (double)dr["TotalSood"];
                }
                if (dr["DateRas"] != DBNull.Value)
                {
                    // DateRas is kept as text through ToString, whatever type the column has.
                    mdl.DateRas = dr["DateRas"].ToString();
                }
                if (dr["code"] != DBNull.Value)
                {
                    // The code column is unboxed as long, so it must arrive as a 64-bit integer.
                    // Any other type causes the whole row to be skipped.
                    mdl.TafsilCode = (long)dr["code"];
                }
                return mdl;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }

}
