/*
 * Adds a non-nullable boolean IsSystem column to the Dbo.Acc_TaxOrderLog table for the
 * Acc_ModelContext model, and removes it again when the migration is rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231121093539_Add-IsSystem_to_TaxOrderLog")]
    public partial class AddIsSystem_to_TaxOrderLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the column for rows that already exist, which a non-nullable
            // column requires.
            migrationBuilder.AddColumn<bool>(
                name: "IsSystem",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any stored IsSystem values, so re-applying Up resets
            // every row to false.
            migrationBuilder.DropColumn(
                name: "IsSystem",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");
        }
    }
}
