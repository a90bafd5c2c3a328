/*
 * EF Core migration that adds a required RegularPrice column to Acc_Product and creates
 * Acc_ProductPriceUpdate, which holds UTC and local timestamps with a price for each referenced
 * product. Down reverses both changes.
 */
#nullable disable
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

/// <inheritdoc />
[DbContext(typeof(Acc_ModelContext))]
[Migration("20230606095343_AdD_ProductPriceUpdate")]
public partial class AdD_ProductPriceUpdate : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Existing product rows get 0 because the column is non-nullable. decimal(18, 3) allows 15
        // integer digits and 3 fractional ones, such as 12.345.
        migrationBuilder.AddColumn<decimal>(
            name: "RegularPrice",
            schema: "Dbo",
            table: "Acc_Product",
            type: "decimal(18, 3)",
            nullable: false,
            defaultValue: 0m);

        migrationBuilder.CreateTable(
            name: "Acc_ProductPriceUpdate",
            schema: "Dbo",
            columns: table => new
            {
                Guid = table.Column<Guid>(nullable: false),
                ProductGuid = table.Column<Guid>(nullable: false),
                AtUtc = table.Column<DateTime>(type: "datetime", nullable: false),
                AtLocal = table.Column<DateTime>(type: "datetime", nullable: false),
                Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
            },
            constraints: table =>
            {
                // Each price row is keyed by its own Guid, so one product can have many rows.
                table.PrimaryKey("PK_Acc_ProductPriceUpdate", x => x.Guid);
                // NoAction means deleting a product that still has price rows violates this
                // constraint instead of cascading.
                table.ForeignKey(
                    name: "FK_Acc_ProductPriceUpdate_Acc_Product_ProductGuid",
                    column: x => x.ProductGuid,
                    principalSchema: "Dbo",
                    principalTable: "Acc_Product",
                    principalColumn: "Guid",
                    onDelete: ReferentialAction.NoAction);
            });

        // This index supports finding a product's price rows by ProductGuid.
        migrationBuilder.CreateIndex(
            name: "IX_Acc_ProductPriceUpdate_ProductGuid",
            schema: "Dbo",
            table: "Acc_ProductPriceUpdate",
            column: "ProductGuid");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the table also removes its foreign key and index.
        migrationBuilder.DropTable(
            name: "Acc_ProductPriceUpdate",
            schema: "Dbo");

        // This discards every stored regular price.
        migrationBuilder.DropColumn(
            name: "RegularPrice",
            schema: "Dbo",
            table: "Acc_Product");
    }
}
