/*
 * Replaces the ReferenceGuid index on Acc_DepotReceiptDetail in the Dbo schema with a unique,
 * filtered one, and Down restores the plain non-unique index.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20240111104925_Add_Unique_Index_in_DepotReceiptDetail")]
    public partial class Add_Unique_Index_in_DepotReceiptDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The new index reuses this name, so the old one is dropped first.
            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceiptDetail_ReferenceGuid",
                table: "Acc_DepotReceiptDetail",
                schema: "Dbo");

            // The filter leaves rows with a null ReferenceGuid out of the index, so any number of
            // them may coexist, while existing duplicate non-null GUIDs make this step fail.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceiptDetail_ReferenceGuid",
                table: "Acc_DepotReceiptDetail",
                column: "ReferenceGuid",
                schema: "Dbo",
                unique: true,
                filter: "ReferenceGuid IS NOT NULL");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceiptDetail_ReferenceGuid",
                table: "Acc_DepotReceiptDetail",
                schema: "Dbo");

            // Recreated without uniqueness or a filter, so duplicate GUIDs are accepted again
            // after rollback.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceiptDetail_ReferenceGuid",
                table: "Acc_DepotReceiptDetail",
                column: "ReferenceGuid",
                schema: "Dbo",
                unique: false);
        }
    }
}
