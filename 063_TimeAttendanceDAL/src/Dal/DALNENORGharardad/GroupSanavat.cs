/*
 * Loads, lists, saves and deletes GroupSanavat rows through stored procedures, each call opening
 * its own connection from ContextGuid. GetAsync builds an object and fills it with
 * sp_GroupSanavat_SelectRow, and SelectAllAsync builds one object per row through the reader
 * constructor; both fill fields through the same LoadData. SaveAsync chooses insert or update by
 * ID, so an object loaded or just inserted is updated on the next save. Cancellation is rethrown
 * without logging; other errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    [Serializable]
    [DoNotPruneType]
    public class GroupSanavat
    {
        public string ContextGuid { get; set; }

        public GroupSanavat(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// The found flag from LoadDataAsync is dropped, so a missing row yields an object with ID
        /// 0 and default fields, which SaveAsync would then insert.
        /// </summary>
        public static async Task<GroupSanavat> GetAsync(string contextGuid, short ID, CancellationToken token = default)
        {
            try
            {
                GroupSanavat ret = new GroupSanavat(contextGuid);
                await ret.LoadDataAsync(ID, token);
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Used by SelectAllAsync; the reader must already be positioned on a row.
        /// </summary>
        public GroupSanavat(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }

        /// <summary>
        /// 0 marks an unsaved group: SaveAsync inserts while ID &lt;= 0 and updates otherwise.
        /// </summary>
        public short ID { get; private set; } = 0;
        public string Name { get; set; } = "";
        public string Desc { get; set; } = "";
        public bool ST { get; set; } = true;
        /// <summary>
        /// Neither loaded nor saved by this class; it starts false on every instance.
        /// </summary>
        public bool Check { get; set; } = false;

        /// <summary>
        /// Returns true only when a row was found and loaded.
        /// </summary>
        private async Task<bool> LoadDataAsync(short pID, CancellationToken token)
        {
            var result = false;
            try
            {
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                {
                    using (var cmd = new SqlCommand("sp_GroupSanavat_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("Id", pID);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token))
                            {
                                LoadData(dr);
                                result = true;
                            }

                            cn.Close();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }

            return result;
        }

        private bool LoadData(SqlDataReader dr)
        {
            try
            {
                // Each column's text is compared with DBNull's text, so NULL columns keep their
                // defaults. The casts require Id to arrive as short and St as bool; otherwise the
                // cast error is logged and rethrown.
                if (dr["Id"].ToString() != DBNull.Value.ToString()) ID = (short)dr["Id"];
                if (dr["Name"].ToString() != DBNull.Value.ToString()) Name = dr["Name"].ToString();
                if (dr["St"].ToString() != DBNull.Value.ToString()) ST = (bool)dr["St"];
                if (dr["Desc"].ToString() != DBNull.Value.ToString()) Desc = dr["Desc"].ToString();
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Inserts when ID &lt;= 0 and stores the scalar returned by sp_GroupSanavat_Insert as the
        /// new ID; a null result leaves ID unchanged. Otherwise it updates by Id. Name and Desc
        /// pass through Text.FixString, and St is sent as the text "True" or "False".
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token)
        {
            try
            {
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                {
                    using (var cmd = new SqlCommand("", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        // These parameters are shared by both procedures; Id is added only for the
                        // update.
                        cmd.Parameters.AddWithValue("Name", Text.FixString(Name));
                        cmd.Parameters.AddWithValue("St", ST.ToString());
                        cmd.Parameters.AddWithValue("Desc", Text.FixString(Desc));
                        await cn.OpenAsync(token);
                        if (ID <= 0)
                        {
                            cmd.CommandText = "dbo.sp_GroupSanavat_Insert";
                            var retval = await cmd.ExecuteScalarAsync(token);
                            if (retval != null) ID = Convert.ToInt16(retval.ToString());
                        }
                        else
                        {
                            cmd.CommandText = "dbo.sp_GroupSanavat_Update";
                            cmd.Parameters.AddWithValue("Id", ID);
                            await cmd.ExecuteNonQueryAsync(token);
                        }

                        cn.Close();
                        return true;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Deletes by the current ID; the procedure runs even when ID is still 0.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                {
                    using (var cmd = new SqlCommand("[dbo].[sp_GroupSanavat_DeleteRow]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("Id", ID);
                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();
                        return true;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Returns every row from sp_GroupSanavat_SelectAll in reader order. An extItem other than
        /// "" puts an unsaved placeholder first, with ID 0 and Name = extItem; a null extItem also
        /// passes this test and adds a placeholder whose Name is null.
        /// </summary>
        public static async Task<List<GroupSanavat>> SelectAllAsync(string contextGuid, string extItem = "",
            CancellationToken token = default)
        {
            List<GroupSanavat> ret = new List<GroupSanavat>();
            if (extItem != "")
            {
                GroupSanavat cls = new GroupSanavat(contextGuid);
                cls.Name = extItem;
                ret.Add(cls);
            }

            try
            {
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using (var cmd = new SqlCommand("[sp_GroupSanavat_SelectAll]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                                ret.Add(new GroupSanavat(contextGuid, dr));
                            cn.Close();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }

            return ret;
        }
    }
}
