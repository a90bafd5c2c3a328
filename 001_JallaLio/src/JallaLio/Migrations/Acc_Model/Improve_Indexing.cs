/*
 * Reworks the indexes on accounting tables as an Entity Framework Core migration. Up first removes
 * up to fifteen existing indexes with raw SQL, then adds three through the migration builder in
 * the Dbo schema; Down drops those three. Entity Framework runs Up when moving forward past this
 * migration and Down when rolling back over it, and orders migrations by the identifier in the
 * Migration attribute.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20231126054212_Improve_Indexing")]
    public partial class Improve_Indexing : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // IF EXISTS makes each drop do nothing when the index is missing, so Up still runs on
            // databases where some of these indexes were never created. The table names carry no
            // schema, so they resolve against the connection's default schema.
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_Kardex_DepotGuid ON Acc_Kardex");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_Kardex_MoeinGuid ON Acc_Kardex");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_Kardex_TafsilGuid ON Acc_Kardex");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_Kardex_UserGuid ON Acc_Kardex");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_CashierGuid ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_CreditItems ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_CreditTafsilGuid ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_DebitItems ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_DebitTafsilGuid ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_DecimalGuid ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_DepotGuid ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_TafsilGuid2 ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_TafsilGuid3 ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_TafsilGuid4 ON Acc_ViewSanadDetailCover");
            migrationBuilder.Sql("DROP INDEX IF EXISTS IX_Acc_ViewSanadDetailCover_VahedGuid ON Acc_ViewSanadDetailCover");

            // No unique flag is set, so each CreateIndex here builds a non-unique index.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_IndexingType",
                table: "Acc_Product",
                column: "IndexingType",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_Invalidated",
                table: "Acc_Kardex",
                column: "Invalidated",
                schema: "Dbo");

            // Column order matters here. SanadGuid comes first, so this index serves lookups on
            // SanadGuid alone or on both columns, but not on SanadType alone.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_SanadGuid_SanadType",
                table: "Acc_Kardex",
                columns: new[] { "SanadGuid", "SanadType" },
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // These drops match the three CreateIndex calls in Up by name, table and schema, so
            // the names must stay in step with Up.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_IndexingType",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_Invalidated",
                table: "Acc_Kardex",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_SanadGuid_SanadType",
                table: "Acc_Kardex",
                schema: "Dbo");
        }
    }
}
