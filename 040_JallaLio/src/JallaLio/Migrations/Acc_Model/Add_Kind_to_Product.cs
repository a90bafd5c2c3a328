/*
 * Entity Framework Core migration that adds a required short Kind column to Dbo.Acc_Product in Up
 * and removes it in Down.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230917132115_Add_Kind_to_Product")]
    public partial class Add_Kind_to_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get the default 0, which lets a non-nullable column be added to a
            // table that already holds data.
            migrationBuilder.AddColumn<short>(
                name: "Kind",
                schema: "Dbo",
                table: "Acc_Product",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any Kind values stored since Up are lost on rollback.
            migrationBuilder.DropColumn(
                name: "Kind",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
