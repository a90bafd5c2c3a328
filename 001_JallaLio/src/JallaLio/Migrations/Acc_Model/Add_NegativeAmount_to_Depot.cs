#nullable disable

namespace JallaLio.Migrations.Acc_Model {
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20241028105618_Add_NegativeAmount_to_Depot")]
    public partial class Add_NegativeAmount_to_Depot : Microsoft.EntityFrameworkCore.Migrations.Migration {
    }
}
