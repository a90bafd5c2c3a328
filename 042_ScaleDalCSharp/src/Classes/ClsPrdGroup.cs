/*
 * Reads and writes product groups in the scale database through stored procedures, returning
 * result objects that carry errors instead of throwing. The private LoadData(SqlDataReader) turns
 * a row into a ClsPrdGroup, and the public readers build on it: by id (async), all rows (async
 * with cancellation), and by name in two variants. Save runs CheckValidation, then inserts when Id
 * is 0 or updates otherwise, writing the new id back into the passed object. Delete is a soft
 * delete that loads the group by id, sets St to false and calls Save. Every public method catches
 * exceptions and adds them to its result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Entities;
using PacketParser;

namespace ScaleDal_CSharp.Classes
{
    public class ClsPrdGroup : IScaleProductGroup
    {
        //== CRUD

        public ClsPrdGroup()
        {
        }

        public short Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// فعال بودن
        /// برای حذف کردن به صورت منطقی استفاده می شود
        /// </summary>
        public bool St { get; set; }
        /// <summary>
        /// Converts the current reader row. Errors are only logged, so the caller can receive a
        /// partly filled group with no error flag. The column name Descriptioin must keep this
        /// exact spelling to match the result set.
        /// </summary>
        private static ClsPrdGroup LoadData(SqlDataReader dr)
        {
            ClsPrdGroup prdGroup = new ClsPrdGroup();
            try
            {
                // The id goes through text and ParseToShort with fallback 0, so any integer column
                // type is accepted, but an unparsable value quietly becomes 0.
                prdGroup.Id = Utilities.ParseToShort(dr["ID"].ToString(), 0);
                prdGroup.Name = dr["Name"].ToString();
                prdGroup.St = (bool)dr["ST"];
                prdGroup.Description = dr["Descriptioin"].ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return prdGroup;
        }
        /// <summary>
        /// Loads one group by id. If several rows come back, the last one wins. If none come back,
        /// value stays null and no error is added.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> LoadData(short id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleProductGroup> retunedInfo = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    retunedInfo.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return retunedInfo;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_PRDGroup_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("@ID", id);

                        cmd.CommandType = CommandType.StoredProcedure;
                        // The connection is opened before the reader runs; cn.Close inside the
                        // using is redundant with disposal but harmless.
                        await cn.OpenAsync();

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                retunedInfo.value = LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                retunedInfo.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return retunedInfo;

        }
        /// <summary>
        /// The only rule checked is a non-empty Name. A null prdGroup throws inside the try and is
        /// recorded as an error.
        /// </summary>
        public static ReturnedSaveFuncInfo CheckValidation(IScaleProductGroup prdGroup)
        {
            ReturnedSaveFuncInfo retunedInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(prdGroup.Name))
                {
                    retunedInfo.AddError("نام گروه کالا را مشخص کنید");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                retunedInfo.AddReturnedValue(ex);
            }

            return retunedInfo;
        }

        /// <summary>
        /// Marks a group inactive rather than removing the row, keeping the loaded group in the
        /// result value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> Delete(short id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleProductGroup> retunedInfo = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
            try
            {
                // If the load succeeds but finds no row, value is null and setting St throws a
                // NullReferenceException, which the catch records.
                var load = await LoadData(id, connectionString);
                if (load.HasError)
                {
                    return retunedInfo.AddReturnedValue(load);
                }
                retunedInfo.value = load.value;
                retunedInfo.value.St = false;
                // Save's errors are merged into this result, so a failed update is reported
                // through Delete's own HasError.
                retunedInfo.AddReturnedValue(Save(retunedInfo.value, connectionString));
            }
            catch (Exception ex)
            {
                retunedInfo.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                retunedInfo.AddReturnedValue(ex);
            }
            return retunedInfo;
        }

        /// <summary>
        /// Returns all groups as a list. The list is created up front, so callers get an empty list
        /// rather than null when an error or cancellation stops the read.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>>> GetAll(string connectionString, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>> retunedInfo = new ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>>();
            retunedInfo.value = new List<IScaleProductGroup>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    retunedInfo.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return retunedInfo;
                }
                // An already-cancelled token returns before opening a connection.
                if (token.IsCancellationRequested)
                {
                    return retunedInfo.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_PRDGroup_SelectAll", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        cn.Open();
                        // Opening the connection is synchronous, but reading honours the token. A
                        // cancellation during reading throws and is recorded by the catch below.
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                var item = ClsPrdGroup.LoadData(dr);
                                retunedInfo.value.Add(item);
                            }
                            dr.Close();

                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                retunedInfo.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return retunedInfo;
        }

        /// <summary>
        /// Synchronous lookup by name that rejects a null or empty name up front. The name is
        /// normalised by Text.FixString before it is sent.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleProductGroup> LoadData(string name, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleProductGroup> retunedInfo = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    retunedInfo.AddError("نام گروه کالا معتبر نمی باشد " + (name ?? "Null!!"));
                    return retunedInfo;
                }
                if (string.IsNullOrEmpty(connectionString))
                {
                    retunedInfo.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return retunedInfo;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Scale_PRDGroup_SelectRowByGroupName", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = Text.FixString(name);
                        cn.Open();
                        // Execute the command and obtain a result set via a SqlDataReader
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first matching row is used; if none match, value stays null
                            // without an error.
                            if (dr.Read())
                            {
                                retunedInfo.value = ClsPrdGroup.LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                retunedInfo.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "this is from scale//name:" + (name ?? "null!!"));
            }
            return retunedInfo;

        }

        /// <summary>
        /// Validates, then inserts or updates. For a new group (Id 0), the id returned by the
        /// insert procedure is written back into prdGroup.Id.
        /// </summary>
        public static ReturnedSaveFuncInfo Save(IScaleProductGroup prdGroup, string connectionString)
        {
            ReturnedSaveFuncInfo retunedInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    retunedInfo.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return retunedInfo;
                }
                retunedInfo.AddReturnedValue(CheckValidation(prdGroup));
                if (retunedInfo.HasError)
                {
                    return retunedInfo;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // The command text is left empty here and set in the branch below, after the
                    // shared parameters are added.
                    using (SqlCommand cmd = new SqlCommand("", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("Name", prdGroup.Name);
                        cmd.Parameters.AddWithValue("Descriptioin", prdGroup.Description ?? "");
                        cmd.Parameters.AddWithValue("ST", prdGroup.St);
                        cn.Open();

                        if (prdGroup.Id == 0)
                        {
                            cmd.CommandText = "sp_PrdGroup_Insert";
                            // The insert's scalar is parsed to short with fallback 0, so an
                            // unparsable result leaves Id at 0.
                            prdGroup.Id = Utilities.ParseToShort(cmd.ExecuteScalar().ToString(), 0);
                        }
                        else
                        {
                            cmd.CommandText = "sp_PRDGroup_Update";
                            // ID is added only on the update path, so the insert call never
                            // receives it.
                            cmd.Parameters.AddWithValue("ID", prdGroup.Id);
                            cmd.ExecuteNonQuery();
                        }
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                retunedInfo.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return retunedInfo;

        }
        /// <summary>
        /// Instance method, unlike the others, so it needs a ClsPrdGroup object to call it.
        /// </summary>
        public ReturnedSaveFuncInfoWithValue<int> Count(short id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<int> retunedInfo = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    retunedInfo.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return retunedInfo;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_PrdGroup_SelectCountByID", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // Multiplies the default 30-second timeout, giving 900 seconds.
                        cmd.CommandTimeout *= 30;
                        cmd.Parameters.Add("@ID", SqlDbType.Int).Value = id;
                        cn.Open();
                        // The scalar must be a non-null int, or the cast throws and the catch
                        // records it.
                        retunedInfo.value = (int)cmd.ExecuteScalar();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                retunedInfo.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return retunedInfo;
        }

        /// <summary>
        /// Looks up a group by name without checking the name first. If several rows match, the
        /// last one read wins, unlike LoadData(name), which keeps the first.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleProductGroup> GetInfo_ByName(string name, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleProductGroup> retunedInfo = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    retunedInfo.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return retunedInfo;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Scale_PRDGroup_SelectRowByGroupName", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = Text.FixString(name);
                        cn.Open();
                        // Execute the command and obtain a result set via a SqlDataReader
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                retunedInfo.value = ClsPrdGroup.LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                retunedInfo.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return retunedInfo;

        }
    }
}
