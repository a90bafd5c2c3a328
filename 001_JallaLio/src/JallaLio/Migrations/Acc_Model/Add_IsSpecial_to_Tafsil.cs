/*
 * Schema migration for the accounting context that adds a required IsSpecial flag to Acc_Tafsil
 * and creates an Acc_ProductPrices table tied to Acc_Tafsil rows. Up applies both changes plus an
 * index, and Down undoes them in reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230301112012_Add_IsSpecial_to_Tafsil")]
    public partial class Add_IsSpecial_to_Tafsil : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing Acc_Tafsil rows are filled with the default
            // value false.
            migrationBuilder.AddColumn<bool>(
                name: "IsSpecial",
                table: "Acc_Tafsil",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // Unit1Price is stored as decimal(18, 3), which keeps three digits after the decimal
            // point.
            migrationBuilder.CreateTable(
                name: "Acc_ProductPrices",
                schema: "Dbo",
                columns: table => new
                {
                    DecimalGuid = table.Column<Guid>(nullable: false),
                    ProductDecimalGuid = table.Column<Guid>(nullable: false),
                    Unit1Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ProductPrices", x => x.DecimalGuid);
                    // The foreign key sits on the primary key column, so each price row shares its
                    // key with exactly one Acc_Tafsil row, and each Tafsil row has at most one
                    // price row.
                    table.ForeignKey(
                        name: "FK_Acc_ProductPrices_Acc_Tafsil_DecimalGuid",
                        column: x => x.DecimalGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "DecimalGuid",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPrices_DecimalGuid",
                schema: "Dbo",
                table: "Acc_ProductPrices",
                column: "DecimalGuid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drops the table before removing the column, the reverse of the order used in Up.
            migrationBuilder.DropTable(
                name: "Acc_ProductPrices",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsSpecial",
                table: "Acc_Tafsil",
                schema: "Dbo");

        }
    }
}
