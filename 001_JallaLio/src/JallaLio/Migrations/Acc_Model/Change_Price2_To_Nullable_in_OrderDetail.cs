/*
 * Migration that lets Price2 in Dbo.Acc_OrderDetail hold nulls while keeping its decimal(18, 3)
 * type, and reverts that on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    /// <summary>
    /// Binds the migration to Acc_ModelContext; the timestamp prefix of the id orders it among that
    /// context's migrations.
    /// </summary>
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211212081152_Change_Price2_To_Nullable_in_OrderDetail")]
    public class Change_Price2_To_Nullable_in_OrderDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes, since type and precision match the old column.
            migrationBuilder.AlterColumn<decimal>(
                name: "Price2",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Omitting nullable means false, so Price2 becomes non-null again; rows holding null
            // Price2 block this.
            migrationBuilder.AlterColumn<decimal>(
                name: "Price2",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                schema: "Dbo",
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                oldNullable: true);
        }
    }
}
