/*
 * EF Core migration that adds a required decimal PenaltyRelief column to the Dbo.Acc_AghsatAshkhas
 * table in Up and removes it in Down, so the two methods must name the same schema, table and
 * column.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251211090631_Add_PenaltyRelief_to_AghsatM")]
    public partial class Add_PenaltyRelief_to_AghsatM : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, existing rows are filled with the default 0;
            // decimal(18, 3) keeps three decimal places and up to fifteen integer digits.
            migrationBuilder.AddColumn<decimal>(
                name: "PenaltyRelief",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "PenaltyRelief",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }
    }
}
