/*
 * Adds a non-nullable integer Version column to the Acc_Tafsil and Acc_Product tables in the Dbo
 * schema, and Down drops both columns again to undo it.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230110100750_Add_Version_to_Tafsil_and_Product")]
    public partial class Add_Version_to_Tafsil_and_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 gives rows that already exist a value, which a non-nullable column
            // needs when it is added.
            migrationBuilder.AddColumn<int>(
                name: "Version",
                table: "Acc_Tafsil",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            // Same column and default as above, applied to the product table.
            migrationBuilder.AddColumn<int>(
                name: "Version",
                table: "Acc_Product",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any Version values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "Version",
                table: "Acc_Tafsil",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Version",
                table: "Acc_Product",
                schema: "Dbo");
        }
    }
}
