/*
 * An Entity Framework Core migration that moves the short-valued column from products to product
 * groups: Up drops PartitionId from Acc_Product and adds Type to Acc_ProductGroup, and Down
 * reverses both steps.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using JallaLio.Model;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230822055252_Add_Type_To_PrdGroup")]
    public partial class Add_Type_To_PrdGroup : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, which Down cannot bring back.
            migrationBuilder.DropColumn(
                name: "PartitionId",
                table: "Acc_Product",
                schema: "Dbo");

            // The default of 0 lets this non-null column be added to a table that already has
            // rows, since each existing row gets 0.
            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_ProductGroup",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }

        /// <summary>
        /// Undoes Up in reverse order, removing the added column before restoring the dropped one.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_ProductGroup",
                schema: "Dbo");

            // Every product row gets 0 here rather than its former PartitionId value.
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
