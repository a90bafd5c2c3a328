/*
 * EF Core migration that drops the PenaltyPrice column from the Acc_AghsatAshkhas table in the Dbo
 * schema, and on rollback adds it back as a non-nullable decimal(18, 3).
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    using Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240822131042_Remove_ExtraFields_from_AghsatM")]
    public partial class Remove_ExtraFields_from_AghsatM : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored penalty value, and Down cannot recover
            // them.
            migrationBuilder.DropColumn(
                name: "PenaltyPrice",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, existing rows receive the default of 0 when it
            // is restored.
            migrationBuilder.AddColumn<decimal>(
                name: "PenaltyPrice",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }
    }
}
