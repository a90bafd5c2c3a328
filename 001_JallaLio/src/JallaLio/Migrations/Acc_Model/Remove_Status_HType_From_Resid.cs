/*
 * Drops the HType and Status columns from the Dbo.Acc_Resid table when applied and adds them back
 * when rolled back; the Migration attribute's identifier orders it among the other migrations of
 * Acc_ModelContext.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210810115250_Remove_Status_HType_From_Resid")]
    public partial class Remove_Status_HType_From_Resid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "HType",
                table: "Acc_Resid",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Status",
                table: "Acc_Resid",
                schema: "Dbo");
        }

        /// <summary>
        /// Reverting restores only the column shapes, so values removed by Up are not brought back.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Because the columns are non-nullable, existing rows get the default: 0 here and
            // false for Status.
            migrationBuilder.AddColumn<short>(
                name: "HType",
                table: "Acc_Resid",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<bool>(
                name: "Status",
                table: "Acc_Resid",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }
    }
}
