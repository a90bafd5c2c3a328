/*
 * Loads one row of the HesabTree table into an instance, looked up by guid, by account type and
 * account id, or by row Id, and offers static lookups that turn ids into guids. Each constructor
 * opens its own connection, uses only the first matching row and passes it to LoadData. If no row
 * matches, the properties keep their defaults and Guid stays empty. Construction errors are
 * logged, not thrown. The static getters cache their results in process-wide concurrent
 * dictionaries.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;

using PacketParser.Entities;
using Serilog;
namespace SolraTix
{
    public class HesabTreeHelper
    {
        /// <summary>
        /// Id-to-guid caches, one for each getter below; a cached empty guid is not trusted and is
        /// loaded again on the next call.
        /// </summary>
        static ConcurrentDictionary<int, Guid> TafsilId2Guid = new ConcurrentDictionary<int, Guid>();
        static ConcurrentDictionary<int, Guid> MoeinId2Guid = new ConcurrentDictionary<int, Guid>();
        static ConcurrentDictionary<int, Guid> KolId2Guid = new ConcurrentDictionary<int, Guid>();
        /// <summary>
        /// Keyed by the pair (ASID, EnAsType); Tuple compares its items by value, so equal pairs
        /// share one generated guid.
        /// </summary>
        static ConcurrentDictionary<Tuple<int, Document>, Guid> AsId2AsGuid = new ConcurrentDictionary<Tuple<int, Document>, Guid>();

        public int KolId { get; set; }
        public int MoeinId { get; set; }
        public int TafsilId { get; set; }

        /// <summary>
        /// Set only by LoadData from the guid column, which is read last, so any earlier read
        /// failure leaves it empty.
        /// </summary>
        public Guid Guid { get; private set; }

        public HesabType HType { get; set; }
        public int HId { get; set; }
        public string Name { get; set; }

        public HesabTreeHelper(Guid guid, string connectionString)
        {
            using (new JaegerMonitor())
            {
                // Progress marker set before each step, so the logged "Line:n" shows how far the
                // load got before the exception.
                var line = 0;
                try
                {
                    line = 1;
                    using (var C = new SqlConnection(connectionString))
                    {
                        line = 2;
                        using (var Cmd = new SqlCommand("Select * from HesabTree where [Guid]=@Guid", C)
                        { CommandType = CommandType.Text })
                        {
                            line = 3;
                            Cmd.Parameters.AddWithValue("@Guid", guid);
                            line = 4;
                            C.Open();
                            line = 5;
                            using (var dr = Cmd.ExecuteReader())
                            {
                                line = 6;
                                if (dr.Read())
                                {
                                    LoadData(dr);
                                }
                                line = 10;
                                dr.Close();
                                C.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//" + $"guid({guid})");
                }
            }

        }
        /// <summary>
        /// Copies the current reader row into the properties. MoeinId and TafsilId come from
        /// nullable columns and keep their prior values (0 on a new instance) when null. A failing
        /// cast is logged and swallowed, and the columns read before it stay set: a non-int KolId,
        /// for example, leaves HId, HType and Name filled but Guid empty.
        /// </summary>
        void LoadData(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    HId = (int)dr["HesabId"];
                    // The boxed value must be exactly a short, or the unboxing cast throws; it is
                    // then widened to the enum.
                    HType = (HesabType)(short)dr["HesabType"];
                    Name = dr["Name"].ToString();
                    KolId = (int)dr["KolId"];
                    if (dr["MoeinId"] != DBNull.Value)
                        MoeinId = (int)dr["MoeinId"];
                    if (dr["TafsilId"] != DBNull.Value)
                        TafsilId = (int)dr["TafsilId"];
                    Guid = (Guid)dr["guid"];
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// HType and HId are set from the arguments before the query, so they keep the requested
        /// values even when no row is found.
        /// </summary>
        public HesabTreeHelper(HesabType HType, int HesabId, string connectionString)
        {
            using (new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    line = 1;
                    this.HType = HType;
                    line = 2;
                    HId = HesabId;
                    line = 3;
                    using (SqlConnection Conn = new SqlConnection(connectionString))
                    {
                        line = 4;
                        using (SqlCommand Cmd = new SqlCommand("Select * from HesabTree where HesabId=@Hid and HesabType=@HType", Conn))
                        {
                            line = 5;
                            Cmd.Parameters.AddWithValue("hid", HId);
                            line = 6;
                            // Narrowed to short, matching the short that LoadData unboxes from the
                            // same column.
                            Cmd.Parameters.AddWithValue("htype", (short)(int)HType);
                            line = 7;
                            Conn.Open();
                            line = 8;
                            using (SqlDataReader dr = Cmd.ExecuteReader())
                            {
                                line = 9;
                                if (dr.Read())
                                {
                                    LoadData(dr);
                                }
                                line = 12;
                                dr.Close();
                                Conn.Close();
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//" + $"HType({HType}),HesabId({HesabId})");
                }
            }
        }
        /// <summary>
        /// Finds the row by its Id column; all three id-to-guid getters use this constructor.
        /// </summary>
        public HesabTreeHelper(int id, string connectionString)
        {
            using (new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    line = 1;
                    using (SqlConnection Conn = new SqlConnection(connectionString))
                    {
                        line = 2;
                        using (SqlCommand Cmd = new SqlCommand("Select * from HesabTree where Id=@Id", Conn))
                        {
                            line = 3;
                            line = 4;
                            Cmd.Parameters.AddWithValue("Id", id);
                            line = 5;
                            Conn.Open();
                            line = 6;
                            using (SqlDataReader dr = Cmd.ExecuteReader())
                            {
                                line = 7;
                                if (dr.Read())
                                {
                                    LoadData(dr);
                                }
                                line = 10;
                                dr.Close();
                                Conn.Close();
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//" + $"Id({id})");
                }
            }
        }
        /// <summary>
        /// Returns the cached guid when it is present and non-empty. Otherwise it drops any stale
        /// entry, loads the row by Id, caches the guid it got and returns it. An id with no row
        /// yields Guid.Empty, which is stored and then retried on the next call. If another thread
        /// adds the id in between, TryAdd fails and this call still returns its own loaded value.
        /// </summary>
        public static Guid GetTafsilGuid(int id, string connectionString)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (TafsilId2Guid.TryGetValue(id, out Guid guid) && guid != Guid.Empty)
                        return guid;
                    TafsilId2Guid.TryRemove(id, out _);
                    var ht = new HesabTreeHelper(id, connectionString);
                    guid = ht?.Guid ?? Guid.Empty;
                    TafsilId2Guid.TryAdd(id, guid);
                    return guid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return Guid.Empty;
                }
            }
        }
        /// <summary>
        /// Same cache-then-load steps as GetTafsilGuid, using the Moein cache and still loading by
        /// HesabTree Id.
        /// </summary>
        public static Guid GetMoeinGuid(int id, string connectionString)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (MoeinId2Guid.TryGetValue(id, out Guid guid) && guid != Guid.Empty)
                        return guid;
                    MoeinId2Guid.TryRemove(id, out _);
                    var ht = new HesabTreeHelper(id, connectionString);
                    guid = ht?.Guid ?? Guid.Empty;
                    MoeinId2Guid.TryAdd(id, guid);
                    return guid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return Guid.Empty;
                }
            }
        }
        /// <summary>
        /// Same cache-then-load steps as GetTafsilGuid, using the Kol cache.
        /// </summary>
        public static Guid GetKolGuid(int id, string connectionString)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (KolId2Guid.TryGetValue(id, out Guid guid) && guid != Guid.Empty)
                        return guid;
                    KolId2Guid.TryRemove(id, out _);
                    var ht = new HesabTreeHelper(id, connectionString);
                    guid = ht?.Guid ?? Guid.Empty;
                    KolId2Guid.TryAdd(id, guid);
                    return guid;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Gives each (ASID, EnAsType) pair a random guid the first time it is seen and returns
        /// that same guid until the process restarts; nothing is read from the database. Errors,
        /// such as a null temp, are logged and return Guid.Empty.
        /// </summary>
        public static Guid GetAsGuid(WebGardeshTafsili temp)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var tt = new Tuple<int, Document>(temp.ASID, temp.EnAsType);
                    // Under contention GetOrAdd may run the factory more than once, but only one
                    // value is stored and returned to all callers.
                    return AsId2AsGuid.GetOrAdd(tt, _ => Guid.NewGuid());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return Guid.Empty;
                }
            }
        }
    }
}
