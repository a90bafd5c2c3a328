/*
 * Entity Framework Core migration that adds two non-nullable integer columns, ErrorMinutes and
 * WarningMinutes, to the Dbo.Acc_SanadStatusReport table, and drops both when rolled back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221127054611_Add_WarningMinutes_to_SanadStatusReport")]
    public partial class Add_WarningMinutes_to_SanadStatusReport : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The positional arguments set schema Dbo, nullable false and default 0, the same as
            // the named call below, so existing rows get 0.
            migrationBuilder.AddColumn<int>("ErrorMinutes", "Acc_SanadStatusReport", null, null, null, false, "Dbo", false, 0, null, null, null, null);

            migrationBuilder.AddColumn<int>(
                name: "WarningMinutes",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drops the same two columns that Up adds, restoring the earlier table shape.
            migrationBuilder.DropColumn("ErrorMinutes", "Acc_SanadStatusReport", "Dbo");

            migrationBuilder.DropColumn(
                name: "WarningMinutes",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");
        }
    }
}
