/*
 * Adds a non-null decimal(18, 3) VajhEltezam column to Dbo.Acc_AghsatAshkhas and drops it on
 * rollback, as an EF Core migration for Acc_ModelContext.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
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
            // Existing rows need a value for the non-null column, so defaultValue 0m fills them.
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
            // Dropping discards the stored values, and rerunning Up brings the column back with 0
            // in every row.
            migrationBuilder.DropColumn(
                name: "VajhEltezam",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }
    }
}
