using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace AccountingUi.Moghayerat.Moghayerat48;

/// <summary>
/// One document of data check 48: its number lies outside the numbering range of the status it
/// carries, as the Moghayerat48 query finds it.
/// </summary>
public class clsMoghayerat48 : MoghayeratDocumentRow
{
    public string StatusTitle { get; set; }
    public int Id2From { get; set; }
    public int Id2To { get; set; }

    public clsMoghayerat48(SqlDataReader dr) : base(dr)
    {
        try
        {
            if (dr["StatusTitle"] != DBNull.Value) StatusTitle = dr["StatusTitle"].ToString();
            if (dr["Id2From"] != DBNull.Value) Id2From = (int)dr["Id2From"];
            if (dr["Id2To"] != DBNull.Value) Id2To = (int)dr["Id2To"];
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public static Task<List<clsMoghayerat48>> GetAllAsync(string contextGuid, CancellationToken token = default)
        => ReadAllAsync(contextGuid, AccountingDal.Properties.Resources.Moghayerat48, dr => new clsMoghayerat48(dr), token);
}
