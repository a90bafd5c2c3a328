/*
 * Reads and writes vahed records in a scale database, calling a stored procedure for each
 * operation over a connection string that every call passes in. Every public method returns its
 * outcome in a ReturnedSaveFuncInfo-style object instead of throwing: failures are recorded there
 * and logged through WebErrorLog. Before inserting, Save checks for a duplicate name through the
 * name-based LoadData. All reads share the private LoadData(SqlDataReader) mapper, which turns the
 * id, Name, ST and Description columns into an object. No state is kept between calls, and each
 * method opens and closes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// Adds only static data-access methods to BaseScaleProductVahed. The parameterless constructor
    /// is how the row mapper creates each item.
    /// </summary>
    public class ClsScalePrdVahed:BaseScaleProductVahed
    {
        
        public ClsScalePrdVahed() :base() { }



        /// <summary>
        /// An Id of 0 means a new record. It is inserted through sp_ScalePRD_Vahed_Insert, and the
        /// scalar that procedure returns becomes the Id, written back onto the passed object. Any
        /// other Id updates the existing row through sp_Scale_PRDVahed_Update. An empty connection
        /// string returns an error before any database work starts.
        /// </summary>
        public static ReturnedSaveFuncInfo Save(IScalePrdVahed vahed, string connectionString)
        {
            var returnInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    returnInfo.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}", "", "Save");
                    return returnInfo;
                }

                // The Name, Description and ST parameters are added before the procedure is chosen
                // because the insert and the update both use them. Only the update adds ID.
                using var con = new SqlConnection(connectionString);

                using (var command = new SqlCommand("", con))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("Name", vahed.Name);
                    // A null Description is sent as an empty string.
                    command.Parameters.AddWithValue("Description", vahed.Description ?? "");
                    command.Parameters.AddWithValue("ST", vahed.Status);

                    if (vahed.Id == 0)
                    {
                        // If a row with this name already exists, the exception below is thrown
                        // inside the outer try. The outer catch records it in returnInfo, so the
                        // caller gets an error result, not an exception.
                        var loadResult = LoadData(vahed.Name, connectionString);
                        loadResult.throwExceptionIfError();
                        if (loadResult.value != null)
                        {
                            throw new NotImplementedException($"{vahed.Name} is exists!");
                        }
                        command.CommandText = "sp_ScalePRD_Vahed_Insert";

                        try
                        {
                            con.Open();
                            // The scalar is parsed with a fallback of 0. For example, a returned
                            // "12" sets Id to 12, and text that does not parse leaves Id at 0.
                            vahed.Id = (short)Utilities.ParseToShort(command.ExecuteScalar().ToString(), 0);
                            con.Close();
                        }

                        catch (Exception e)
                        {
                            // A failure here is logged and recorded, then execution goes on to the
                            // Close below and returns returnInfo with the error.
                            WebErrorLog.ErrorLogInstance.StartLog(e);
                            returnInfo.AddReturnedValue(e);
                        }
                    }
                    else
                    {
                        command.CommandText = "sp_Scale_PRDVahed_Update";
                        command.Parameters.AddWithValue("ID", vahed.Id);
                        try
                        {
                            con.Open();
                            command.ExecuteNonQuery();
                            con.Close();
                        }

                        catch (Exception e)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(e);
                            returnInfo.AddReturnedValue(e);
                        }
                    }

                    // Closing a connection that is already closed does nothing. This line closes
                    // the connection when an exception occurred after Open and skipped the inner
                    // Close.
                    con.Close();
                }
            }
            catch (Exception e)
            {
                returnInfo.AddReturnedValue(e);
                // The log entry only says whether the connection string was null. Otherwise it
                // shows "***" in place of the string.
                WebErrorLog.ErrorLogInstance.StartLog(e, $"ClsInit.ConnectionString:{(connectionString == null ? "Null!!" : "***")}");
            }
            
            
            return returnInfo;
        }



        /// <summary>
        /// value starts as an empty list, so callers never receive null. Rows are added as they are
        /// read, so a failure partway through leaves the rows read so far in value next to the
        /// error. The token is passed to ExecuteReaderAsync and ReadAsync, and the catch below
        /// records a cancellation like any other error. Open itself is synchronous.
        /// </summary>
        public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>>> GetAllAsync(
            string connectionString, CancellationToken token)
        {
           var item = new ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>>() { value = new List<ClsScalePrdVahed>()};
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    item.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return item;
                }

                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("sp_scale_PRDVahed_SelectAll", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cn.Open();

                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            var vahed = LoadData(dr);
                            item.value.Add(vahed);
                        }

                        dr.Close();
                    }

                    cn.Close();
                }
            }
            catch (Exception e)
            {
                item.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
            return item;
        }



        /// <summary>
        /// value stays null when no row matches the id. This overload does not check the connection
        /// string first, so a bad string is reported only through the catch.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScalePrdVahed> LoadData(short id, string connectionString)
        {
            var returnInfo = new ReturnedSaveFuncInfoWithValue<IScalePrdVahed>();
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var command = new SqlCommand("sp_Scale_PRDVahed_SelectRow", cn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@ID", id);
                    cn.Open();
                    using (var dr = command.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            if (returnInfo.value == null)
                            {
                                returnInfo.value = new ClsScalePrdVahed();
                            }

                            // Only the first row returned is mapped, even if the procedure returns
                            // more.
                            returnInfo.value = LoadData(dr);
                        }

                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                returnInfo.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e,$"this is from Scale//id:{id}//ConnectionString:{(connectionString == null ? "Null!!" : "***")}");
            }
            return returnInfo;
        }

        /// <summary>
        /// Maps the reader's current row. If reading a column fails, the error is logged with
        /// linenumber, which counts the fields already set, and the partly filled item is returned
        /// rather than thrown. For example, if ST cannot be cast to bool, the log shows Line:2: Id
        /// and Name are filled, and Status and Description keep their constructor values.
        /// </summary>
        private static ClsScalePrdVahed LoadData(SqlDataReader dr)
        {
            var item = new ClsScalePrdVahed();
            var linenumber = 0;
            try
            {
                // The id is read as text and parsed to a short, with 0 when parsing fails.
                item.Id = Utilities.ParseToShort(dr["id"].ToString(), 0);
                linenumber = 1;
                item.Name = dr["Name"].ToString();
                linenumber = 2;
                // This is a direct cast, so ST must come back as a bit value. A DBNull or any
                // other type throws here.
                item.Status = (bool)dr["ST"];
                linenumber = 3;
                item.Description = dr["Description"].ToString();
                linenumber = 4;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e,$"this is from scale//dr//Line:{linenumber}");
            }

            
            return item;
            
        }


        /// <summary>
        /// Runs sp_PrdVahed_SelectCount for the id and parses the scalar as an int, with 0 as the
        /// fallback. If the method fails, value stays at int's default of 0 and the error is
        /// recorded.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<int> Count(short id, string connectionString)
        {
            var returnInfo = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    returnInfo.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return returnInfo;
                }

                using (var con = new SqlConnection(connectionString))

                using (var command = new SqlCommand("sp_PrdVahed_SelectCount", con))
                {
                    command.CommandType = CommandType.StoredProcedure;

                    command.Parameters.AddWithValue("@ID", id);
                    con.Open();

                    returnInfo.value = Utilities.ParseToInt(command.ExecuteScalar().ToString(), 0);

                    con.Close();
                }
            }
            catch (Exception e)
            {
                returnInfo.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
            return returnInfo;
        }

        /// <summary>
        /// Save uses this lookup to detect duplicate names. value is null when no row matches, and
        /// it is set only when the procedure returns a row.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScalePrdVahed> LoadData(string name, string connectionString)
        {
            var returnStruct = new ReturnedSaveFuncInfoWithValue<IScalePrdVahed>();
            try
            {
                if (returnStruct.value != null)
                {
                    return returnStruct;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    returnStruct.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return returnStruct;
                }

                using (var cn = new SqlConnection(connectionString))
                using (var command = new SqlCommand("sp_Scale_PRDVahed_SelectRowByVahedName", cn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    // The name goes through Text.FixString before being sent as an NVarChar
                    // parameter, so the comparison uses the adjusted text and not the raw
                    // argument.
                    command.Parameters.Add("@Name", SqlDbType.NVarChar).Value = Text.FixString(name);


                    cn.Open();
                    using (var dr = command.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            if (returnStruct.value == null)
                            {
                                returnStruct.value = new ClsScalePrdVahed();
                            }

                            returnStruct.value = LoadData(dr);
                        }

                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                returnStruct.AddReturnedValue(e);
                // A null name is logged as "null!!", and the connection string is masked the same
                // way as in the other methods.
                WebErrorLog.ErrorLogInstance.StartLog(e,$"this is from scale//name:{name??"null!!"}//connectionString:{(connectionString == null ? "Null" : "***")}");
            }
            return returnStruct;
        }
    }
}
