/*
 * Reads AnbarGardani data from the accounting database context and maps it into business objects:
 * detail rows and Ekhtetam records come from stored-procedure readers, and report summaries come
 * from a LINQ query. Each public method gets a context from dbContext by transaction name and
 * disposes it in its finally block only when tranName is null or empty. The detail query reads
 * every row first and closes the reader. Only then does it run per-product barcode lookups through
 * a BarcodePersistenceRepository created in the constructor. Error messages that say the operation
 * was cancelled or the connection closed become OperationCanceledException, and most other errors
 * are logged and rethrown.
 */
using JallaLio.Model;
using System.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using EntityCache;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Records.AnbarGardani;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Accounting-context repository for AnbarGardani masters; detail handling is delegated to the
    /// detail repository passed to the base constructor.
    /// </summary>
    class PrdAnbarGardaniAccountingPersistenceRepository : PrdAnbarGardaniPersistenceRepositoryBase
    {
        /// <summary>
        /// Used to fill PrdBarcodeList on detail rows whose product reports secondary barcodes.
        /// </summary>
        private BarcodePersistenceRepository _barcodeRepo;
        /// <summary>
        /// The detail repository, its serial repository and the barcode repository are all built on
        /// the same ContextHolder as this repository.
        /// </summary>
        public PrdAnbarGardaniAccountingPersistenceRepository(ContextHolder db) : base(db, new PrdAnbarGardaniDetAccountingPersistenceRepository(db,new PrdSerialPersistanceRepository(db)))
        {
            _barcodeRepo = new BarcodePersistenceRepository(db);
        }



        /// <summary>
        /// Runs sp_ProductsAnbarGardani_Details and maps each row through LoadDataAsync with inline
        /// barcode loading turned off. It then loads barcodes for the rows that need them and
        /// finally applies the optional depot filter in memory.
        /// </summary>
        public override async Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master, AnbarGardaniFilter filter, CancellationToken token, String tranName)
        {


            using var monitor = new JaegerMonitor(nameof(GetAllAsync));
            List<PrdAnbarGardaniDetBusiness> list = new List<PrdAnbarGardaniDetBusiness>();
            var context = await dbContext.GetContextAsync(tranName, 60000 * 10, memberName: nameof(GetAllAsync)).ConfigureAwait(false);
            Acc_ModelContext db = (Acc_ModelContext)context;
            try
            {

                // The Barcodes set is taken here so that its Any check runs once, before the
                // reader opens, instead of once per row.
                var listSecondaryBarcods = db.Barcodes;

                // A null master sends Guid.Empty as @MasterGuid. @Type is added only when the
                // filter has a type, so otherwise the procedure gets no @Type parameter at all.
                List<SqlParameter> parameter = new List<SqlParameter>
                {
                    new("@DateM1",filter.DateFrom),
                    new("@MasterGuid",master?.Guid??Guid.Empty)
                };
                if (filter.Type != null)
                {
                    parameter.Add(new SqlParameter("@Type", filter.Type));
                }

                var loadSecondaryBarcods = listSecondaryBarcods?.Any()==true;
                var reader = await db.ExecuteReaderAsync("sp_ProductsAnbarGardani_Details", parameter, tranName, token).ConfigureAwait(false);

                {

                    var barcodeRows = new List<PrdAnbarGardaniDetBusiness>();
                    using var dr = reader;
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        token.ThrowIfCancellationRequested();
                        // A row needs its own barcode query only when the database holds
                        // barcodes and the row reports a non-zero SecondaryBarcodeCount. Those
                        // queries run after the reader closes.
                        var item = await LoadDataAsync(master, dr, token,tranName,false).ConfigureAwait(false);
                        if (loadSecondaryBarcods && dr["SecondaryBarcodeCount"].ToString().ParseToInt() != 0)
                            barcodeRows.Add(item);
                        list.Add(item);
                    }
                    dr.Close();
                    token.ThrowIfCancellationRequested();
                    foreach (var item in barcodeRows)
                        item.PrdBarcodeList = await _barcodeRepo.GetByPrdGuidAsync(new List<Guid> {item.PrdGuid}, token, tranName).ConfigureAwait(false);

                    // This filter runs after barcode loading, so rows from other depots may
                    // already have been given barcodes before they are dropped. With DepotGuid set
                    // to D, only rows whose DptGuid equals D are returned.
                    if((filter?.DepotGuid ?? Guid.Empty)!=Guid.Empty)
                        list = list?.Where(q=>q.DptGuid==filter.DepotGuid.Value).ToList();

                }

            }
            catch (SqlException ex)
            {
                // A SqlException is logged only when its message lacks "By User", and it is not
                // rethrown. The caller then receives whatever rows were added before the failure,
                // without the depot filter.
                if (!ex.Message.Contains("By User"))

                    WebErrorLog.Instance.StartLog(ex);


            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // These two messages are turned into OperationCanceledException so that callers
                // see a cancellation rather than a logged failure.
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // A named transaction keeps its context undisposed here so that later calls with
                // the same name can use it.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return list;
        }

        /// <summary>
        /// Builds one EF Core query from the filter, orders it by DateM ascending and projects it
        /// straight into report objects, so only the listed columns and the cashier name are read.
        /// </summary>
        public override async Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(AnbarGardaniFilter filter, CancellationToken token, String tranName)
        {

            List<PrdAnbarGardaniReportBusiness> lst = new List<PrdAnbarGardaniReportBusiness>();
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext db = (Acc_ModelContext)context;
            try
            {
                IQueryable<JallaLio.Entities.Accounting.PrdAnbarGardani> all = db.PrdAnbarGardani;

                if (!string.IsNullOrEmpty(filter.Description))
                {
                    // The description is cleaned by FixString and split on the listed separator
                    // characters. Each non-empty word adds an AND condition: Description contains
                    // the word, or Number equals the word parsed as an int. For "12 45" a row must
                    // match (contains "12" or Number 12) and (contains "45" or Number 45).
                    List<string> words = filter.Description?.FixString()?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    foreach (var word in words)
                    {
                        if (string.IsNullOrEmpty(word))
                            continue;
                        all = all?.Where(p => p.Description.Contains(word) || p.Number == word.ParseToInt());
                    }
                }

                // The date bounds are inclusive on both ends, and either one may be used alone.
                if (filter.DateFrom != null)
                {
                    all = all?.Where(q => q.DateM >= filter.DateFrom);
                }
                if (filter.DateTo != null)
                {
                    all = all?.Where(q => q.DateM <= filter.DateTo);
                }
                if (filter.Type != null)
                {
                    all = all?.Where(q => q.Type == filter.Type);
                }


                all = all?.OrderBy(x => x.DateM);
                // CashierItem.Name is navigated inside the query, so it becomes part of the SQL
                // rather than being loaded afterwards.
                var max = all?.Select(q => new PrdAnbarGardaniReportBusiness
                {
                    DateM = q.DateM,
                    Description = q.Description,
                    EzafeSum = q.EzafeSum,
                    Guid = q.Guid,
                    KasrSum = q.KasrSum,
                    Number = q.Number,
                    SanadNo = q.SanadNo,
                    ServerStatus = q.ServerStatus,
                    UserName = q.CashierItem.Name,
                    StatusId = q.StatusId,
                    Type = q.Type
                });
                // Cancellation requested before execution gives null, not an empty list.
                // Cancellation during ToListAsync throws OperationCanceledException instead.
                if (token.IsCancellationRequested)
                    return null;
                lst = await max.ToListAsync(token).ConfigureAwait(false);

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return lst;
        }



        /// <summary>
        /// Looks the master up by primary key and copies its fields into a report object. It
        /// returns null when no row has that key, and UserName is empty when CashierItem is null.
        /// </summary>
        public override async Task<PrdAnbarGardaniReportBusiness> GetReportAsync(Guid guid, CancellationToken token, String tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext db = (Acc_ModelContext)context;
            try
            {
                var all = await db.PrdAnbarGardani.FindAsync(guid).ConfigureAwait(false);
                if (all == null)
                    return null;

                return new PrdAnbarGardaniReportBusiness
                {
                    DateM = all.DateM,
                    Description = all.Description,
                    EzafeSum = all.EzafeSum,
                    Guid = all.Guid,
                    KasrSum = all.KasrSum,
                    Number = all.Number,
                    SanadNo = all.SanadNo,
                    ServerStatus = all.ServerStatus,
                    UserName = all.CashierItem?.Name ?? "",
                    StatusId = all.StatusId,
                    Type = all.Type
                };
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Passes the cached DigitAfterPoint for this ContextGuid to
        /// sp_Acc_AnbarGardani_GetEkhtetamRecords and maps each row through LoadData.
        /// </summary>
        public override async Task<List<AnbarGardaniEkhtetamRecord>> GetAllEkhtetamRecordsAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000 * 10, memberName: nameof(GetAllEkhtetamRecordsAsync)).ConfigureAwait(false);
            try
            {
                List<AnbarGardaniEkhtetamRecord> list = new List<AnbarGardaniEkhtetamRecord>();

                // Falls back to 0 when the cache entry, its MultiLanguageConfig or its value is
                // missing.
                var digit =EntityCache.ClsCache.GetCache(ContextGuid)?.MultiLanguageConfig?.DigitAfterPoint??0;
                List<SqlParameter> parameter = new List<SqlParameter>
                {
                    new("@DigitAfterPoint", digit)
                };



                var reader = await context.ExecuteReaderAsync("sp_Acc_AnbarGardani_GetEkhtetamRecords", parameter, tranName, token).ConfigureAwait(false);

                using var dr = reader;
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // Disposal or cancellation in the middle of the read returns null and discards
                    // the rows already read, rather than throwing.
                    if (IsDisposed || token.IsCancellationRequested)
                    {

                        return null;
                    }

                    list.Add(LoadData(dr));
                }
                return list;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Maps one reader row onto a detail object created by the factory for this ContextGuid and
        /// master. Each column is assigned only when it is not DBNull, so any other field keeps the
        /// value the factory gave it.
        /// </summary>
        private async Task<PrdAnbarGardaniDetBusiness> LoadDataAsync(PrdAnbarGardaniBusiness master, System.Data.Common.DbDataReader dr,
            CancellationToken token, String tranName, bool loadSecondaryBarods)
        {
            try
            {
                PrdAnbarGardaniDetBusiness res = PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, master);
                // The row's Guid column, when present, replaces this generated value further down.
                res.Guid = Guid.NewGuid();
                res.ContextGuid = ContextGuid;
                if (dr["ISAnbargardani"] != DBNull.Value)
                    res.Status = (Boolean)dr["ISAnbargardani"];
                // Like @MasterGuid in GetAllAsync, a null master gives Guid.Empty.
                res.MasterGuid = master?.Guid ?? Guid.Empty;
                if (dr["PRDGuid"] != DBNull.Value)
                    res.PrdGuid = (Guid)dr["PRDGuid"];
                // This is local time, set on every load; it is not read from the row.
                res.Modified = DateTime.Now;
                if (dr["UnitPrice"] != DBNull.Value)
                    res.UnitPrice = (Decimal)dr["UnitPrice"];
                if (dr["DPTGuid"] != DBNull.Value)
                    res.DptGuid = (Guid)dr["DPTGuid"];
                // These quantity columns are unboxed as double and then converted, so they must
                // arrive as double. Any other type throws InvalidCastException, which is logged
                // and rethrown below.
                if (dr["amount"] != DBNull.Value)
                    res.Amount = (Decimal)(double)dr["amount"];
                if (dr["RealAmount"] != DBNull.Value)
                    res.QtRealAmount = (Decimal)(double)dr["RealAmount"];
                if (dr["Ezafe"] != DBNull.Value)
                    res.QtEzafe = (Decimal)(double)dr["Ezafe"];
                if (dr["Kasr"] != DBNull.Value)
                    res.QtKasr = (Decimal)(double)dr["Kasr"];
                if (dr["PRDCode"] != DBNull.Value)
                    res.PrdCode = dr["PRDCode"].ToString();
                if (dr["DPTName"] != DBNull.Value)
                    res.PrdDepotName = dr["DPTName"].ToString();
                if (dr["GroupName"] != DBNull.Value)
                    res.PrdGroupName = dr["GroupName"].ToString();
                if (dr["PRDName"] != DBNull.Value)
                    res.PrdName = dr["PRDName"].ToString();
                if (dr["VahedName"] != DBNull.Value)
                    res.PrdVahedName = dr["VahedName"].ToString();
                if (dr["Guid"] != DBNull.Value)
                    res.Guid = (Guid)dr["Guid"];
                if (dr["LastAnbarGardaniDate"] != DBNull.Value)
                    res.LastAnbarGardaniDate = (DateTime)dr["LastAnbarGardaniDate"];
                else
                    res.Guid = Guid.NewGuid();

                // When the flag is true, barcodes are fetched while this reader is still open.
                // GetAllAsync passes false and runs these lookups after closing the reader.
                if (loadSecondaryBarods && dr["SecondaryBarcodeCount"].ToString().ParseToInt() != 0)
                {
                    res.PrdBarcodeList = await _barcodeRepo.GetByPrdGuidAsync(new List<Guid> {res.PrdGuid}, token, tranName).ConfigureAwait(false);
                }

                //sp_ProductsAnbarGardani_Details
                if (dr["FirstSanadDate"] != DBNull.Value)
                    res.FirstSanadDate = (DateTime)dr["FirstSanadDate"];

                if (dr["LastSanadDate"] != DBNull.Value)
                    res.LastSanadDate = (DateTime)dr["LastSanadDate"];

                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Maps one Ekhtetam reader row, skipping DBNull columns. Here Amount and UnitPrice are
        /// unboxed directly as decimal, unlike the double quantities in the detail rows. IdProduct
        /// fills ProductCode and GuidGroup fills GroupGuid.
        /// </summary>
        private AnbarGardaniEkhtetamRecord LoadData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                var res = new AnbarGardaniEkhtetamRecord();

                if (dr["Amount"] != DBNull.Value)
                    res.Amount = (decimal)dr["Amount"];

                if (dr["DepotGuid"] != DBNull.Value)
                    res.DepotGuid = (Guid)dr["DepotGuid"];

                if (dr["IdProduct"] != DBNull.Value)
                    res.ProductCode = dr["IdProduct"].ToString();

                if (dr["DepotName"] != DBNull.Value)
                    res.DepotName = dr["DepotName"].ToString();

                if (dr["ProductGuid"] != DBNull.Value)
                    res.ProductGuid = (Guid)dr["ProductGuid"];

                if (dr["ProductName"] != DBNull.Value)
                    res.ProductName = dr["ProductName"].ToString();

                if (dr["UnitName"] != DBNull.Value)
                    res.UnitName = dr["UnitName"].ToString();

                if (dr["GuidGroup"] != DBNull.Value)
                    res.GroupGuid = (Guid)dr["GuidGroup"];

                if (dr["UnitPrice"] != DBNull.Value)
                    res.UnitPrice = (decimal)dr["UnitPrice"];

                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
    }
}
