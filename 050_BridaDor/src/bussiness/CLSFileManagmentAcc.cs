/*
 * Reads and writes file records through stored procedures with the sp_ prefix, mapping rows
 * through a private LoadData that also repairs missing checksums. Here the repair rewrites the
 * whole record through Save, so Description must be loaded first; a row read without it is fetched
 * again by Id with the description included. GetAll reads asynchronously and honours a
 * cancellation token, while the other members are synchronous. Save, Delete, LoadData by Id and
 * GetAll log and rethrow on error, while the row reader and LastFileByPart log and return null.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
namespace BridaDor.bussiness
{
    public class CLSFileManagmentAcc
    {
        /// <summary>
        /// Looks up one record by Id, always with its description, so the CRC repair in the row
        /// reader can run in full. Returns null when no row comes back, and keeps the last row if
        /// several do.
        /// </summary>
        public static WebFileManagement LoadData(Int32 Id)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    WebFileManagement item = null;
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand comm = new SqlCommand("sp_FileManagement_SelectRow", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        })
                        {
                            comm.Parameters.AddWithValue("@id", Id);
                            conn.Open();
                            using (SqlDataReader dr = comm.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    item = LoadData(dr, true);
                                }
                                conn.Close();
                            }
                        }

                    }
                    return item;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
        }
        /// <summary>
        /// Maps a reader row. The casts on Version, ID and crc require exactly int, int and bigint
        /// values; a DBNull or any other type makes the row null through the catch.
        /// </summary>
        private static WebFileManagement LoadData(SqlDataReader dr, bool loadDescription = false)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    var item = new WebFileManagement
                    {
                        PartID = Int32.Parse(dr["PartID"].ToString()),
                        FileName = dr["FileName"].ToString(),
                        FullURL = dr["FullURL"].ToString(),
                        DateM = (DateTime)dr["DateM"],
                        Title = dr["Title"].ToString(),
                        PageURL = dr["PageURL"].ToString(),
                        Version = (Int32)dr["Version"],
                        VersionTXT = dr["VersionTXT"].ToString(),
                        Id = (Int32)dr["ID"],
                        CRC = (Int64)dr["crc"]
                    };
                    if (loadDescription)
                        item.Description = dr["description"].ToString();

                    // When the checksum is missing, the whole record is rewritten through Save.
                    // When loadDescription is false, Description has not been set here, so the
                    // row is reloaded by Id with its description and repaired there. A failure
                    // here turns the row into null.
                    if (item.CRC <= 0)
                    {
                        // If the reload by Id finds no row, the item read here is returned with
                        // its CRC still unset.
                        if (!loadDescription)
                            return LoadData(item.Id) ?? item;
                        // A failed download gives 0, which Save stores, so the repair repeats on
                        // every later read of this row.
                        item.CRC = CalcCRC(item.FullURL);
                        Save(item);
                    }
                    return item;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
        }
        /// <summary>
        /// Writes every field through sp_FileManagement_Save and returns true, or logs and
        /// rethrows, so it never returns false. Fields the row reader never sets, such as DateSh,
        /// go out with whatever value the object holds.
        /// </summary>
        public static bool Save(WebFileManagement item)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand comm = new SqlCommand("[sp_FileManagement_Save]", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };
                        comm.Parameters.AddWithValue("@ID", item.Id);
                        comm.Parameters.AddWithValue("PartID", item.PartID);
                        comm.Parameters.AddWithValue("FileName", item.FileName);
                        comm.Parameters.AddWithValue("FullURL", item.FullURL);
                        comm.Parameters.AddWithValue("DateM", item.DateM);
                        comm.Parameters.AddWithValue("DateSh", item.DateSh);
                        comm.Parameters.AddWithValue("Title", item.Title);
                        comm.Parameters.AddWithValue("Description", item.Description);
                        comm.Parameters.AddWithValue("PageURL", item.PageURL);
                        comm.Parameters.AddWithValue("Version", item.Version);
                        comm.Parameters.AddWithValue("VersionTXT", item.VersionTXT);
                        comm.Parameters.AddWithValue("CRC", item.CRC);
                        conn.Open();
                        comm.ExecuteNonQuery();
                        conn.Close();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
        }
        /// <summary>
        /// Downloads url and returns its CRC-32, widened to a non-negative Int64, or 0 for a null
        /// or empty url or any failure. Errors whose message contains "(404) Not Found", as
        /// WebClient reports an HTTP 404, are not logged, so absent files stay quiet while other
        /// errors are recorded with the url.
        /// </summary>
        public static Int64 CalcCRC(string url)
        {
            using (var jMonitor = new JaegerMonitor())
            {

                Int64 crcN = 0;
                try
                {
                    if (string.IsNullOrEmpty(url))
                        return 0;
                    var s = new System.Net.WebClient().DownloadData(url);
                    crcN = Force.Crc32.Crc32Algorithm.Compute(s);
                }
                catch (Exception e)
                {
                    crcN = 0;
                    if (!e.Message.Contains("(404) Not Found"))
                        WebErrorLog.ErrorLogInstance.StartLog(e, $"url:{url}");

                }

                return crcN;
            }
        }
        /// <summary>
        /// Reads only the first row that sp_FileManagement_SelectLastByPartId returns, without the
        /// description. With no row it returns the empty WebFileManagement created at the start,
        /// not null. A row that fails to map makes the result null, as does any other error, which
        /// is logged with the step reached.
        /// </summary>
        public static WebFileManagement LastFileByPart(FileManagement_Parts part)
        {
            using (var jMonitor = new JaegerMonitor())
            {
                // step records progress and appears in the log as "Line:{step}" on failure.
                int step = 0;
                try
                {
                    step = 1;
                    var ret = new WebFileManagement();
                    step = 2;
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        step = 3;
                        SqlCommand comm = new SqlCommand("[sp_FileManagement_SelectLastByPartId]", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };
                        step = 4;
                        comm.Parameters.AddWithValue("@PartID", (Int16)part);
                        step = 5;
                        conn.Open();
                        step = 6;
                        using (SqlDataReader dr = comm.ExecuteReader())
                        {
                            step = 7;
                            if (dr.Read())
                            {
                                step = 8;
                                ret = LoadData(dr, false);
                            }
                            step = 9;
                            conn.Close();
                            step = 10;
                        }

                    }
                    step = 11;
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{step}");
                    return null;
                }
            }
        }
        /// <summary>
        /// Lists all records for a part without descriptions. OpenAsync receives no token, but
        /// execution and each read honour it. Row mapping, including any CRC download and Save,
        /// runs synchronously inside the loop, and rows that failed to map appear as null entries.
        /// </summary>
        public static async Task<List<WebFileManagement>> GetAll(FileManagement_Parts ParetID, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    List<WebFileManagement> ret = new List<WebFileManagement>();

                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_FileManagement_SelectAll]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        })
                        {
                            cmd.Parameters.AddWithValue("@partId", (Int16)ParetID);
                            await cn.OpenAsync();
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                            {
                                while (await dr.ReadAsync(token))
                                {
                                    ret.Add(LoadData(dr, false));
                                }
                                cn.Close();
                                return ret;
                            }
                        }
                    }
                }

                catch (System.OperationCanceledException)
                {
                    // Catching cancellation first keeps it out of the error log below while still
                    // passing it to the caller.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    throw;
                }
        }
        /// <summary>
        /// Deletes by Id directly, without reading the row first, and returns true, or logs and
        /// rethrows.
        /// </summary>
        public static bool Delete(Int32 Id)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand comm = new SqlCommand("sp_FileManagement_DeleteRow", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };

                        comm.Parameters.AddWithValue("@id", Id);
                        conn.Open();
                        comm.ExecuteNonQuery();
                        conn.Close();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
        }
    }
}
