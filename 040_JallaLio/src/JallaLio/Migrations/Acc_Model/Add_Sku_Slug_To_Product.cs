/*
 * Changes the database schema for Acc_ModelContext in two parts: it links each Acc_Tolid row to
 * Acc_Moein and Acc_Tafsil rows through four new Guid columns, and it gives Acc_Product two
 * optional text columns, Sku and Slug, that must be unique when set. Up adds the columns first,
 * then the indexes, then the foreign keys, because each step names columns made before it. Down
 * removes the same objects in the opposite order, constraints first and columns last. Every object
 * is created in the Dbo schema.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <summary>
    ///     اضافه کردن اسلاگ کالا و شماره ازیابی حسابداری
    /// </summary>
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20211106063857_Add_Sku_Slug_To_Product")]
    public partial class Add_Sku_Slug_To_Product : Migration
    {
        /// <summary>
        /// EF Core runs this when the database moves forward to this migration, and it runs the
        /// steps in the order written.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            #region Tafsil Moein Miavadi
            
            // This column is not nullable, so rows already in Acc_Tolid receive Guid.Empty. The
            // foreign key added further down checks those values against Acc_Moein.Guid, so it can
            // only be created if such a row exists or Acc_Tolid is empty. MavadMoeinGuid below
            // follows the same rule.
            migrationBuilder.AddColumn<Guid>(
                "MahsolMoeinGuid",
                "Acc_Tolid",
                schema: "Dbo",
                nullable: false,
                defaultValue: Guid.Empty);
            
            // This column is nullable, so existing rows get null here. A null value is not checked
            // against Acc_Tafsil by the foreign key. MavadTafsilGuid below works the same way.
            migrationBuilder.AddColumn<Guid>(
                "MahsolTafsilGuid",
                "Acc_Tolid",
                schema: "Dbo",
                nullable: true);
            
            migrationBuilder.AddColumn<Guid>(
                "MavadMoeinGuid",
                "Acc_Tolid",
                schema: "Dbo",
                nullable: false,
                defaultValue: Guid.Empty);
            
            migrationBuilder.AddColumn<Guid>(
                "MavadTafsilGuid",
                "Acc_Tolid",
                schema: "Dbo",
                nullable: true);
            
            #endregion

            #region Sku Slug

            // Both product columns are nullable and limited to 100 characters, so existing
            // products start without a Sku or Slug.
            migrationBuilder.AddColumn<string>(
                name: "Sku",
                table: "Acc_Product",
                schema: "Dbo",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Slug",
                table: "Acc_Product",
                schema: "Dbo",
                maxLength: 100,
                nullable: true);

            #endregion

            #region Index

            // These four indexes on the foreign key columns are not unique. Many Tolid rows may
            // point at the same Moein or Tafsil row, and lookups by those columns use an index.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_MahsolMoeinGuid",
                table: "Acc_Tolid",
                column: "MahsolMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_MahsolTafsilGuid",
                table: "Acc_Tolid",
                column: "MahsolTafsilGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_MavadMoeinGuid",
                table: "Acc_Tolid",
                column: "MavadMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_MavadTafsilGuid",
                table: "Acc_Tolid",
                column: "MavadTafsilGuid",
                schema: "Dbo");

            // The index is unique only among non-null values. The filter leaves rows with a null
            // Sku out of the index, so any number of products can have no Sku. If two products
            // both get the Sku "A1", the second insert or update fails. The Slug index below
            // follows the same rule.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_Sku",
                table: "Acc_Product",
                column: "Sku",
                schema: "Dbo",
                unique: true,
                filter: "[Sku] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_Slug",
                table: "Acc_Product",
                column: "Slug",
                schema: "Dbo",
                unique: true,
                filter: "[Slug] IS NOT NULL");
            
            #endregion

            #region Tafsil Moein

            // No delete behaviour is passed, so EF Core uses NoAction. Deleting an Acc_Moein or
            // Acc_Tafsil row that an Acc_Tolid row still references fails instead of cascading.
            // This holds for all four keys.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Acc_Moein_MahsolMoeinGuid",
                table: "Acc_Tolid",
                column: "MahsolMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            // This key is on a nullable column, so a Tolid row may have no Tafsil. The constraint
            // is only enforced when a value is present.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Acc_Tafsil_MahsolTafsilGuid",
                table: "Acc_Tolid",
                column: "MahsolTafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Acc_Moein_MavadMoeinGuid",
                table: "Acc_Tolid",
                column: "MavadMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Acc_Tafsil_MavadTafsilGuid",
                table: "Acc_Tolid",
                column: "MavadTafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            #endregion
        }

        /// <summary>
        /// This reverses Up when the database is rolled back past this migration. The six dropped
        /// columns take their data with them, so the Moein/Tafsil links and the product Sku and
        /// Slug values are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first and indexes next, because the database rejects
            // dropping a column that a constraint or index still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Acc_Moein_MahsolMoeinGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Acc_Tafsil_MahsolTafsilGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Acc_Moein_MavadMoeinGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Acc_Tafsil_MavadTafsilGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_MahsolMoeinGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_MahsolTafsilGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_MavadMoeinGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_MavadTafsilGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_Sku",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_Slug",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MahsolMoeinGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MahsolTafsilGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MavadMoeinGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MavadTafsilGuid",
                table: "Acc_Tolid",
                schema: "Dbo");

            // Sku and Slug are dropped only after their unique indexes are removed above, for the
            // same reason.
            migrationBuilder.DropColumn(
                name: "Sku",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Slug",
                table: "Acc_Product",
                schema: "Dbo");
        }
    }
}
