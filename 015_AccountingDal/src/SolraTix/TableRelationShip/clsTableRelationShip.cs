/*
 * Rebuilds the Acc_TableRelationShip table for one context by reading linked document pairs from
 * TablesRelationship and splitting each document's total across the documents linked to it.
 * SaveOnAccountingV5 first empties the target table. FillMasterAsync then collects every document
 * found on either side of a link, and LoadChildsAsync reads each one's linked documents into its
 * Childs completion source and records their amounts in a calculator keyed by guid and type.
 * ProcessListAsync finally uses up those amounts and saves one record per document with its share
 * rows. The calculator is a static dictionary, so all instances share it and its entries stay
 * between runs.
 */
using EntityCache;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;


namespace SolraTix.TableRelationShip
{
    public class clsTableRelationShip : IHasContext
    {
        #region GetLists
        readonly List<MasterRlation> _masterList;
        /// <summary>
        /// Keys already refreshed during the current LoadChildsAsync run; it is cleared at the
        /// start of each run, so amounts left by an earlier run are overwritten once per key.
        /// </summary>
        readonly HashSet<string> _loadedKeys = new HashSet<string>();
        /// <summary>
        /// Returns the documents on the other side of each link that has the given guid and type on
        /// one side, with SPrice1 as the remaining price and SSum2 as the total. The order by AsId,
        /// AsType sets the order in which children take from a master's amount.
        /// </summary>
        readonly string _loadRelatedSanadQuery = @"select AsId,AsType,AsGuid,Price,TotalPrice from(select distinct SID1 As AsId, STYPE1 As AsType, AsGuid1 As AsGuid, SPrice1 As Price, SSum2 As TotalPrice from TablesRelationship where (@AsGuid is null) or(AsGuid2 = @AsGuid and SType2 = @AsType) union select distinct SID2 As AsId, STYPE2 As AsType, AsGuid2 As AsGuid, SPrice1 As Price, SSum2 As TotalPrice from TablesRelationship where(@AsGuid is null) or(AsGuid1 = @AsGuid and SType1 = @AsType)) As y where AsGuid is not null order by AsId,AsType";
        /// <summary>
        /// Lists each distinct id, type and guid found on either side of a link, skipping rows
        /// without a guid; each row becomes a master.
        /// </summary>
        readonly string _fillMaterSanadQuery = @"select AsId,AsType,AsGuid from(select distinct SID1 As AsId, STYPE1 As AsType, AsGuid1 As AsGuid from TablesRelationship union select distinct SID2 As AsId, STYPE2 As AsType, AsGuid2 As AsGuid from TablesRelationship) As y where AsGuid is not null order by AsId,AsType";
        #endregion 

        public string ContextGuid { get; private set; }
        public clsTableRelationShip(string contextGuid)
        {
            ContextGuid = contextGuid;
            _masterList = new List<MasterRlation>();
        }

        /// <summary>
        /// When the settings flag is already set, the step reports success and does not touch the
        /// database. Otherwise it truncates, reads masters, loads children and processes them, in
        /// that order. The finally block still runs on both early returns: it stores the outcome in
        /// the flag, so a later transfer skips this step, and completes the waiter's task.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                if (sett.TableRelationShip)
                {
                    transferwaiter.TableRelationShip.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }


                // A failed truncate stops here, so no new rows are added while the old ones
                // remain.
                res.AddReturnedValue(await TruncateTableAsync(ContextGuid));
                if (res.HasError)
                {
                    return res;
                }

                res.AddReturnedValue(await FillMasterAsync());
                // Returns nothing; a loading failure reaches ProcessListAsync through the masters'
                // Childs tasks.
                await LoadChildsAsync();
                res.AddReturnedValue(await ProcessListAsync());

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            finally
            {
                sett.TableRelationShip = !res.HasError;
                transferwaiter.TableRelationShip.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }
            return res;
        }

