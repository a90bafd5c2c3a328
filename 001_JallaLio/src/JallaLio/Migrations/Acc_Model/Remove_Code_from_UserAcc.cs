/*
 * Migrates the Acc_UserAcc table in the Dbo schema. Up drops the unique index on Name, then the
 * Code column, then alters Name with no explicit store type. Down reverses these steps in the
 * opposite order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220112062409_Remove_Code_from_UserAcc")]
    public partial class Remove_Code_from_UserAcc : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The index has to go before Name is altered, because SQL Server cannot index an
            // nvarchar(max) key column.
            migrationBuilder.DropIndex(
                name: "IX_Acc_UserAcc_Name",
                table: "Acc_UserAcc",
                schema: "Dbo");

            // Values in Code are discarded here, and Down does not restore them.
            migrationBuilder.DropColumn(
                name: "Code",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Acc_UserAcc",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(450)",
                oldNullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Name is narrowed back to nvarchar(450) before the index is recreated, so it can
            // serve as an index key again.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Acc_UserAcc",
                type: "nvarchar(450)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);

            // The column comes back nullable because existing rows have no Code to fill it.
            migrationBuilder.AddColumn<string>(
                name: "Code",
                table: "Acc_UserAcc",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            // The filter exempts null names from the uniqueness check, so several rows may have no
            // Name.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_UserAcc_Name",
                table: "Acc_UserAcc",
                column: "Name",
                schema: "Dbo",
                unique: true,
                filter: "[Name] IS NOT NULL");
        }
    }
}
