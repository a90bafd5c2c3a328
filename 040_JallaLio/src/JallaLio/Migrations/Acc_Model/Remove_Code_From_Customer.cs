/*
 * Entity Framework Core migration for Acc_ModelContext that removes the Code and LongCode columns
 * from Dbo.Acc_Customer, along with the index on Code, and adds a unique index on
 * Dbo.Acc_Tafsil.Code; Down undoes these steps in reverse order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20210517113149_Remove_Code_From_Customer")]
    public class Remove_Code_From_Customer : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The index goes first because SQL Server will not drop a column an index still
            // references.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_Code",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Code",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "LongCode",
                table: "Acc_Customer",
                schema: "Dbo");

            // Applying this fails if Acc_Tafsil already holds duplicate Code values.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tafsil_Code",
                table: "Acc_Tafsil",
                column: "Code",
                schema: "Dbo",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tafsil_Code",
                table: "Acc_Tafsil",
                schema: "Dbo");

            // Rows get null here, so rolling back does not recover the dropped Code values.
            migrationBuilder.AddColumn<string>(
                name: "Code",
                table: "Acc_Customer",
                type: "nvarchar(450)",
                schema: "Dbo",
                nullable: true);

            // Non-nullable, so existing rows are filled with the default 0.
            migrationBuilder.AddColumn<long>(
                name: "LongCode",
                table: "Acc_Customer",
                type: "bigint",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            // Recreated only after Code exists again, and non-unique, so the nulls just added do
            // not conflict.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_Code",
                table: "Acc_Customer",
                column: "Code",
                schema: "Dbo");
        }
    }
}
