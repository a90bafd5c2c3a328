/*
 * Schema migration that adds tax fields in the Dbo schema: one column on Acc_Product and five on
 * Acc_Order for a tax submission's reference, result, error code, message and send time. Down
 * drops the same six columns by name, so Up and Down must be edited together.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230618135046_Add_TaxResult_in_Order")]
    public partial class Add_TaxResult_in_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This is the only column added to Acc_Product. It is nullable, so existing products
            // are left empty.
            migrationBuilder.AddColumn<string>(
                name: "TaxCode",
                table: "Acc_Product",
                maxLength: 200,
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TaxRefrenceNumber",
                table: "Acc_Order",
                maxLength: 200,
                schema: "Dbo",
                nullable: true);

            // The column is not nullable, so existing Acc_Order rows need a value when it is
            // added. The default of 0 fills them.
            migrationBuilder.AddColumn<short>(
                name: "TaxResult",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "TaxResultErrorCode",
                table: "Acc_Order",
                maxLength: 200,
                schema: "Dbo",
                nullable: true);

            // Unlike the other string columns, this one has no maxLength, so its length follows
            // the provider's default for strings.
            migrationBuilder.AddColumn<string>(
                name: "TaxResultMessage",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: true);

            // The store type is set explicitly to datetime rather than left to the provider's
            // mapping. The column is nullable, so existing orders get no send date.
            migrationBuilder.AddColumn<DateTime>(
                name: "TaxSendDate",
                table: "Acc_Order",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up. Dropping these columns discards any tax data stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TaxCode",
                table: "Acc_Product",
                schema: "Dbo");
            migrationBuilder.DropColumn(
                name: "TaxRefrenceNumber",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxResult",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxResultErrorCode",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxResultMessage",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxSendDate",
                table: "Acc_Order",
                schema: "Dbo");
        }
    }
}
