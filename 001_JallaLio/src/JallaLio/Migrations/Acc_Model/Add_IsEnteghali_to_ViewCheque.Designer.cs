using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20220608044941_Add_IsEnteghali_to_ViewCheque")]
    public partial class Add_IsEnteghali_to_ViewCheque : Migration
    {
    }
}
