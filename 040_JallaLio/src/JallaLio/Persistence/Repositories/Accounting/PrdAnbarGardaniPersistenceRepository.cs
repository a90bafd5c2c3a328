/*
 * Builds and reads product stock-count data by two routes: a stored procedure for the detail rows
 * of one master, and Entity Framework queries over the master table for lists and single reports.
 * Each data method gets a context from dbContext.GetContextAsync(tranName) and disposes it only
 * when tranName is empty, so a caller inside a named transaction keeps the shared context alive.
 * Detail rows are mapped one by one in LoadDataAsync, which may call the barcode repository for
 * each row. Closing-count records are handed to a separate accounting repository built on the same
 * dbContext.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdAnbarGardaniPersistenceRepository : PrdAnbarGardaniPersistenceRepositoryBase
    {
        /// <summary>
        /// Used only by LoadDataAsync to attach a product's barcode list when its row reports
        /// secondary barcodes.
        /// </summary>
        private BarcodePersistenceRepository _barcodeRepo;

        /// <summary>
        /// The detail repository passed to the base wraps a serial repository, and both share this
        /// ContextHolder.
        /// </summary>
        public PrdAnbarGardaniPersistenceRepository(ContextHolder db) : base(db, new PrdAnbarGardaniDetPersistenceRepository(db, new PrdSerialPersistanceRepository(db)))
        {
            _barcodeRepo = new BarcodePersistenceRepository(db);
        }
        // The closing-count records come from the same stored procedure for every system (as in the Baje repository).
        public override Task<List<PacketParser.Records.AnbarGardani.AnbarGardaniEkhtetamRecord>> GetAllEkhtetamRecordsAsync(CancellationToken token, string tranName) =>
            new PrdAnbarGardaniAccountingPersistenceRepository(dbContext).GetAllEkhtetamRecordsAsync(token, tranName);

        /// <summary>
        /// Rows come from the stored procedure and are mapped by LoadDataAsync; the depot filter is
        /// applied in memory afterwards, so the procedure returns rows for every depot.
        /// </summary>
        public override async Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master, AnbarGardaniFilter filter, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            List<PrdAnbarGardaniDetBusiness> list = new List<PrdAnbarGardaniDetBusiness>();
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // The existence check on this set is evaluated inside the loop for each row read,
                // and decides whether per-row barcode lookups happen at all.
                var listSecondaryBarcods = c.Barcodes;

                var cmdParams = new List<System.Data.SqlClient.SqlParameter>()
                {
                    new System.Data.SqlClient.SqlParameter("@DateM1", filter.DateFrom),
                    new System.Data.SqlClient.SqlParameter("@MasterGuid", master.Guid),
                };

                // @Type is sent only when set, so otherwise the procedure runs without that
                // parameter.
                if (filter.Type != null)
                    cmdParams.Add(new System.Data.SqlClient.SqlParameter("@Type", filter.Type));

                using (var dr = await c.ExecuteReaderAsync("sp_ProductsAnbarGardani_Details", cmdParams, tranName, token, System.Data.CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync(token))
                    {
                        // Cancellation returns null instead of throwing; the using block still
                        // disposes the reader.
                        if (token.IsCancellationRequested)
                            return null;
                        list.Add(await LoadDataAsync(master, dr, tranName, listSecondaryBarcods?.Any() == true));

                    }
                    dr.Close();
                    // A null or Guid.Empty depot keeps all rows; for example, depot X keeps only
                    // rows whose DPTGuid equals X.
                    if (filter?.DepotGuid != null && filter.DepotGuid != Guid.Empty)
                        list = list?.Where(q => q.DptGuid == filter.DepotGuid.Value).ToList();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // A SqlException is swallowed, logged unless its message contains "By User", and
                // the method returns whatever rows were read before the error.
                if (!ex.Message.Contains("By User"))
                    Log.Error(ex, "");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With a transaction name, the context belongs to that transaction and must stay
                // open for later calls.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync("GetAllAsync");
            }
            return list;
        }

        /// <summary>
        /// Maps one reader row onto a new detail object; each column is optional and is skipped
        /// when DBNull.
        /// </summary>
        private async Task<PrdAnbarGardaniDetBusiness> LoadDataAsync(PrdAnbarGardaniBusiness master, System.Data.Common.DbDataReader dr, string tranName, bool loadSecondaryBarods)
        {
            var res = PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, master);
            try
            {
                // The key starts as a fresh Guid and may be replaced twice below.
                res.Guid = Guid.NewGuid();
                res.ContextGuid = ContextGuid;
                if (dr["ISAnbargardani"] != DBNull.Value)
                    res.Status = (bool)dr["ISAnbargardani"];
                res.MasterGuid = master?.Guid ?? Guid.Empty;

                if (dr["PRDGuid"] != DBNull.Value)
                    res.PrdGuid = (Guid)dr["PRDGuid"];

                res.Modified = DateTime.Now;

                if (dr["UnitPrice"] != DBNull.Value)
                    res.UnitPrice = (decimal)dr["UnitPrice"];

                if (dr["DPTGuid"] != DBNull.Value)
                    res.DptGuid = (Guid)dr["DPTGuid"];

                if (dr["GuidGroup"] != DBNull.Value)
                    res.ProductGroupGuid = (Guid)dr["GuidGroup"];

                // The quantity columns are unboxed as Double, so a non-float column type throws
                // InvalidCastException, which is logged and rethrown.
                if (dr["amount"] != DBNull.Value)
                    res.Amount = (decimal)(Double)dr["amount"];

                if (dr["RealAmount"] != DBNull.Value)
                    res.QtRealAmount = (decimal)(Double)dr["RealAmount"];

                if (dr["Ezafe"] != DBNull.Value)
                    res.QtEzafe = (decimal)(Double)dr["Ezafe"];

                if (dr["Kasr"] != DBNull.Value)
                    res.QtKasr = (decimal)(Double)dr["Kasr"];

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

                // A row's own Guid is kept only when LastAnbarGardaniDate is present. When that
                // date is DBNull, the key is replaced by a new Guid even if the procedure supplied
                // one.
                if (dr["Guid"] != DBNull.Value)
                    res.Guid = (Guid)dr["Guid"];

                if (dr["LastAnbarGardaniDate"] != DBNull.Value)
                    res.LastAnbarGardaniDate = (DateTime)dr["LastAnbarGardaniDate"];
                else
                    res.Guid = Guid.NewGuid();

                if (loadSecondaryBarods)
                {
                    // DBNull.ToString() gives "", which parses to the default 0 and skips the
                    // lookup; "3" triggers a barcode fetch for this PrdGuid.
                    if (Utilities.ParseToInt(dr["SecondaryBarcodeCount"].ToString(), 0) != 0)
                        res.PrdBarcodeList = await _barcodeRepo.GetByPrdGuidAsync(new List<Guid>() { res.PrdGuid }, token: default, tranName: tranName);
                }

                if (dr["FirstSanadDate"] != DBNull.Value)
                    res.FirstSanadDate = (DateTime)dr["FirstSanadDate"];

                if (dr["LastSanadDate"] != DBNull.Value)
                    res.LastSanadDate = (DateTime)dr["LastSanadDate"];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return res;
        }

        /// <summary>
        /// Composes an IQueryable from the filter, so all conditions run in the database in a
        /// single query.
        /// </summary>
        public override async Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(AnbarGardaniFilter filter, CancellationToken token, string tranName)
        {
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var lst = c.PrdAnbarGardani as IQueryable<PrdAnbarGardani>;

                if (!string.IsNullOrEmpty(filter.Description))
                {
                    // The description is split on spaces and punctuation. Each non-empty word adds
                    // an AND condition that matches a description containing the word or a Number
                    // equal to the word parsed as an integer. For example, "box 12" needs both
                    // "box" and "12" to match.
                    var strParts = filter.Description?.FixString()?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    foreach (var word in strParts)
                    {
                        if (!string.IsNullOrEmpty(word))
                            lst = lst?.Where(p => p.Description.Contains(word) || p.Number == word.ParseToInt());
                    }
                }

                // Both date bounds are inclusive and each is optional.
                if (filter.DateFrom != null)
                    lst = lst?.Where(q => q.DateM >= filter.DateFrom);

                if (filter.DateTo != null)
                    lst = lst?.Where(q => q.DateM <= filter.DateTo);

                if (filter.Type != null)
                    lst = lst?.Where(q => q.Type == filter.Type);

                lst = lst?.OrderBy(x => x.DateM);

                // The projection is translated into SQL, so UserName is read through the
                // CashierItem join without loading whole entities.
                var max = lst?.Select(q => new PrdAnbarGardaniReportBusiness()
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

                // Cancellation is checked once before execution and returns null; cancellation
                // during ToListAsync throws instead.
                if (token.IsCancellationRequested)
                    return null;

                return await max?.ToListAsync(token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, unlike the other exceptions.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync("GetAllAsync");
            }
        }

        /// <summary>
        /// Finds one master by primary key and copies it into a report object, or returns null when
        /// no row has that key.
        /// </summary>
        public override async Task<PrdAnbarGardaniReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var record = await c.PrdAnbarGardani.FindAsync(guid);
                if (record == null)
                    return null;
                var msc = new PrdAnbarGardaniReportBusiness()
                {
                    DateM = record.DateM,
                    Description = record.Description,
                    EzafeSum = record.EzafeSum,
                    Guid = record.Guid,
                    KasrSum = record.KasrSum,
                    Number = record.Number,
                    SanadNo = record.SanadNo,
                    ServerStatus = record.ServerStatus,
                    UserName = record.CashierItem?.Name ?? "",
                    StatusId = record.StatusId,
                    Type = record.Type,

                };

                return msc;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync("GetReportAsync");
            }
        }
    }
}
