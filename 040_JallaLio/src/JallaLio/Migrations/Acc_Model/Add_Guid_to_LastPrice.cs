#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20230326102145_Add_Guid_to_LastPrice")]
    public partial class Add_Guid_to_LastPrice : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
