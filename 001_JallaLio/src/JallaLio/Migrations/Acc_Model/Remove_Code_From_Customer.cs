/*
 * EF Core migration for Acc_ModelContext that removes the Code and LongCode columns from
 * Dbo.Acc_Customer and adds a unique index on Dbo.Acc_Tafsil.Code. Down reverses these steps in
 * the opposite order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210517113149_Remove_Code_From_Customer")]
    public partial class Remove_Code_From_Customer : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // The index on Code must be dropped before its column can be dropped.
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

            // Creating this unique index fails if Acc_Tafsil already holds duplicate Code values.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tafsil_Code",
                table: "Acc_Tafsil",
                column: "Code",
                schema: "Dbo",
                unique: true);
        }

        /// <summary>
        /// Restores the schema only; values dropped by Up are not recovered.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Runs first so that Down undoes Up's last step first.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tafsil_Code",
                table: "Acc_Tafsil",
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "Code",
                table: "Acc_Customer",
                schema: "Dbo",
                type: "nvarchar(450)",
                nullable: true);

            // Existing rows get LongCode 0 because the column is non-nullable.
            migrationBuilder.AddColumn<long>(
                name: "LongCode",
                table: "Acc_Customer",
                schema: "Dbo",
                type: "bigint",
                maxLength: 100,
                nullable: false,
                defaultValue: 0L);

            // Added after Code exists again; unlike the Tafsil index, this one is non-unique.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_Code",
                table: "Acc_Customer",
                column: "Code",
                schema: "Dbo");
        }
    }
}
