namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Migrations;
    
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(global::JallaLio.Model.Acc_ModelContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20250506104259_Add_SomeFields_to_Coupon")]
    public partial class Add_SomeFields_to_Coupon : Migration
    {
    }
}
