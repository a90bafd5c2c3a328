/*
 * Maps two lookup tables, person titles and Per_Eisar rows, to objects that load, insert, update,
 * delete and list themselves through SQL Server stored procedures. Each object carries a
 * ContextGuid. Every database call turns it into a connection string via GetSqlConnectionString
 * and opens its own short-lived connection. The static GetAsync and SelectAllAsync build objects,
 * and the reader constructor fills one from the current row through LoadData. SaveAsync chooses
 * insert or update by whether the identifier is still zero or below. Cancellation exceptions pass
 * through unlogged, while other failures are logged with Serilog and rethrown, except in
 * PersonTitle.LoadData, which logs and returns false.
 */
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    /// <summary>
    /// <c>PersonTitle</c> Represents the person title entity class.
    /// </summary>
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class PersonTitle
    {
        /// <summary>
        /// Value handed to GetSqlConnectionString by every database call on this object, so it
        /// decides which connection string each load, save and delete uses.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// Creates an unsaved title: Id stays 0, so a following SaveAsync inserts rather than
        /// updates.
        /// </summary>
        public PersonTitle(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Builds an instance and fills it from sp_PersonTitle_SelectRow. The found or not-found
        /// result of LoadDataAsync is discarded, so an unknown id still returns an object with
        /// default values (Id 0, St true), and saving that object would insert a new row.
        /// </summary>
        public static async Task<PersonTitle> GetAsync(string contextGuid, Int16 id, CancellationToken token)
        {
            try
            {
                PersonTitle ret = new PersonTitle(contextGuid);
                await ret.LoadDataAsync(id, token);
                return ret;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown ahead of the general handler, so it reaches the caller
                // without being logged as an error.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and then rethrown with its original stack trace, so
                // callers still receive the exception.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Fills the object from the reader's current row, so the caller must already have advanced
        /// the reader. LoadData's result is ignored here, so a row that fails to convert still
        /// yields an object, filled up to the failing column.
        /// </summary>
        public PersonTitle(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }
        /// <summary>
        /// Returns true only when the procedure yields a row. With no row, the properties keep
        /// their current values and false is returned.
        /// </summary>
        private async Task<bool> LoadDataAsync(Int16 pId, CancellationToken token)
        {
            try
            {
                bool result = false;
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_PersonTitle_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("Id", pId);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // Only the first row is used. Any further rows from the procedure are
                            // not read.
                            if (await dr.ReadAsync(token))
                            {
                                LoadData(dr);
                                result = true;
                            }
                            cn.Close();
                            return result;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A column is copied only when its string form differs from DBNull's, so a NULL column
        /// leaves the property at its current value. Id and St are unboxed directly, which requires
        /// the columns to arrive as smallint and bit. Any other type throws InvalidCastException,
        /// which is caught below.
        /// </summary>
        private bool LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Id"].ToString() != DBNull.Value.ToString()) Id = (Int16)dr["Id"];
                if (dr["Name"].ToString() != DBNull.Value.ToString()) Name = dr["Name"].ToString();
                if (dr["St"].ToString() != DBNull.Value.ToString()) St = (bool)dr["St"];
                if (dr["Guid"].ToString() != DBNull.Value.ToString()) Guid = dr["Guid"].ToString();
                return true;
            }
            catch (Exception p)
            {
                // Unlike the rest of this class, a conversion failure is reported through
                // WebErrorLog and turned into false instead of being rethrown. Assignments made
                // before the failing column stay in place.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(p);
                return false;
            }
        }

        /// <summary>
        /// Inserts when Id is 0 or below, and otherwise updates the row with this Id. Example: a
        /// new title has Id 0 and the insert procedure returns 12 as a scalar, so Id becomes 12 and
        /// the next SaveAsync runs the update with Id 12. Returns true on success; failures surface
        /// as exceptions.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                // The command text starts empty and is set only after the branch on Id. The shared
                // parameters are added first so that both procedures receive them.
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Name", Name.FixString());
                    // St is sent as the text "True" or "False" produced by bool.ToString, not as a
                    // bit value.
                    cmd.Parameters.AddWithValue("St", St.ToString());
                    cmd.Parameters.AddWithValue("Guid", Guid.FixString());
                    await cn.OpenAsync(token);
                    if (Id <= 0)
                    {
                        cmd.CommandText = "dbo.sp_PersonTitle_Insert";
                        object retval = await cmd.ExecuteScalarAsync(token);
                        // If the insert procedure returns no result, ExecuteScalarAsync gives null
                        // and Id stays 0, so the object still counts as new. The value goes
                        // through its string form, so a number outside the Int16 range throws
                        // OverflowException.
                        if (retval != null)
                            this.Id = Convert.ToInt16(retval.ToString());
                    }
                    else
                    {
                        cmd.CommandText = "dbo.sp_PersonTitle_Update";
                        // Id is added only on the update path; the insert procedure receives just
                        // Name, St and Guid.
                        cmd.Parameters.AddWithValue("Id", Id);
                        await cmd.ExecuteNonQueryAsync(token);
                    }
                    cn.Close();
                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Deletes by the current Id as it stands, so an object never saved sends 0. The object is
        /// not changed, so Id keeps its value after the row is removed.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_PersonTitle_DeleteRow]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", Id);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Lists every row from sp_PersonTitle_SelectAll, each built through the reader
        /// constructor. A non-empty extItem puts an extra unsaved entry first, with that text as
        /// Name and Id 0. Passing null also adds that entry, since null differs from "".
        /// </summary>
        public async static Task<List<PersonTitle>> SelectAllAsync(string contextGuid, string extItem = "", CancellationToken token = default(CancellationToken))
        {
            List<PersonTitle> ret = new List<PersonTitle>();

            if (extItem != "")
            {
                PersonTitle cls = new PersonTitle(contextGuid);
                cls.Name = extItem;
                ret.Add(cls);
            }
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[sp_PersonTitle_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        // Each row becomes its own PersonTitle sharing the same contextGuid. Rows
                        // keep the order in which the procedure returns them.
                        while (await dr.ReadAsync(token))
                            ret.Add(new PersonTitle(contextGuid, dr));
                        cn.Close();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return ret;
        }
        /// <summary>
        /// شماره شناسایی
        /// </summary>
        public Int16 Id { get; private set; } = 0;
        /// <summary>
        /// نام
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// فعال باشد
        /// </summary>
        public bool St { get; set; } = true;
        /// <summary>
        /// حوزه کاربری
        /// </summary>
        public string Guid { get; set; } = "";
    }

    /// <summary>
    /// <c>Per_Eisar</c> Represents the Per_Eisar entity class.
    /// </summary>
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class Per_Eisar
    {
        /// <summary>
        /// Serves the same role as in PersonTitle: it supplies the connection string for every call
        /// on this object.
        /// </summary>
        public string ContextGuid { get; set; }
        public Per_Eisar(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// As with PersonTitle, an ID with no matching row still returns an object holding default
        /// values (ID 0, ST true).
        /// </summary>
        public static async Task<Per_Eisar> GetAsync(string contextGuid, Int16 ID, CancellationToken token)
        {
            try
            {
                Per_Eisar ret = new Per_Eisar(contextGuid);
                await ret.LoadDataAsync(ID, token);
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// The constructor.
        /// </summary>
        public Per_Eisar(string contextGuid, SqlDataReader dr)
        {
            // Expects the reader to be positioned on a row. Because this class's LoadData
            // rethrows, a failing column makes the constructor throw instead of returning a
            // partial object.
            this.ContextGuid = contextGuid;
            this.LoadData(dr);
        } //end function
        /// <summary>
        /// بارگذاری غیر همزمان از پایگاه داده بر مبنای شماره شناسایی
        /// </summary>
        /// <param name="pID">شماره شناسایی</param>
        /// <param name="token">CancellationToken</param>
        /// <returns></returns>
        private async Task<bool> LoadDataAsync(Int16 pID, CancellationToken token)
        {
            try
            {
                bool result = false;
                using (SqlConnection cn = new SqlConnection(this.ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Per_Eisar_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("Id", pID);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token))
                            {
                                this.LoadData(dr);
                                result = true;
                            }
                            cn.Close();
                            return result;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Uses the same NULL test as PersonTitle, over Id, Name, St and Desc. Failures are logged
        /// with Serilog and rethrown, so the reader constructor and SelectAllAsync stop at the
        /// first bad row.
        /// </summary>
        private bool LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Id"].ToString() != DBNull.Value.ToString()) ID = (Int16)dr["Id"];
                if (dr["Name"].ToString() != DBNull.Value.ToString()) Name = dr["Name"].ToString();
                if (dr["St"].ToString() != DBNull.Value.ToString()) ST = (bool)dr["St"];
                if (dr["Desc"].ToString() != DBNull.Value.ToString()) Desc = dr["Desc"].ToString();
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception p)
            {
                Serilog.Log.Error(p, "");
                throw;
            }
        }
        /// <summary>
        /// درج یا ویرایش
        /// </summary>
        /// <param name="token">CancellationToken</param>
        public async Task<bool> SaveAsync(CancellationToken token)
        {
            try
            {
                using SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure };
                // Follows the same rule as PersonTitle.SaveAsync: an ID of 0 or below inserts and
                // takes the new ID from the scalar result, and any other ID updates that row. Desc
                // takes the place of Guid in the parameter set.
                cmd.Parameters.AddWithValue("Name", this.Name.FixString());
                cmd.Parameters.AddWithValue("St", this.ST.ToString());
                cmd.Parameters.AddWithValue("Desc", this.Desc.FixString());
                // The using declarations dispose the command and the connection when the method
                // exits, including when an exception leaves it.
                await cn.OpenAsync(token);
                if (this.ID <= 0)
                {
                    cmd.CommandText = "dbo.sp_Per_Eisar_Insert";
                    object retval = await cmd.ExecuteScalarAsync(token);
                    if (retval != null)
                        this.ID = Convert.ToInt16( retval.ToString());
                }
                else
                {
                    cmd.CommandText = "dbo.sp_Per_Eisar_Update";
                    cmd.Parameters.AddWithValue("Id", this.ID);
                    await cmd.ExecuteNonQueryAsync(token);
                }
                cn.Close();
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// حذف
        /// </summary>
        /// <param name="token">CancellationToken</param>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using SqlConnection cn = new SqlConnection(this.ContextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new SqlCommand("[dbo].[sp_Per_Eisar_DeleteRow]", cn) { CommandType = CommandType.StoredProcedure };
                // ID is left as it was after deletion, so a later SaveAsync on this object takes
                // the update path.
                cmd.Parameters.AddWithValue("Id", this.ID);
                await cn.OpenAsync(token);
                await cmd.ExecuteNonQueryAsync(token);
                cn.Close();
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        } //end Sub

        /// <summary>
        /// واکشی غیر همزمان همه موارد
        /// </summary>
        /// <param name="contextGuid">شناسه منحصر فرد سرور</param>
        /// <param name="extItem">آیتم افزوده شده بالای فهرست. پیش فرض هیچ مورد افزوده ای وجود ندارد</param>
        /// <param name="token">CancellationToken</param>
        /// <returns name="ret">بازنگردانده میشود List&lt;Per_Eisar&gt;</returns>
        public async static Task<List<Per_Eisar>> SelectAllAsync(string contextGuid, string extItem = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    // The list, with the optional extItem entry at ID 0, is created inside the
                    // connection's using block but before the connection opens. The result has the
                    // same shape as PersonTitle.SelectAllAsync.
                    List<Per_Eisar> ret = new List<Per_Eisar>();
                    if (extItem != "")
                    {
                        Per_Eisar cls = new Per_Eisar(contextGuid);
                        cls.Name = extItem;
                        ret.Add(cls);
                    }
                    using (SqlCommand cmd = new SqlCommand("[sp_Per_Eisar_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // Each row is built through the reader constructor. A row whose
                            // columns fail to convert throws there and ends the whole listing.
                            while (await dr.ReadAsync(token))
                                ret.Add(new Per_Eisar(contextGuid, dr));
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        } //end function
        /// <summary>
        /// شناسه منحصر به فرد
        /// </summary>
        public Int16 ID { get; private set; } = 0;
        /// <summary>
        /// نام
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// شرح
        /// </summary>
        public string Desc { get; set; } = "";
        /// <summary>
        /// فعالیت
        /// </summary>
        public bool ST { get; set; } = true;
        /// <summary>
        /// انتخاب شده
        /// </summary>
        public bool Check { get; set; } = false;
    } //end class
}
