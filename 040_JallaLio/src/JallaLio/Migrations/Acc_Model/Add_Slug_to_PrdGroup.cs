/*
 * Adds a required, uniquely indexed Slug column to Acc_ProductGroup in the Dbo schema, fills it
 * from each row's Name, and removes both on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220203065357_Add_Slug_to_PrdGroup")]
    public class Add_Slug_to_PrdGroup : Migration {
        protected override void Up(MigrationBuilder migrationBuilder) {
            migrationBuilder.AddColumn<string>(
                name: "Slug",
                table: "Acc_ProductGroup",
                schema: "Dbo",
                nullable: false,
                defaultValue: "");

            // Copies Name into Slug so the unique index below can be built; if every row kept the
            // empty default, any two rows would collide. Duplicate Name values still make the
            // index creation fail.
            migrationBuilder.Sql("update Acc_ProductGroup set Slug=Name");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductGroup_Slug",
                table: "Acc_ProductGroup",
                column: "Slug",
                schema: "Dbo",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder) {
            // The index is dropped first because it depends on the Slug column.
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
