/*
 * Reverts the migration by dropping the Acc_CallingLogDetail table and the Uuid column of
 * Acc_CallingLog, both in the Dbo schema.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_CallingLigDetail : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Acc_CallingLogDetail",
                schema: "Dbo");

            // Any Uuid values stored in Acc_CallingLog are lost with the column.
            migrationBuilder.DropColumn(
                name: "Uuid",
                table: "Acc_CallingLog",
                schema: "Dbo");
        }
    }
}
