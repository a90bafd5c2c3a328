/*
 * An EF Core migration that adds a nullable TaxUnitGuid column to Dbo.Acc_ProductVahed in Up and
 * removes it in Down, so rolling back restores the earlier schema.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230621111604_Add_TaxUnitGuid-to_ProductUnit")]
    public partial class Add_TaxUnitGuidto_ProductUnit : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable lets existing rows take NULL without needing a default value.
            migrationBuilder.AddColumn<Guid>(
                name: "TaxUnitGuid",
                schema: "Dbo",
                table: "Acc_ProductVahed",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any GUIDs stored in it.
            migrationBuilder.DropColumn(
                name: "TaxUnitGuid",
                schema: "Dbo",
                table: "Acc_ProductVahed");
        }
    }
}
