/*
 * Schema migration that adds a required Slug column of at most 500 characters to the product
 * attribute value table in the Dbo schema, then indexes it. Down undoes both steps in the reverse
 * order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250203132231_Add_Slug_to_ProductAttributeValue")]
    public partial class Add_Slug_to_ProductAttributeValue : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive the given default value, so the non-nullable column can be
            // added to a table that already holds data.
            migrationBuilder.AddColumn<string>(
                name: "Slug",
                table: "Acc_ProductAttributeValue",
                maxLength: 500,
                schema: "Dbo",
                nullable: false,
                defaultValue: "");

            // Unique index on Slug, limited to the rows that match the filter expression given
            // below.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductAttributeValue_Slug",
                table: "Acc_ProductAttributeValue",
                column: "Slug",
                schema: "Dbo",
                unique: true,
                filter: "Slug IS NULL");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index refers to Slug, so it is dropped before the column.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductAttributeValue_Slug",
                table: "Acc_ProductAttributeValue",
                schema: "Dbo");

            // Dropping the column discards every stored slug value.
            migrationBuilder.DropColumn(
                name: "Slug",
                table: "Acc_ProductAttributeValue",
                schema: "Dbo");
        }
    }
}
