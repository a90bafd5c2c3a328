/*
 * Adds a required short "Source" column to Dbo.Acc_Sanad as an Entity Framework Core migration for
 * Acc_ModelContext, and drops it again on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220410121717_Add_SanadType_To_Sanad")]
    public partial class Add_SanadType_To_Sanad : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows are filled with 0.
            migrationBuilder.AddColumn<short>(
                name: "Source",
                table: "Acc_Sanad",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up, and any values stored in Source are lost.
            migrationBuilder.DropColumn(
                name: "Source",
                table: "Acc_Sanad",
                schema: "Dbo");
        }
    }
}
