/*
 * Runs the script held in the banksegest resource through RunScript under the name acc_banksegest,
 * with a 30-second timeout. The connection string comes in separately; contextGuid only selects
 * the backup settings passed to RunAsync. The script's result, any exception and the result of
 * closing the connection are all gathered into one ReturnedSaveFuncInfo.
 */
using JallaLio.AssistanceClasses;
using JallaLio;
using BackUpDLL.Assistance;
using PacketParser.Entities;
using PacketParser;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace AccountingDal.Fendador
{
    public class UpdateBankSegest
    {

        public static async Task<ReturnedSaveFuncInfo> UpdateAysnc(string contextGuid, string connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            SqlConnection cn = new SqlConnection(connection);
            try
            {
                await cn.OpenAsync();
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_banksegest",
                                true,
                                ENSource.Automation,
                                AccountingDal.Properties.Resources.banksegest, cn, connection,
                 timeOut: 30));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);

            }
            finally
            {
                // Runs in finally, so the connection is closed and its outcome recorded even when
                // opening it or running the script fails.
                ret.AddReturnedValue(cn?.CloseConnection());
            }


            return ret;

        }

    }
}
