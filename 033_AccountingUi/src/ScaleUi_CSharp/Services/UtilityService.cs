/*
 * Holds shared settings: the hub host and port, which default to localhost and 5000, and the scale
 * and client counts. It also extracts the database name from a connection string and keeps the
 * AccessLevelKey list encrypted in the registry through regServices.
 */
using System.Data.SqlClient;
using PacketParser;
using PacketParser.Scale;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScaleUi_CSharp.Services;

public class UtilityService(RegistryService regServices)
{
    public string BaseHubIp { get; set; } = "localhost";
    public int BaseHubPort { get; set; } = 5000;

    private string _connectionString = "";

    /// <summary>
    /// Returns the connection string's Initial Catalog, or logs the error and returns null when
    /// SqlConnectionStringBuilder rejects the string.
    /// </summary>
    public string GetDbName(string connectionString)
    {
        try
        {
            SqlConnectionStringBuilder stringBuilder = new SqlConnectionStringBuilder(connectionString);
            return stringBuilder.InitialCatalog;

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            return null;
        }
       
    }

    public short ScaleCount { get; set; }
    public short ClientCount { get; set; }
    public List<FreezeScale> AccessLevelKey
    {
        get
        {
            var ret = new List<FreezeScale>();
            try
            {
                var value = regServices.Read("AccessLevelKey");
                value = regServices.DecryptString(value);
                if (!string.IsNullOrEmpty(value))
                {
                    // Any of these characters separates tokens. The setter writes commas, so a
                    // stored "1,3" reads back as two entries, 1 and 3.
                    List<string> temp = Text.SplitString(value, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    foreach (var item in temp)
                    {
                        ret.Add((FreezeScale)Utilities.ParseToShort(item));
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops parsing and returns the entries added so far, possibly none.
                Log.Error(ex, "");
            }
            return ret;
        }
        set
        {
            regServices.Write("AccessLevelKey", regServices.EncryptData(string.Join(",", value.Select(x => (short)x))));
        }
    }
}
