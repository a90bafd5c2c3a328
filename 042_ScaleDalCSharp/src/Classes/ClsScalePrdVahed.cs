/*
 * Reads and writes product unit rows in a scale database through stored procedures. Each public
 * method opens its own SqlConnection from the connection string it is given. Save inserts when Id
 * is 0 and writes the returned key back onto the object; otherwise it updates the row. The other
 * methods fetch all rows, one row by id or by name, or a count, and they share row mapping through
 * the private LoadData(SqlDataReader). Every public method catches its own exceptions, logs them
 * through WebErrorLog and reports them inside the returned result object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;


namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// Adds only static data-access methods. The Id, Name, Description and Status properties it
    /// fills are declared on the base type.
    /// </summary>
    public class ClsScalePrdVahed : BaseScaleProductVahed
    {
        public static ReturnedSaveFuncInfo Save(IScalePrdVahed vahed, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The double negation reduces to IsNullOrEmpty. A null or empty string returns an
                // error result before any connection is made.
                if (!String.IsNullOrEmpty(connectionString) == false)
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cm = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cm.Parameters.AddWithValue("Name", vahed.Name);
                        // A null Description is sent to the procedure as an empty string; Name is
                        // passed as is.
                        cm.Parameters.AddWithValue("Description", vahed.Description ?? "");
                        cm.Parameters.AddWithValue("ST", vahed.Status);
                        if (vahed.Id == 0)
                        {
                            cm.CommandText = "sp_Scale_PrdVahed_Insert";
                            try
                            {
                                cn.Open();
                                // The insert procedure returns the new key as a scalar. It is
                                // parsed to short, with 0 given as the default, and written back
                                // onto the caller's object, so a later Save of the same object
                                // takes the update branch.
                                vahed.Id = Utilities.ParseToShort(cm.ExecuteScalar().ToString(), 0);
                                cn.Close();
                            }
                            catch (Exception exp)
                            {
                                // Database errors from either branch are logged and folded into
                                // ret rather than rethrown, so the outer catch only sees failures
                                // that happen outside these blocks.
                                WebErrorLog.ErrorLogInstance.StartLog(exp);
                                ret.AddReturnedValue(exp);
                            }
                        }
                        else
                        {
                            cm.CommandText = "sp_Scale_PRDVahed_Update";
                            // ID is added only in the update branch; the insert procedure receives
                            // no key.
                            cm.Parameters.AddWithValue("ID", vahed.Id);
                            try
                            {
                                cn.Open();
                                cm.ExecuteNonQuery();
                                cn.Close();
                            }
                            catch (Exception exp)
                            {
                                WebErrorLog.ErrorLogInstance.StartLog(exp);
                                ret.AddReturnedValue(exp);
                            }
                        }
                        cn.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                // The log masks the connection string as *** and only records whether it was null.
                WebErrorLog.ErrorLogInstance.StartLog(exp, "ClsInit.ConnectionString:" + (connectionString == null ? "Null!!" : "***"));
            }
            return ret;
        }

        /// <summary>
        /// Reads every row from the select-all procedure into a list that starts empty. On an error
        /// or a cancellation, the caller gets the rows read so far, with the exception recorded in
        /// the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>>> GetAllAsync(string connectionString, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>>
            {
                value = new List<ClsScalePrdVahed>()
            };
            try
            {
                if (!String.IsNullOrEmpty(connectionString) == false)
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_scale_PRDVahed_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // Opening the connection is synchronous; only the reader call and each
                        // ReadAsync honour the token.
                        cn.Open();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                ClsScalePrdVahed vahed = LoadData(dr);
                                ret.value.Add(vahed);
                            }

                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;
        }

        /// <summary>
        /// Fetches one row by id. No connection string check is made here, so an invalid string
        /// surfaces as a caught exception. If no row matches, value stays at its default.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScalePrdVahed> LoadData(short id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScalePrdVahed> ret = new ReturnedSaveFuncInfoWithValue<IScalePrdVahed>();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    SqlCommand cm = new SqlCommand("sp_Scale_PRDVahed_SelectRow", cn) { CommandType = CommandType.StoredProcedure };
                    cm.Parameters.AddWithValue("@ID", id);
                    cn.Open();
                    using (SqlDataReader dr = cm.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            if (ret.value == null)
                            {
                                ret.value = new ClsScalePrdVahed();
                            }

                            // The mapped row replaces the placeholder instance created just above.
                            ret.value = LoadData(dr);
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"this is from Scale//id:{id}//ConnectionString:{(connectionString == null ? "Null!!" : "***")}");
            }
            return ret;
        }

        /// <summary>
        /// Maps the current reader row. If a field fails, it logs the error and returns the object
        /// filled up to that point instead of throwing.
        /// </summary>
        private static ClsScalePrdVahed LoadData(SqlDataReader dr)
        {
            ClsScalePrdVahed vahed = new ClsScalePrdVahed();
            // lLine counts the fields already set, so the log shows which one failed. For example,
            // if the ST cast throws, lLine is still 2 and the log reads Line:2.
            int lLine = 0;
            try
            {
                vahed.Id = Utilities.ParseToShort(dr["id"].ToString(), 0);
                lLine = 1;
                vahed.Name = dr["Name"].ToString();
                lLine = 2;
                // ST must come back as a bit column, because this is an unboxing cast; a DBNull or
                // any other type makes it throw.
                vahed.Status = (Boolean)dr["ST"];
                lLine = 3;
                vahed.Description = dr["Description"].ToString();
                lLine = 4;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"this is from scale//dr//Line:{lLine}");
            }
            return vahed;
        }

        /// <summary>
        /// Returns the scalar from the count procedure for the given id. If the procedure yields no
        /// row, ExecuteScalar returns null and the ToString call throws. That lands in the catch,
        /// and value is left at 0.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<int> Count(short id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                if (!String.IsNullOrEmpty(connectionString) == false)
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_PrdVahed_SelectCount", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ID", id);
                        cn.Open();
                        ret.value = Utilities.ParseToInt(cmd.ExecuteScalar().ToString(), 0);
                        cn.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;
        }


        /// <summary>
        /// Same lookup as the id overload but keyed by name, and this overload does check the
        /// connection string first.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScalePrdVahed> LoadData(string name, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScalePrdVahed> ret = new ReturnedSaveFuncInfoWithValue<IScalePrdVahed>();
            try
            {
                if (ret.value != null)
                {
                    return ret;
                }
                if (!String.IsNullOrEmpty(connectionString) == false)
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    SqlCommand cm = new SqlCommand("sp_Scale_PRDVahed_SelectRowByVahedName", cn) { CommandType = CommandType.StoredProcedure };
                    // The name is passed through Text.FixString before it is sent as an NVarChar
                    // parameter.
                    cm.Parameters.Add("@Name", SqlDbType.NVarChar).Value = Text.FixString(name);
                    cn.Open();
                    using (SqlDataReader dr = cm.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            if (ret.value == null)
                            {
                                ret.value = new ClsScalePrdVahed();
                            }

                            ret.value = LoadData(dr);
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                // The log includes the name, or null!! when it is null, and masks the connection
                // string.
                WebErrorLog.ErrorLogInstance.StartLog(exp, "this is from scale//name:" + (name ?? "null!!") + "//connectionString:" + (connectionString == null ? "Null" : "***"));
            }
            return ret;
        }


    }
}
