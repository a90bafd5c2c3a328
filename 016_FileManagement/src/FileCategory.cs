/*
 * Maps a file category record to SQL Server stored procedures: it loads a category, saves it,
 * turns it on or off, links it to parent categories and files, and checks codes. Every row read
 * from the database becomes an instance through the SqlDataReader constructor and FillMe, so each
 * lookup procedure must return the same fixed column layout. Code, Parent and Files are filled on
 * first read and then cached in their backing fields. Each operation opens and closes its own
 * connection and logs errors with Serilog instead of throwing, returning false, an empty or
 * partial list, 1 or null. The link methods send the current _id, so a new category has to be
 * saved first so that the insert can assign that id.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PacketParser.Entities;
using Serilog;

namespace FileManagement
{
    /// <summary>
    ///     دسته بندی فایل ها
    /// </summary>
    public class FileCategory
    {
        /// <summary>
        /// Stays 0 until a row is loaded or an insert returns a new id; save uses the test _id &gt;
        /// 0 to choose between update and insert.
        /// </summary>
        private short _id;
        /// <summary>
        /// Nullable so that Code can tell a code that was never set or loaded apart from any real
        /// number.
        /// </summary>
        private int? _code;
        /// <summary>
        /// Recomputed by the strParents getter on every read; the stored value is only the result
        /// of the last read.
        /// </summary>
        private string _strparents = "";
        /// <summary>
        /// Stays null until the Files property is first read; after that the loaded list is kept,
        /// even if it is empty.
        /// </summary>
        private List<File> _files;
        /// <summary>
        /// A null or empty list makes Parent query the database again, so an empty result is not
        /// cached.
        /// </summary>
        private List<FileCategory> _parents;

        /// <summary>
        /// کد شناسایی
        /// </summary>
        public short Id => _id;

        /// <summary>
        /// شماره کد
        /// </summary>
        public int Code
        {
            // Lazily assigns a code: if none was set or loaded, the first read asks NextCode and
            // keeps the result, so a procedure result of 7 makes Code 7 on this and every later
            // read. When NextCode fails, the cached value is 1.
            get
            {
                if (!_code.HasValue) _code = NextCode();
                return _code.Value;
            }
            // Setting a value marks the code as known, so NextCode is never called for this
            // instance afterwards.
            set => _code = value;
        }

        /// <summary>
        /// عنوان
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///  رشته والدین
        /// </summary>
        public virtual string strParents
        {
            // If Parent yields null, which happens when _id is not positive and nothing was
            // loaded, the getter calls GetParents with that id directly before walking the list.
            get
            {
                if (Parent == null)
                    _parents = GetParents(_id);
                // Every parent entry adds its name to the string, built afresh on each read.
                _strparents = "";
                // Names are joined with no separator, so parents named A and B give AB.
                foreach (var f in Parent)
                    _strparents += f.Name;
                return _strparents;
            }
        }

        /// <summary>
        /// فعال/غیر فعال
        /// </summary>
        public bool Status { get; set; } = true;

        /// <summary>
        /// توضیحات
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// فایل دسته بندی
        /// </summary>
        public FileCategory()
        {
        }

        /// <summary>
        ///  ساخت دسته بندی از روی داده خوانده شده
        /// </summary>
        /// <param name="dr"></param>
        public FileCategory(SqlDataReader dr)
        {
            // The reader must already be on a row; FillMe reads columns 0 to 4 of that row and
            // does not advance the reader.
            FillMe(dr);
        }

        /// <summary>
        ///  باز خوانی دسته بندی از روی شناسه
        /// </summary>
        /// <param name="id"></param>
        public FileCategory(short id)
        {
            // Looks up one category by id through sp_FileCategory_Find; everything runs inside a
            // JaegerMonitor scope that is disposed when the constructor exits.
            using (var _ = new JaegerMonitor())
            {
                SqlCommand command = null;
                try
                {
                    using (var cn = new SqlConnection(Initialize.ConnectionString))
                    {
                        command = new SqlCommand("sp_FileCategory_Find", cn) {CommandType = System.Data.CommandType.StoredProcedure};
                        command.Parameters.AddWithValue("@id", id);
                        command.Connection.Open();
                        // Only the first row is used. If there is none, every field keeps its
                        // default and _id stays 0, which is how a caller can tell the id was not
                        // found.
                        var dr = command.ExecuteReader();
                        if (dr.Read())
                            FillMe(dr);
                    }

                    return;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // On any error _id is forced back to 0 so the instance reads as not loaded,
                    // even if FillMe had already set some fields.
                    _id = 0;
                    return;
                }
                finally
                {
                    // Closing is wrapped in its own try, because command is still null when the
                    // failure happened before it was created; that error is swallowed here, as is
                    // any error from closing.
                    try
                    {
                        command.Connection.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// پر کردن فایل مورد نظر
        /// </summary>
        /// <param name="dr"></param>
        private void FillMe(SqlDataReader dr)
        {
            // Column layout expected from every procedure whose rows become categories: 0 id
            // (smallint), 1 code (int), 2 name, 3 status (bit), 4 description (nullable).
            _id = dr.GetInt16(0);
            // Assigning through the Code setter fills _code, so a loaded category never triggers
            // NextCode.
            Code = dr.GetInt32(1);
            Name = dr.GetString(2);
            Status = dr.GetBoolean(3);
            // A NULL description leaves the default empty string in place instead of throwing on
            // GetString.
            if (!dr.IsDBNull(4))
                Description = dr.GetString(4);
        }

        /// <summary>
        ///  والدین
        /// </summary>
        public List<FileCategory> Parent
        {
            get
            {
                // Reloads only when the list is null or empty and the id is positive; for an
                // unsaved category it returns whatever _parents holds, which may be null.
                if (_parents == null || _parents.Count == 0)
                    if (_id > 0)
                        _parents = GetParents(_id);
                return _parents;
            }
        }

        /// <summary>
        /// تغییر والد
        /// </summary>
        /// <param name="parentid"></param>
        /// <returns></returns>
        public bool EditParent(short parentid)
        {
            using (var _ = new JaegerMonitor())
            {
                SqlCommand com = null;
                try
                {
                    using (var cn = new SqlConnection(Initialize.ConnectionString))
                    {
                        com = new SqlCommand("sp_FileCategoryParentsRelation_EditParent", cn)
                            {CommandType = System.Data.CommandType.StoredProcedure};
                        // This overload sends only the new parent and the category id; the
                        // two-argument overload also sends the old parent as @lpid to the same
                        // procedure.
                        com.Parameters.AddWithValue("@pid", parentid);
                        com.Parameters.AddWithValue("@cid", _id);
                        com.Connection.Open();
                        // Success means at least one row was affected; an update that matched no
                        // relation returns false, just as an error does.
                        return com.ExecuteNonQuery() > 0;
                    }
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
                        com.Connection.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// تغییر والد
        /// </summary>
        /// <param name="newParentId"></param>
        /// <param name="oldParentId"></param>
        /// <returns></returns>
        public bool EditParent(short newParentId, short oldParentId)
        {
            using (var _ = new JaegerMonitor())
            {
                SqlCommand command = null;
                try
                {
                    using (var cn = new SqlConnection(Initialize.ConnectionString))
                    {
                        command = new SqlCommand("sp_FileCategoryParentsRelation_EditParent", cn) {CommandType = System.Data.CommandType.StoredProcedure};
                        // Same procedure as the one-argument overload, with @lpid added so the
                        // procedure is given which existing parent to replace.
                        command.Parameters.AddWithValue("@cid", _id);
                        command.Parameters.AddWithValue("@pid", newParentId);
                        command.Parameters.AddWithValue("@lpid", oldParentId);
                        command.Connection.Open();
                        return command.ExecuteNonQuery() > 0;
                    }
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
                        command.Connection.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// افزدون والد جدید
        /// </summary>
        /// <param name="parentid"></param>
        /// <returns></returns>
        public bool AddNewParent(int parentid)
        {
            using (var _ = new JaegerMonitor())
            {
                SqlCommand com = null;
                try
                {
                    using (var cn = new SqlConnection(Initialize.ConnectionString))
                    {
                        // The parent id is taken as an int here, while ids are short elsewhere in
                        // the class; it is bound as given.
                        com = new SqlCommand("sp_FileCategoryParents_AddParent", cn) {CommandType = System.Data.CommandType.StoredProcedure};
                        com.Parameters.AddWithValue("@ParentId", parentid);
                        com.Parameters.AddWithValue("@Id", _id);
                        com.Connection.Open();
                        // True only when the insert affected at least one row.
                        return com.ExecuteNonQuery() > 0;
                    }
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
                        com.Connection.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// بررسی کد تکراری
        /// </summary>
        /// <returns></returns>
        public bool CheckCode()
        {
            // Reports whether the current code is already in use: true when
            // sp_FileCategory_CheckCode returns any row.
            using (var _ = new JaegerMonitor())
            {
                SqlCommand command = null;
                try
                {
                    using (var cn = new SqlConnection(Initialize.ConnectionString))
                    {
                        command = new SqlCommand("sp_FileCategory_CheckCode", cn) {CommandType = System.Data.CommandType.StoredProcedure};
                        // Reading Code here may call NextCode first, which opens a separate
                        // connection, so an unsaved category is checked against the next free
                        // code.
                        command.Parameters.AddWithValue("@code", Code);
                        command.Connection.Open();
                        using (var dr = command.ExecuteReader())
                        {
                            return dr.HasRows;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // A database error also returns false, the same value as for a code that is
                    // not in use.
                    return false;
                }
                finally
                {
                    try
                    {
                        command.Connection.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// باز خوانی والدین
        /// </summary>
        /// <param name="id"> شناسه فایل دسته بندی</param>
        /// <returns></returns>
        public static List<FileCategory> GetParents(int id)
        {
            // Static lookup of the parents of category id; each returned row is built through the
            // reader constructor, so the procedure must return the FillMe column layout.
            using (var _ = new JaegerMonitor())
            {
                SqlCommand command = null;
                var list = new List<FileCategory>();
                try
                {
                    using (var cn = new SqlConnection(Initialize.ConnectionString))
                    {
                        command = new SqlCommand("sp_FileCategoryParents_GetAll", cn) {CommandType = System.Data.CommandType.StoredProcedure};
                        command.Parameters.AddWithValue("@id", id);
                        command.Connection.Open();
                        // Rows are added one by one, so if reading fails midway the catch below
                        // returns the rows already read.
                        var dr = command.ExecuteReader();
                        while (dr.Read()) list.Add(new FileCategory(dr));
                        return list;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // Returns the list as it stands: empty if the failure came before the first
                    // row, partial otherwise.
                    return list;
                }
                finally
                {
                    try
                    {
                        // Swallows the error when command was never assigned because the
                        // connection could not be created.
                        command.Connection.Close();
                    }
                    catch
                    {
                        //ignore
                    }
                }
            }
        }

        /// <summary>
        /// فایل های زیر لایه
        /// </summary>
        public List<File> Files => _files ?? (_files = File.GetCategoryFiles(_id));

        /// <summary>
        /// باز خوانی دسته بندی فایل ها از روی شناسه فایل
        /// </summary>
        /// <param name="FileId"></param>
        /// <returns></returns>
        public static List<FileCategory> GetFileCategories(int FileId)
        {
            // Returns the categories a file belongs to; the command is built outside the try, so
            // an error while building it reaches the caller instead of being logged.
            using (var _ = new JaegerMonitor())
            {
                var list = new List<FileCategory>();
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    var cmd = new SqlCommand("sp_FileCategoryRelation_GetCategories", cn){CommandType = System.Data.CommandType.StoredProcedure};
                    cmd.Parameters.AddWithValue("@FileId", FileId);
                    try
                    {
                        cmd.Connection.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read()) list.Add(new FileCategory(dr));
                            // The connection is closed early inside the reader scope; the finally
                            // block checks the state before closing again.
                            cn.Close();
                            return list;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        return list;
                    }
                    finally
                    {
                        // ConnectionState is a flags enum, so the Open bit is tested with a mask
                        // rather than an equality test.
                        if ((cn.State & System.Data.ConnectionState.Open) != 0)
                            cn.Close();
                    }
                }
            }
        }

        /// <summary>
        ///  باز خوانی آخرین کد استفاده شده
        /// </summary>
        /// <returns></returns>
        public short NextCode()
        {
            // Returns the code to give a new category: the first column of the first row, or 1
            // when no row comes back or any error occurs.
            using (var _ = new JaegerMonitor())
            {
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    try
                    {
                        // CommandType is left as Text, so the procedure name is sent as a batch;
                        // SQL Server runs a procedure named as the first statement of a batch.
                        var cmd = new SqlCommand("sp_FileCategory_NextCode", cn);
                        cmd.Connection.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            // GetInt16 requires the procedure to return a smallint; any other type
                            // throws and ends in the catch, which returns 1.
                            return (short) (dr.Read() ? dr.GetInt16(0) : 1);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        return 1;
                    }
                    finally
                    {
                        try
                        {
                            if ((cn.State & System.Data.ConnectionState.Open) != 0)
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

        /// <summary>
        /// باز خوانی همه دسته بندی ها
        /// </summary>
        /// <returns></returns>
        public static List<FileCategory> SelectAll()
        {
            // Loads every category; unlike the other list lookups, it returns null rather than an
            // empty list when something fails.
            using (var _ = new JaegerMonitor())
            {
                var list = new List<FileCategory>();
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    // Sent as Text with only the procedure name, in the same way as NextCode.
                    var cmd = new SqlCommand("sp_FileCategory_SelectAll", cn);
                    try
                    {
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read()) list.Add(new FileCategory(dr));
                            return list;
                        }
                    }
                    catch (Exception e)
                    {
                        // The exception is written both to the console and to the Serilog log
                        // before null is returned.
                        Console.WriteLine(e);
                        Log.Error(e, "");
                        return null;
                    }
                    finally
                    {
                        if ((cn.State & System.Data.ConnectionState.Open) != 0)
                            cn.Close();
                    }
                }
            }
        }

        /// <summary>
        ///  افزودن فایل
        /// </summary>
        /// <param name="FileId"></param>
        /// <returns></returns>
        public bool AddFile(int FileId)
        {
            // Links file FileId to this category through sp_FileCategory_AddFile using this
            // instance's _id.
            using (var _ = new JaegerMonitor())
            {
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    var command = new SqlCommand("sp_FileCategory_AddFile", cn);
                    try
                    {
                        // Parameters and the command type are set inside the try, so any error
                        // here is logged and returns false.
                        command.Parameters.AddWithValue("@Cid", _id);
                        command.Parameters.AddWithValue("@Fid", FileId);
                        command.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        return command.ExecuteNonQuery() > 0;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        // Closes here and again in the finally block; closing an already closed
                        // SqlConnection does not throw, so the second close is harmless.
                        if ((cn.State & System.Data.ConnectionState.Open) != 0)
                            cn.Close();
                        return false;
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

        /// <summary>
        ///  حذف فایل
        /// </summary>
        /// <param name="FileId"></param>
        /// <returns></returns>
        public bool DeleteFile(int FileId, int CategoryId = 0)
        {
            // Removes the link between a file and a category; passing 0 for CategoryId, the
            // default, means this instance's own category.
            using (var _ = new JaegerMonitor())
            {
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    var command = new SqlCommand("sp_FileCategory_DeleteCategory", cn);
                    try
                    {
                        // Example: on category 5, DeleteFile(12) sends @Cid 5, while
                        // DeleteFile(12, 9) sends @Cid 9; both send @Fid 12.
                        command.Parameters.AddWithValue("@Cid", CategoryId == 0 ? Id : CategoryId);
                        command.Parameters.AddWithValue("@Fid", FileId);
                        command.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        return command.ExecuteNonQuery() > 0;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        if ((cn.State & System.Data.ConnectionState.Open) != 0)
                            cn.Close();
                        return false;
                    }
                    finally
                    {
                        try
                        {
                            if ((cn.State & System.Data.ConnectionState.Open) != 0)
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

        /// <summary>
        /// غیر فعال کردن دسته بندی
        /// </summary>
        /// <returns></returns>
        public bool Disable()
        {
            // Marks the category inactive in the database only; the in-memory Status property is
            // left unchanged.
            using (var _ = new JaegerMonitor())
            {
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    var com = new SqlCommand("sp_FileCategory_DisableEnable", cn);
                    try
                    {
                        com.Parameters.AddWithValue("@Id", _id);
                        // Disable and Enable share sp_FileCategory_DisableEnable and differ only
                        // in this flag.
                        com.Parameters.AddWithValue("@status", false);
                        com.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        return com.ExecuteNonQuery() > 0;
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
                            if ((cn.State & System.Data.ConnectionState.Open) != 0)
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

        /// <summary>
        /// فعال کردن دسته بندی
        /// </summary>
        /// <returns></returns>
        public bool Enable()
        {
            // Marks the category active in the database; as with Disable, Status on this instance
            // is not updated.
            using (var _ = new JaegerMonitor())
            {
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    var com = new SqlCommand("sp_FileCategory_DisableEnable", cn);
                    try
                    {
                        com.Parameters.AddWithValue("@Id", _id);
                        com.Parameters.AddWithValue("@status", true);
                        com.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        return com.ExecuteNonQuery() > 0;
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
                            if ((cn.State & System.Data.ConnectionState.Open) != 0)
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

        /// <summary>
        /// دخیره اطلاعات
        /// </summary>
        /// <returns></returns>
        public bool save()
        {
            // Inserts or updates depending on _id: with a positive id it updates that row,
            // otherwise it inserts and stores the new id.
            using (var _ = new JaegerMonitor())
            {
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    // The command text is left empty until the branch below picks the update or
                    // the insert procedure.
                    var com = new SqlCommand
                    {
                        Connection = cn,
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    try
                    {
                        cn.Open();
                        // Passes _code directly, so saving never triggers the NextCode lookup that
                        // reading Code would.
                        com.Parameters.AddWithValue("@code", _code);
                        com.Parameters.AddWithValue("@Name", Name);
                        com.Parameters.AddWithValue("@status", Status);
                        com.Parameters.AddWithValue("@desc", Description);
                        // The update path always returns true once the call completes, whatever
                        // the number of affected rows.
                        if (_id > 0)
                        {
                            com.Parameters.AddWithValue("@id", _id);
                            com.CommandText = "sp_FileCategory_Update";
                            com.ExecuteNonQuery();
                            return true;
                        }

                        com.CommandText = "sp_FileCategory_Insert";
                        // The insert procedure must return the new id as a smallint scalar; any
                        // other type makes the cast throw, which is logged and returns false,
                        // leaving _id at 0.
                        _id = (short) com.ExecuteScalar();
                        return _id > 0;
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
                            if ((cn.State & System.Data.ConnectionState.Open) != 0)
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

        /// <summary>
        /// Runs sp_File_Search with the given filters and turns each returned row into a category
        /// through the FillMe column layout; it uses no state of the instance it is called on.
        /// </summary>
        public List<FileCategory> SearchCategories(int id,int code, int code1, string name, bool? status, string desc)
        {
            using (var _ = new JaegerMonitor())
            {
                var list = new List<FileCategory>();
                using (var cn = new SqlConnection(Initialize.ConnectionString))
                {
                    var command = new SqlCommand("sp_File_Search", cn) {CommandType = System.Data.CommandType.StoredProcedure};
                    command.Parameters.AddWithValue("@id", id);
                    command.Parameters.AddWithValue("@code", code);
                    command.Parameters.AddWithValue("@code1", code1);
                    command.Parameters.AddWithValue("@name", name);
                    // A null status is passed to AddWithValue as is.
                    command.Parameters.AddWithValue("@status", status);
                    command.Parameters.AddWithValue("@desc", desc);

                    try
                    {
                        cn.Open();
                        using (var dr = command.ExecuteReader())
                        {
                            while (dr.Read())
                                list.Add(new FileCategory(dr));
                            return list;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        // On failure returns the rows read before the error, which is an empty
                        // list if the failure came before any row was read.
                        return list;
                    }
                    finally
                    {
                        try
                        {
                            // Close is called without checking the state; any error it raises is
                            // swallowed.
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
}
