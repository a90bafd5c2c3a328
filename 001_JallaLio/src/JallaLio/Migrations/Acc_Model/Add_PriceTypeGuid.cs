/*
 * Moves the price type on orders and customer roles from a smallint PriceType column to a nullable
 * Guid PriceTypeGuid that references Acc_ProductPriceLevel.Guid, and adds an IsDefault flag to
 * price levels. Up adds the new columns and runs two SQL scripts stored as project resources. It
 * then indexes and constrains the Guid columns, and only after that drops the old columns. Down
 * undoes the schema steps in dependency order and recreates PriceType with a default of 0.
 */
using Microsoft.EntityFrameworkCore.Migrations;


namespace JallaLio.Migrations.Acc_Model
{
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using System;

    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250101130535_Add_PriceTypeGuid")]
    public partial class Add_PriceTypeGuid : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Non-null with a default of false, so every existing price level row gets false and
            // the add does not fail on tables that already hold rows.
            migrationBuilder.AddColumn<bool>(
               name: "IsDefault",
               table: "Acc_ProductPriceLevel",
               schema: "Dbo",
               nullable: false,
               defaultValue: false);

            // Nullable, so the column can be added to a table that already has rows without
            // supplying a value for each of them.
            migrationBuilder.AddColumn<Guid>(
              name: "PriceTypeGuid",
              table: "Acc_Order",
              schema: "Dbo",
              nullable: true);

            migrationBuilder.AddColumn<Guid>(
              name: "PriceTypeGuid",
              table: "Acc_CustomerRole",
              schema: "Dbo",
              nullable: true);

           // The scripts run after the new columns exist and before PriceType is dropped, so both
           // the old smallint and the new Guid columns are present here. They also run before the
           // foreign keys are added, so any non-null PriceTypeGuid they leave must match a Guid in
           // Acc_ProductPriceLevel, or adding the constraints fails.
           migrationBuilder.Sql(Properties.Resources.InsertProductPrices2);
           migrationBuilder.Sql(Properties.Resources.InsertPriceTypeGuidToOrder);

            // Up does not add Acc_OrderDetail.PriceTypeGuid, so this index and its foreign key
            // need that column to exist already.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_PriceTypeGuid",
                table: "Acc_OrderDetail",
                column: "PriceTypeGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_PriceTypeGuid",
                table: "Acc_Order",
                column: "PriceTypeGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerRole_PriceTypeGuid",
                table: "Acc_CustomerRole",
                column: "PriceTypeGuid",
                schema: "Dbo");

            // All three keys point at Acc_ProductPriceLevel.Guid, and the columns allow nulls, so
            // rows without a price type stay valid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CustomerRole_Acc_ProductPriceLevel_PriceTypeGuid",
                table: "Acc_CustomerRole",
                column: "PriceTypeGuid",
                principalTable: "Acc_ProductPriceLevel",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Order_Acc_ProductPriceLevel_PriceTypeGuid",
                table: "Acc_Order",
                column: "PriceTypeGuid",
                principalTable: "Acc_ProductPriceLevel",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
               name: "FK_Acc_OrderDetail_Acc_ProductPriceLevel_PriceTypeGuid",
               table: "Acc_OrderDetail",
               column: "PriceTypeGuid",
               principalTable: "Acc_ProductPriceLevel",
               schema: "Dbo",
               principalSchema: "Dbo",
               principalColumn: "Guid");

            // Dropped last, so the old values are removed only after the scripts have run and the
            // new constraints are in place.
            migrationBuilder.DropColumn(
                name: "PriceType",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
               name: "PriceType",
               table: "Acc_CustomerRole",
               schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Keys are dropped first and indexes next, because SQL Server will not drop a column
            // that a constraint or index still uses.
            migrationBuilder.DropForeignKey(
          name: "FK_Acc_CustomerRole_Acc_ProductPriceLevel_PriceTypeGuid",
          table: "Acc_CustomerRole",
          schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Order_Acc_ProductPriceLevel_PriceTypeGuid",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
               name: "FK_Acc_OrderDetail_Acc_ProductPriceLevel_PriceTypeGuid",
               table: "Acc_OrderDetail",
               schema: "Dbo");

            // The OrderDetail index and key are removed but its column is kept, which matches Up,
            // where that column was not added.
            migrationBuilder.DropIndex(
              name: "IX_Acc_OrderDetail_PriceTypeGuid",
              table: "Acc_OrderDetail",
              schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_PriceTypeGuid",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_CustomerRole_PriceTypeGuid",
                table: "Acc_CustomerRole",
                schema: "Dbo");

            migrationBuilder.DropColumn(
              name: "IsDefault",
              table: "Acc_ProductPriceLevel",
              schema: "Dbo");

            migrationBuilder.DropColumn(
              name: "PriceTypeGuid",
              table: "Acc_Order",
              schema: "Dbo");

            migrationBuilder.DropColumn(
               name: "PriceTypeGuid",
               table: "Acc_CustomerRole",
               schema: "Dbo");

            // Recreated as a non-null smallint defaulting to 0, so every existing row gets 0
            // rather than its earlier value. Rows written by the two scripts in Up are not
            // reverted here.
            migrationBuilder.AddColumn<short>(
                name: "PriceType",
                table: "Acc_Order",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
            name: "PriceType",
            table: "Acc_CustomerRole",
            type: "smallint",
            schema: "Dbo",
            nullable: false,
            defaultValue: (short)0);
        }
    }
}
