/*
 * An Entity Framework Core migration for the accounting context adds a required decimal column to
 * the installments table, and reverting it removes the column.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230627101027_Add_VajhEltezam_to_AghsatM")]
    public partial class Add_VajhEltezam_to_AghsatM : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows are filled with 0. decimal(18, 3)
            // allows 15 integer digits and 3 decimal places.
            migrationBuilder.AddColumn<decimal>(
                name: "VajhEltezam",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses any stored values, and reapplying Up refills them with 0.
            migrationBuilder.DropColumn(
                name: "VajhEltezam",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }
    }
}
