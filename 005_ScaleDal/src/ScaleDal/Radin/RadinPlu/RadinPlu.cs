/*
 * Writes one PLU to a scale through the Radin database. SaveAsync maps a PluWritableMemory with
 * RadinPluMapper and hands the result to SendAsync. SendAsync stores the memory slot and looks up
 * the workstation id for the scale's IP and port. SendPluAsync then calls sp_Plu_Insert with the
 * product fields. Errors below SaveAsync are logged and rethrown; SaveAsync catches them and
 * records them in the ReturnedSaveFuncInfo it returns instead of throwing.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities;
using Serilog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin.RadinPlu
{
    public class RadinPlu
    {
        public int Memory { set; get; }
        public string Name { set; get; }
        public int Price { set; get; }
        public int ProductId { set; get; }
        public string Barcode { set; get; }
        public RadinUnitPlu Unit { set; get; }
        public decimal Tax { set; get; }

        /// <summary>
        /// Returns an empty result when mapping yields null, which happens only for a null prd. A
        /// non-numeric ProductCode makes int.Parse throw inside the mapper, and that exception is
        /// recorded in res instead of reaching the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionstring, PluWritableMemory prd, string ip, int port, int _memory, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var model = await RadinPluMapper.Instance.MapAsync("", prd);
                if (model == null)
                {
                    return res;
                }
                await model.SendAsync(ip, port, _memory, connectionstring);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        async Task SendAsync(string ip, int port, int _memory, string connectionstring)
        {
            try
            {
                // The mapper leaves Memory unset, so the caller's slot number is stored here
                // before SendPluAsync reads it.
                Memory = _memory;
                // GetIdAsync returns 0 when no workstation row matches, and the PLU is then
                // inserted with scaleId 0.
                int scaleId = await RadinWorkStations.GetIdAsync(ip, port, connectionstring);
                await SendPluAsync(scaleId, connectionstring);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        async Task SendPluAsync(int scaleId, string connectionstring)
        {
            try
            {
                using (var cn = new SqlConnection(connectionstring))
                {
                    using (var cmd = new SqlCommand("sp_Plu_Insert", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@Name", Name);
                        cmd.Parameters.AddWithValue("@Price", Price);
                        cmd.Parameters.AddWithValue("@ProductId", ProductId);
                        // A null barcode is sent as an empty string.
                        cmd.Parameters.AddWithValue("@Barcode", Barcode ?? "");
                        cmd.Parameters.AddWithValue("@Memory", Memory);
                        // Weight PLUs are sent as "W"; every other unit, including Quantity, is
                        // sent as "A".
                        if (Unit == RadinUnitPlu.Weight)
                        {
                            cmd.Parameters.AddWithValue("@Unit", "W");
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@Unit", "A");
                        }
                        cmd.Parameters.AddWithValue("@Tax", Tax);
                        cmd.Parameters.AddWithValue("@scaleId", scaleId);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
