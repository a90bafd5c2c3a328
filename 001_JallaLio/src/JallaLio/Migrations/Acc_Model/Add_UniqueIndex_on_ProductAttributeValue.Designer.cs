#pragma warning disable 1591

namespace JallaLio.Migrations.Acc_Model
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(global::JallaLio.Model.Acc_ModelContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20240415055645_Add_UniqueIndex_on_ProductAttributeValue")]
    public partial class Add_UniqueIndex_on_ProductAttributeValue : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
#pragma warning restore 1591
