/*
 * EF Core migration that adds a required boolean IsSystem column to the Dbo.Acc_ProductPriceLevel
 * table in Up and removes it again in Down, so the two methods undo each other.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241211053216_Add_IsSystem_to_ProductPriceLevel")]
    public partial class Add_IsSystem_to_ProductPriceLevel : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default gives rows that already exist a value, which a non-nullable column
            // needs.
            migrationBuilder.AddColumn<bool>(
                name: "IsSystem",
                schema: "Dbo",
                table: "Acc_ProductPriceLevel",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses any IsSystem values set since Up; running Up again resets
            // every row to false.
            migrationBuilder.DropColumn(
                name: "IsSystem",
                schema: "Dbo",
                table: "Acc_ProductPriceLevel");
        }
    }
}
