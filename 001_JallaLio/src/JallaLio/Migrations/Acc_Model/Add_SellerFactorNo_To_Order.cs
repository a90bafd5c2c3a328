/*
 * Entity Framework Core migration that adds a nullable SellerFactorNo text column to Dbo.Acc_Order
 * and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210426064201_Add_SellerFactorNo_To_Order")]
    public partial class Add_SellerFactorNo_To_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing order rows need no value.
            migrationBuilder.AddColumn<string>(
                name: "SellerFactorNo",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "SellerFactorNo",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
