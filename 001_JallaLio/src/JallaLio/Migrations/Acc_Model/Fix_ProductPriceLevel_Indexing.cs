/*
 * Replaces the unique index on Acc_ProductPriceLevel.Name in schema Dbo with a unique index over
 * Name and Type together, so names need only be unique within one Type; Down restores the
 * Name-only index.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241204093554_Fix_ProductPriceLevel_Indexing")]
    public partial class Fix_ProductPriceLevel_Indexing : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old single-column unique index must go, or it would still reject a repeated Name
            // whatever its Type.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductPriceLevel_Name",
                table: "Acc_ProductPriceLevel",
                schema: "Dbo");

            // With this index, rows ("Retail", 1) and ("Retail", 2) can both exist, but a second
            // ("Retail", 1) is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceLevel_Name_Type",
                table: "Acc_ProductPriceLevel",
                columns: new[] { "Name", "Type" },
                unique: true,
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductPriceLevel_Name_Type",
                table: "Acc_ProductPriceLevel",
                schema: "Dbo");

            // This unique index cannot be built while two rows share a Name under different Types.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceLevel_Name",
                table: "Acc_ProductPriceLevel",
                column: "Name",
                unique: true,
                schema: "Dbo");
        }
    }
}
