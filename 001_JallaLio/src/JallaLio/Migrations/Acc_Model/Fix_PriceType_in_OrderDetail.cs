/*
 * Migration that swaps the smallint PriceType column of Dbo.Acc_OrderDetail for a nullable Guid
 * PriceTypeGuid. Up adds the new column, runs a SQL script from the project resources, then drops
 * the old column; Down reverses the schema change.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using JallaLio.Properties;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241230131644_Fix_PriceType_in_OrderDetail")]
    public partial class Fix_PriceType_in_OrderDetail : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows can take the new column with no value; they stay null
            // unless the script sets them.
            migrationBuilder.AddColumn<Guid>(
                name: "PriceTypeGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo",
                nullable: true);

            // Runs while both columns exist, so the script can read PriceType.
            migrationBuilder.Sql(Resources.InsertPriceTypeGuidToOrderDetail);

            // Must come after the script, or PriceType is gone before it runs.
            migrationBuilder.DropColumn(
                name: "PriceType",
                table: "Acc_OrderDetail",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "PriceTypeGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            // No step converts PriceTypeGuid back, so every existing row gets the default 0.
            migrationBuilder.AddColumn<short>(
                name: "PriceType",
                table: "Acc_OrderDetail",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }
    }
}
