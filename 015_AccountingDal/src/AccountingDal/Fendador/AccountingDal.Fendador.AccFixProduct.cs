/*
 * Repairs product data for one database context by running two independent fixes at the same time
 * and merging their outcomes. FixAsync starts AutoEnableProductsWithMojoodiAsync and
 * FixProducts_Anbar_RelationAsync together. Each of those opens its own SqlConnection from the
 * context's connection string and runs one command. Each also catches its own exceptions into the
 * ReturnedSaveFuncInfo it returns, so neither fix makes the other fail. No order between the two
 * commands is enforced.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Performance;

namespace AccountingDal.Fendador
{
    public class AccFixProduct
    {
        public static async Task<ReturnedSaveFuncInfo> FixAsync(string contextGuid) 
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Both tasks run concurrently. ret keeps the argument order, so ret[0] is the
                // auto-enable result and ret[1] is the relation fix, whichever finishes first.
                var ret = await Task.WhenAll(
                    AutoEnableProductsWithMojoodiAsync(contextGuid),
                    FixProducts_Anbar_RelationAsync(contextGuid)
                    );
                res.AddReturnedValue(ret[0], ReturnedState.None, nameof(FixAsync));
                res.AddReturnedValue(ret[1], ReturnedState.None, nameof(FixAsync));

            }
            catch (Exception ex) 
            {
                Log.Error(ex,"");
                res.AddReturnedValue(ex, "", nameof(FixAsync));
            }

            return res;
        }
        public static async Task<ReturnedSaveFuncInfo> AutoEnableProductsWithMojoodiAsync(string contextGuid)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                using var cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid));
                // Sets Status to 'True' on every product that is not already 'True' and has at
                // least one Acc_PrdAnbarRelation row with a nonzero Amount. Negative amounts count
                // too: a product with amounts 0 and -3 is enabled, while one whose rows are all
                // zero is left as it is.
                var cmd = new SqlCommand($@" update Acc_Product  set Status='True'
 Where Guid in 
 (
  Select Acc_Product.Guid
   from Acc_Product inner join Acc_PrdAnbarRelation on Acc_Product.Guid=Acc_PrdAnbarRelation.PrdGuid
   where Acc_PrdAnbarRelation.Amount<>0 and Acc_Product.Status<>'True'
)", cn);

                cmd.CommandType = CommandType.Text;
                await cn.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", nameof(AutoEnableProductsWithMojoodiAsync));

            }

            return res;
        }
        public static async Task<ReturnedSaveFuncInfo> FixProducts_Anbar_RelationAsync(string contextGuid)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                using var cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid));
                var cmd = new SqlCommand("[sp_Products_Anbar_Relation_fix]", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                await cn.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", nameof(FixProducts_Anbar_RelationAsync));
            }

            return res;
        }
    }
}