        /// <summary>
        /// For each master, the total is handed out to its children in query order. Each child
        /// takes up to its own remaining price, and its share is the drop in the master's amount.
        /// The loop stops once the amount reaches zero or the master itself appears among its
        /// children. Example: a total of 100 with children holding 30 and 150 gives shares of 30
        /// and 70, and leaves the second child 80.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> ProcessListAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (MasterRlation masterRelation in _masterList ?? new List<MasterRlation>())
                {
                    List<TableRelationShipBusiness> businessRelations = new List<TableRelationShipBusiness>();
                    // A master has a total only if LoadChildsAsync read it as another master's
                    // child; otherwise it starts at zero and is saved with no share rows.
                    var masterRem = TableRelationShipCalculator.Get(masterRelation.Key);
                    decimal masterPrice = masterRem?.TotalSum ?? 0;

                    // Waits on the source set by LoadChildsAsync. If loading stopped before
                    // reaching this master, the wait ends with the loading error.
                    var childs = await masterRelation.Childs.Task;
                    foreach (var child in childs ?? new List<BaseTableRelation>())
                    {
                        if (masterPrice <= 0)
                        {
                            break;
                        }

                        if (masterRelation.AsGuid == child.AsGuid && masterRelation.AsType == child.AsType)
                        {
                            break;
                        }

                        var childPrice = masterPrice;
                        // This also lowers the child's remainder in the shared calculator, so a
                        // later master linked to the same child finds less left to take.
                        masterPrice = TableRelationShipCalculator.ProcessPrice(masterPrice, child);
                        businessRelations.Add(new TableRelationShipBusiness(ContextGuid)
                        {
                            SanadGuid = child.AsGuid,
                            SanadType = child.AsType,
                            Price = childPrice - masterPrice,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                        });
                    }

                    TableRelationShipBusiness v = new TableRelationShipBusiness(ContextGuid)
                    {
                        ContextGuid = ContextGuid,
                        Guid = Guid.NewGuid(),
                        SanadGuid = masterRelation.AsGuid,
                        SanadType = masterRelation.AsType
                    };

                    await v.AddChildListAsync(businessRelations);
                    // A failed save is collected and the loop goes on; an exception ends the loop.
                    ret.AddReturnedValue(await v.SaveAsync());
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// Runs the related-documents query once per master on one open connection, completes each
        /// master's Childs with the rows returned and records every row's amounts in the
        /// calculator. On an exception, every master not yet completed receives it, so
        /// ProcessListAsync fails at that master instead of waiting.
        /// </summary>
        private async Task LoadChildsAsync()
        {

            _loadedKeys.Clear();
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(_loadRelatedSanadQuery, cn))
                    {
                        await cn.OpenAsync();
                        foreach (MasterRlation master in _masterList)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@AsGuid", master.AsGuid);
                            cmd.Parameters.AddWithValue("@AsType", (short)master.AsType);
                            List<BaseTableRelation> childList = new List<BaseTableRelation>();
                            var dr = await cmd.ExecuteReaderAsync();
                            while (await dr.ReadAsync())
                            {
                                var guid = (Guid)dr["AsGuid"];
                                var type = (Document)dr["AsType"];

                                childList.Add(new BaseTableRelation()
                                {
                                    AsType = type,
                                    AsGuid = guid
                                });

                                var calcItem = new TableRelationShipCalculator()
                                {
                                    AsGuid = guid,
                                    AsType = type,
                                    TotalSum = (decimal)dr["TotalPrice"],
                                    RemainPrice = (decimal)dr["Price"],
                                };
                                // The first row of this run replaces values left by an earlier run.
                                if (_loadedKeys.Add(calcItem.Key) && TableRelationShipCalculator.Get(calcItem.Key) is TableRelationShipCalculator oldItem)
                                {
                                    oldItem.TotalSum = calcItem.TotalSum;
                                    oldItem.RemainPrice = calcItem.RemainPrice;
                                }
                                // Does nothing if the key is already stored, so within one run the
                                // first row read for a key keeps its amounts.
                                TableRelationShipCalculator.Add(calcItem);
                            }
                            master.Childs.TrySetResult(childList);
                            // The reader is closed so the same command can run again for the next
                            // master.
                            dr.Close();
                        }

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                foreach (MasterRlation master in _masterList)
                {
                    master.Childs.TrySetException(ex);
                }
            }
        }

        /// <summary>
        /// Fills _masterList with one master per row, each with a new, uncompleted Childs source;
        /// errors are logged and returned, not thrown.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> FillMasterAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(_fillMaterSanadQuery, cn))
                    {
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                _masterList.Add(new MasterRlation()
                                {
                                    AsType = (Document)dr["AsType"],
                                    AsGuid = (Guid)dr["AsGuid"],
                                    Childs = new()
                                });
                            }
                            dr.Close();
                        }
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        static async Task<ReturnedSaveFuncInfo> TruncateTableAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(@"truncate table Acc_TableRelationShip", cn))
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
    }

    /// <summary>
    /// Holds per-document amounts in a static dictionary keyed by Key, shared by every context and
    /// run in the process: RemainPrice is what a document can still take, TotalSum what it hands
    /// out as a master.
    /// </summary>
    public class TableRelationShipCalculator : BaseTableRelation
    {
        static ConcurrentDictionary<string, TableRelationShipCalculator> _data = new();
        public decimal RemainPrice { get; set; }
        public decimal TotalSum { get; set; }
        public DateTime DateM { get; set; }

        /// <summary>
        /// The first item stored for a key is kept, so changes to an existing entry must be made on
        /// the stored object.
        /// </summary>
        public static void Add(TableRelationShipCalculator item)
        {
            if (_data.TryGetValue(item.Key, out _))
            {
                return;
            }
            _data.TryAdd(item.Key, item);
        }

        /// <summary>
        /// Takes the smaller of the child's remainder and masterRem, lowers the child's remainder
        /// by it and returns what the master has left. A child with nothing left returns masterRem
        /// unchanged, and a child that was never loaded throws.
        /// </summary>
        public static decimal ProcessPrice(decimal masterRem, BaseTableRelation child)
        {
            _data.TryGetValue(child.Key, out var childR);
            if (childR is null)
            {
                throw new NullReferenceException("باید الزاما داده موجود باشد");
            }

            if (childR.RemainPrice <= 0)
            {
                return masterRem;
            }

            decimal decRem = 0;
            if (childR.RemainPrice <= masterRem)
            {
                decRem = childR.RemainPrice;
            }
            else
            {
                decRem = masterRem;
            }
            childR.RemainPrice = childR.RemainPrice - decRem;
            return masterRem - decRem;
        }

        public static TableRelationShipCalculator Get(string key)
        {
            _data.TryGetValue(key, out var varea);
            return varea;
        }
    }

    public class BaseTableRelation
    {
        /// <summary>
        /// Joins the guid and the numeric type, so the same guid with two types gives two keys.
        /// </summary>
        public string Key
        {
            get
            {
                return $"{AsGuid}/{(short)AsType}";
            }
        }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
    }

    /// <summary>
    /// Its Childs source is completed or faulted by LoadChildsAsync and awaited by
    /// ProcessListAsync.
    /// </summary>
    public class MasterRlation : BaseTableRelation
    {
        public TaskCompletionSource<List<BaseTableRelation>> Childs { get; set; }
    }
}
