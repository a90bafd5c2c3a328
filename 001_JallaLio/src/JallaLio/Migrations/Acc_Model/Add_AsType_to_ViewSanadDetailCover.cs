/*
 * Schema migration for the accounting model context that moves the clustered index of
 * Dbo.Acc_ViewSanadDetailCover from the AsGuid and AsType pair to AsGuid and a new AsTypeDocument
 * column. Up and Down run as mirror-image step sequences, and Down brings back the earlier index
 * after removing the column.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221210061733_Add_AsType_to_ViewSanadDetailCover")]
    public partial class Add_AsType_to_ViewSanadDetailCover : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // The old clustered index has to go first, because SQL Server allows only one
            // clustered index per table.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsType",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            // Existing rows get 0, so the column can be non-null without a separate backfill.
            migrationBuilder.AddColumn<short>(
                name: "AsTypeDocument",
                table: "Acc_ViewSanadDetailCover",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsTypeDocument",
                table: "Acc_ViewSanadDetailCover",
                columns: new[] { "AsGuid", "AsTypeDocument" },
                schema: "Dbo")
                .Annotation("SqlServer:Clustered", true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This runs in the reverse order of Up: the index depends on AsTypeDocument, so it is
            // dropped before the column.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsTypeDocument",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AsTypeDocument",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsType",
                table: "Acc_ViewSanadDetailCover",
                columns: new[] { "AsGuid", "AsType" },
                schema: "Dbo")
                .Annotation("SqlServer:Clustered", true);
        }
    }
}
