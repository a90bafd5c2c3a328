/*
 * Adds a non-nullable integer Version column to the Dbo.Acc_Tafsil and Dbo.Acc_Product tables, and
 * Down removes both again. EF Core binds the migration to Acc_ModelContext and orders it by the
 * attribute's id.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230110100750_Add_Version_to_Tafsil_and_Product")]
    public partial class Add_Version_to_Tafsil_and_Product : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 gives rows already in the table a value, which a non-nullable
            // column needs.
            migrationBuilder.AddColumn<int>(
                name: "Version",
                table: "Acc_Tafsil",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Version",
                table: "Acc_Product",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);
        }

        /// <summary>
        /// Dropping the columns discards every stored Version value, so rolling back loses that
        /// data.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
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
