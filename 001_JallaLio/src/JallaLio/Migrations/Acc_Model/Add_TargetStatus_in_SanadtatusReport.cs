/*
 * Adds two required integer columns, InactivityDays and TargetStatusId, to the
 * Dbo.Acc_SanadStatusReport table, and removes them again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250915071343_Add_TargetStatus_in_SanadtatusReport")]
    public partial class Add_TargetStatus_in_SanadtatusReport : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0 here, because the column is not nullable and each row needs
            // a value.
            migrationBuilder.AddColumn<int>(
                name: "InactivityDays",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: false,
                defaultValue: 0);

            // TargetStatusId also starts at 0 for existing rows. No foreign key is created, so 0
            // need not match any status row.
            migrationBuilder.AddColumn<int>(
                name: "TargetStatusId",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: false,
                defaultValue: 0);
        }


        /// <summary>
        /// Dropping both columns reverses Up and discards any values stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "InactivityDays",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");

            migrationBuilder.DropColumn(
                name: "TargetStatusId",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");
        }


    }
}
