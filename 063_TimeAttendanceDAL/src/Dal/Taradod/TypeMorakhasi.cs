/*
 * Holds one leave kind: a short key, a name, five flags for what the kind counts toward, and ST.
 * It reads and writes these values through sp_TypeMorakhasi stored procedures, and each database
 * call opens its own connection from a context key. GetAllAsync builds instances from rows, and
 * UpdateAsync writes one back by Id. InsertAsync, in the other part of the class, fills Id,
 * because Id has a private setter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// نوع مرخصی: a leave kind that MorakhasiDaily's TypeID points at, with what the kind counts toward
    /// (pay, insurance, additions, deductions, tax). Its procedures are sp_TypeMorakhasi_&lt;Action&gt;.
    /// </summary>
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public partial class TypeMorakhasi
    {
        /// <summary>
        /// UpdateAsync and InsertAsync build their connection string from this value. It is
        /// settable, so changing it after construction sends later writes to another database.
        /// </summary>
        public string ContextGuid { get; set; }

        public TypeMorakhasi(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Id is set only by GetAllAsync's reader or by InsertAsync's returned key, so a freshly
        /// constructed kind keeps 0 until it is inserted.
        /// </summary>
        public short Id { get; private set; }
        public string Name { get; set; } = "";
        public bool Hoghogh { get; set; }
        public bool Bimeh { get; set; }
        public bool Ezafat { get; set; }
        public bool Kosorat { get; set; }
        public bool Maliyat { get; set; }
        /// <summary>
        /// A new kind starts with ST true, the same default GetAllAsync uses when the St column is
        /// null.
        /// </summary>
        public bool ST { get; set; } = true;

        /// <summary>
        /// Every stored leave kind.
        /// </summary>
        public static async Task<List<TypeMorakhasi>> GetAllAsync(string contextGuid,
            CancellationToken token = default(CancellationToken))
        {
            var ret = new List<TypeMorakhasi>();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("dbo.sp_TypeMorakhasi_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            // A null flag column arrives as DBNull, which fails the as bool? cast
                            // and so becomes false, except St, which becomes true. Name uses
                            // ToString, so a null name becomes an empty string.
                            ret.Add(new TypeMorakhasi(contextGuid)
                            {
                                Id = Convert.ToInt16(dr["Id"]),
                                Name = dr["Name"].ToString(),
                                Hoghogh = dr["Hoghogh"] as bool? ?? false,
                                Bimeh = dr["Bimeh"] as bool? ?? false,
                                Ezafat = dr["Ezafat"] as bool? ?? false,
                                Kosorat = dr["Kosorat"] as bool? ?? false,
                                Maliyat = dr["Maliyat"] as bool? ?? false,
                                ST = dr["St"] as bool? ?? true
                            });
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
                // Errors other than cancellation are logged and rethrown, so a failed read never
                // hands back a partial list.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Stores this kind's values by its Id.
        /// </summary>
        public async Task<bool> UpdateAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("dbo.sp_TypeMorakhasi_Update", cn) { CommandType = CommandType.StoredProcedure })
                {
                    // Id picks the row to overwrite and is sent as is, including 0 from an
                    // instance that was never loaded or inserted.
                    cmd.Parameters.AddWithValue("Id", Id);
                    cmd.Parameters.AddWithValue("Name", Name.FixString());
                    cmd.Parameters.AddWithValue("Hoghogh", Hoghogh);
                    cmd.Parameters.AddWithValue("Bimeh", Bimeh);
                    cmd.Parameters.AddWithValue("Ezafat", Ezafat);
                    cmd.Parameters.AddWithValue("Kosorat", Kosorat);
                    cmd.Parameters.AddWithValue("Maliyat", Maliyat);
                    cmd.Parameters.AddWithValue("St", ST);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    // Returns true whether or not any row matched, because the affected-row count
                    // is discarded. Failures surface only as exceptions.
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
    }
}
