/*
 * Drops the GuidGroup column from Dbo.Acc_Product, with its index and foreign key to
 * Acc_ProductGroup, after running an embedded SQL resource script. Down rebuilds the column, index
 * and key in reverse order, but nothing undoes that script.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Properties;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20241217075044_Remove_GroupGuid_from_Product")]
    public partial class Remove_GroupGuid_from_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Runs first, while GuidGroup still exists, so the script can still read that column.
            migrationBuilder.Sql(Resources.InsertProductGroups);

            // The key and index must go before the column, since SQL Server will not drop a column
            // they still reference.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Product_Acc_ProductGroup_GuidGroup",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_GuidGroup",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "GuidGroup",
                schema: "Dbo",
                table: "Acc_Product");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column must exist before the index and foreign key on it can be recreated.
            migrationBuilder.AddColumn<Guid>(
                name: "GuidGroup",
                schema: "Dbo",
                table: "Acc_Product",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_GuidGroup",
                schema: "Dbo",
                table: "Acc_Product",
                column: "GuidGroup");

            // NoAction means deleting a referenced group is rejected instead of cascading to its
            // products.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Product_Acc_ProductGroup_GuidGroup",
                schema: "Dbo",
                table: "Acc_Product",
                column: "GuidGroup",
                principalSchema: "Dbo",
                principalTable: "Acc_ProductGroup",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
