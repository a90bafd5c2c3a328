/*
 * Loads, lists, saves and deletes company records in SQL Server, using stored procedures and a few
 * inline queries. Each static reader opens its own connection from the context string passed in
 * and builds instances through LoadData. The instance methods SaveAsync and DeleteAsync instead
 * take their connection and their user-log context from EntityCacheConfig.CacheInstance. After
 * each successful insert, update or delete, a LogUsers entry is written. Failures are logged
 * through StartLog. Most methods then rethrow, but DeleteAsync returns false instead. A static
 * cached instance, which Reset clears, is shared by every caller of CompanyDefault.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceDAL.Dal.Other
{
    /// <summary>
    /// مشخصات کارگاه
    /// </summary>
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class Company
    {
        /// <summary>
        /// Has no initializer, so it stays null unless LoadData finds a non-null column or a caller
        /// sets it; SaveAsync passes it through FixString either way.
        /// </summary>
        public string InsuranceBranch { get; set; }

        #region Properties
        /// <summary>
        /// One instance shared by the whole process. CompanyDefault fills it on first use and Reset
        /// empties it.
        /// </summary>
        private static Company _companyDefault;
        /// <summary>
        /// Zero, or any negative value, marks a record that has not been stored yet, and SaveAsync
        /// inserts in that case. Only LoadData and SaveAsync assign it, because the setter is
        /// private.
        /// </summary>
        public short Id { get; private set; } = 0;
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public string NameKarfarma { get; set; } = "";
        public string Address { get; set; } = "";
        public int NerkhBimeh { get; set; } = 0;
        public string NoPeyman { get; set; } = "";
        public string NameWorkShop { get; set; }
        public string AddressWorkShop { get; set; }
        public string ContextGuid { get; set; }

        public static Company CompanyDefault(string contextGuid)
        {
            // Lazily creates an empty Company on the first call. Later calls return that same
            // object until Reset sets the field back to null.
            return _companyDefault ?? (_companyDefault = new Company());
        }

        public static Company Reset()
        {
            _companyDefault = null;
            // Always returns null, so callers can clear and assign in one expression.
            return null;
        }
        #endregion

        #region AsyncMethods

        /// <summary>
        /// The connection uses the contextGuid argument, which is also copied onto the loaded record.
        /// </summary>
        public static async Task<Company> GetAsync(string contextGuid, short id,
            CancellationToken token = default(CancellationToken))
        {
            Company ret = null;
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("sp_Company_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("Id",id);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        // An id of 0 switches from the stored procedure to a text query that takes
                        // the lowest-id row. The Id parameter is cleared because the text query
                        // declares none.
                        if (id == 0)
                        {
                            cmd.CommandText = "Select Top(1) * from [dbo].[Company] order by id";
                            cmd.Parameters.Clear();
                            cmd.CommandType = System.Data.CommandType.Text;
                        }
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // Only the first row is read. When nothing matches, ret stays null and
                            // null is returned.
                            if (await dr.ReadAsync(token))
                                ret = LoadData(dr, contextGuid);
                            cn.Close();
                            
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                exception.StartLog();
                throw ;
            }

            return ret;
        }

        /// <summary>
        /// Copies one reader row into a new Company, skipping every column that holds DBNull so the
        /// property keeps its initializer value. For example, a null Name stays "" but a null
        /// NameWorkShop stays null.
        /// </summary>
        private static Company LoadData(SqlDataReader dr, string contextGuid)
        {
            Company a = new Company();
            try
            {
                // Stamps the record with the context it was read under. SaveAsync does not use
                // this value; it connects through EntityCacheConfig instead.
                a.ContextGuid = contextGuid;
                if (dr["Id"].ToString() != DBNull.Value.ToString())
                    a.Id =(short) dr["Id"];
                if (dr["Code"].ToString() != DBNull.Value.ToString())
                    a.Code = dr["Code"].ToString();
                if (dr["Name"].ToString() != DBNull.Value.ToString())
                    a.Name = dr["Name"].ToString();
                if (dr["NameKarfarma"].ToString() != DBNull.Value.ToString())
                    a.NameKarfarma = dr["NameKarfarma"].ToString();
                if (dr["Address"].ToString() != DBNull.Value.ToString())
                    a.Address = dr["Address"].ToString();
                if (dr["NerkhBimeh"].ToString() != DBNull.Value.ToString())
                    a.NerkhBimeh =  (int) dr["NerkhBimeh"];
                if (dr["NOPeyman"].ToString() != DBNull.Value.ToString())
                    a.NoPeyman = dr["NOPeyman"].ToString();
                if (dr["InsuranceBranch"].ToString() != DBNull.Value.ToString())
                    a.InsuranceBranch = dr["InsuranceBranch"].ToString();
                if (dr["NameWorkShop"].ToString() != DBNull.Value.ToString())
                    a.NameWorkShop = dr["NameWorkShop"].ToString();
                if (dr["AddressWorkShop"].ToString() != DBNull.Value.ToString())
                    a.AddressWorkShop = dr["AddressWorkShop"].ToString();

            }
            catch (Exception exception)
            {
                exception.StartLog();
                throw ;
            }

            return a;
        }

        /// <summary>
        /// Inserts when Id is 0 or less, otherwise updates the row with this Id. Returns true on
        /// success and rethrows any failure after logging it.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (var cn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    // The shared parameters are added before the branch. Only the update branch
                    // appends Id, so the insert procedure receives no Id.
                    cmd.Parameters.AddWithValue("Code", Code.FixString());
                    cmd.Parameters.AddWithValue("Name", Name.FixString());
                    cmd.Parameters.AddWithValue("NameKarfarma", NameKarfarma.FixString());
                    cmd.Parameters.AddWithValue("Address", Address.FixString());
                    cmd.Parameters.AddWithValue("NerKhBimeh", NerkhBimeh);
                    cmd.Parameters.AddWithValue("NoPeyman", NoPeyman.FixString());
                    cmd.Parameters.AddWithValue("InsuranceBranch", InsuranceBranch.FixString());
                    cmd.Parameters.AddWithValue("NameWorkShop", NameWorkShop.FixString());
                    cmd.Parameters.AddWithValue("AddressWorkShop", AddressWorkShop.FixString());
                    await cn.OpenAsync(token);
                    if (Id <= 0)
                    {
                        cmd.CommandText = "dbo.sp_Company_Insert";
                        // The insert procedure's scalar result becomes the new Id. For example, a
                        // returned 42 is converted through its text "42" to 42. If the scalar is
                        // null, Id stays at its old value of 0 or less, and the log entry records
                        // that value.
                        var retval = await cmd.ExecuteScalarAsync(token);
                        if(retval !=null)
                            Id = Convert.ToInt16(retval.ToString());
                        // The user log is written only after the insert completes, so a failed
                        // insert leaves no log entry.
                        await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid,
                           "افزودن اطلاعات یک شرکت جدید : " + Name + " و شماره کارگاه : " + Code, "Company.CompanyInsert", this, Id.ToString());
                    }
                    else
                    {
                        cmd.CommandText = "dbo.sp_Company_Update";
                        cmd.Parameters.AddWithValue("Id", Id);
                        await cmd.ExecuteNonQueryAsync(token);
                        await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid,
                           "ویرایش اطلاعات یک شرکت : " + Name + " و شماره کارگاه : " + Code, "Company.CompanyUpdate", this, Id.ToString());
                    }
                    cn.Close();
                    
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
                throw ;
            }
        }

        /// <summary>
        /// Refuses to delete a company that contracts still use. Returns true after a delete and
        /// false when it is blocked or fails. Unlike the other methods, this one swallows
        /// exceptions after logging them.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (var cn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("sp_Company_countUse_byCompanyId", cn))
                    {
                        cmd.Parameters.AddWithValue("CompanyId", Id);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            short countUsed = 0;
                            // A missing row or an empty or null countUsed value leaves the count
                            // at 0, which allows the delete. For example, "3" parses to 3 and
                            // blocks it.
                            if(await dr.ReadAsync(token))
                                if (dr["countUsed"].ToString() != DBNull.Value.ToString() &&
                                    !string.IsNullOrEmpty(dr["countUsed"].ToString()))
                                    countUsed = short.Parse(dr["countUsed"].ToString());
                            // The connection is closed before the delete, and the same connection
                            // object is opened again for the second command.
                            cn.Close();
                            if (countUsed > 0)
                            {
                                // Shows the user a message giving the usage count, then returns
                                // false without touching the row.
                                Utility.Utility.MessageBoxShowError(
                                    $"از نام این شرکت در  {countUsed} قرارداد استفاده شده لذا امکان حذف شرکت وجود ندارد", EntityCacheConfig.CacheInstance.ContextGuid);
                                return false;
                            }
                        }

                        // Reuses the same command object. Its type is still StoredProcedure, and
                        // the old CompanyId parameter is cleared before Id is added.
                        cmd.CommandText = "[dbo].[sp_Company_DeleteRow]";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("Id", Id);
                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();
                        string desc = "حذف اطلاعات یک شرکت "+Name+" و شماره کارگاه : "+ Code; 
                        await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, desc, "Company.CompanyDelete", this, Id.ToString());
                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }

            return false;
        }

        /// <summary>
        /// Returns every company row. A non-empty extItem first adds an unsaved entry at index 0
        /// that has only Name set and Id 0. An empty extItem adds no extra entry.
        /// </summary>
        public static async Task<List<Company>> SelectAllAsync(string contextGuid, string extItem="",
            CancellationToken token = default(CancellationToken))
        {
            List<Company> ret = new List<Company>();
            if (extItem != "")
            {
                Company cls = new Company();
                cls.Name = extItem;
                ret.Add(cls);
            }
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[sp_Company_SelectAll]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            // Checks the token between rows so that a cancellation stops a long
                            // read part-way. The OperationCanceledException is rethrown without
                            // being logged.
                            token.ThrowIfCancellationRequested();
                            ret.Add(LoadData(dr,contextGuid));
                        }
                        cn.Close();
                        
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                exception.StartLog();
                throw ;
            }
            return ret;
        }

        /// <summary>
        /// Returns true when no company row has this NoPeyman. A null argument is sent as DBNull.
        /// </summary>
        public static async Task<bool> UniqeNoPeymanAsync(string contextGuid, string noPeyman, CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("select Id from [Company]  where NoPeyman=@NoPeyman", cn))
                    {
                        cmd.Parameters.AddWithValue("NoPeyman", (object)noPeyman ?? DBNull.Value);
                        await cn.OpenAsync(token);
                        var ret = await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        // ExecuteScalar yields null only when the query returns no rows, so any
                        // match, even a duplicate, gives false.
                        return ret == null;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                exception.StartLog();
                throw ;
            }
        }

        /// <summary>
        /// Works like UniqeNoPeymanAsync, but tests Code: true means no row has this code yet.
        /// </summary>
        public static async Task<bool> UniqeCodeAsync(string contextGuid, string code, CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("select Id from [Company]  where Code=@Code", cn))
                    {
                        cmd.Parameters.AddWithValue("Code", (object)code ?? DBNull.Value);
                        await cn.OpenAsync(token);
                        var ret = await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        return ret == null;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                exception.StartLog();
                throw ;
            }
        }
		
        /// <summary>
        /// Looks up the Id for a code. ParseToShort converts the scalar's text. When several rows
        /// share the code, only the first row's value is used.
        /// </summary>
        public static async Task<short> Code2IdAsync(string contextGuid, string code, CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("select Id from [Company] where Code=@Code", cn))
                    {
                        cmd.Parameters.AddWithValue("Code", (object)code ?? DBNull.Value);
                        await cn.OpenAsync(token);
                        var ret = await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        return ret.ToString().ParseToShort();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                exception.StartLog();
                throw ;
            }
        }

        /// <summary>
        /// Returns the Code for the given id, or "" when no row has that id. The id is written into
        /// the query text as its decimal digits.
        /// </summary>
        public static async Task<string> IdToCodeAsync(string  contextGuid, short  id, CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("select Code from [Company] where Id=" + id.ToString(), cn))
                    {
                        await cn.OpenAsync(token);
                        var ret = await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        return ret?.ToString() ?? "";
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                exception.StartLog();
                throw ;
            }
        }

        #endregion
    }
}
