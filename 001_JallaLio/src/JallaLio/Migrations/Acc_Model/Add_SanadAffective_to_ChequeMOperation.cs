/*
 * Schema migration that adds a non-nullable boolean IsSanadAffective column to
 * Dbo.Acc_ChequeMOperation and drops it on rollback.
 */
#nullable disable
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
            // A non-nullable column needs a value for existing rows, so every current row gets
            // true.
            migrationBuilder.AddColumn<bool>(
                name: "IsSanadAffective",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: false,
                defaultValue: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards the stored values, so re-applying Up resets every row
            // to true.
            migrationBuilder.DropColumn(
                name: "IsSanadAffective",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");
        }
    }
}
