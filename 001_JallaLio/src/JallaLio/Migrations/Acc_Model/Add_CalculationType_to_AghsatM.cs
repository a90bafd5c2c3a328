/*
 * Adds a required short column RasGiriType to the Dbo.Acc_AghsatAshkhas table when migrating
 * forward, and drops it when the migration is reverted.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230614085632_Add_CalculationType_to_AghsatM")]
    public partial class Add_CalculationType_to_AghsatM : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows need a value because the column is non-nullable, so each one is filled
            // with 0.
            migrationBuilder.AddColumn<short>(
                name: "RasGiriType",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting discards every RasGiriType value stored since the column was added.
            migrationBuilder.DropColumn(
                name: "RasGiriType",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }
    }
}
