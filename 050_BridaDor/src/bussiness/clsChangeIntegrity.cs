/*
 * Holds a static UpdateDatabase method that takes an IChangeIntegrity item and a caller-supplied
 * SqlTransaction; its body has no statements.
 */
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Data.SqlClient;
using WebHesabDAL;
using Log = Serilog.Log;

namespace BridaDor.bussiness
{
    public class clsChangeIntegrity
    {
        public static void UpdateDatabase(IChangeIntegrity item, SqlTransaction tr)
        {
        }


    }
}
