/*
 * Writes one day's hand-typed totals back to ATT_TaradodDet in a single batch. The batch updates
 * the person's row for the day and inserts one when no row matched. The column list comes from the
 * writable properties, so adding a settable property also adds a column that the table must have.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class ATT_TaradodDet
    {
        /// <summary>
        /// Stores the person's hand-typed totals of the day (DateM): the day's row is updated, or added when the day
        /// has none. The columns bear the names of the properties, as GetAllAsync reads them.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                // ContextGuid, IdPerson and DateM are left out of the SET list: the row is found
                // by PersonID and DateM, and the context is not a column. Read-only properties
                // drop out through CanWrite.
                var columns = typeof(ATT_TaradodDet).GetProperties().Where(p => p.CanWrite)
                    .Select(p => p.Name).Except(new[] { nameof(ContextGuid), nameof(IdPerson), nameof(DateM) }).ToList();
                using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                // @@ROWCOUNT is checked straight after the UPDATE, so the INSERT runs only when no
                // row had this person and day.
                using var cmd = new SqlCommand(
                    "UPDATE [dbo].[ATT_TaradodDet] SET " + string.Join(", ", columns.Select(c => $"[{c}] = @{c}")) +
                    " WHERE [PersonID] = @PersonID AND [DateM] = @DateM;" +
                    " IF @@ROWCOUNT = 0 INSERT INTO [dbo].[ATT_TaradodDet] ([PersonID], [DateM], " +
                    string.Join(", ", columns.Select(c => $"[{c}]")) + ") VALUES (@PersonID, @DateM, " +
                    string.Join(", ", columns.Select(c => "@" + c)) + ")", cn);
                cmd.Parameters.AddWithValue("@PersonID", IdPerson);
                cmd.Parameters.AddWithValue("@DateM", DateM.Date);
                // Null values, such as an empty start time or note, are sent as DBNull so that the
                // column is stored as NULL.
                foreach (var column in columns)
                    cmd.Parameters.AddWithValue("@" + column, typeof(ATT_TaradodDet).GetProperty(column).GetValue(this) ?? DBNull.Value);
                await cn.OpenAsync(token);
                await cmd.ExecuteNonQueryAsync(token);
                return true;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
    }
}
