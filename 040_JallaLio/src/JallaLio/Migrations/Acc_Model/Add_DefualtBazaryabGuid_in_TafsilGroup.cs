/*
 * An Entity Framework Core migration that changes the Dbo schema of the Acc_ModelContext database.
 * Up adds a nullable string column BazaryabDefaultGuidData to Acc_TafsilGroup, and it indexes
 * Acc_CustomerGroup.MoeinDefaultGuid and ties that column by foreign key to Acc_Moein.Guid. Down
 * removes these in reverse order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210928065117_Add_DefualtBazaryabGuid_in_TafsilGroup")]
    public partial class Add_DefualtBazaryabGuid_in_TafsilGroup : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing TafsilGroup rows stay valid with no value.
            migrationBuilder.AddColumn<string>(
                name: "BazaryabDefaultGuidData",
                schema: "Dbo",
                table: "Acc_TafsilGroup",
                nullable: true);

            // The index comes before the foreign key on the same column, so lookups through that
            // key can use it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerGroup_MoeinDefaultGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroup",
                column: "MoeinDefaultGuid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CustomerGroup_Acc_Moein_MoeinDefaultGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroup",
                column: "MoeinDefaultGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the key first reverses Up's order.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CustomerGroup_Acc_Moein_MoeinDefaultGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroup");

            migrationBuilder.DropIndex(
                name: "IX_Acc_CustomerGroup_MoeinDefaultGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroup");

            // Any values stored in this column are lost and do not come back if Up runs again.
            migrationBuilder.DropColumn(
                name: "BazaryabDefaultGuidData",
                schema: "Dbo",
                table: "Acc_TafsilGroup");
        }
    }
}
