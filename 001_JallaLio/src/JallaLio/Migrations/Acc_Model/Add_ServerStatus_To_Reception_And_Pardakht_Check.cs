/*
 * Adds a required short ServerStatus column, defaulting to 0, to the Acc_ReceptionCheck and
 * Acc_PardakhtCheckSh tables in the Dbo schema; Down drops both so the migration can be reverted.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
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
            // Omitting nullable leaves it at false, so this column is as required as the one
            // below, and existing rows get 0.
            migrationBuilder.AddColumn<short>(
                defaultValue: (short)0,
                name: "ServerStatus",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any ServerStatus values stored since Up ran.
            migrationBuilder.DropColumn(name: "ServerStatus", table: "Acc_ReceptionCheck", schema: "Dbo");
            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");
        }
    }
}
