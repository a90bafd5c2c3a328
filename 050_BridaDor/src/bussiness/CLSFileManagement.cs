/*
 * Reads and writes file records through stored procedures, mapping each result row into a
 * WebFileManagement through the private row reader LoadData. That reader repairs any row whose
 * stored CRC is zero or negative: it downloads the file at FullURL, computes a CRC-32 of the bytes
 * and writes it back with UpdateCrc before returning the record. The single-record lookup, the
 * latest-version lookup and the listing all go through that reader, so loading can trigger
 * downloads and database writes. Save, UpdateCrc and Delete either return true or log and rethrow,
 * while the row reader and LastFiles log and return null.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
namespace BridaDor.bussiness
{
    public class CLSFileManagement
    {
        /// <summary>
        /// Runs FileManagement_SelectRow for one Id and returns null when no row comes back. If
        /// several rows came back, the loop would keep only the last one. A row that fails to map
        /// also yields null here, because the row reader catches its own errors.
        /// </summary>
        public static WebFileManagement LoadData(Int32 Id, bool loadDescription)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    WebFileManagement item = null;
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand comm = new SqlCommand("FileManagement_SelectRow", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };

                        comm.Parameters.AddWithValue("@Id", Id);

                        conn.Open();

                        using (SqlDataReader dr = comm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                item = LoadData(dr, loadDescription);
                            }
                            conn.Close();
                        }

                    }
                    return item;
                }
                catch (Exception ex)
                {
                    // Errors from connecting or executing are logged and rethrown, unlike
                    // row-mapping errors, which never reach this catch.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
        }
        /// <summary>
        /// Maps the current reader row. PartID is parsed through its text form, so any numeric
        /// column type works. Version, ID and crc are unboxed directly and must be exactly int, int
        /// and bigint; a DBNull or any other type throws InvalidCastException, and the row becomes
        /// null through the catch.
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
                    // Description is read only on request; otherwise it keeps whatever value a new
                    // WebFileManagement holds.
                    if (loadDescription)
                        item.Description = dr["description"].ToString();

                    // A missing checksum is computed and persisted on read. If the download fails,
                    // CalcCRC gives 0 and UpdateCrc stores 0, so the same repair is attempted
                    // again on the next load. An exception from UpdateCrc lands in the catch
                    // below, and the whole row becomes null.
                    if (item.CRC <= 0)
                    {
                        item.CRC = CalcCRC(item.FullURL);
                        UpdateCrc(item);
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
        /// Returns the record with the highest Version for the part, or null when no rows come back
        /// or on any error. Example: rows with versions 3, 7 and 5 yield the version-7 record, and
        /// a row that failed to map is dropped before sorting.
        /// </summary>
        public static WebFileManagement LastFiles(FileManagement_Parts ParetID, bool loadDescription)
        {
            // step records how far the method got and is written into the log as "Line:{step}"
            // when something fails.
            var step = 0;
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    step = 1;
                    var ret = new List<WebFileManagement>();
                    step = 2;
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        step = 3;
                        SqlCommand comm = new SqlCommand("[FileManagement_SelectByPartId_New]", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };
                        step = 4;
                        // The enum is cast to Int16 so the parameter goes out as a 16-bit integer.
                        comm.Parameters.AddWithValue("@PartID", (Int16)ParetID);
                        step = 5;
                        conn.Open();
                        step = 6;

                        using (SqlDataReader dr = comm.ExecuteReader())
                        {
                            step = 7;
                            while (dr.Read())
                            {
                                step = 8;
                                ret.Add(LoadData(dr, loadDescription));
                            }
                            step = 9;
                            conn.Close();
                            step = 10;
                        }

                    }
                    step = 11;
                    // Filtering nulls first keeps the Version selector from dereferencing a failed
                    // row. Among equal top versions, the first one read wins, because
                    // OrderByDescending is a stable sort.
                    return ret.Where(e => e != null).OrderByDescending(e => e.Version).FirstOrDefault();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{step}");
                    return null;
                }
        }
        /// <summary>
        /// Returns every row for the part in reader order, with or without descriptions as
        /// requested. Rows that failed to map stay in the list as null entries, so callers must
        /// check each element. Any database error is logged and rethrown.
        /// </summary>
        public static List<WebFileManagement> GetAll(FileManagement_Parts ParetID, Int16 DepId, bool loadDescription)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    List<WebFileManagement> ret = new List<WebFileManagement>();

                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand comm = new SqlCommand("[FileManagement_SelectAll_New]", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };
                        comm.Parameters.AddWithValue("@partId", (Int16)ParetID);
                        conn.Open();
                        using (SqlDataReader dr = comm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                ret.Add(LoadData(dr, loadDescription));
                            }
                            conn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    throw;
                }
        }
        /// <summary>
        /// Maps an ENSource value to the FileManagement_Parts member that has the same name,
        /// compared case-sensitively. If the value has no name in ENSource, or no part carries that
        /// name, the result is the default value 0.
        /// </summary>
        private static FileManagement_Parts ConvertEnsourceToFilePart(ENSource paretId)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    var enumname = Enum.GetName(typeof(ENSource), paretId);
                    var names = Enum.GetNames(typeof(FileManagement_Parts));
                    var name = names.FirstOrDefault(w => w.Equals(enumname));
                    if (name != null)
                    {
                        // The name was taken from FileManagement_Parts' own names, so TryParse
                        // succeeds here.
                        Enum.TryParse(name, out FileManagement_Parts e);
                        return e;
                    }
                    return default(FileManagement_Parts);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return 0;
                }
        }
        /// <summary>
        /// Downloads the whole file at URL and returns its CRC-32. Crc32Algorithm.Compute yields an
        /// unsigned 32-bit value, so once widened to Int64 the result lies between 0 and 4294967295
        /// and is never negative. A null or empty URL, or any download failure, gives 0, which the
        /// row reader treats as a missing checksum. Failures are logged with the step reached and
        /// the URL.
        /// </summary>
        public static Int64 CalcCRC(string URL)
        {
            using (var jMonitor = new JaegerMonitor())
            {


                Int64 crcN = 0;
                var step = 0;
                try
                {
                    if (string.IsNullOrEmpty(URL))
                        return 0;
                    step = 1;
                    var s = new System.Net.WebClient().DownloadData(URL);
                    step = 2;
                    crcN = Force.Crc32.Crc32Algorithm.Compute(s);
                }
                catch (Exception crce)
                {
                    crcN = 0;
                    WebErrorLog.ErrorLogInstance.StartLog(crce, $"Line:{step}//{URL}");
                }

                return crcN;
            }
        }

        /// <summary>
        /// Sends every field to FileManagement_Save, including DateSh, which the row reader does
        /// not set. It returns true on success; failures are logged and rethrown, so it never
        /// returns false.
        /// </summary>
        public static bool Save(WebFileManagement item)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand comm = new SqlCommand("FileManagement_Save", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };
                        comm.Parameters.AddWithValue("ID", item.Id);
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
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
        }

        /// <summary>
        /// Writes only the CRC for the given Id, which is how the row reader persists a computed
        /// checksum. It returns true, or logs and rethrows.
        /// </summary>
        public static bool UpdateCrc(WebFileManagement item)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand comm = new SqlCommand("Sp_FileManagement_UpdateCrc", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };
                        comm.Parameters.AddWithValue("ID", item.Id);
                        comm.Parameters.AddWithValue("CRC", item.CRC);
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
        /// <summary>
        /// Loads the record by Id and passes the Id read back from the database to
        /// FileManagement_DeleteRow. Because loading runs the row reader, a missing CRC is
        /// downloaded and stored just before the delete. Errors are logged and rethrown.
        /// </summary>
        public static bool Delete(Int32 Id, Int16 DepId)
        {
            using (var jMonitor = new JaegerMonitor())
                try
                {
                    var d = LoadData(Id, false);
                    using (SqlConnection conn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand comm = new SqlCommand("FileManagement_DeleteRow", conn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure,
                        };

                        comm.Parameters.AddWithValue("@ID", d.Id);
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
