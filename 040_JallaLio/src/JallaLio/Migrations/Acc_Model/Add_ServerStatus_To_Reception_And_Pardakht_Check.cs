/*
 * An Entity Framework Core migration that adds a required short ServerStatus column to the
 * Acc_ReceptionCheck and Acc_PardakhtCheckSh tables in the Dbo schema, and removes both columns
 * again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210718111042_Add_ServerStatus_To_Reception_And_Pardakht_Check")]
    public partial class Add_ServerStatus_To_Reception_And_Pardakht_Check : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows receive the default 0; without a
            // default, adding it to a table that already has rows would fail.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards any status values stored since Up ran, and reapplying Up resets
            // every row to 0.
            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");
        }
    }
}
