/*
 * An EF Core migration for Acc_ModelContext that adds a non-nullable short ChequeStatus column to
 * Dbo.Acc_ViewCheckSh and drops it on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220607141657_Fix_ViewCheckSh_Status")]
    public partial class Fix_ViewCheckSh_Status : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills existing rows, which a non-nullable column with no default
            // could not hold.
            migrationBuilder.AddColumn<short>(
                name: "ChequeStatus",
                schema: "Dbo",
                table: "Acc_ViewCheckSh",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards stored status values, and running Up again resets them
            // to 0.
            migrationBuilder.DropColumn(
                name: "ChequeStatus",
                schema: "Dbo",
                table: "Acc_ViewCheckSh");
        }
    }
}
