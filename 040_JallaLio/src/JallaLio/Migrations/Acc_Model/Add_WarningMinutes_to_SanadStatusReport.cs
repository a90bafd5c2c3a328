/*
 * Entity Framework Core migration that adds two non-nullable integer columns, ErrorMinutes and
 * WarningMinutes, to the Dbo.Acc_SanadStatusReport table, and removes them again on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221127054611_Add_WarningMinutes_to_SanadStatusReport")]
    public partial class Add_WarningMinutes_to_SanadStatusReport : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 lets a NOT NULL column be added to a table that already has rows,
            // because each existing row gets 0 instead of having no value.
            migrationBuilder.AddColumn<int>(
                name: "ErrorMinutes",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "WarningMinutes",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the same two columns that Up adds, so any values stored in them are lost
            // on rollback.
            migrationBuilder.DropColumn(
                name: "ErrorMinutes",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");

            migrationBuilder.DropColumn(
                name: "WarningMinutes",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");
        }
    }
}
