/*
 * Undoes the depot receipt migration by dropping two tables from the Dbo schema, first the receipt
 * detail table and then the receipt table.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_DepotReceipt : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Acc_DepotReceiptDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_DepotReceipt",
                schema: "Dbo");
        }
    }
}
