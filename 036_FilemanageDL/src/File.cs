/*
 * Maps rows of a file table to File objects and wraps the stored procedures that load, save,
 * enable, disable, search and link files to categories. Every database method opens its own
 * SqlConnection from Program.ConnectionString inside a JaegerMonitor scope. It logs any exception
 * through WebErrorLog.ErrorLogInstance instead of rethrowing, and then falls back to false, null,
 * 0 or the list built so far. Rows are read by column position 0 to 11 in one fixed order, shared
 * by the reader constructor and the id/code constructor. Code, Extention, DateSh and
 * FileCategories are filled on first read and cached in private fields, so reading them can
 * trigger extra queries such as NextCode.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace FilemanageDL
{
    /// <summary>
    /// An instance stands for one file row; Id stays 0 until the object is loaded from the
    /// database, and Save uses that to choose between insert and update.
    /// </summary>
    public class File
    {
        public File()
        {

        }
        /// <summary>
        /// Expects the reader to be positioned on a row whose columns are, in order: id, code, crc,
        /// title, file name, path, size, extension, DateM, DateSh text, status and description. A
        /// NULL in any of them makes the typed Get call throw, and the calling method's catch logs
        /// it.
        /// </summary>
        public File(SqlDataReader dr)
        {
            _id = dr.GetInt32(0);
            Code = dr.GetInt32(1);
            Crc = dr.GetInt64(2);
            Title = dr.GetString(3);
            FileName = dr.GetString(4);
            FilePath = dr.GetString(5);
            Size = dr.GetInt32(6);
            _extention = dr.GetString(7);
            DateM = dr.GetDateTime(8);
            _dateSh = dr.GetString(9);
            Status = dr.GetBoolean(10);
            Description = dr.GetString(11);
        }
        /// <summary>
        /// Loads one row by id when id is nonzero, otherwise by code. If no row comes back or the
        /// query fails, the object keeps its defaults, Id stays 0, and Code is fetched from
        /// NextCode on its first read.
        /// </summary>
        public File(int id = 0, int code = 0)
        {
            using (new JaegerMonitor())
            {
                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = null;
                // A nonzero id takes precedence, so any code passed along with it is ignored.
                if (id != 0)
                {
                    cm = new SqlCommand("sp_File_SelectById", cn);
                    cm.Parameters.AddWithValue("@id", id);
                }
                else
                {
                    cm = new SqlCommand("sp_File_SelectByCode", cn);
                    cm.Parameters.AddWithValue("@code", code);
                }
                // The finally closes the connection again and swallows any error from that close,
                // so the connection is released on the failure path too.
                try
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cn.Open();
                    SqlDataReader dr = cm.ExecuteReader();
                    // Each row overwrites the fields, so if the procedure returns several rows,
                    // the last one wins.
                    while (dr.Read())
                    {
                        _id = dr.GetInt32(0);
                        // Assigning through the Code setter fills _code, so no NextCode lookup
                        // happens for a loaded row.
                        Code = dr.GetInt32(1);
                        Crc = dr.GetInt64(2);
                        Title = dr.GetString(3);
                        FileName = dr.GetString(4);
                        FilePath = dr.GetString(5);
                        Size = dr.GetInt32(6);
                        _extention = dr.GetString(7);
                        DateM = dr.GetDateTime(8);
                        _dateSh = dr.GetString(9);
                        Status = dr.GetBoolean(10);
                        Description = dr.GetString(11);

                    }
                    cn.Close();
                }
                catch (Exception e)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                finally { try { cn.Close(); } catch { } }
            }
        }
        /// <summary>
        /// Builds a new, unsaved file with a given code. Id stays 0, so Save inserts it; DateM
        /// defaults to now, and Extention and DateSh are derived on first read.
        /// </summary>
        public File(int code, long crc, string title, string filename,
            string filePath, int size, bool status, string description
            )
        {
            _code = code;
            Crc = crc;
            Title = title;
            FileName = filename;
            FilePath = filePath;
            Size = size;
            Status = status;
            Description = description;
        }

        /// <summary>
        /// Copies every field, including the cached extension and DateSh text, without recomputing
        /// them; Clone is its caller.
        /// </summary>
        private File(int id,
            int code,
            long crc,
            string title,
            string filename,
            string filePath,
            int size,
            string extention,
            DateTime datem,
            string datesh,
            bool status,
            string description
            )
        {
            _id = id;
            _code = code;
            Crc = crc;
            Title = title;
            FileName = filename;
            FilePath = filePath;
            Size = size;
            _extention = extention;
            DateM = datem;
            _dateSh = datesh;
            Status = status;
            Description = description;
        }

        /// <summary>
        /// Set only from a database row or a copy; Save does not write a new id back after an
        /// insert.
        /// </summary>
        private int _id;
        public int Id { get { return _id; } }
        /// <summary>
        /// A null _code is filled from NextCode on first read and then cached, so a failed lookup
        /// leaves 0 cached for good. Setting Code skips the lookup.
        /// </summary>
        public int Code { 
            set {_code = value; }
            get {
                if (_code is null)
                    _code = NextCode();
                return (int)_code;
            }
        }
        public long Crc { get; set; }
        public string Title { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public int Size { get; set; } = 0;
        /// <summary>
        /// Takes the text after the last dot of FileName and caches it. "report.final.pdf" splits
        /// into three parts and gives "pdf"; a name with no dot, such as "README", gives the whole
        /// name. An empty FileName returns _extention unchanged, without caching.
        /// </summary>
        public string Extention {
            get
            {
                if (!string.IsNullOrEmpty(_extention)) return _extention;
                if (string.IsNullOrEmpty(FileName)) return _extention;
                var exp = FileName.Split('.');
                _extention = exp[exp.Length - 1];
                return _extention;
            }
        }
        public DateTime DateM { get; set; } = DateTime.Now;
        /// <summary>
        /// Computed once from DateM by PacketParser.Calendar.MiladiToShamsi and cached, so changing
        /// DateM afterwards leaves DateSh as it was.
        /// </summary>
        public string DateSh {
            get
            {
                if (!string.IsNullOrEmpty(_dateSh)) return _dateSh;
                _dateSh = PacketParser.Calendar.MiladiToShamsi(DateM);
                return _dateSh;
            }
        }
        public bool Status { get; set; } = true;
        public string Description { get; set; } = "";
        /// <summary>
        /// Loaded on first read for the current _id and kept; AddCategory and DeleteCategory do not
        /// refresh this cached list.
        /// </summary>
        public List<FileCategory> FileCategories {
            get { return _fileCategories ?? (_fileCategories = FileCategory.GetFileCategories(_id)); }
        }


        private List<FileCategory> _fileCategories = null;
        /// <summary>
        /// Nullable so that "not yet assigned" is distinct from a real code of 0.
        /// </summary>
        private int? _code = null;
        private string _extention = null;
        private string _dateSh = null;


        /// <summary>
        /// Uses no instance state. It builds one File per row through the reader constructor and
        /// returns an empty list when there are no rows but null when anything fails.
        /// </summary>
        public List<File> SelectAll()
        {
            using (new JaegerMonitor())
            {
                List<File> libList = new List<File>();
                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_File_SelectAll", cn);
                try
                {
                    cn.Open();
                    SqlDataReader dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        libList.Add(new File(dr));
                    }
                    return libList;
                }
                catch (Exception e)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
                finally { try { cn.Close(); } catch { } }
            }

        }
        /// <summary>
        /// Reading Code here may first fetch a code from NextCode. The result is true when
        /// sp_File_CheckCode yields at least one row, whatever that row holds; an error also gives
        /// false, so it looks the same as no match.
        /// </summary>
        public bool CheckCode()
        {
            using (new JaegerMonitor())
            {

                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm =
                    new SqlCommand("sp_File_CheckCode", cn);
                try
                {
                    cm.Parameters.AddWithValue("@code", Code);
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cn.Open();
                    var dr = cm.ExecuteReader();
                    return dr.HasRows;
                }
                catch (Exception e)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return false;
                }
                finally { try { if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close(); } catch { } }
            }


        }
        /// <summary>
        /// Sends this _id with status true; the result is true only when ExecuteNonQuery reports at
        /// least one affected row.
        /// </summary>
        public bool Enable()
        {
            using (new JaegerMonitor())
            {

                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_File_DisableEnable", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Id", _id);
                    cm.Parameters.AddWithValue("@status", true);
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return false;
                }
                finally { try { if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close(); } catch { } }
            }
        }
        /// <summary>
        /// Counterpart of Enable: it calls sp_File_Delete for this _id with status false and
        /// reports success the same way, by affected row count.
        /// </summary>
        public bool Disable()
        {
            using (new JaegerMonitor())
            {

                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_File_Delete", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Id", _id);
                    cm.Parameters.AddWithValue("@status", false);
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return false;
                }
                finally { try { if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close(); } catch { } }

            }
        }
        public bool? Save()
        {
            using (new JaegerMonitor())
            {
                SqlConnection cn = new SqlConnection(Program.ConnectionString);

                SqlCommand cm = new SqlCommand { Connection = cn, CommandType = System.Data.CommandType.StoredProcedure };
                try
                {
                    cn.Open();
                    cm.Parameters.AddWithValue("@Code", Code);
                    cm.Parameters.AddWithValue("@Crc", Crc);
                    cm.Parameters.AddWithValue("@Title", Title);
                    cm.Parameters.AddWithValue("@FileName", FileName);
                    cm.Parameters.AddWithValue("@FilePath", FilePath);
                    cm.Parameters.AddWithValue("@Size", Size);
                    cm.Parameters.AddWithValue("@Extention", Extention);
                    // Only the date part is sent, so 14:30 on a given day goes out as midnight of
                    // that day.
                    cm.Parameters.AddWithValue("@DateM", DateM.Date);
                    cm.Parameters.AddWithValue("@DateSh", DateSh);
                    cm.Parameters.AddWithValue("@Status", Status);
                    cm.Parameters.AddWithValue("@Description", Description);

                    if (_id > 0)
                    {
                        cm.Parameters.AddWithValue("@Id", _id);
                        cm.CommandText = "sp_File_Update";
                    }
                    else
                    {
                        cm.CommandText = "sp_File_Insert";

                    }
                    cm.CommandType = System.Data.CommandType.StoredProcedure;

                    // ExecuteScalar gives the first column of the first row, or null when no row
                    // comes back. A non-null result returns true after an update and false after
                    // an insert, a null result returns null, and an exception returns false.
                    object res = cm.ExecuteScalar();
                    if(res != null)
                        return _id > 0;
                    return null;

                }
                catch (Exception r)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(r);
                    return false;
                }
                finally { try { if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close(); } catch { } }
            }
        }
        /// <summary>
        /// Returns the first column of the first row from sp_File_NextCode, 0 when there is no row,
        /// and 0 on error.
        /// </summary>
        public int NextCode()
        {
            // step records how far the call got: 1 before the connection, 2 after it, 3 after the
            // command, 4 after Open and 5 after ExecuteReader. The log message then names the
            // failing stage.
            int step = 1;
            using (new JaegerMonitor())
            {

                try
                {
                    using (SqlConnection cn = new SqlConnection(Program.ConnectionString))
                    {
                        step = 2;
                        SqlCommand cm = new SqlCommand("sp_File_NextCode", cn)
                        { CommandType = System.Data.CommandType.StoredProcedure };
                        step = 3;
                        cn.Open();
                        step = 4;
                        SqlDataReader dr = cm.ExecuteReader();
                        step = 5;
                        int code = dr.Read() ? dr.GetInt32(0) : 0; cn.Close();
                        return code;
                    }

                }
                catch (Exception a)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(a,$"Error in Line {step}");
                    return 0;
                }

            }

        }
        /// <summary>
        /// Stores the content against the row with this _id, so the file needs an id from a load
        /// first. The result is true when at least one row is affected.
        /// </summary>
        public bool FileBytes_Set(byte[] fileByte)
        {
            using (new JaegerMonitor())
            {

                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_File_SetBytes", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Id", _id);
                    cm.Parameters.AddWithValue("@Bytes", fileByte);
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return false;
                }
                finally { try { if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close(); } catch { } }

            }
        }
        /// <summary>
        /// Reads the FileBytes column by name from the first row only. No row gives null; a
        /// database NULL there makes the byte[] cast throw InvalidCastException, which is logged
        /// and also gives null.
        /// </summary>
        public byte[] FileBytes_Get()
        {
            using (new JaegerMonitor())
            {


                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_File_GetBytes", cn);
                try
                {
                    cn.Open();
                    cm.Parameters.AddWithValue("@Id", this.Id);
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    SqlDataReader dr = cm.ExecuteReader();
                    if (dr.Read())
                        return (byte[])dr["FileBytes"];
                    else
                    { cn.Close(); return null; }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close();
                    return null;
                }
                finally { try { if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close(); } catch { } }
            }
        }

        /// <summary>
        /// Removes the link between this file's _id and the category. The catch closes the
        /// connection itself, and the Open check in finally then makes the second close a no-op.
        /// </summary>
        public bool DeleteCategory(int categoryId)
        {

            using (new JaegerMonitor())
            {

                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_File_DeleteCategory", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Cid", categoryId);
                    cm.Parameters.AddWithValue("@Fid", _id);
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close();
                    return false;
                }
                finally { try { if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close(); } catch { } }
            }
        }

        /// <summary>
        /// Links this file's _id to the category and returns true when a row is affected; it needs
        /// a loaded file, since an unsaved one has _id 0.
        /// </summary>
        public bool AddCategory(int CategoryId)
        {
            using (new JaegerMonitor())
            {



                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_File_AddCategory", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Cid", CategoryId);
                    cm.Parameters.AddWithValue("@Fid", _id);
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close();
                    return false;

                }
                finally { try { if (cn.State.HasFlag(System.Data.ConnectionState.Open)) cn.Close(); } catch { } }
            }
        }

        public static List<File> SearchFiles(int code, int code1, string title,
            string fileName, int size, int size1, string extention,
            DateTime dateM, DateTime dateM1, bool status, string description
            )
        {
            using (new JaegerMonitor())
            {

                List<File> ls = new List<File>();
                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_File_Search", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                cm.Parameters.AddWithValue("@code", code);
                cm.Parameters.AddWithValue("@code1", code1);
                cm.Parameters.AddWithValue("@title", title);
                cm.Parameters.AddWithValue("@fileName", fileName);
                cm.Parameters.AddWithValue("@size", size);
                cm.Parameters.AddWithValue("@size1", size1);
                cm.Parameters.AddWithValue("@extention", extention);
                cm.Parameters.AddWithValue("@Sdate", dateM);
                cm.Parameters.AddWithValue("@Edate", dateM1);
                cm.Parameters.AddWithValue("@status", status);
                cm.Parameters.AddWithValue("@description", description);
                // An error part way through reading returns the rows already added rather than
                // null, so a partial list can look like a full result.
                try
                {
                    cn.Open();
                    SqlDataReader dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        ls.Add(new File(dr));

                    }
                    cn.Close();

                    return ls;
                }
                catch (Exception r)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(r);
                    return ls;
                }
                finally { try { cn.Close(); } catch { } }
            }
        }
        /// <summary>
        /// The code goes through the Code getter, so a file with no code yet takes the next free
        /// code, as a read of Code does.
        /// </summary>
        public File Clone()
        {
            // The clone keeps _id, so saving it updates the same row instead of inserting. It
            // starts with no FileCategories list and loads one on first read.
            return new File(_id, Code, Crc, Title, FileName, FilePath, Size,
                 _extention, DateM, _dateSh,
                 Status, Description);
        }
        /// <summary>
        /// Lists the files linked to a category by mapping each row with the reader constructor, so
        /// sp_FileCategoryRelation_GetFiles must return the same twelve columns in the same order.
        /// </summary>
        public static List<File> GetCategoryFiles(int catId)
        {
            using (new JaegerMonitor())
            {


                var Ls = new List<File>();
                SqlConnection cn = new SqlConnection(Program.ConnectionString);
                SqlCommand cm = new SqlCommand("sp_FileCategoryRelation_GetFiles", cn);
                cm.Parameters.AddWithValue("@CatId", catId);
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                try
                {
                    cn.Open();
                    var dr = cm.ExecuteReader();

                    while (dr.Read()) Ls.Add(new File(dr));
                    cn.Close();
                    return Ls;
                }
                catch (Exception e)
                {
                    // After a failure the files read so far are still returned, and an empty list
                    // means either no links or an error before the first row.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    if (cn.State.HasFlag(System.Data.ConnectionState.Open))
                    { cn.Close(); }
                    return Ls;
                }
                finally
                { try { cn.Close(); } catch { } }
            }
        }
    }
}
