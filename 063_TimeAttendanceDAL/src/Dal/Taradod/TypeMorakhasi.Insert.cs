/*
 * Adds a new leave kind to the database through a stored procedure and copies the key that the
 * procedure returns into Id. It uses this instance's ContextGuid for the connection string and
 * opens one connection per call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class TypeMorakhasi
    {
        /// <summary>
        /// Stores a new leave kind (the leave kinds' window adds one) and takes the Id the database gives it.
        /// </summary>
        public async Task<bool> InsertAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("dbo.sp_TypeMorakhasi_Insert", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Name", Name.FixString());
                    cmd.Parameters.AddWithValue("Hoghogh", Hoghogh);
                    cmd.Parameters.AddWithValue("Bimeh", Bimeh);
                    cmd.Parameters.AddWithValue("Ezafat", Ezafat);
                    cmd.Parameters.AddWithValue("Kosorat", Kosorat);
                    cmd.Parameters.AddWithValue("Maliyat", Maliyat);
                    cmd.Parameters.AddWithValue("St", ST);
                    await cn.OpenAsync(token);
                    // ExecuteScalar returns the new row's key, which is converted to short to
                    // match Id. A value outside short's range makes Convert throw, and the general
                    // catch below logs and rethrows it.
                    Id = Convert.ToInt16(await cmd.ExecuteScalarAsync(token));
                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation goes straight to the caller without being logged.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and then rethrown, so the method either returns true
                // or throws. It never returns false.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }
}
