namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20221108110325_Add_Some_MetaData")]
    public partial class Add_Some_MetaData : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
