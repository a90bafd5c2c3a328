/*
 * Entity Framework Core migration that removes the UserAccId column from the Dbo.Acc_Order table
 * when applied and re-adds it when rolled back.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;


namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240214053147_Remove_UserAccId_From_Order")]
    public partial class Remove_UserAccId_From_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so a later rollback cannot bring
            // them back.
            migrationBuilder.DropColumn(
                name: "UserAccId",
                table: "Acc_Order",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so on rollback every existing row gets the default value
            // 0 instead of its former value.
            migrationBuilder.AddColumn<short>(
                name: "UserAccId",
                table: "Acc_Order",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }
    }
}
