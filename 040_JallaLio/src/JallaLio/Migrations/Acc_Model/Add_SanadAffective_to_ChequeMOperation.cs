/*
 * Entity Framework Core migration that adds a required boolean column, IsSanadAffective, to
 * Dbo.Acc_ChequeMOperation in Up and removes it in Down.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220829135025_Add_SanadAffective_to_ChequeMOperation")]
    public partial class Add_SanadAffective_to_ChequeMOperation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, rows that already exist receive the default, so
            // each of them reads true after migrating.
            migrationBuilder.AddColumn<bool>(
                name: "IsSanadAffective",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: false,
                defaultValue: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any stored values, and running Up again resets every
            // row to true.
            migrationBuilder.DropColumn(
                name: "IsSanadAffective",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");
        }
    }
}
