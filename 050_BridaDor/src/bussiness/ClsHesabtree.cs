/*
 * Reads and writes account-tree rows (WebHesabTree) for a department through SQL Server stored
 * procedures and exposes them through one lazily created shared instance that implements
 * IDalHesabTree. Each full-row read passes the current SqlDataReader row to the private
 * LoadData(dr, removeGardesh), which prefers the SerializedData column and otherwise maps the
 * individual columns; the compact list uses LoadDataCompact instead. LoadDataKol, LoadDataMoein
 * and LoadDataTafsil build level-specific objects on top of the Guid lookup. Saving goes through
 * the public SaveAsync, which opens one connection and hands it to the private per-item SaveAsync
 * that retries on failure. The explicit interface members at the end wrap the synchronous methods
 * in already-completed tasks.
 */
using PacketParser;
using PacketParser.Entities;
using ServerHub;
using System;
using System.Collections.Generic;
using System.Linq;
using WebHesabDAL;
using System.Data.SqlClient;
using System.Data;
using System.Threading;
using Server.Core;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Exceptions;
using PacketParser.Entities.Accounting;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Opens a new SqlConnection from ClsConnection.ConnectionString for each call, except the
    /// private SaveAsync, which runs on a connection its caller has already opened. Each public
    /// method wraps its body in a using JaegerMonitor scope, so that scope is disposed on every
    /// exit path, including early returns and exceptions.
    /// </summary>
    public class ClsHesabtree : IDalHesabTree
    {
        /// <summary>
        /// Reading this property first touches NestedHesabTree, and only then is the shared
        /// instance built. Later reads return that same object.
        /// </summary>
        public static ClsHesabtree HesabTreeInstance => NestedHesabTree.HesabTreeInstance;

        /// <summary>
        /// Passed to GardeshTafsilMapper in GetGardeshHesabsAsync and starts as an empty string. A
        /// value set on the shared instance applies to every caller that uses that instance.
        /// </summary>
        public string ContextGuid { get; set; } = "";
        private class NestedHesabTree
        {
            /// <summary>
            /// The explicit static constructor, even though it is empty, stops the C# compiler from
            /// marking the nested type beforefieldinit. Because of that, the field below is
            /// initialised on first access rather than at some earlier point the runtime chooses.
            /// </summary>
            static NestedHesabTree()
            {
            }

            internal static readonly ClsHesabtree HesabTreeInstance = new ClsHesabtree();
        }

        /// <summary>
        /// Turns the reader's current row into a WebHesabTree. It first tries the SerializedData
        /// text and falls back to reading the columns one by one. On any exception it logs and
        /// returns whatever ret holds at that moment: null if nothing had been assigned yet, or an
        /// object whose remaining fields were never set if the column mapping stopped part way.
        /// </summary>
        private WebHesabTree LoadData(SqlDataReader dr, bool removeGardesh)
        {
            using (new JaegerMonitor())
            {
                WebHesabTree ret = null;
                // Holds the serialized text so the error log below can show the exact payload that
                // failed to deserialize; it stays empty when the column path was taken.
                string Debugsql = "";
                try
                {
                    // Both DBNull and an empty string skip deserialization and go straight to the
                    // column mapping.
                    if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                    {
                        Debugsql = dr["SerializedData"].ToString();
                        ret = WebHesabTree.FromString(Debugsql);
                        if (ret != null)
                        {
                            // Any level ordered at or after Tafsil is stored as Tafsil. Because of
                            // this, LoadDataTafsil also matches rows whose stored level is deeper
                            // than Tafsil.
                            if (ret.Level >= ENHesabLevel.Tafsil)
                                ret.Level = ENHesabLevel.Tafsil;
                            // A deserialized object is accepted only when it has a name. If it is
                            // nameless, it is dropped and rebuilt from the columns below.
                            if (!string.IsNullOrEmpty(ret.Name))
                            {
                                return ret;
                            }
                        }
                    }
                    // This is the column path. Level applies the same clamp as the serialized
                    // path, but on the raw number: a stored value below Tafsil's numeric value is
                    // cast as is, and any value equal to or above it becomes Tafsil.
                    ret = new WebHesabTree()
                    {
                        Id = Convert.ToInt32(dr["ID"]),
                        HType = (HesabType)Convert.ToInt16(dr["HesabType"]),
                        HId = Convert.ToInt32(dr["HesabID"]),
                        Level = Convert.ToInt16(dr["Level"]) < (int)ENHesabLevel.Tafsil ? (ENHesabLevel)Convert.ToInt16(dr["Level"]) : ENHesabLevel.Tafsil,
                    };
                    // Only Parent, FullCode, kolID, MoeinID and TafsilID are checked for DBNull. A
                    // DBNull in the text columns becomes an empty string through ToString. A
                    // DBNull in an unchecked numeric, boolean or Guid column throws
                    // InvalidCastException, which lands in the catch.
                    if (dr["parent"] != DBNull.Value)
                        ret.Parent = Convert.ToInt32(dr["parent"]);
                    ret.Code = dr["Code"].ToString();
                    if (dr["FullCode"] != DBNull.Value)
                        ret.FullCode = dr["FullCode"].ToString();
                    ret.IsUpdated = Convert.ToBoolean(dr["UpDated"]);
                    if (dr["kolID"] != DBNull.Value)
                        ret.KolId = Convert.ToInt32(dr["kolID"]);
                    if (dr["MoeinID"] != DBNull.Value)
                        ret.MoeinId = Convert.ToInt32(dr["MoeinID"]);
                    if (dr["TafsilID"] != DBNull.Value)
                        ret.TafsilId = Convert.ToInt32(dr["TafsilID"]);
                    ret.Name = dr["name"].ToString();
                    ret.ParentName = dr["ParentName"].ToString();
                    ret.Status = Convert.ToBoolean(dr["ST"]);
                    ret.KolName = dr["KolName"].ToString();
                    ret.MoeinName = dr["MoeinName"].ToString();
                    ret.Mahiat = (ENMahiat)Convert.ToInt16(dr["Mahiat"]);
                    ret.MahiatName = dr["MahiatName"].ToString();
                    ret.CodeKol = dr["CodeKol"].ToString();
                    ret.CodeMoein = dr["CodeMoein"].ToString();
                    // Account is read as text and parsed to double, then that double's text is
                    // parsed to decimal. An empty or non-numeric value throws a FormatException
                    // here.
                    ret.Account = decimal.Parse(double.Parse(dr["Account"].ToString()).ToString());
                    ret.TafsilLevel = Convert.ToInt16(dr["Tafsillevel"]);
                    ret.Tedadi = Convert.ToBoolean(dr["Tedadi"]);
                    ret.Guid = (Guid)dr["GUID"];
                    ret.GroupId = Convert.ToInt16(dr["GroupID"]);
                }
                catch(Exception ex) {
                    // The log message carries the serialized text gathered above, so a failure on
                    // the serialized path can be reproduced from the log.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "LoadData(datareader) SerializedData:" +Debugsql,"LoadData");
                  }
                finally
                {
                    // This finally also runs after the early return inside the try. Since ret is
                    // the same reference that is returned, clearing GardeshTafsili here removes it
                    // from both the deserialized and the column-built objects.
                    if (removeGardesh && ret != null)
                        ret.GardeshTafsili = null;
                }
                return ret;
            }
        }
        /// <summary>
        /// Maps only HType, Name, Status, Account and Guid for the compact list. Any failure is
        /// logged and returns null, and GetAllCompact then leaves that row out.
        /// </summary>
        private WebHesabTreeCompact LoadDataCompact(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                WebHesabTreeCompact ret = null;
                try
                {
                    ret = new WebHesabTreeCompact()
                    {
                        HType = (HesabType)Convert.ToInt16(dr["HesabType"])
                    };
                    ret.Name = dr["name"].ToString();
                    ret.Status = Convert.ToBoolean(dr["ST"]);
                    ret.Account = decimal.Parse(double.Parse(dr["Account"].ToString()).ToString());
                    ret.Guid = (Guid)dr["GUID"];
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                return ret;
            }
        }

        /// <summary>
        /// Runs the sample-data procedure and passes only its first row through LoadData, then
        /// discards the result. The only visible effect is that a deserialization or mapping error
        /// is written to the error log.
        /// </summary>
        public void DeserializeFirstSampleData()
        {
            using (new JaegerMonitor())
            {
                // Step counter: each stage sets it before running, so the logged value shows the
                // last stage reached before the exception.
                int line = 0;
                try
                {
                    line = 1;
                    WebHesabTree ret = null;
                    line = 2;
                    using (SqlConnection conn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        line = 3;
                        SqlCommand cmd = new SqlCommand("[sp_Web_HesabTree_SelectSampleData]", conn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 4;
                        conn.Open();
                        line = 5;
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            line = 6;
                            if (dr.Read())
                            {
                                line = 7;
                                ret = LoadData(dr, false);
                                line = 8;
                            }
                            conn.Close();
                            line = 9;
                        }
                    }
                    line = 10;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}", line));
                }
            }
        }

        /// <summary>
        /// Looks up one row by hesab type and id. An out-of-range argument returns null without
        /// touching the database, and any exception is logged and also ends in null.
        /// </summary>
        public WebHesabTree LoadData(short depId, HesabType HType, int HId, bool removeGardesh = false)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Accepts only MoeinMoshtari, MoeinBank, Code and MoeinCode. For example,
                    // depId 0, HId -1 or any other HesabType each return null immediately.
                    if (depId <= 0 || (HType != HesabType.MoeinMoshtari && HType != HesabType.MoeinBank && HType != HesabType.Code && HType != HesabType.MoeinCode) || HId <= 0)
                        return null;

                    WebHesabTree ret = null;
                    using (SqlConnection conn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_HesabTree_SelectByHidHType", conn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cmd.Parameters.AddWithValue("@HesabType", (short)HType);
                        cmd.Parameters.AddWithValue("@HesabID", HId);
                        conn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first row the procedure returns is used; any further rows
                            // are ignored.
                            if (dr.Read())
                                ret = LoadData(dr, removeGardesh);
                            conn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "LoadData(short depId, HesabType HType, int HId)");
                }
                finally
                {
                }
                return null;
            }
        }

        /// <summary>
        /// Loads by Guid and returns a WebMoein only when the row's level is Moein. It returns null
        /// when the row is missing, when the lookup failed (the Guid overload returns null on
        /// errors), or when the level differs. The numeric Code comes from FullCode through
        /// Utilities.ParseToLong.
        /// </summary>
        public WebMoein LoadDataMoein(short depId, Guid guid, bool removeGardesh)
        {
            using (new JaegerMonitor())
            {
                var data = LoadData(depId, guid, removeGardesh);

                if (data?.Level == ENHesabLevel.Moein)
                    return new WebMoein()
                    {
                        Account = data.Account,
                        Code = Utilities.ParseToLong(data.FullCode, 0),
                        DateM = data.DateM,
                        Description = data.Description,
                        Guid = data.Guid,
                        KolGuid = data.KolGuid,
                        Mahiat = data.Mahiat,
                        Modified = data.Modified,
                        Name = data.Name,
                        Peygiri = data.Peygiri,
                        Status = data.Status,
                        System = data.System,
                        Tedadi = data.Tedadi
                    };
                return null;
            }
        }

        /// <summary>
        /// Same Guid lookup as LoadDataMoein, but it requires the Kol level and parses FullCode
        /// with Utilities.ParseToInt instead of ParseToLong.
        /// </summary>
        public WebKol LoadDataKol(short depId, Guid guid, bool removeGardesh)
        {
            using (new JaegerMonitor())
            {
                var data = LoadData(depId, guid, removeGardesh);

                if (data?.Level == ENHesabLevel.Kol)
                    return new WebKol()
                    {
                        Account = data.Account,
                        Code = Utilities.ParseToInt(data.FullCode, 0),
                        DateM = data.DateM,
                        Description = data.Description,
                        Guid = data.Guid,
                        Modified = data.Modified,
                        Name = data.Name,
                        Status = data.Status,
                        System = data.System,
                        GroupGuid = data.GroupGuid
                    };
                return null;
            }
        }

        /// <summary>
        /// Same Guid lookup, but it requires the Tafsil level. Because LoadData clamps deeper
        /// levels to Tafsil, those rows pass this check too.
        /// </summary>
        public WebTafsil LoadDataTafsil(short depId, Guid guid, bool removeGardesh)
        {
            using (new JaegerMonitor())
            {
                var data = LoadData(depId, guid, removeGardesh);

                if (data?.Level == ENHesabLevel.Tafsil)
                    return new WebTafsil()
                    {
                        Account = data.Account,
                        Code = Utilities.ParseToLong(data.FullCode, 0),
                        DateM = data.DateM,
                        Description = data.Description,
                        Guid = data.Guid,
                        Modified = data.Modified,
                        Name = data.Name,
                        Status = data.Status,
                        System = data.System,
                        HType = data.HType,
                        TafsilGroupGuid = data.TafsilGroupGuid
                    };
                return null;
            }
        }

        /// <summary>
        /// Saves a batch on one shared open connection, item by item and in the list's order. The
        /// department is loaded first, and a missing department throws inside the try, so it is
        /// logged and returned as an error in ret rather than thrown to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short DepId, IEnumerable<WebHesabTree> list, CancellationToken token,
            long hashId, ENSource source)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(DepId);
                    if (dep == null)
                        throw new Exception("department is null/Id:" + DepId);
                    var UseOldAndroid = dep.UseOldAndroid;

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        // Null items are filtered out before the loop body runs. Cancellation is
                        // checked before each item, so items saved before the cancel stay saved.
                        foreach (var item in list?.Where(p => p != null))
                        {
                            if (item == null) continue;
                            token.ThrowIfCancellationRequested();

                            // Each item is given 10 retries. After each item
                            // ret.throwExceptionIfError is called; an exception from it is caught
                            // by the general catch below, logged and added to ret, and that ends
                            // the loop, so later items are not saved.
                            ret.AddReturnedValue( await SaveAsync(cn, item, DepId, token, 10, hashId, source));
                            ret.throwExceptionIfError();
                        }
                        cn.Close();
                    }

                    
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts and cancellations go back to the caller as exceptions instead
                    // of being logged or folded into ret.
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(short DepId, IEnumerable<WebHesabTree> list, CancellationToken token)");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Writes one item through the save procedure on the caller's open connection. On a general
        /// failure it waits one second and calls itself with tryCount reduced by one. With the 10
        /// passed by the caller, that gives up to 11 attempts (tryCount 10 down to 0), and only the
        /// last failure is added to ret and logged.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(SqlConnection cn, WebHesabTree item, short Depid, CancellationToken token, short tryCount, long hashId, ENSource source)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // A Kol-level item that has a KolId but no KolGuid gets the Guid from the row
                    // with that id. The id-based LoadData rethrows on error, and the catch below
                    // then treats that error as a failed attempt and retries.
                    if (item.Level == ENHesabLevel.Kol && item.KolGuid == Guid.Empty && item.KolId > 0)
                        item.KolGuid = LoadData(Depid, item.KolId, true)?.Guid??Guid.Empty;

                    SqlCommand cmd = new SqlCommand("[sp_Web_HesabTree_SaveSerializedData]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Cancellation is checked before the parameters are built and again just
                    // before execution. Once ExecuteNonQuery has started, the write is not
                    // interrupted.
                    token.ThrowIfCancellationRequested();
                    cmd.Parameters.AddWithValue("ID", item.Id);
                    cmd.Parameters.AddWithValue("DepID", Depid);
                    cmd.Parameters.AddWithValue("HesabType", (short)item.HType);
                    cmd.Parameters.AddWithValue("HesabID", item.HId);
                    cmd.Parameters.AddWithValue("Level", (short)item.Level);
                    cmd.Parameters.AddWithValue("Parent", item.Parent);
                    cmd.Parameters.AddWithValue("Code", item.Code);
                    cmd.Parameters.AddWithValue("FullCode", item.FullCode);

                    cmd.Parameters.AddWithValue("Updated", item.IsUpdated);
                    cmd.Parameters.AddWithValue("KolID", item.KolId);
                    cmd.Parameters.AddWithValue("MoeinID", item.MoeinId);
                    cmd.Parameters.AddWithValue("TafsilID", item.TafsilId);
                    cmd.Parameters.AddWithValue("Name", item.Name);
                    cmd.Parameters.AddWithValue("ParentName", item.ParentName);

                    cmd.Parameters.AddWithValue("ST", item.Status);
                    cmd.Parameters.AddWithValue("KolName", item.KolName);
                    cmd.Parameters.AddWithValue("MoeinName", item.MoeinName);
                    cmd.Parameters.AddWithValue("Mahiat", (short)item.Mahiat);
                    cmd.Parameters.AddWithValue("MahiatName", item.MahiatName);
                    cmd.Parameters.AddWithValue("CodeKol", item.CodeKol);
                    cmd.Parameters.AddWithValue("CodeMoein", item.CodeMoein);

                    cmd.Parameters.AddWithValue("Account", item.Account);
                    cmd.Parameters.AddWithValue("TafsilLevel", item.TafsilLevel);
                    cmd.Parameters.AddWithValue("Tedadi", item.Tedadi);
                    cmd.Parameters.AddWithValue("GUID", item.Guid);
                    cmd.Parameters.AddWithValue("GroupID", item.GroupId);
                    // Stores item.ToString(false) as the serialized copy; LoadData(dr) reads it
                    // back through WebHesabTree.FromString.
                    cmd.Parameters.AddWithValue("SerializedData",item.ToString(false));
                    token.ThrowIfCancellationRequested();
                    cmd.ExecuteNonQuery();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown so the retry path is skipped; only other exceptions
                    // are retried.
                    throw;
                }
                catch (Exception ex)
                {
                    if (tryCount > 0)
                    {
                        // The delay does not take the token, so a cancel during the wait is seen
                        // only when the next attempt checks the token.
                        await Task.Delay(1000);
                        return await SaveAsync(cn, item, Depid, token, (short)(tryCount - 1), hashId, source);
                    }
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(SqlConnection cn, WebHesabTree item, short Depid, CancellationToken token, short tryCount)");
                    
                }
                return ret;
            }
        }

        /// <summary>
        /// Looks up one row by its id. Unlike the Guid and type-based lookups, an error here is
        /// logged and then rethrown to the caller.
        /// </summary>
        public WebHesabTree LoadData(short DepID, int Id, bool removeGardesh = false)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebHesabTree ret = null;
                    using (SqlConnection conn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_HesabTree_SelectById", conn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cmd.Parameters.AddWithValue("@Id", Id);
                        conn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr, removeGardesh);
                            dr.Close();
                            conn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "LoadData(short DepID, int Id)");
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Looks up one row by Guid. Errors are logged and return null, so the Kol, Moein, Tafsil
        /// and GardeshHesab callers cannot tell a failure from a missing row.
        /// </summary>
        public WebHesabTree LoadData(short depId, Guid guid, bool removeGardesh = false)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebHesabTree ret = null;
                    using (SqlConnection conn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Web_HesabTree_SelectByGuid", conn)
                        { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("@DepID", depId);
                            cmd.Parameters.AddWithValue("@Guid", guid);
                            conn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                if (dr.Read())
                                    ret = LoadData(dr, removeGardesh);
                                dr.Close();
                                conn.Close();
                            }
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Streams compact rows of one hesab type modified after the given date. Cancellation
        /// before the connection opens returns an empty list; cancellation during reading returns
        /// null. ReadAsync with the token may throw instead, and that exception is logged and also
        /// returns null.
        /// </summary>
        public async Task<List<PacketParser.Entities.WebHesabTreeCompact>> GetAllCompact(short DepId, HesabType hType, DateTime Modified, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Any date before 1900 becomes 1 January 1900, so default(DateTime), whose
                    // year is 1, stays within the range a SQL datetime parameter accepts.
                    if (Modified.Year < 1900)
                        Modified = new DateTime(1900, 01, 01);

                    var list = new List<PacketParser.Entities.WebHesabTreeCompact>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Web_HesabTreeCompact_SelectByHesab", cn)
                        { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("@DepID", DepId);
                            cmd.Parameters.AddWithValue("@Htype", (short)hType);
                            cmd.Parameters.AddWithValue("@Modified", Modified);
                            if (cancellationToken.IsCancellationRequested)
                                return new List<WebHesabTreeCompact>();
                            await cn.OpenAsync();
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                while (await dr.ReadAsync(cancellationToken))
                                {
                                    // A row that fails compact mapping comes back as null and is
                                    // skipped, so one bad row does not empty the list.
                                    WebHesabTreeCompact ret = LoadDataCompact(dr);
                                    if (ret != null)
                                        list.Add(ret);
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        cn.Close();
                                        return null;
                                    }
                                }
                                cn.Close();
                            }
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("DepId:{0}/Modified:{1}", DepId, Modified), "GetAllCompact(short DepId,HesabType hType, DateTime Modified, CancellationToken cancellationToken)");
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns every full row modified after the given date, using the same 1900 floor as
        /// GetAllCompact. Cancellation during reading returns null. Rows for which LoadData
        /// returned null are still added, so the list can contain null entries.
        /// </summary>
        public List<WebHesabTree> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken, bool RemoveGardesh)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (Modified.Year < 1900)
                        Modified = new DateTime(1900, 01, 01);

                    var list = new List<WebHesabTree>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_HesabTree_SelectByModified", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                list.Add(LoadData(dr, RemoveGardesh));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("DepId:{0}/Modified:{1}", DepId, Modified), "GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)");
                    return null;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Finds the row matching a customer's user name and password. An empty user name or
        /// password returns null without querying. The error log records DepId and the user name
        /// only.
        /// </summary>
        public WebHesabTree Get(short DepId, string CustomerUserName, string CustomerPassword, bool removeGardesh)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (string.IsNullOrEmpty(CustomerUserName) || string.IsNullOrEmpty(CustomerPassword))
                        return null;

                    WebHesabTree ret = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_HesabTree_SelectByCustomerUserNamePassword", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@UserName", CustomerUserName);
                        cmd.Parameters.AddWithValue("@Password", CustomerPassword);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr, removeGardesh);
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("DepId:{0}/CustomerUserName:{1}", DepId, CustomerUserName));
                    return null;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Returns the rows of one partition for a given hash, skipping rows that LoadData could
        /// not map. Cancellation, whether before opening or between rows, returns null, and so does
        /// any logged error.
        /// </summary>
        public List<WebHesabTree> GetAll(short DepId, long HashId, int partitionId, CancellationToken cancellationToken, bool removeGardesh)
        {
            using (new JaegerMonitor("GetAll_HashPartition"))
            {
                int line = 0;
                try
                {
                    line = 1;
                    List<WebHesabTree> list = new List<WebHesabTree>();
                    line = 2;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        line = 3;
                        SqlCommand cmd = new SqlCommand("[sp_Web_HesabTree_SelectByPartition]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 4;
                        if (cancellationToken.IsCancellationRequested)
                            return null;
                        line = 5;
                        cmd.Parameters.AddWithValue("@hashId", HashId);
                        line = 6;
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        line = 7;
                        cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                        line = 8;
                        cn.Open();
                        line = 9;
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            line = 10;
                            // IsClosed is checked before each Read so that a reader that has
                            // already been closed ends the loop instead of throwing.
                            while (!dr.IsClosed && dr.Read())
                            {
                                line = 11;
                                if (cancellationToken.IsCancellationRequested)
                                    return null;
                                line = 12;
                                var temp = LoadData(dr, removeGardesh);
                                line = 13;
                                if (temp != null)
                                {
                                    line = 14;
                                    list.Add(temp);
                                    line = 15;
                                }
                                line = 16;
                            }
                            line = 17;
                            dr.Close();
                            cn.Close();
                            line = 18;
                        }
                    }
                    line = 19;
                    return list;
                }
                catch (Exception ex)
                {
                    // The message includes the step counter and a ready-to-run exec statement with
                    // the same three arguments, so the failing call can be repeated by hand.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0} GetAll_HashPartition hashId:{1}/DepId:{2}/PartitionId:{3} exec sp_Web_HesabTree_SelectByPartition {4} {5} {6}", line,
                        HashId, DepId, partitionId, HashId, DepId, partitionId));
                    return null;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Lists the partition numbers for a hash. Each value is taken from the first column's text
        /// through Utilities.ParseToShort, and DBNull values are skipped. Cancellation is rethrown;
        /// other errors are logged and return null.
        /// </summary>
        public List<short> GetPartitions(short depId, long hashId, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<short> list = new List<short>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_HesabTree_SelectPartitions]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                if (dr[0] != DBNull.Value)
                                    list.Add(Utilities.ParseToShort(dr[0].ToString()));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return list;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Deletes every Web_HesabTree row of the department in one statement. It returns true even
        /// when no rows matched, and because errors are logged and rethrown, false is never
        /// returned.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("delete from Web_HesabTree where DepID=@DepId", cn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                finally
                {
                }
            }
        }

        public void SendNotification(short departmentId, PacketType type,
            PacketAction action, List<int> ids, List<Guid> guids)
        {
            using (new JaegerMonitor())
            {
                try
                {
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Builds the account entries for one Tafsil row. The row's GardeshTafsili is mapped to
        /// business objects, each mapped item gets a new DalTurnover and the department id, and
        /// GardeshHesab.GetFromSanadDetail turns them into entries. Passing removeGardesh as true
        /// makes LoadData clear GardeshTafsili, so the mapper receives null.
        /// </summary>
        public async Task<IEnumerable<PacketParser.Entities.Accounting.GardeshHesab>> GetGardeshHesabsAsync(short depId, Guid tafsilGuid, DateTime startDate, DateTime endDate, bool removeGardesh)
        {
            using (new JaegerMonitor())
            {
                var gardeshTafsil = LoadData(depId, tafsilGuid, removeGardesh)?.GardeshTafsili;
                var gardeshBusiness = await GardeshTafsilMapper.Instance.MapListAsync(ContextGuid, gardeshTafsil, new List<PacketParser.Entities.Accounting.GardeshTafsil>());
                if (gardeshBusiness != null)
                    foreach (var item in gardeshBusiness)
                    {
                        if (item == null) continue;
                        item.DalTurnover = new DalTurnover();
                        item.DepId = depId;
                    }
                var list = PacketParser.Entities.Accounting.GardeshHesab.GetFromSanadDetail(new DalTurnover(), gardeshBusiness);
                var ret = list?.ToList();
                // Together with the removal below, this keeps entries with startDate <= Date <
                // endDate. For example, with a start of 1 January and an end of 1 February, an
                // entry on 1 January stays and one on 1 February is dropped.
                ret = ret.Where(p => p.Date < endDate)?.ToList();
                var before = ret.Where(p => p.Date < startDate)?.ToList();
                if (before != null && before.Any())
                    ret?.RemoveAll(p => before.Contains(p));
                // Newest entries come first.
                return ret?.OrderByDescending(p => p.Date)?.ToList();
            }
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<bool> global::Server.Core.IDalHesabTree.DeleteByDepIdAsync(short depId) => Task.FromResult<bool>(DeleteByDepId(depId));
        /// <summary>
        /// The sample-data check runs synchronously before a completed task is returned, and its
        /// errors are already logged inside, so the task never faults.
        /// </summary>
        Task global::Server.Core.IDalHesabTree.DeserializeFirstSampleDataAsync() { DeserializeFirstSampleData(); return Task.CompletedTask; }
        /// <summary>
        /// These wrappers run the query on the calling thread before returning. A null from the
        /// wrapped method becomes a completed task whose result is null.
        /// </summary>
        Task<List<WebHesabTree>> global::Server.Core.IDalHesabTree.GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken, bool removeGardesh) => Task.FromResult<List<WebHesabTree>>(GetAll(depId, modified, cancellationToken, removeGardesh));
        Task<List<WebHesabTree>> global::Server.Core.IDalHesabTree.GetAllAsync(short depId, long hashId, int partitionId, CancellationToken cancellationToken, bool removeGardesh) => Task.FromResult<List<WebHesabTree>>(GetAll(depId, hashId, partitionId, cancellationToken, removeGardesh));
        Task<WebHesabTree> global::Server.Core.IDalHesabTree.GetAsync(short depId, string customerUserName, string customerPassword, bool removeGardesh) => Task.FromResult<WebHesabTree>(Get(depId, customerUserName, customerPassword, removeGardesh));
        Task<List<short>> global::Server.Core.IDalHesabTree.GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(depId, hashId, cancellationToken));
        Task<WebHesabTree> global::Server.Core.IDalHesabTree.LoadDataAsync(short depId, Guid guid, bool removeGardesh) => Task.FromResult<WebHesabTree>(LoadData(depId, guid, removeGardesh));
        Task<WebHesabTree> global::Server.Core.IDalHesabTree.LoadDataAsync(short depId, HesabType hType, int hId, bool removeGardesh) => Task.FromResult<WebHesabTree>(LoadData(depId, hType, hId, removeGardesh));
        /// <summary>
        /// The id lookup rethrows, and since this member is not async, the exception is thrown
        /// directly from the call rather than stored in a faulted task.
        /// </summary>
        Task<WebHesabTree> global::Server.Core.IDalHesabTree.LoadDataAsync(short depId, int id, bool removeGardesh) => Task.FromResult<WebHesabTree>(LoadData(depId, id, removeGardesh));
        Task<WebKol> global::Server.Core.IDalHesabTree.LoadDataKolAsync(short depId, Guid guid, bool removeGardesh) => Task.FromResult<WebKol>(LoadDataKol(depId, guid, removeGardesh));
        Task<WebMoein> global::Server.Core.IDalHesabTree.LoadDataMoeinAsync(short depId, Guid guid, bool removeGardesh) => Task.FromResult<WebMoein>(LoadDataMoein(depId, guid, removeGardesh));
        Task<WebTafsil> global::Server.Core.IDalHesabTree.LoadDataTafsilAsync(short depId, Guid guid, bool removeGardesh) => Task.FromResult<WebTafsil>(LoadDataTafsil(depId, guid, removeGardesh));
    }
}
