/*
 * Reads, writes and deletes rows of the FishHesab table, and answers code lookups on it. Each
 * method builds its own SqlConnection from a context string through GetSqlConnectionString, so the
 * ContextGuid an instance carries decides which database its saves and deletes reach. All row
 * reads pass through LoadData, which leaves property defaults in place for NULL columns. Id can
 * only be set from a loaded row or from the key a save returns, so a new instance holds 0 until
 * SaveAsync or SaveOldAsync stores it. Every method logs a failure and rethrows it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Serilog;
using PacketParser;
using PacketParser.Entities;
using SmartAssembly.Attributes;
using System.Linq;

namespace TimeAttendanceDAL.Dal.Salary
{
    [Serializable]
    [DoNotPruneType]
    public class FishHesab
    {
        /// <summary>
        /// Not a table column: every instance method passes it to GetSqlConnectionString, and rows
        /// built by LoadData carry the context they were read with.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// 0 marks an unsaved row; SaveOldAsync inserts when Id is 0 or less and updates otherwise.
        /// </summary>
        public int Id { get; private set; }
        public int HtreeId { get; set; } = 0;
        public string Name { get; set; } = "";
        public decimal Account { get; set; } = 0;
        public bool St { get; set; } = true;
        public string Description { get; set; } = "";
        public short Type { get; set; } = 0;
        public long CodeMoein { get; set; } = 0;
        public long CodeTafsil { get; set; } = 0;
        public bool Taxable { get; set; } = false;
        public bool Insurance { get; set; } = false;
        public bool PrsnTafsilUsed { get; set; } = false;
        public static int LastValBaseHesabOnHkgogh { get; } = 4;
        /// <summary>
        /// The only constructor, so every instance is tied to a context from the start; all other
        /// properties keep their initializer values.
        /// </summary>
        public FishHesab(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Runs sp_FishHesab_SelectRowByName and maps only the first row it returns; with no row
        /// the result is null, and any further matching rows are ignored.
        /// </summary>
        public static async Task<FishHesab> GetAsync(string contextGuid, string name, CancellationToken token)
        {
            try
            {
                FishHesab ret = null;
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_FishHesab_SelectRowByName", cn))
                    {
                        cmd.Parameters.AddWithValue("Name", name);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token))
                                ret = LoadData(dr, true, contextGuid);
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs with an empty message, then the bare throw rethrows the same exception with
                // its stack trace, so the caller still sees the failure.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same flow as the lookup by name, but through sp_FishHesab_SelectRow keyed on Id. The
        /// token is optional here, and errors go to WebErrorLog instead of Serilog.
        /// </summary>
        public static async Task<FishHesab> GetAsync(string contextGuid, int id, CancellationToken token = default)
        {
            try
            {
                FishHesab ret = null;
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_FishHesab_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("Id", id);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token))
                                ret = LoadData(dr, true, contextGuid);
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds an instance from the reader's current row, so callers must advance the reader
        /// with ReadAsync first. A column is copied only when its text differs from the text of
        /// DBNull.Value, so a NULL column keeps the property's default; for example, a NULL Type
        /// stays 0.
        /// </summary>
        private static FishHesab LoadData(SqlDataReader dr, bool getAllfield, string contextGuid)
        {
            try
            {
                FishHesab a = new FishHesab(contextGuid);
                // Id, HTreeID, Account, St and Type are unboxed directly, so each column's SQL
                // type must map exactly to int, decimal, bool or short, or an InvalidCastException
                // is thrown.
                if (dr["Id"].ToString() != DBNull.Value.ToString()) a.Id = (int)dr["Id"];
                if (dr["Name"].ToString() != DBNull.Value.ToString()) a.Name = dr["Name"].ToString();
                if (dr["HTreeID"].ToString() != DBNull.Value.ToString()) a.HtreeId = (int)dr["HTreeID"];
                if (dr["Account"].ToString() != DBNull.Value.ToString()) a.Account = (decimal)dr["Account"];
                if (dr["St"].ToString() != DBNull.Value.ToString()) a.St = (bool)dr["St"];
                if (dr["Description"].ToString() != DBNull.Value.ToString()) a.Description = dr["Description"].ToString();
                if (dr["Type"].ToString() != DBNull.Value.ToString()) a.Type = (short)dr["Type"];
                // CodeMoein and CodeTafsil are instead parsed from their text, so they load from
                // any column type whose text is a whole number that fits in a long.
                if (dr["CodeMoein"].ToString() != DBNull.Value.ToString()) a.CodeMoein = long.Parse(dr["CodeMoein"].ToString());
                if (dr["CodeTafsil"].ToString() != DBNull.Value.ToString()) a.CodeTafsil = long.Parse(dr["CodeTafsil"].ToString());
                // With getAllfield false the three columns below are never read, so they may be
                // absent from the result set and the properties stay false.
                if (getAllfield)
                {
                    if (dr["Taxable"].ToString() != DBNull.Value.ToString()) a.Taxable = (bool)dr["Taxable"];
                    if (dr["Insurance"].ToString() != DBNull.Value.ToString()) a.Insurance = (bool)dr["Insurance"];
                    if (dr["PrsnTafsilUsed"].ToString() != DBNull.Value.ToString()) a.PrsnTafsilUsed = (bool)dr["PrsnTafsilUsed"];
                }
                return a;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Fills the parameters first, then picks the procedure by Id. An Id of 0 or less runs
        /// sp_FishHesab_Insert and takes the returned scalar as the new Id; any other Id runs
        /// sp_FishHesab_Update. It returns true whenever no exception is thrown.
        /// </summary>
        public async Task<bool> SaveOldAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // If FixString returns null, the ?? falls back to an empty string, so the
                        // Name and Description parameters are never given a null value.
                        cmd.Parameters.AddWithValue("Name", Name.FixString() ?? "");
                        cmd.Parameters.AddWithValue("HTreeID", HtreeId);
                        cmd.Parameters.AddWithValue("Description", Description.FixString() ?? "");
                        cmd.Parameters.AddWithValue("St", St);
                        cmd.Parameters.AddWithValue("Account", Account);
                        cmd.Parameters.AddWithValue("Type", Type);
                        cmd.Parameters.AddWithValue("CodeMoein", CodeMoein);
                        cmd.Parameters.AddWithValue("CodeTafsil", CodeTafsil);
                        cmd.Parameters.AddWithValue("Taxable", Taxable);
                        cmd.Parameters.AddWithValue("Insurance", Insurance);
                        cmd.Parameters.AddWithValue("PrsnTafsilUsed", PrsnTafsilUsed);
                        await cn.OpenAsync(token);
                        if (this.Id <= 0)
                        {
                            cmd.CommandText = "[dbo].[sp_FishHesab_Insert]";
                            object reval = await cmd.ExecuteScalarAsync(token);
                            // A null scalar leaves Id unchanged, so the object still reads as
                            // unsaved; a non-numeric result makes Convert.ToInt32 throw.
                            if (reval != null) this.Id = Convert.ToInt32(reval.ToString());
                        }
                        else
                        {
                            cmd.CommandText = "[dbo].[sp_FishHesab_Update]";
                            // Id is added only in this branch, so the insert procedure receives
                            // the eleven column parameters without it.
                            cmd.Parameters.AddWithValue("Id", this.Id);
                            await cmd.ExecuteNonQueryAsync(token);
                        }
                        cn.Close();

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Sends the current Id together with all column values to the single procedure
        /// sp_FishHesab_Save, with no branching on Id here. Any non-empty scalar it returns
        /// replaces Id: a new instance with Id 0 whose save returns 15 holds 15 afterwards, and its
        /// next save passes 15.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_FishHesab_Save", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("Id", Id);
                        cmd.Parameters.AddWithValue("Name", Name.FixString() ?? "");
                        cmd.Parameters.AddWithValue("HTreeID", HtreeId);
                        cmd.Parameters.AddWithValue("Description", Description.FixString() ?? "");
                        cmd.Parameters.AddWithValue("St", St);
                        cmd.Parameters.AddWithValue("Account", Account);
                        cmd.Parameters.AddWithValue("Type", Type);
                        cmd.Parameters.AddWithValue("CodeMoein", CodeMoein);
                        cmd.Parameters.AddWithValue("CodeTafsil", CodeTafsil);
                        cmd.Parameters.AddWithValue("Taxable", Taxable);
                        cmd.Parameters.AddWithValue("Insurance", Insurance);
                        cmd.Parameters.AddWithValue("PrsnTafsilUsed", PrsnTafsilUsed);
                        await cn.OpenAsync(token);
                        object reval = await cmd.ExecuteScalarAsync(token);
                        // A null or empty scalar keeps the current Id; any other text must parse
                        // as an int, or Convert.ToInt32 throws.
                        if (reval != null && reval.ToString() != "") this.Id = Convert.ToInt32(reval.ToString());
                        cn.Close();

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Runs sp_FishHesab_DeleteRow with only this instance's Id. The object's properties,
        /// including Id, stay as they were, and true is returned unless an exception is thrown.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[dbo].[sp_FishHesab_DeleteRow]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("Id", this.Id);
                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Returns every row sp_FishHesab_SelectAll yields, in reader order, and passes getAllField
        /// on to LoadData; an empty result gives an empty list, not null.
        /// </summary>
        public static async Task<List<FishHesab>> SelectAllAsync(string contextGuid, bool getAllField, CancellationToken token)
        {
            try
            {
                List<FishHesab> ret = new List<FishHesab>();
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_FishHesab_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                                ret.Add(LoadData(dr, getAllField, contextGuid));
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Filters by Type through sp_FishHesab_SelectRowsByType and always loads all fields, so
        /// that procedure's result must include Taxable, Insurance and PrsnTafsilUsed.
        /// </summary>
        public static async Task<List<FishHesab>> SelectRowsByTypeAsync(string contextGuid, short type, CancellationToken token)
        {
            try
            {
                List<FishHesab> ret = new List<FishHesab>();
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_FishHesab_SelectRowsByType]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; cmd.Parameters.AddWithValue("Type", type);
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                                ret.Add(LoadData(dr, true, contextGuid));
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Returns the highest CodeMoein among rows with St true and the given Type, without adding
        /// one.
        /// </summary>
        public static async Task<long> MaxCodeMoeinAsync(string contextGuid,int ptype, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    // isnull turns the NULL that max gives over no rows into 0, so the scalar is a
                    // number that long.Parse accepts.
                    string ff = "select (isnull((select max(CodeMoein) from [FishHesab] where [St]='true' and [Type]=@Type),0))";
                    using (SqlCommand cmd = new SqlCommand(ff, cn))
                    {
                        cmd.Parameters.AddWithValue("@Type", ptype);
                        await cn.OpenAsync(token);
                        object returnValue = await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        // A maximum of 0 is reported as 1: no active rows of this type gives 1,
                        // while a maximum of 40 gives 40.
                        return long.Parse(returnValue.ToString()) == 0 ? 1 : long.Parse(returnValue.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Proposes the next CodeTafsil for a Type as one more than the highest among rows with St
        /// true.
        /// </summary>
        public static async Task<long> NextCodeTafsilAsync(string contextGuid, int ptype, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    string ff = "select (isnull((select max(CodeTafsil) from [FishHesab] where [St]='true' and [Type]=@Type),0))";
                    using (SqlCommand cmd = new SqlCommand(ff, cn))
                    {
                        cmd.Parameters.AddWithValue("@Type", ptype);
                        await cn.OpenAsync(token);
                        object returnValue = await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        // Because isnull already yields 0 when no rows match, that case returns 0
                        // + 1 = 1, and a maximum of 7 returns 8.
                        return returnValue == null ? 1 : long.Parse(returnValue.ToString()) + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Counts active rows of the given Type that share both codeM and codeT, leaving out the
        /// row whose Id equals id. A result above 0 means another active row already uses that code
        /// pair.
        /// </summary>
        public static async Task<int> GetCountByCodeMAsync(string contextGuid, int id, long codeM, long codeT, short type, CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("", cn))
                    {
                        cmd.Parameters.AddWithValue("@Id", id);
                        cmd.Parameters.AddWithValue("@CodeMoein", codeM);
                        cmd.Parameters.AddWithValue("@CodeTafsil", codeT);
                        cmd.Parameters.AddWithValue("@Type", type);
                        cmd.CommandText = "Select Count(*) from FishHesab Where CodeMoein=@CodeMoein and CodeTafsil=@CodeTafsil and Id<>@Id and St='True' and Type=@Type";
                        // Wraps the count in an outer select with isnull(...,0), building on the
                        // text set just above; int.Parse then reads the scalar's text.
                        cmd.CommandText = "Select isnull((" + cmd.CommandText + "),0)";
                        await cn.OpenAsync(token);
                        string ret = (await cmd.ExecuteScalarAsync(token)).ToString();
                        cn.Close();
                        return int.Parse(ret);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Loads all rows once without the three optional fields, then, for each id in list order,
        /// appends the matching Name and a semicolon.
        /// </summary>
        public static async Task<string> JoinAndGetNamesAsync(string contextGuid, List<int> ids, CancellationToken token)
        {
            try
            {
                string xstr = "";
                List<FishHesab> query1 = await SelectAllAsync(contextGuid, false, token);
                foreach (int id in ids)
                {
                    FishHesab query3 = query1.FirstOrDefault(q => q.Id == id);
                    // An id with no row adds only the semicolon, because a null Name concatenates
                    // as nothing: ids [3, 99], where only row 3 exists and is named A, give "A;;".
                    // An empty list gives an empty string, and repeated ids repeat their names.
                    xstr = xstr + query3?.Name + ";";
                }
                return xstr;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

    }
}
