/*
 * Entity Framework Core migration that renames two indexes on vSanadDetailCover by dropping the
 * "FK_" segment from their names. Up applies the new names and Down restores the old ones, so each
 * call in one method must mirror a call in the other. No columns or index definitions change.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221208115622_Fix_ViewSanadDetailCover")]
    public partial class Fix_ViewSanadDetailCover : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old name must match the index as it exists after the previous migration, or this
            // rename has nothing to act on.
            migrationBuilder.RenameIndex(
                name: "IX_vSanadDetailCover_FK_SanadDetailCover_Kol",
                table: "vSanadDetailCover",
                newName: "IX_vSanadDetailCover_SanadDetailCover_Kol");

            migrationBuilder.RenameIndex(
                name: "IX_vSanadDetailCover_FK_SanadDetailCover_Moin",
                table: "vSanadDetailCover",
                newName: "IX_vSanadDetailCover_SanadDetailCover_Moin");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each Down call swaps name and newName from the matching Up call, so a rollback
            // brings back the FK_ names.
            migrationBuilder.RenameIndex(
                name: "IX_vSanadDetailCover_SanadDetailCover_Kol",
                table: "vSanadDetailCover",
                newName: "IX_vSanadDetailCover_FK_SanadDetailCover_Kol");

            migrationBuilder.RenameIndex(
                name: "IX_vSanadDetailCover_SanadDetailCover_Moin",
                table: "vSanadDetailCover",
                newName: "IX_vSanadDetailCover_FK_SanadDetailCover_Moin");
        }
    }
}
