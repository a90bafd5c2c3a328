/*
 * Applies an EF Core schema change to the accounting context, and can undo it. Up renames the
 * single tax percent on Acc_TaxDetail to a profit-specific one and adds fee and product percents
 * beside it. It gives Acc_Product a free-text metadata column. It also gives Acc_OrderDetail fee
 * and profit amounts, each with optional links to Acc_Moein and Acc_Tafsil rows. Down drops each
 * foreign key before its index and column, and renames the percent column back last.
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
    [Migration("20240407105502_Add_Fee_and_Profit_to_OrderDetail")]
    public partial class Add_Fee_and_Profit_to_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename rather than a drop and add keeps every existing percent value, now read as
            // the profit tax percent.
            migrationBuilder.RenameColumn(
                name: "Percent",
                table: "Acc_TaxDetail",
                newName: "ProfitTaxPercent",
                schema: "Dbo");

            // This column is non-nullable, so rows already in Acc_TaxDetail need a value when it
            // is added. The 0m default supplies it, so each old row starts with a fee tax percent
            // of zero. decimal(18, 3) keeps three digits after the point and at most fifteen
            // before it.
            migrationBuilder.AddColumn<decimal>(
                name: "FeeTaxPercent",
                table: "Acc_TaxDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");

            migrationBuilder.AddColumn<decimal>(
                name: "ProductTaxPercent",
                table: "Acc_TaxDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");

            // No store type is given, so the provider's default string type is used. Being
            // nullable, existing products get null here instead of a default.
            migrationBuilder.AddColumn<string>(
                name: "DecimalMetaData",
                table: "Acc_Product",
                nullable: true,
                schema: "Dbo");

            // These Guid columns are nullable, so an order detail may have no fee or profit
            // account. Existing rows stay null and need no default. The foreign keys added further
            // down only check values that are not null.
            migrationBuilder.AddColumn<Guid>(
                name: "FeeMoeinGuid",
                table: "Acc_OrderDetail",
                nullable: true,
                schema: "Dbo");

            // As with the tax percents, the price columns are non-nullable with a 0m default.
            // Every order detail that already exists therefore reads as having zero fee and zero
            // profit.
            migrationBuilder.AddColumn<decimal>(
                name: "FeePrice",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "FeeTafsilGuid",
                table: "Acc_OrderDetail",
                nullable: true,
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "ProfitMoeinGuid",
                table: "Acc_OrderDetail",
                nullable: true,
                schema: "Dbo");

            migrationBuilder.AddColumn<decimal>(
                name: "ProfitPrice",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "ProfitTafsilGuid",
                table: "Acc_OrderDetail",
                nullable: true,
                schema: "Dbo");

            // There is one index per new reference column. They appear in the same four pairs as
            // the foreign keys below, and Down drops them only after those keys are gone.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_FeeMoeinGuid",
                table: "Acc_OrderDetail",
                column: "FeeMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_FeeTafsilGuid",
                table: "Acc_OrderDetail",
                column: "FeeTafsilGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_ProfitMoeinGuid",
                table: "Acc_OrderDetail",
                column: "ProfitMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_ProfitTafsilGuid",
                table: "Acc_OrderDetail",
                column: "ProfitTafsilGuid",
                schema: "Dbo");

            // Each key points at the Guid column of Acc_Moein or Acc_Tafsil in the Dbo schema. A
            // non-null FeeMoeinGuid, FeeTafsilGuid, ProfitMoeinGuid or ProfitTafsilGuid must match
            // an existing row there. The columns must be created above before these constraints
            // can reference them.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Moein_FeeMoeinGuid",
                table: "Acc_OrderDetail",
                column: "FeeMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_FeeTafsilGuid",
                table: "Acc_OrderDetail",
                column: "FeeTafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Moein_ProfitMoeinGuid",
                table: "Acc_OrderDetail",
                column: "ProfitMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_ProfitTafsilGuid",
                table: "Acc_OrderDetail",
                column: "ProfitTafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are removed first, because the indexes and columns they depend on are
            // dropped afterwards.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Moein_FeeMoeinGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_FeeTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Moein_ProfitMoeinGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_ProfitTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            // These indexes are dropped after the foreign keys and before the columns they cover,
            // which reverses the order Up used to build them.
            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_FeeMoeinGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_FeeTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_ProfitMoeinGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_ProfitTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            // Dropping these columns discards any fee or product tax percents stored since Up ran.
            // Running Up again brings them back only as zeros.
            migrationBuilder.DropColumn(
                name: "FeeTaxPercent",
                table: "Acc_TaxDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProductTaxPercent",
                table: "Acc_TaxDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DecimalMetaData",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "FeeMoeinGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "FeePrice",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "FeeTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProfitMoeinGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProfitPrice",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            // This is the last of the order detail columns. After this step, the fee and profit
            // prices and all four account references recorded on order details are gone from the
            // table.
            migrationBuilder.DropColumn(
                name: "ProfitTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            // The rename runs last and restores the original column name. The values it holds are
            // kept, so any profit tax percents entered after Up become the plain Percent again.
            migrationBuilder.RenameColumn(
                name: "ProfitTaxPercent",
                table: "Acc_TaxDetail",
                newName: "Percent",
                schema: "Dbo");
        }
    }
}
