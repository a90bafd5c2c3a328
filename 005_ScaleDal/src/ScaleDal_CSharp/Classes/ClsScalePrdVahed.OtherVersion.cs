/*
 * Stores and reads scale product unit records in a SQL Server database through stored procedures.
 * Each public method takes the connection string per call, catches its own exceptions, logs them,
 * and reports them on the result object it returns. Save inserts when Id is 0, first calling the
 * name lookup to refuse duplicates, and otherwise updates by Id. GetAllAsync and both public
 * LoadData overloads run a select procedure and build each object through the private
 * reader-mapping LoadData, while Count returns one scalar.
 */
using System;
using System.Collections.Generic;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// Adds static persistence methods to the shared unit entity; instances themselves carry no
    /// extra state.
    /// </summary>
    public class ClsScalePrdVahed : PacketParser.Scale.Entities.BaseScaleProductVahed
    {
        /// <summary>
        /// Used by the reader mapping to create each row object before its properties are filled.
        /// </summary>
        public ClsScalePrdVahed()
        {

        }

        /// <summary>
        /// Binds Name, Description and ST once, then picks the insert or update procedure by Id.
        /// After a successful insert the new Id is written back onto the passed object, so the
        /// caller sees it on its own instance.
        /// </summary>
        public static PacketParser.BusinessLayer.ReturnedSaveFuncInfo Save(PacketParser.Scale.Entities.Interfaces.IScalePrdVahed vahed, string connectionString)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo returned = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                // A null or empty connection string returns an error result without touching the
                // database.
                if (string.IsNullOrEmpty(connectionString))
                {
                    returned.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returned;
                }

                using System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString);
                using System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                cmd.Parameters.AddWithValue("Name", vahed.Name);
                // Description is the only field given a fallback; a null Name is bound as it is.
                cmd.Parameters.AddWithValue("Description", vahed.Description ?? "");
                cmd.Parameters.AddWithValue("ST", vahed.Status);

                // An Id of 0 marks a record that has not been stored yet.
                if (vahed.Id == 0)
                {
                    // The lookup opens its own connection. A found row throws, and the outer catch
                    // turns that into an error on the result, so no insert runs. If the lookup
                    // itself fails, its value stays null and the insert goes ahead.
                    if (LoadData(vahed.Name, connectionString).value != null)
                    {
                        throw new NotImplementedException(vahed.Name + " is exists!");
                    }
                    cmd.CommandText = "sp_ScalePRD_Vahed_Insert";

                    try
                    {
                        cn.Open();
                        // The insert procedure's scalar is parsed into the short Id, with 0 passed
                        // as the fallback argument. A null scalar makes ToString throw, and the
                        // inner catch records it.
                        vahed.Id = PacketParser.Utilities.ParseToShort(cmd.ExecuteScalar().ToString(), 0);
                        cn.Close();
                    }
                    catch (Exception exc)
                    {
                        // The inner catch logs and records the exception but lets the method carry
                        // on and return the same result object.
                        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
                        returned.AddReturnedValue(exc);
                    }
                }
                else
                {
                    cmd.CommandText = "sp_Scale_PRDVahed_Update";
                    // ID is bound only on the update path, so the insert procedure never receives
                    // it.
                    cmd.Parameters.AddWithValue("ID", vahed.Id);
                    try
                    {
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                    catch (Exception exc)
                    {
                        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
                        returned.AddReturnedValue(exc);
                    }
                }
                cn.Close();
            }
            catch (Exception exc)
            {
                returned.AddReturnedValue(exc);
                // The log shows only whether the connection string was null; its text is replaced
                // by asterisks.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc, "ClsInit.ConnectionString:" + (connectionString == null ? "Null!!" : "***"));
            }

            return returned;
        }

        /// <summary>
        /// The result starts with an empty list, so callers get a non-null list even on error. If
        /// reading stops partway, the rows already mapped stay in the list alongside the recorded
        /// error.
        /// </summary>
        public static async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>>> GetAllAsync(string connectionString, System.Threading.CancellationToken token)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>> list = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>>()
            {
                value = new List<ClsScalePrdVahed>()
            };

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    list.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return list;
                }

                using System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString);
                using System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand
                {
                    CommandType = System.Data.CommandType.StoredProcedure,
                    CommandText = "sp_scale_PRDVahed_SelectAll",
                    Connection = cn
                };

                cn.Open();
                // The token reaches ExecuteReaderAsync and ReadAsync only; the open above is
                // synchronous. A cancellation surfaces as an exception that the catch records.
                using var dr = await cmd.ExecuteReaderAsync(token);
                while (await dr.ReadAsync(token))
                {
                    ClsScalePrdVahed vahed = LoadData(dr);
                    list.value.Add(vahed);
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception exc)
            {
                list.AddReturnedValue(exc);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
            return list;
        }

        /// <summary>
        /// Unlike the other methods, there is no connection-string check here; an invalid one
        /// surfaces as an exception caught below.
        /// </summary>
        public static PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Scale.Entities.Interfaces.IScalePrdVahed> LoadData(short id, string connectionString)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Scale.Entities.Interfaces.IScalePrdVahed> returnedValue = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Scale.Entities.Interfaces.IScalePrdVahed>();
            try
            {
                using System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString);
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Scale_PRDVahed_SelectRow", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@ID", id);

                cn.Open();
                using var dr = cmd.ExecuteReader();
                // Only the first row is used. With no row, value stays null, which is how callers
                // tell that the Id was not found.
                if (dr.Read())
                {
                    returnedValue.value ??= new ClsScalePrdVahed();
                    returnedValue.value = LoadData(dr);
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception exc)
            {
                returnedValue.AddReturnedValue(exc);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc, $"this is from Scale//id:{id}//ConnectionString:{(connectionString == null ? "Null!!" : "***")}");
            }
            return returnedValue;
        }

        /// <summary>
        /// Maps the current row by column name. The counter records how many columns were read
        /// before a failure. For example, a DBNull ST makes the cast throw with the counter at 2,
        /// so the log says Line:2. The object still comes back with Id and Name set and defaults
        /// for Status and Description, and the caller receives no error.
        /// </summary>
        private static ClsScalePrdVahed LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            ClsScalePrdVahed c = new ClsScalePrdVahed();
            int counter = 0;
            try
            {
                c.Id = PacketParser.Utilities.ParseToShort(dr["id"].ToString());
                counter = 1;
                c.Name = dr["Name"].ToString();
                counter = 2;
                // The direct cast requires ST to arrive as a boxed bool, so it must be a bit
                // column with a value.
                c.Status = (bool)dr["ST"];
                counter = 3;
                c.Description = dr["Description"].ToString();
                counter = 4;

            }
            catch (Exception exc)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc, $"this is from scale//dr//Line:{counter}");
            }
            return c;
        }

        /// <summary>
        /// Runs the count procedure for the given Id and parses its single scalar into an int.
        /// </summary>
        public static PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<int> Count(short id, string connectionString)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<int> returnedValue = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<int>();
            try
            {

                if (string.IsNullOrEmpty(connectionString))
                {
                    returnedValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returnedValue;
                }

                using System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString);
                using System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_PrdVahed_SelectCount", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@ID", id);

                cn.Open();
                // A null scalar makes ToString throw, and the catch below records the exception
                // instead of a count.
                returnedValue.value = PacketParser.Utilities.ParseToInt(cmd.ExecuteScalar().ToString());
                cn.Close();

            }
            catch (Exception exc)
            {
                returnedValue.AddReturnedValue(exc);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
            return returnedValue;
        }

        /// <summary>
        /// Finds a unit by name. Save uses this as its duplicate check before inserting.
        /// </summary>
        public static PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Scale.Entities.Interfaces.IScalePrdVahed> LoadData(string name, string connectionString)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Scale.Entities.Interfaces.IScalePrdVahed> returned = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<PacketParser.Scale.Entities.Interfaces.IScalePrdVahed>();
            try
            {
                if (returned.value != null)
                {
                    return returned;
                }
                if (string.IsNullOrEmpty(connectionString))
                {
                    returned.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returned;
                }

                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString))
                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Scale_PRDVahed_SelectRowByVahedName", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    // Unlike the other methods' AddWithValue calls, the name is bound with an
                    // explicit NVarChar type. It is passed through FixString before the procedure
                    // compares it.
                    cmd.Parameters.Add("@Name", System.Data.SqlDbType.NVarChar).Value = PacketParser.Text.FixString(name);
                    cn.Open();
                    using var dr = cmd.ExecuteReader();
                    // As with the Id lookup, a missing row leaves value null. Save reads that as
                    // "no duplicate".
                    if (dr.Read())
                    {
                        returned.value ??= new ClsScalePrdVahed();
                        returned.value = LoadData(dr);
                    }
                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception exc)
            {
                returned.AddReturnedValue(exc);
                // Unlike the connection string, the name text is written into the log, with a
                // marker when it is null.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc, "this is from scale//name:" + (name ?? "null!!") + "//connectionString:" + (connectionString == null ? "Null" : "***"));
            }
            return returned;
        }
    }
}
