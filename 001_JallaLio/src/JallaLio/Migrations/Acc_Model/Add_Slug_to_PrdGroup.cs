/*
 * Adds a required, uniquely indexed Slug column to the product group table and seeds it from each
 * row's Name; Down drops the index, then the column.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220203065357_Add_Slug_to_PrdGroup")]
    public partial class Add_Slug_to_PrdGroup : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The empty default lets existing rows meet NOT NULL until the update below fills
            // them.
            migrationBuilder.AddColumn<string>(
                name: "Slug",
                table: "Acc_ProductGroup",
                schema: "Dbo",
                nullable: false,
                defaultValue: "");

            // Runs before the index is built, so rows stop sharing the empty value; Name values
            // must already be distinct or the unique index fails.
            migrationBuilder.Sql("update Acc_ProductGroup set Slug=Name");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductGroup_Slug",
                table: "Acc_ProductGroup",
                column: "Slug",
                schema: "Dbo",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index is built on Slug, so it goes before the column.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductGroup_Slug",
                table: "Acc_ProductGroup",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Slug",
                table: "Acc_ProductGroup",
                schema: "Dbo");
        }
    }
}
