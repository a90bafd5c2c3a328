/*
 * EF Core migration for Acc_ModelContext that adds a required decimal WagePrice column to
 * Dbo.Acc_PardakhtBank on Up and removes it on Down.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230114120936_Add_WagePrice_to_PardakhtBank")]
    public partial class Add_WagePrice_to_PardakhtBank : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0 because the column is non-nullable. decimal(18, 3) keeps 15
            // integer and 3 fractional digits, so 123.4567 is stored as 123.457.
            migrationBuilder.AddColumn<decimal>(
                name: "WagePrice",
                table: "Acc_PardakhtBank",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored WagePrice value.
            migrationBuilder.DropColumn(
                name: "WagePrice",
                table: "Acc_PardakhtBank",
                schema: "Dbo");
        }
    }
}
