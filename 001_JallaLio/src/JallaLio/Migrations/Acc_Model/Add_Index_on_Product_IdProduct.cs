/*
 * Migration that caps Acc_Product.IdProduct in schema Dbo at 200 characters and then indexes it.
 * Down undoes both steps in reverse order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220919085731_Add_Index_on_Product_IdProduct")]
    public partial class Add_Index_on_Product_IdProduct : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The length is bounded first because SQL Server cannot use an nvarchar(max) column as
            // an index key. Existing values longer than 200 characters would make this alter fail.
            migrationBuilder.AlterColumn<string>(
                name: "IdProduct",
                table: "Acc_Product",
                maxLength: 200,
                schema: "Dbo",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_IdProduct",
                table: "Acc_Product",
                column: "IdProduct",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index is dropped before the column is widened, because an indexed column cannot
            // become nvarchar(max).
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_IdProduct",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.AlterColumn<string>(
                name: "IdProduct",
                table: "Acc_Product",
                type: "nvarchar(max)",
                schema: "Dbo",
                oldClrType: typeof(string),
                oldMaxLength: 200);
        }
    }
}
