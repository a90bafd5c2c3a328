using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.Moghayerat57;

/// <summary>
/// One accounting document of data check 57 whose amount differs from the persons' turnover it
/// stands for, as the Moghayerat57 query finds it.
/// </summary>
public class clsMoghayerat57 : MoghayeratDocumentRow
{
    public clsMoghayerat57(SqlDataReader dr) : base(dr)
    {
    }

    public static Task<List<clsMoghayerat57>> GetAllAsync(string contextGuid, CancellationToken token = default)
        => ReadAllAsync(contextGuid, AccountingDal.Properties.Resources.Moghayerat57, dr => new clsMoghayerat57(dr), token);
}
