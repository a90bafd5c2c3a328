/*
 * Adds a nullable integer SanadNo column to Dbo.Acc_AghsatAshkhas for the Acc_ModelContext
 * database, and Down removes it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240811132927_Add_SanadNo_to_AghsatM")]
    public partial class Add_SanadNo_to_AghsatM : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, rows already in the table get no value and need no
            // default.
            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column also discards every SanadNo value stored since Up ran.
            migrationBuilder.DropColumn(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }
    }
}
