/*
 * Schema migration for Acc_ModelContext in the Dbo schema: Up removes PartitionId from Acc_Product
 * and adds a required short Type column to Acc_ProductGroup, and Down undoes both changes in
 * reverse order.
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
    [Migration("20230822055252_Add_Type_To_PrdGroup")]
    public partial class Add_Type_To_PrdGroup : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, which Down cannot restore.
            migrationBuilder.DropColumn(
                name: "PartitionId",
                table: "Acc_Product",
                schema: "Dbo");

            // The column is non-nullable, so existing product-group rows are filled with the
            // default of 0.
            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_ProductGroup",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_ProductGroup",
                schema: "Dbo");

            // The column is recreated as smallint with default 0, so every existing product row
            // gets 0 rather than its earlier value.
            migrationBuilder.AddColumn<short>(
                name: "PartitionId",
                table: "Acc_Product",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }
    }
}
