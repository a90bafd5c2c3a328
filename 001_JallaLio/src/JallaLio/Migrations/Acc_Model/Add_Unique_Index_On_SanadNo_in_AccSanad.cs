/*
 * An Entity Framework Core migration for the accounting context that makes SanadNo unique in
 * Dbo.Acc_Sanad through an index, and drops that index on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20211124061106_Add_Unique_Index_On_SanadNo_in_AccSanad")]
    public partial class Add_Unique_Index_On_SanadNo_in_AccSanad : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Creating the unique index fails if existing rows already share a SanadNo, so
            // duplicates must be resolved first.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Sanad_SanadNo",
                table: "Acc_Sanad",
                column: "SanadNo",
                unique: true,
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name and schema must match those used in Up, or the index will not be found.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Sanad_SanadNo",
                table: "Acc_Sanad",
                schema: "Dbo");
        }
    }
}
