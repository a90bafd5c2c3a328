/*
 * Loads which code each person holds on each device, with both getters sharing SelectAsync. Each
 * object keeps the context guid it was read with, which SaveAsync in the class's person piece uses
 * to open its connection. GetDuplicateAsync groups GetAllAsync's whole list by device and code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace TimeAttendanceDAL.Dal.Device
{
    /// <summary>
    /// A person's code on an attendance device (table HardwareCodeCus): the number the device
    /// punches under for that person.
    /// </summary>
    public partial class HardwareCodeCus
    {
        /// <summary>
        /// The context guid is the only constructor argument in the class's pieces, so every object
        /// knows which database to write to.
        /// </summary>
        public HardwareCodeCus(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// SaveAsync reads this for its connection string, so it must be set before saving.
        /// </summary>
        public string ContextGuid { get; set; }
        public int PersonId { get; set; }
        public short DeviceId { get; set; }
        public string HardwareCode { get; set; }

        /// <summary>Every person's codes on every device.</summary>
        public static Task<List<HardwareCodeCus>> GetAllAsync(string contextGuid, CancellationToken token = default) =>
            SelectAsync(contextGuid, "[sp_HardwareCodeCus_SelectAll]", null, token);

        /// <summary>One person's codes.</summary>
        public static Task<List<HardwareCodeCus>> GetAsync(string contextGuid, int personId, CancellationToken token = default) =>
            SelectAsync(contextGuid, "[sp_HardwareCodeCus_SelectByPersonId]", personId, token);

        private static async Task<List<HardwareCodeCus>> SelectAsync(string contextGuid, string procedure, int? personId,
            CancellationToken token)
        {
            var ret = new List<HardwareCodeCus>();
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand(procedure, cn) { CommandType = CommandType.StoredProcedure };
            if (personId != null)
                cmd.Parameters.AddWithValue("@PersonId", personId);
            await cn.OpenAsync(token);
            using var dr = await cmd.ExecuteReaderAsync(token);
            // PersonId and DeviceId are unboxed directly, so the columns must arrive as int and
            // smallint, or the cast throws.
            while (await dr.ReadAsync(token))
                ret.Add(new HardwareCodeCus(contextGuid)
                {
                    PersonId = (int)dr["PersonId"],
                    DeviceId = (short)dr["DeviceId"],
                    HardwareCode = dr["HardwareCode"].ToString()
                });
            return ret;
        }
    }
}
