/*
 * Adds a required decimal column SumAghsat to table Dbo.Acc_Tafsil when the migration is applied,
 * and drops it again when the migration is rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220419051132_Add_SumAghsat_to_Tafsil")]
    public partial class Add_SumAghsat_to_Tafsil : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows are filled with 0. The decimal(18, 3)
            // type allows 15 digits before the point and 3 after, for example 123456789012345.678.
            migrationBuilder.AddColumn<decimal>(
                name: "SumAghsat",
                schema: "Dbo",
                table: "Acc_Tafsil",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values. Applying Up again recreates it with
            // zeros.
            migrationBuilder.DropColumn(
                name: "SumAghsat",
                schema: "Dbo",
                table: "Acc_Tafsil");
        }
    }
}
