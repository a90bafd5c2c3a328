/*
 * An Entity Framework Core migration for Acc_ModelContext that makes the Name and Slug columns of
 * the Dbo.Acc_Tax table unique. Up adds a unique index on each column, and Down removes both
 * indexes again. The migration ID in the attribute fixes where this step falls among the context's
 * migrations.
 */
namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    using global::JallaLio.Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration(@"20240404140039_Add_UniqueIndex_on_TaxClass")]
    public partial class Add_UniqueIndex_on_TaxClass : Migration
    {
        /// <inheritdoc/>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Creating this index fails if existing rows already share a Name, so those duplicates
            // must be resolved before the migration is applied.
            migrationBuilder.CreateIndex(
                name: @"IX_Acc_Tax_Name",
                table: @"Acc_Tax",
                column: @"Name",
                schema: @"Dbo",
                unique: true);

            // This index is separate from the Name index, so each column must be unique on its own
            // rather than only as a pair.
            migrationBuilder.CreateIndex(
                name: @"IX_Acc_Tax_Slug",
                table: @"Acc_Tax",
                column: @"Slug",
                schema: @"Dbo",
                unique: true);
        }

        /// <inheritdoc/>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down finds each index by the same name Up gave it, and it leaves the table's rows
            // unchanged.
            migrationBuilder.DropIndex(
                name: @"IX_Acc_Tax_Name",
                table: @"Acc_Tax",
                schema: @"Dbo");

            // Once this index is dropped, the table accepts duplicate Slug values again.
            migrationBuilder.DropIndex(
                name: @"IX_Acc_Tax_Slug",
                table: @"Acc_Tax",
                schema: @"Dbo");
        }
    }
}
