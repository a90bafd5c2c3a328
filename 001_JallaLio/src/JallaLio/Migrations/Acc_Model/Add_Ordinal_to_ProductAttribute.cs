/*
 * An Entity Framework Core migration that renames a coupon-detail column and adds two non-null
 * columns in the Dbo schema, with Down undoing each change.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230918084604_Add_Ordinal_to_ProductAttribute")]
    public partial class Add_Ordinal_to_ProductAttribute : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn("GiftQuantity", "Acc_CouponDiscountDetail", "MinQuantityInOrder", "Dbo");

            // The server-side default of 1 fills existing rows, so a non-null column can be added
            // to a table that already has data.
            migrationBuilder.AddColumn<short>("Ordinal", "Acc_ProductAttribute", schema: "Dbo", nullable: false, defaultValueSql: "((1))");

            // Existing rows get 0 from this literal default instead of server SQL.
            migrationBuilder.AddColumn<decimal>("MinOrderAghlam", "Acc_CouponDiscountDetail", "decimal(18, 3)", schema: "Dbo", nullable: false, defaultValue: 0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn("Ordinal", "Acc_ProductAttribute", "Dbo");

            migrationBuilder.DropColumn("MinOrderAghlam", "Acc_CouponDiscountDetail", "Dbo");


            // Undoes the rename from Up, putting the old column name back.
            migrationBuilder.RenameColumn("MinQuantityInOrder", "Acc_CouponDiscountDetail", "GiftQuantity", "Dbo");
        }
    }
}
