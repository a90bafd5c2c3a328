/*
 * EF Core migration for Acc_ModelContext that adds an optional TempDescription text column to
 * Dbo.Acc_TempBarcodePrint and removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
#nullable disable
namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20241120143250_Fix_TempBarcodePrint_2")]
    public partial class Fix_TempBarcodePrint_2 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, existing rows get null here and need no default value; values are
            // capped at 500 characters.
            migrationBuilder.AddColumn<string>(name: "TempDescription", table: "Acc_TempBarcodePrint", schema: "Dbo", maxLength: 500, nullable: true);
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting discards any descriptions already stored in this column.
            migrationBuilder.DropColumn(name: "TempDescription", table: "Acc_TempBarcodePrint", schema: "Dbo");
        }
    }
}
