/*
 * Writes one Radin_Label_Printer_Plu record for a label printer into SQL Server. SaveAsync
 * converts a PluWritableMemory through the Plu mapper. SendAsync then stores the memory slot on
 * the instance and looks up the scale id by IP and port. Finally SendPluAsync inserts the row with
 * that id through a stored procedure. Errors on this path end up in the returned
 * ReturnedSaveFuncInfo instead of reaching the caller as exceptions.
 */
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using ScaleDal.Radin_Label_Printer.Order_Radin_Label_Printer;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin_Label_Printer.Radin_Label_Printer_Plu
{
    public class Radin_Label_Printer_Plu
    {
        public int Memory { get; set; }
        public string Name { get; set; }
        public int Price { get; set; }
        public int ProductId { get; set; }
        public string? Barcode { get; set; }
        /// <summary>
        /// Defaults to Weight, but the mapper assigns it on every instance it builds.
        /// </summary>
        public Radin_Label_Printer_UnitPlu Unit { get; set; } = Radin_Label_Printer_UnitPlu.Weight;
        public decimal Tax { get; set; }
        public List<Radin_Label_Printer_OrderDetail>? DetailList { get; set; }


        /// <summary>
        /// A null mapping result returns the fresh result object with nothing recorded, just as a
        /// success does. Any exception is added to res rather than rethrown, so callers must
        /// inspect the returned object.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> SaveAsync(string connectionstring, PluWritableMemory prd, string ip, int port,int _memory,CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                Radin_Label_Printer_Plu radinPlu = await Radin_Label_Printer_Plu_Mapper.Instance.MapAsync("", prd, null, "", default);
                if (radinPlu == null)
                {
                    return res;
                }
               await radinPlu.SendAsync(ip, port, _memory,connectionstring);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }
        private async Task SendAsync(string ip, int port, int _memory, string connectionstring)
        {
            try
            {
                // Set from the caller's slot argument because the mapper does not fill Memory; it
                // must be assigned before SendPluAsync reads it.
                Memory = _memory;
                // GetIdAsync returns 0 when no scale row matches ip and port, and that 0 is then
                // sent as @scaleId.
                int scaleId = await Radin_Label_Printer_WorkStations.GetIdAsync(ip, port, connectionstring);
                await SendPluAsync(scaleId, connectionstring);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        private async Task SendPluAsync(int scaleId, string connectionstring)
        {
            try
            {
                using SqlConnection cn = new SqlConnection(connectionstring);
                using SqlCommand cmd = new SqlCommand("[sp_Plu_Label_Printer_Insert]", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Name", Name);
                cmd.Parameters.AddWithValue("@Price", Price);
                cmd.Parameters.AddWithValue("@ProductId", ProductId);
                // A null barcode is sent as an empty string.
                cmd.Parameters.AddWithValue("@Barcode", Barcode ?? "");

                cmd.Parameters.AddWithValue("@Memory", Memory);
                // The enum is sent as its numeric value narrowed to byte.
                cmd.Parameters.AddWithValue("@Unit", (byte)Unit);
                cmd.Parameters.AddWithValue("@Tax", Tax);
                cmd.Parameters.AddWithValue("@scaleId", scaleId);

                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
