/*
 * An Entity Framework Core migration that adds a required short ChequeStatus column to the
 * Dbo.Acc_ViewCheckSh table, and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20220607141657_Fix_ViewCheckSh_Status")]
    public partial class Fix_ViewCheckSh_Status : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need the default of 0 to be filled in.
            migrationBuilder.AddColumn<short>(
                name: "ChequeStatus",
                table: "Acc_ViewCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any stored status values.
            migrationBuilder.DropColumn(
                name: "ChequeStatus",
                table: "Acc_ViewCheckSh",
                schema: "Dbo");
        }
    }
}
