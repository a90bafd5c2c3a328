/*
 * Represents one stored file as a database record plus the file's bytes on disk. Most derived
 * values (code, CRC, size, extension, converted date, categories, bytes) are filled lazily on
 * first read and then cached in private fields. Some of those first reads go to the database or
 * the file system, so reading a property can open a connection or read the file at FilePath. Rows
 * are turned into objects through the SqlDataReader constructor, which expects a fixed column
 * order shared by the select, search and category queries. Each database method opens its own
 * connection inside a JaegerMonitor scope, logs any exception and returns a fallback value instead
 * of throwing.
 */
using Force.Crc32;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace FileManagement
{
    public class File
    {
        /// <summary>
        /// Lazily loaded list for this file's _id; AddCategory sets it back to null so the next
        /// read reloads it.
        /// </summary>
        private List<FileCategory> _fileCategories;
        private int _id;
        /// <summary>
        /// Null means no code has been read or assigned yet; the Code getter then asks the database
        /// for the next code.
        /// </summary>
        private int? _code;
        private string _extention;
        private string _dateSh;
        private byte[] _bytes;
        /// <summary>
        /// Zero means not computed yet, so the Crc getter recomputes it from Bytes on its next
        /// read.
        /// </summary>
        private long _crc;
        /// <summary>
        /// Divisor that turns a byte count into Size, so 1536 bytes gives 1.5.
        /// </summary>
        private const float Divid = 1024;
        /// <summary>
        /// Zero or less means not computed; the Size getter then derives it from Bytes.
        /// </summary>
        private float _size;
        /// <summary>
        /// Zero or less means unset; the CategoryId getter then falls back to the first loaded
        /// category.
        /// </summary>
        private short _categoryId = 0;

        public int Id
        {
            get => _id;
        }

        /// <summary>
        /// Reading this property can hit the database. While _code is null, NextCode runs and its
        /// result is stored. If NextCode fails it returns 0, and that 0 is cached too.
        /// </summary>
        public int Code
        {
            get
            {
                if (_code == null)
                {
                    _code = NextCode();
                    return _code.Value;
                }
                else
                    return _code.Value;
            }
            set { _code = value; }
        }

        /// <summary>
        /// The getter returns the stored value when it is positive. Otherwise it computes a CRC-32
        /// over Bytes, which can read the file from FilePath. If no bytes can be loaded it returns
        /// 0 without caching.
        /// </summary>
        public long Crc
        {
            get
            {
                if (_crc > 0) return _crc;
                if (Bytes == null) return 0;
                _crc = Crc32Algorithm.Compute(Bytes);
                return _crc;
            }
            set { _crc = value; }
        }

        /// <summary>
        /// Hexadecimal form of Crc, for example 255 gives "FF". Reading it can trigger the same
        /// file read as Crc.
        /// </summary>
        public string HexCrc => Crc.ToString("X");
        public string Title { get; set; }
        public string FileName { get; set; } = "";
        public string FilePath { get; set; } = "";

        /// <summary>
        /// Only a positive stored id is returned as is. Otherwise FileCategories is read, which may
        /// query by _id, and the first entry's Id is cached. With no categories the result is 0.
        /// </summary>
        public short CategoryId
        {
            get
            {
                if (_categoryId > 0)
                    return _categoryId;
                var fc = FileCategories.FirstOrDefault();
                if (fc == null) return 0;
                _categoryId = fc.Id;
                return _categoryId;
            }
            set { _categoryId = value; }
        }

        /// <summary>
        /// Gives the stored size when it is positive. Otherwise it returns the byte length in units
        /// of 1024, for example 2048 bytes gives 2. It returns 0 when the file cannot be loaded.
        /// </summary>
        public float Size
        {
            get
            {
                if (_size > 0) return _size;
                if (Bytes == null) return 0;
                _size = Bytes.Length / Divid;
                return _size;
            }
            set { _size = value; }
        }


        /// <summary>
        /// Loads the file from FilePath on first read and keeps the array. A missing file yields
        /// null, and the next read tries the disk again.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                if (_bytes != null) return _bytes;
                _bytes = SetBytes();
                return _bytes;
            }
        }

        /// <summary>
        /// Returns null when no file exists at FilePath. It does not check the database, which
        /// FileBytes_Get does.
        /// </summary>
        private byte[] SetBytes()
        {
            if (_bytes != null) return _bytes;
            if (!System.IO.File.Exists(FilePath)) return null;
            _bytes = System.IO.File.ReadAllBytes(FilePath);
            return _bytes;
        }

        /// <summary>
        /// When no extension is stored, it takes the text after the last dot of FileName. "a.b.pdf"
        /// gives "pdf", a name without a dot such as "README" gives the whole name, and "" gives ""
        /// again on every read.
        /// </summary>
        public string Extention
        {
            get
            {
                if (!(_extention?.Length > 0) && FileName != null)
                {
                    var s = FileName.Split('.');
                    _extention = s[s.Length - 1];
                }

                return _extention;
            }
        }


        public DateTime DateM { get; set; } = DateTime.Now;

        /// <summary>
        /// Converted from DateM on the first read and then kept. Changing DateM afterwards does not
        /// change this value.
        /// </summary>
        public string DateSh
        {
            get
            {
                if (_dateSh == null)
                {
                    _dateSh = Calendar.MiladiToShamsi(DateM);
                    return _dateSh;
                }

                return _dateSh;
            }
        }

        public List<FileCategory> FileCategories
        {
            get
            {
                return _fileCategories ?? (_fileCategories = FileCategory.GetFileCategories(_id));
            }
        }


        public bool Status { get; set; } = true;
        public string Description { get; set; } = "";

        /// <summary>
        /// Empty instance with _id 0, so Save inserts it. Calling new File() with no arguments
        /// binds here, not to the constructor with optional parameters.
        /// </summary>
        public File()
        {
        }

        /// <summary>
        /// Maps the current reader row by column position 0 to 11: id, code, crc, title, file name,
        /// path, size, extension, date, converted date, status, description. Every query that feeds
        /// this constructor must return columns in that order. Size goes through its string form,
        /// so any numeric column type that float.Parse accepts works.
        /// </summary>
        public File(SqlDataReader dr)
        {
            _id = dr.GetInt32(0);
            Code = dr.GetInt32(1);
            _crc = dr.GetInt64(2);
            Title = dr.GetString(3);
            FileName = dr.GetString(4);
            FilePath = dr.GetString(5);
            _size = float.Parse(dr[6].ToString());
            _extention = dr.GetString(7);
            DateM = dr.GetDateTime(8);
            _dateSh = dr.GetString(9);
            Status = dr.GetBoolean(10);
            Description = dr.GetString(11);
        }

        /// <summary>
        /// Loads one record by id when id is non-zero, otherwise by code. If several rows come
        /// back, the last one wins. With no rows or an error (logged, not thrown), the fields keep
        /// their defaults, so _id stays 0 and a later Save inserts.
        /// </summary>
        public File(int id = 0, int code = 0)
        {
            using var _ = new JaegerMonitor();
            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = null;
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

                try
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();

                    using (var dr = cm.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            _id = dr.GetInt32(0);
                            Code = dr.GetInt32(1);
                            _crc = dr.GetInt64(2);
                            Title = dr.GetString(3);
                            FileName = dr.GetString(4);
                            FilePath = dr.GetString(5);
                            _size = float.Parse(dr[6].ToString());
                            _extention = dr.GetString(7);
                            DateM = dr.GetDateTime(8);
                            _dateSh = dr.GetString(9);
                            Status = dr.GetBoolean(10);
                            Description = dr.GetString(11);
                        }

                        cn.Close();
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                finally
                {
                    try
                    {
                        cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new, unsaved record (_id is 0, so Save inserts). Extension and the converted
        /// date are left to their lazy getters, and the integer size is stored as a float.
        /// </summary>
        public File(int code, long crc, string title, string filename, string filePath, int size, bool status, string description)
        {
            _code = code;
            _crc = crc;
            Title = title;
            FileName = filename;
            FilePath = filePath;
            _size = size;
            Status = status;
            Description = description;
        }

        /// <summary>
        /// Sets every field directly without triggering any lazy loading; Clone uses it.
        /// </summary>
        private File(int id, int code, long crc, string title, string filename, string filePath, float size,
            string extention, DateTime datem, string datesh, bool status, string description)
        {
            _id = id;
            _code = code;
            _crc = crc;
            Title = title;
            FileName = filename;
            FilePath = filePath;
            _size = size;
            _extention = extention;
            DateM = datem;
            _dateSh = datesh;
            Status = status;
            Description = description;
        }

        /// <summary>
        /// Does not use the instance's state. It returns all rows mapped through the reader
        /// constructor, or null after a logged error. SearchFiles returns the partial list in that
        /// case.
        /// </summary>
        public List<File> SelectAll()
        {
            using var _ = new JaegerMonitor();

            var res = new List<File>();
            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_SelectAll", cn);
                try
                {
                    cn.Open();
                    using (var dr = cm.ExecuteReader())
                    {
                        while (dr.Read()) res.Add(new File(dr));

                        return res;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return null;
                }
                finally
                {
                    try
                    {
                        cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// True when the stored procedure returns any row for this Code. Reading Code may first
        /// fetch a new code. A database error also returns false, so false does not prove the code
        /// is free.
        /// </summary>
        public bool CheckCode()
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_CheckCode", cn);
                try
                {
                    cm.Parameters.AddWithValue("@code", Code);
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    using (var dr = cm.ExecuteReader()) return dr.HasRows;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return false;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Shares its stored procedure with Disable, passing status true. It uses _id as is, so an
        /// unsaved record sends 0. True means at least one row was affected.
        /// </summary>
        public bool Enable()
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_DisableEnable", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Id", _id);
                    cm.Parameters.AddWithValue("@status", true);
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return false;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Same call as Enable, but with status false.
        /// </summary>
        public bool Disable()
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_DisableEnable", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Id", _id);
                    cm.Parameters.AddWithValue("@status", false);
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return false;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        public bool? Save()
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand
                {
                    Connection = cn,
                    CommandType = CommandType.StoredProcedure,
                };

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
                        cm.CommandText = "sp_File_Insert";

                    cm.CommandType = CommandType.StoredProcedure;

                    // A DBNull result passes the null check but its ToString is empty, so
                    // int.Parse throws and the method returns false from the catch.
                    var t = cm.ExecuteScalar();
                    if (t != null)
                    {
                        _id = int.Parse(t.ToString());
                        return _id > 0;
                    }

                    return null;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return false;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }


        /// <summary>
        /// Returns the first column of the first row. It returns 0 when there is no row or a logged
        /// error, and the Code getter caches that 0.
        /// </summary>
        public int NextCode()
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                try
                {
                    SqlCommand cm = new SqlCommand("sp_File_NextCode", cn);
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();

                    using (var dr = cm.ExecuteReader())
                    {
                        return dr.Read() ? dr.GetInt32(0) : 0;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return 0;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Checks the _bytes field, not the Bytes property, so it sends nothing unless the bytes
        /// were already loaded by reading Bytes, Crc or Size (Save does this when the CRC is not
        /// yet known). It also relies on _id, so it is meant to run after Save has set it.
        /// </summary>
        public bool FileBytes_Set()
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_SetBytes", cn);
                try
                {
                    if (_bytes == null) return false;
                    cm.Parameters.AddWithValue("@Id", _id);
                    cm.Parameters.AddWithValue("@Bytes", Bytes);
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return false;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Reads the "FileBytes" column of the first row by name. The result is not stored in
        /// _bytes, so Bytes still reads from disk. A DBNull value fails the cast and ends as null
        /// through the catch.
        /// </summary>
        public byte[] FileBytes_Get()
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_GetBytes", cn);
                try
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    cm.Parameters.AddWithValue("@Id", Id);
                     using (var dr = cm.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            return (byte[])dr["FileBytes"];
                        }
                        cn.Close();

                        return null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return null;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// The parameter shadows the CategoryId property. It removes the link between that category
        /// and _id. The cached FileCategories is left as it is, unlike in AddCategory.
        /// </summary>
        public bool DeleteCategory(int CategoryId)
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_DeleteCategory", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Cid", CategoryId);
                    cm.Parameters.AddWithValue("@Fid", _id);
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    return cm.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return false;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        public bool AddCategory(int CategoryId)
        {
            using var _ = new JaegerMonitor();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_AddCategory", cn);
                try
                {
                    cm.Parameters.AddWithValue("@Cid", CategoryId);
                    cm.Parameters.AddWithValue("@Fid", _id);
                    cm.Parameters.AddWithValue("@OldCid", FileCategories.FirstOrDefault()?.Id ?? 0);
                    cm.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    if (cm.ExecuteNonQuery() > 0)
                    {
                        _fileCategories = null;
                        return true;
                    }

                    return false;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return false;
                }
                finally
                {
                    try
                    {
                        if (cn.State != ConnectionState.Closed)
                            cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }


        public static List<File> SearchFiles(int code, int code1, string title, string fileName, int size, int size1,
            string extention, DateTime dateM, DateTime dateM1, bool status, string description)
        {
            using var _ = new JaegerMonitor();

            var res = new List<File>();

            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_File_Search", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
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

                try
                {
                    cn.Open();
                    using (var dr = cm.ExecuteReader())
                    {
                        while (dr.Read()) res.Add(new File(dr));

                        cn.Close();
                        return res;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return res;
                }
                finally
                {
                    try
                    {
                        cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Reads Code and Crc through their getters, which may fetch a new code or read the file.
        /// The bytes and category caches are not copied, so the clone reloads them lazily.
        /// </summary>
        public File Clone()
        {
            return new File(_id, Code, Crc, Title, FileName, FilePath, _size, _extention, DateM, _dateSh, Status,
                Description);
        }

        /// <summary>
        /// Lists files linked to the category CatId, mapped with the same reader constructor. On
        /// error it returns the files gathered so far.
        /// </summary>
        public static List<File> GetCategoryFiles(int CatId)
        {
            using var _ = new JaegerMonitor();

            var res = new List<File>();
            using (SqlConnection cn = new SqlConnection(Initialize.ConnectionString))
            {
                SqlCommand cm = new SqlCommand("sp_FileCategoryRelation_GetFiles", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cm.Parameters.AddWithValue("@CatId", CatId);

                try
                {
                    cn.Open();
                    using (var dr = cm.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            res.Add(new File(dr));
                        }

                        cn.Close();
                        return res;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");

                    if (cn.State != ConnectionState.Closed)
                        cn.Close();
                    return res;
                }
                finally
                {
                    try
                    {
                        cn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }
    }
}
