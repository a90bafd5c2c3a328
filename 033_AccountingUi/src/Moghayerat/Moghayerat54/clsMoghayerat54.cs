using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.Moghayerat54;

/// <summary>
/// One document of data check 54 (the visitors) that the Moghayerat54 query finds at fault.
/// </summary>
public class clsMoghayerat54 : MoghayeratDocumentRow
{
    public clsMoghayerat54(SqlDataReader dr) : base(dr)
    {
    }

    public static Task<List<clsMoghayerat54>> GetAllAsync(string contextGuid, CancellationToken token = default)
        => ReadAllAsync(contextGuid, AccountingDal.Properties.Resources.Moghayerat54, dr => new clsMoghayerat54(dr), token);
}
