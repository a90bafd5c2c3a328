// ReSharper disable InconsistentNaming
// ReSharper disable UnusedType.Global
// ReSharper disable UnusedParameter.Global
// ReSharper disable UnusedMemberInSuper.Global
// ReSharper disable UnusedMember.Global
// ReSharper disable PropertyCanBeMadeInitOnly.Global
// ReSharper disable MemberCanBePrivate.Global

using System.Data;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.Entities.Models;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// Pairs the product group record with static data-access methods that call stored procedures
    /// on the scale database. Each method reports problems through a ReturnedSaveFuncInfo result
    /// instead of throwing, so callers must check HasError.
    /// </summary>
    public class ClsPrdGroup : IScaleProductGroup
    {
        public short Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Delete clears this flag and saves, and Save sends it as the ST parameter, so a deleted
        /// group stays in the table.
        /// </summary>
        public bool St { get; set; }

        /// <summary>
        /// Maps the reader's current row. A conversion error is logged and swallowed, so a partly
        /// filled group comes back: if ST is DBNull the cast throws, and Description stays null.
        /// </summary>
        private static ClsPrdGroup LoadData(SqlDataReader dr)
        {
            ClsPrdGroup clsPrdGroup = new ClsPrdGroup();
            try
            {
                clsPrdGroup.Id = dr["ID"].ToString().ParseToShort();
                clsPrdGroup.Name = dr["Name"].ToString();
                clsPrdGroup.St = (bool)dr["ST"];
                // The column name must match the result set exactly as written here, and Save uses
                // the same spelling for its parameter.
                clsPrdGroup.Description = dr["Descriptioin"].ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return clsPrdGroup;
        }

        /// <summary>
        /// Loads one group by id through sp_PRDGroup_SelectRow. No row leaves value null with no
        /// error, and exceptions are stored in the result and logged.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> LoadData(short id,
            string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleProductGroup> returnedValue =
                new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
            try
            {
                // An empty connection string is reported as an error before any database work.
                if (string.IsNullOrEmpty(connectionString))
                {
                    returnedValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returnedValue;
                }

                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_PRDGroup_SelectRow", cn);
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync();
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                {
                    // Each row read overwrites value, so if several rows come back the last one
                    // wins.
                    while (await dr.ReadAsync())
                    {
                        returnedValue.value = LoadData(dr);
                    }

                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                returnedValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return returnedValue;
        }

        /// <summary>
        /// The only rule checked is a non-empty Name. A null group throws inside the try and is
        /// turned into an error result.
        /// </summary>
        public static ReturnedSaveFuncInfo CheckValidation(IScaleProductGroup prdGroup)
        {
            ReturnedSaveFuncInfo returnedValue = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(prdGroup.Name))
                {
                    returnedValue.AddError("نام گروه کالا را مشخص کنید");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                returnedValue.AddReturnedValue(ex);
            }

            return returnedValue;
        }

        /// <summary>
        /// Performs a soft delete: it loads the group by id, clears St and saves it back, merging
        /// the save result into the returned one.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> Delete(short id,
            string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleProductGroup> returnedInfoWithValue =
                new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
            try
            {
                ReturnedSaveFuncInfoWithValue<IScaleProductGroup> returnedValue =
                    await LoadData(id, connectionString);
                // Load errors are copied into the result and returned before any change is made.
                if (returnedValue.HasError)
                {
                    return returnedInfoWithValue.AddReturnedValue(returnedValue);
                }

                returnedInfoWithValue.value = returnedValue.value;
                // If no row matched, value is null here and this line throws, and the catch
                // records it.
                returnedInfoWithValue.value.St = false;
                returnedInfoWithValue.AddReturnedValue(Save(returnedInfoWithValue.value, connectionString));
            }
            catch (Exception ex)
            {
                returnedInfoWithValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                returnedInfoWithValue.AddReturnedValue(ex);
            }

            return returnedInfoWithValue;
        }

        /// <summary>
        /// Reads every group through sp_PRDGroup_SelectAll. The list starts empty, so on error or
        /// cancellation callers get an empty list, not null.
        /// </summary>
        public static async Task
            <ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>>>
            GetAll(string connectionString, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>> returnedValue
                = new ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>>()
                { value = new List<IScaleProductGroup>() };
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    returnedValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returnedValue;
                }

                // Cancellation is checked once before connecting, and the token is also passed to
                // the reader calls.
                if (token.IsCancellationRequested)
                {
                    return returnedValue.AddErrorTokenIsCancelled("token is Cancelled!","CancellationToken");
                }
                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_PRDGroup_SelectAll", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Opens the connection synchronously, while the reads that follow are awaited.
                cn.Open();
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                {
                    while (await dr.ReadAsync(token))
                    {
                        ClsPrdGroup clsPrdGroup = LoadData(dr);
                        returnedValue.value.Add(clsPrdGroup);
                    }


                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                returnedValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return returnedValue;
        }

        /// <summary>
        /// Looks up a group by name with a synchronous read. A null or empty name is rejected
        /// first, and only the first returned row is used.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleProductGroup> LoadData(string name, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleProductGroup> returnedValue =
                new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    returnedValue.AddError("نام گروه کالا معتبر نمی باشد " + (name ?? "Null!!"));
                    return returnedValue;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    returnedValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returnedValue;
                }

                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_Scale_PRDGroup_SelectRowByGroupName", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // The name goes through FixString before it is sent, so the stored value must
                // match that normalized form.
                cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = name.FixString();
                cn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        returnedValue.value = LoadData(dr);
                    }

                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                returnedValue.AddReturnedValue(ex);
                // The log entry keeps the name but shows the connection string only as "Null" or
                // "***".
                WebErrorLog.ErrorLogInstance.StartLog(ex, "this is from scale//name:" + (name ?? "null!!") +
                                            "//connectionString:" + (connectionString == null ? "Null" : "***"));
            }

            return returnedValue;
        }

        /// <summary>
        /// Validates the group, then inserts or updates it depending on Id. On insert, the new Id
        /// is written back into the passed object.
        /// </summary>
        public static ReturnedSaveFuncInfo Save(IScaleProductGroup prdGroup, string connectionString)
        {
            ReturnedSaveFuncInfo returnedValue = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    returnedValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returnedValue;
                }

                // Validation errors are merged in and stop the save before the connection opens.
                returnedValue.AddReturnedValue(CheckValidation(prdGroup));
                if (returnedValue.HasError)
                {
                    return returnedValue;
                }

                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // These three parameters are shared by both procedures, and a null Description is
                // sent as an empty string.
                cmd.Parameters.AddWithValue("Name", prdGroup.Name);
                cmd.Parameters.AddWithValue("Descriptioin", prdGroup.Description ?? "");
                cmd.Parameters.AddWithValue("ST", prdGroup.St);
                cn.Open();
                // Id 0 means a new group: with Id 0, sp_PrdGroup_Insert runs and a scalar result
                // of "12" sets Id to 12. A group with Id 12 later runs sp_PRDGroup_Update with an
                // extra ID parameter.
                if (prdGroup.Id == 0)
                {
                    cmd.CommandText = "sp_PrdGroup_Insert";
                    // A null scalar makes ToString throw, and the catch records it as an error.
                    prdGroup.Id = cmd.ExecuteScalar().ToString().ParseToShort();
                }
                else
                {
                    cmd.CommandText = "sp_PRDGroup_Update";
                    cmd.Parameters.AddWithValue("ID", prdGroup.Id);
                    cmd.ExecuteNonQuery();
                }

                cn.Close();
            }
            catch (Exception ex)
            {
                returnedValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return returnedValue;
        }

        /// <summary>
        /// Unlike the other methods this one is an instance method. It returns the count from
        /// sp_PrdGroup_SelectCountByID.
        /// </summary>
        public ReturnedSaveFuncInfoWithValue<int> Count(short id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<int> returnedValue =
                new ReturnedSaveFuncInfoWithValue<int>();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    returnedValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returnedValue;
                }

                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_PrdGroup_SelectCountByID", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                // Multiplies the command's timeout: the default 30 seconds becomes 900.
                cmd.CommandTimeout *= 30;
                cmd.Parameters.Add("@ID", SqlDbType.Int).Value = id;
                cn.Open();
                // The cast needs the scalar to be an int; a null or other type throws and is
                // recorded in the result.
                returnedValue.value = (int)cmd.ExecuteScalar();
                cn.Close();
            }
            catch (Exception ex)
            {
                returnedValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return returnedValue;
        }

        /// <summary>
        /// Uses the same procedure as LoadData(string, string) but skips the name check and keeps
        /// the last row read instead of the first.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleProductGroup> GetInfo_ByName(string name,
            string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleProductGroup>
                returnedValue = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    returnedValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returnedValue;
                }

                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_Scale_PRDGroup_SelectRowByGroupName", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = name.FixString();
                cn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        returnedValue.value = LoadData(dr);
                    }

                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                returnedValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return returnedValue;
        }
    }
}
