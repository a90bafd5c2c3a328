/*
 * Entity Framework Core migration that drops the unique index on Ordinal and Status of
 * Dbo.Acc_ProductPriceRelation, and recreates it when rolled back.
 */
using JallaLio.Model;

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241211140343_Fix_ProductPriceRelation_Index")]
    public partial class Fix_ProductPriceRelation_Index : Migration
    {
        /// <summary>
        /// Once applied, several rows may hold the same Ordinal and Status pair.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder) => migrationBuilder.DropIndex(
                name: "IX_Acc_ProductPriceRelation_Ordinal_Status",
                table: "Acc_ProductPriceRelation",
                schema: "Dbo");

        /// <summary>
        /// Rollback fails if rows sharing an Ordinal and Status pair were added while the index was
        /// gone.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder) => migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceRelation_Ordinal_Status",
                table: "Acc_ProductPriceRelation",
                columns: new[] { "Ordinal", "Status" },
                schema: "Dbo",
                unique: true);
    }
}
