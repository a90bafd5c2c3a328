/*
 * Adds a nullable text column SellerFactorNo to the Dbo.Acc_Order table when the migration is
 * applied, and drops it again when it is rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210426064201_Add_SellerFactorNo_To_Order")]
    public partial class Add_SellerFactorNo_To_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Acc_Order get null and need no default value.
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
