/*
 * Reads a person's hand-typed daily totals from the ATT_TaradodDet table. Each row is copied into
 * an instance by matching column names to property names through reflection, and GetAsync is the
 * one-day case of GetAllAsync.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class ATT_TaradodDet
    {
        /// <summary>
        /// Keeps the context so that SaveAsync later reaches the same database.
        /// </summary>
        public ATT_TaradodDet(string contextGuid) => ContextGuid = contextGuid;

        public string ContextGuid { get; set; }
        /// <summary>
        /// No property matches the PersonID column, so this is not read from the row; GetAllAsync
        /// sets it from its argument, and SaveAsync writes it back as PersonID.
        /// </summary>
        public int IdPerson { get; set; }

        /// <summary>The person's hand-typed totals of the day; null when none were typed.</summary>
        public static async Task<ATT_TaradodDet> GetAsync(string contextGuid, int personId, DateTime dateM, CancellationToken token = default)
        {
            // Both bounds are the same day, which GetAllAsync widens to the whole day; if several
            // rows share that day, the first one returned is used.
            var list = await GetAllAsync(contextGuid, personId, dateM.Date, dateM.Date, token);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>The person's hand-typed totals of the days from dateFrom to dateTo, by day.</summary>
        public static async Task<List<ATT_TaradodDet>> GetAllAsync(string contextGuid, int personId, DateTime dateFrom,
            DateTime dateTo, CancellationToken token = default)
        {
            try
            {
                var ret = new List<ATT_TaradodDet>();
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand(
                    "SELECT * FROM [dbo].[ATT_TaradodDet] WHERE [PersonID] = @PersonID AND [DateM] >= @DateFrom AND [DateM] < @DateTo ORDER BY [DateM]", cn);
                cmd.Parameters.AddWithValue("@PersonID", personId);
                cmd.Parameters.AddWithValue("@DateFrom", dateFrom.Date);
                // The upper bound is the day after dateTo, compared with <, so any time on dateTo
                // counts: dateTo at 15:00 becomes midnight at the start of the next day.
                cmd.Parameters.AddWithValue("@DateTo", dateTo.Date.AddDays(1));
                await cn.OpenAsync(token);
                using var dr = await cmd.ExecuteReaderAsync(token);
                while (await dr.ReadAsync(token))
                {
                    // IdPerson is set first because no column fills it.
                    var item = new ATT_TaradodDet(contextGuid) { IdPerson = personId };
                    // The columns bear the names of the properties.
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        var property = typeof(ATT_TaradodDet).GetProperty(dr.GetName(i));
                        // Columns with no matching writable property are skipped, and NULL columns
                        // leave the property at its default. SetValue does no conversion, so a
                        // column whose type differs from its property's, such as smallint for an
                        // int, throws.
                        if (property != null && property.CanWrite && !dr.IsDBNull(i))
                            property.SetValue(item, dr.GetValue(i));
                    }
                    ret.Add(item);
                }
                return ret;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
    }
}
