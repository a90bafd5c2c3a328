/*
 * An EF Core migration that swaps the clustered index on Dbo.Acc_ViewSanadDetailCover from
 * (AsGuid, AsType) to (AsGuid, AsTypeDocument), adding AsTypeDocument as a non-null short column;
 * Down reverses each step in the opposite order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221210061733_Add_AsType_to_ViewSanadDetailCover")]
    public partial class Add_AsType_to_ViewSanadDetailCover : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old clustered index goes first, because SQL Server allows only one clustered
            // index per table.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsType",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            // Existing rows receive 0, since a non-null column added to a populated table needs a
            // default.
            migrationBuilder.AddColumn<short>(
                name: "AsTypeDocument",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // The index is not unique, so repeated (AsGuid, AsTypeDocument) pairs remain allowed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsTypeDocument",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo",
                columns: new[] { "AsGuid", "AsTypeDocument" },
                unique: false)
                .Annotation("SqlServer:Clustered", true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index must be dropped before its AsTypeDocument column can be removed.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsTypeDocument",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            // Stored AsTypeDocument values are lost here, and reapplying Up resets them to 0.
            migrationBuilder.DropColumn(
                name: "AsTypeDocument",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            // This works because Up never removed the AsType column.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsType",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo",
                columns: new[] { "AsGuid", "AsType" },
                unique: false)
                .Annotation("SqlServer:Clustered", true);
        }
    }
}
