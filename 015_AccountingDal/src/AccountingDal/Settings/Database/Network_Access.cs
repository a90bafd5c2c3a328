/*
 * Checks that a connection string works by opening and immediately closing a connection. A failure
 * is logged and added to the returned info; on success the info is returned exactly as created.
 */
using System;
using System.CodeDom;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Threading.Tasks;
using Serilog;
using static PacketParser.Extensions;
using Exception = System.Exception;

namespace AccountingDal.Settings.Database
{
    public class Network_Access
    {



        public static async Task<ReturnedSaveFuncInfo> CreateUsersNewAsync(string connectionString)
        {
            var ret=new ReturnedSaveFuncInfo();
            try
            {
                var cn = new SqlConnection(connectionString);
                cn.Open();
                cn.Close();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }

            return ret;
        }

    }
}
