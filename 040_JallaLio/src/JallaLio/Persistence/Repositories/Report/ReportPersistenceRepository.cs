/*
 * Runs accounting report stored procedures and maps each result row to a model through a private
 * loader per procedure. Each public method follows the same path. It gets a context from
 * DatabaseContext for the given transaction name, executes the procedure, reads rows one by one,
 * and logs then rethrows any error. Its finally block releases the context only when no
 * transaction name was given. The loaders copy a column only when it is not DBNull, so missing
 * values keep the model's defaults.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using EntityCache.Core.Repository.Report;
using EntityCache.Models.Accounting;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Report
{
    /// <summary>
    /// Concrete report repository. All its data access goes through the ContextHolder passed to the
    /// base class.
    /// </summary>
    internal class ReportPersistenceRepository : ReportPersistenceRepositoryBase
    {
        #region ----  Constructor ----
        public ReportPersistenceRepository(ContextHolder context) : base(context)
        {
        }
        #endregion
        #region ---- GetAllAccountTree ----
        /// <summary>
        /// This method return all of Account Tree 
        /// </summary>
        /// <param name="token">this parameter managed request cancellation.</param>
        /// <param name="tranName">You can define database transection ,if this is null or empty application will be worked without transection </param>
        public override async Task<IEnumerable<AccountTreeModel>> GetAllAccountTreeAsync(CancellationToken token, string tranName)
        {
            #region ---- Validation ----
            // With a non-empty tranName the context belongs to that transaction. The finally block
            // below therefore leaves it open and disposes only contexts obtained without a name.
            var context = await DatabaseContext.GetContextAsync(tranName, 60000, nameof(GetAllAccountTreeAsync), "ReportPersistenceRepository.cs");
            #endregion ---- Validation ----
            try
            {
                List<AccountTreeModel> accounts = new List<AccountTreeModel>();
                // No parameters are passed, so the procedure always returns its full account tree.
                using (DbDataReader dr = await context.ExecuteReaderAsync("sp_AccountTree", null, tranName, token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync())
                    {
                        accounts.Add(LoadDataAccountTree(dr));
                    }
                    dr.Close();
                    return accounts;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is released even when reading throws. A context obtained for a named
                // transaction is left open for the rest of that transaction.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllAccountTreeAsync), "ReportPersistenceRepository.cs");
            }
        }
        /// <summary>
        /// Maps one row by column names that match the model's property names. The direct casts
        /// require the exact stored type (uniqueidentifier, bigint, decimal), otherwise an
        /// InvalidCastException is logged and rethrown.
        /// </summary>
        private AccountTreeModel LoadDataAccountTree(DbDataReader dr)
        {
            try
            {
                AccountTreeModel accountTree = new AccountTreeModel();
                if (dr[nameof(accountTree.Guid)] != DBNull.Value)
                {
                    accountTree.Guid = (Guid)dr[nameof(accountTree.Guid)];
                }
                if (dr[nameof(accountTree.MasterGuid)] != DBNull.Value)
                {
                    accountTree.MasterGuid = (Guid)dr[nameof(accountTree.MasterGuid)];
                }
                if (dr[nameof(accountTree.Name)] != DBNull.Value)
                {
                    accountTree.Name = dr[nameof(accountTree.Name)].ToString();
                }
                if (dr[nameof(accountTree.Code)] != DBNull.Value)
                {
                    accountTree.Code = (long)dr[nameof(accountTree.Code)];
                }
                if (dr[nameof(accountTree.Level)] != DBNull.Value)
                {
                    // The boxed value must be an int for the first unbox to succeed. It then
                    // passes through short before becoming the enum value.
                    accountTree.Level = (ENHesabLevel)(int)(short)(int)dr[nameof(accountTree.Level)];
                }
                if (dr[nameof(accountTree.Account)] != DBNull.Value)
                {
                    accountTree.Account = (decimal)dr[nameof(accountTree.Account)];
                }
                return accountTree;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion ---- GetAllAccountTree ----
        #region ----  GetAllTarazHesab ----
        /// <summary>
        /// Unlike the other methods, this one reads filter members without a null check, so a null
        /// filter throws here.
        /// </summary>
        public override async Task<List<TarazHesabBusiness>> GetAllTarazHesabAsync(CancellationToken token, TarazHesabFilter filter, string tranName)
        {
            #region ---- Validation ----
            var context = await DatabaseContext.GetContextAsync(tranName, 60000, nameof(GetAllTarazHesabAsync), "ReportPersistenceRepository.cs");
            #endregion ---- Validation ----
            try
            {
                List<TarazHesabBusiness> Hesabs = new List<TarazHesabBusiness>();
                // Every filter field is sent on each call, whether or not it is set, covering the
                // type, date range and from/to codes for each account level.
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@TarazType",filter.Type),
                    new SqlParameter("@Date1", filter.Date1),
                    new SqlParameter("@Date2", filter.Date2),
                    new SqlParameter("@CodeKol1",filter.KolCode1),
                    new SqlParameter("@CodeKol2",filter.KolCode2),
                    new SqlParameter("@CodeMoein1",filter.MoeinCode1),
                    new SqlParameter("@CodeMoein2",filter.MoeinCode2),
                    new SqlParameter("@CodeTafsil1",filter.TafsilCode1),
                    new SqlParameter("@CodeTafsil2",filter.TafsilCode2),
                    new SqlParameter("@SanadNumberRefrencedId",filter.SanadNumberRefrencedId),
                    new SqlParameter("@SanadTypesRefrencedId",filter.SanadTypesRefrencedId),
                };

                using (DbDataReader dr = await context.ExecuteReaderAsync("SP_RPT_Hesab_Taraz", parameters, tranName, token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync())
                    {
                        // Cancellation is checked per row. A cancelled read returns null rather
                        // than the rows gathered so far, and the finally block still releases the
                        // context.
                        if (token.IsCancellationRequested)
                        {
                            return null;
                        }
                        // The report type is passed to each row's model alongside the context's
                        // Guid, so every row carries the type it was queried with.
                        Hesabs.Add(LoadData(dr, filter.Type));
                    }
                    dr.Close();
                    return Hesabs;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllTarazHesabAsync), "ReportPersistenceRepository.cs");
            }
        }
        /// <summary>
        /// Builds one balance row. Guid, code and amount columns stay at constructor defaults when
        /// null, but the three name columns fall back to an empty string.
        /// </summary>
        private TarazHesabBusiness LoadData(DbDataReader reader, TarazType type)
        {
            try
            {
                TarazHesabBusiness temp = new TarazHesabBusiness(ContextGuid, type);
                if (reader[nameof(temp.KolGuid)] != DBNull.Value)
                {
                    temp.KolGuid = (Guid)reader[nameof(temp.KolGuid)];
                }
                if (reader[nameof(temp.MoeinGuid)] != DBNull.Value)
                {
                    temp.MoeinGuid = (Guid)reader[nameof(temp.MoeinGuid)];
                }
                if (reader[nameof(temp.TafsilGuid)] != DBNull.Value)
                {
                    temp.TafsilGuid = (Guid)reader[nameof(temp.TafsilGuid)];
                }
                if (reader[nameof(temp.KolCode)] != DBNull.Value)
                {
                    temp.KolCode = (int)(reader[nameof(temp.KolCode)]);
                }
                if (reader[nameof(temp.MoeinCode)] != DBNull.Value)
                {
                    temp.MoeinCode = (long)(reader[nameof(temp.MoeinCode)]);
                }
                if (reader[nameof(temp.TafsilCode)] != DBNull.Value)
                {
                    temp.TafsilCode = (long)(reader[nameof(temp.TafsilCode)]);
                }
                // Names are never left null. A row with no tafsil, for example, gets TafsilName =
                // "".
                if (reader[nameof(temp.KolName)] != DBNull.Value)
                {
                    temp.KolName = reader[nameof(temp.KolName)].ToString();
                }
                else
                {
                    temp.KolName = "";
                }
                if (reader[nameof(temp.MoeinName)] != DBNull.Value)
                {
                    temp.MoeinName = reader[nameof(temp.MoeinName)].ToString();
                }
                else
                {
                    temp.MoeinName = "";
                }
                if (reader[nameof(temp.TafsilName)] != DBNull.Value)
                {
                    temp.TafsilName = reader[nameof(temp.TafsilName)].ToString();
                }
                else
                {
                    temp.TafsilName = "";
                }
                if (reader[nameof(temp.SD_Debit)] != DBNull.Value)
                {
                    temp.SD_Debit = (decimal)reader[nameof(temp.SD_Debit)];
                }
                if (reader[nameof(temp.SD_Credit)] != DBNull.Value)
                {
                    temp.SD_Credit = (decimal)reader[nameof(temp.SD_Credit)];
                }
                if (reader[nameof(temp.DD_Debit)] != DBNull.Value)
                {
                    temp.DD_Debit = (decimal)reader[nameof(temp.DD_Debit)];
                }
                // The column name is spelled out here because it differs from the property it
                // fills, so nameof cannot be used.
                if (reader["DD_Credit"] != DBNull.Value)
                {
                    temp.DD_Credtit = (decimal)reader["DD_Credit"];
                }
                if (reader[nameof(temp.ED_Debit)] != DBNull.Value)
                {
                    temp.ED_Debit = (decimal)reader[nameof(temp.ED_Debit)];
                }
                if (reader[nameof(temp.ED_Credit)] != DBNull.Value)
                {
                    temp.ED_Credit = (decimal)reader[nameof(temp.ED_Credit)];
                }
                // The flag is copied as read. The model decides what a head row means.
                if (reader[nameof(temp.IsHead)] != DBNull.Value)
                {
                    temp.IsHead = (bool)reader[nameof(temp.IsHead)];
                }
                return temp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion ---- GetAllTarazHesab ----
        #region ---- GetSumKolList ----
        /// <summary>
        /// This method return list of Sum Kols
        /// </summary>
        /// <param name="filter">This filter is used to limit result of sum sanad. this parmas used to prepare query with optimal and high performance. If this parameter is null, you will not have any filter. </param>
        /// <param name="token">this parameter managed request cancellation.</param>
        /// <param name="tranName">You can define database transection ,if this is null or empty application will be worked without transection </param>
        public override async Task<IEnumerable<SumKolBusiness>> GetSumKolListAsync(SumKolFilter filter, CancellationToken token, string tranName)
        {
            #region ---- Validation ----
            var context = await DatabaseContext.GetContextAsync(tranName, 60000, nameof(GetSumKolListAsync), "ReportPersistenceRepository.cs");
            #endregion ---- Validation ----
            try
            {
                List<SumKolBusiness> sumKols = new List<SumKolBusiness>();
                // Remains null without a filter, and the reader call receives that null instead of
                // an empty list.
                List<SqlParameter> parameters = null;
                if (filter != null)
                {
                    parameters = new List<SqlParameter>
                    {
                        new SqlParameter("@CodeKol1" , filter.CodeFrom),
                        new SqlParameter("@CodeKol2" , filter.CodeTo)
                    };
                    // Omitted dates are left out of the call rather than sent as nulls. For
                    // example, DateFrom set and DateTo empty sends three parameters: @CodeKol1,
                    // @CodeKol2 and @dateM1.
                    if (filter.DateFrom.HasValue)
                    {
                        parameters.Add(new SqlParameter("@dateM1", filter.DateFrom));
                    }
                    if (filter.DateTo.HasValue)
                    {
                        parameters.Add(new SqlParameter("@dateM2", filter.DateTo));
                    }
                }
                using (DbDataReader dr = await context.ExecuteReaderAsync("sp_SumDaftarKol", parameters, tranName, token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync())
                    {
                        // As in the balance report, a cancellation seen mid-read gives null
                        // instead of a partial list.
                        if (token.IsCancellationRequested)
                        {
                            return null;
                        }
                        sumKols.Add(LoadDataSumKol(dr));
                    }
                    dr.Close();
                    return sumKols;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetSumKolListAsync), "ReportPersistenceRepository.cs");
            }
        }
        /// <summary>
        /// Maps one per-kol sum row and tags it with the current context Guid, which is null when
        /// no context is attached.
        /// </summary>
        private SumKolBusiness LoadDataSumKol(DbDataReader dr)
        {
            try
            {
                SumKolBusiness sumKol = new SumKolBusiness(ContextGuid);
                if (dr[nameof(sumKol.KolGuid)] != DBNull.Value)
                {
                    sumKol.KolGuid = (Guid)dr[nameof(sumKol.KolGuid)];
                }
                if (dr[nameof(sumKol.Debit)] != DBNull.Value)
                {
                    sumKol.Debit = (decimal)dr[nameof(sumKol.Debit)];
                }
                if (dr[nameof(sumKol.Credit)] != DBNull.Value)
                {
                    sumKol.Credit = (decimal)dr[nameof(sumKol.Credit)];
                }
                if (dr[nameof(sumKol.DateM)] != DBNull.Value)
                {
                    sumKol.DateM = (DateTime)dr[nameof(sumKol.DateM)];
                }
                // The procedure returns the kol's name and code as Name and Code, so these two are
                // read by literal column names into KolName and KolCode.
                if (dr["Name"] != DBNull.Value)
                {
                    sumKol.KolName = dr["Name"].ToString();
                }
                if (dr["Code"] != DBNull.Value)
                {
                    // Code must be stored as an int here, whereas the tree and balance loaders
                    // read codes as long, apart from KolCode.
                    sumKol.KolCode = (int)dr["Code"];
                }
                if (dr[nameof(sumKol.SanadType)] != DBNull.Value)
                {
                    // Same unbox-to-int, through-short conversion as the account level, producing
                    // the SanadType enum.
                    sumKol.SanadType = (SanadType)(int)(short)(int)dr[nameof(sumKol.SanadType)];
                }
                return sumKol;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion ---- GetSumKolList ----
    }
}
