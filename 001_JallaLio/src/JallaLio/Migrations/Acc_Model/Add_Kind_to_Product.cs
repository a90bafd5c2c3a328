/*
 * An EF Core migration for Acc_ModelContext: Up adds a required short "Kind" column to
 * Dbo.Acc_Product, and Down removes it.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230917132115_Add_Kind_to_Product")]
    public partial class Add_Kind_to_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a value, and the default of 0
            // supplies it.
            migrationBuilder.AddColumn<short>(
                name: "Kind",
                schema: "Dbo",
                table: "Acc_Product",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any stored Kind values are lost here; running Up again refills them with 0.
            migrationBuilder.DropColumn(
                name: "Kind",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
